// Stand-in for Unity's Object.Instantiate (internal): copies a GameObject with its children and components.
// Serialized fields are copied (Serializer.cs); references to objects inside the copied hierarchy point to
// their copies, outside objects and assets stay shared. Awake/OnEnable run once the whole copy exists.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                Object asset = original.CloneAsset();
                asset.name = original.name + "(Clone)";
                return asset;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy;
            Engine.hold++;
            try
            {
                copy = Shallow(src, map);
                foreach (KeyValuePair<Object, Object> kv in map)
                {
                    if (kv.Key is Transform st) ((Transform)kv.Value).CopyLocal(st);
                    if (kv.Key is Behaviour sb) ((Behaviour)kv.Value).enabledFlag = sb.enabledFlag;
                    if (kv.Key is Component) Serializer.CopyFields(kv.Key, kv.Value, map, 0);
                }
                copy.name = src.name + "(Clone)";
                Transform t = copy.tr;
                if (position.HasValue)
                {
                    if (parent != null) t.SetParent(parent, false);
                    t.position = position.Value;
                    t.rotation = rotation.Value;
                }
                else if (parent == null) { t.lp = src.tr.position; t.lr = src.tr.rotation; }
                else t.SetParent(parent, false);
            }
            finally { Engine.hold--; }
            // Inside a scene builder or resource loader (Engine.hold above zero), the copy gets no
            // Awake or OnEnable here; Engine.Build's WakeAll sends them later. Unity instead calls
            // them within Instantiate for an active copy.
            if (Engine.hold == 0 && copy.activeInHierarchy) Engine.Activate(copy);
            return original is GameObject ? copy : map[original];
        }

        static GameObject Shallow(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, src.tr is RectTransform);
            go.activeFlag = src.activeFlag;
            go.tag = src.tag;
            go.layer = src.layer;
            go.hideFlags = src.hideFlags;
            map[src] = go;
            map[src.tr] = go.tr;
            foreach (Component c in src.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.go = go;
                go.components.Add(nc);
                map[c] = nc;
                Engine.ComponentAdded(nc);
            }
            foreach (Transform child in src.tr.children)
            {
                GameObject cg = Shallow(child.go, map);
                Engine.roots.Remove(cg);
                cg.tr.parentT = go.tr;
                go.tr.children.Add(cg.tr);
            }
            return go;
        }
    }
}
