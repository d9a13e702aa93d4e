// Stand-in for UnityEngine.Transform and UnityEngine.RectTransform (Unity engine): the parent/child
// hierarchy with local position/rotation/scale; world values are composed through the parents
// (p_world = parent.TransformPoint(localPosition), rotation = parent.rotation * localRotation).
// RectTransform keeps its size and pivot; anchoredPosition is localPosition's x and y.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal void CopyLocal(Transform o) { lp = o.lp; lr = o.lr; ls = o.ls; }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = Quaternion.Normalize(value); }
        public Vector3 localScale { get => ls; set => ls = value; }

        public Vector3 position
        {
            get => parentT == null ? lp : parentT.TransformPoint(lp);
            set => lp = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? lr : parentT.rotation * lr;
            set => lr = Quaternion.Normalize(parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// lossyScale, forward and TransformPoint are internal in this stub, so game code cannot
        /// reach them; in Unity all three are public, and Unity's right also has a setter that this
        /// one lacks.
        /// </summary>
        internal Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);

        public Vector3 right => rotation * Vector3.right;
        internal Vector3 forward => rotation * Vector3.forward;

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 q = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? q : parentT.TransformPoint(q);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = parentT == null ? p : parentT.InverseTransformPoint(p);
            return Vector3.Scale(Inv(ls), Quaternion.Inverse(lr) * (q - lp));
        }
        static Vector3 Inv(Vector3 s) => new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        // About the local axis.
        public void Rotate(Vector3 axis, float angle) => localRotation = lr * Quaternion.AngleAxis(angle, axis);

        // ---- hierarchy ----
        public Transform parent { get => parentT; set => SetParent(value, true); }
        public int childCount => children.Count;

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            for (Transform t = p; t != null; t = t.parentT)
                if (t == this) { Debug.EngineError("Cannot make '" + name + "' a child of itself or its descendant."); return; }
            Vector3 wp = position, wls = lossyScale;
            Quaternion wr = rotation;
            bool wasActive = go.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            else { Engine.roots.Remove(go); Engine.prefabs.Remove(go); }
            parentT = p;
            if (p != null) p.children.Add(this);
            else if (go.isPrefab) Engine.prefabs.Add(go);
            else Engine.roots.Add(go);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                ls = Vector3.Scale(wls, Inv(ps));
            }
            bool nowActive = go.activeInHierarchy;
            if (wasActive && !nowActive) Engine.Deactivate(go);
            else if (!wasActive && nowActive) Engine.Activate(go);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }

        // Path of child names ("a/b"), inactive children included.
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetAsFirstSibling()
        {
            if (parentT != null) ToFront(parentT.children, this);
            else ToFront(Engine.RootList(go), go);
        }
        static void ToFront<T>(List<T> list, T item)
        {
            if (list.Remove(item)) list.Insert(0, item);
        }

        // foreach over the children, by index as Unity does.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }
    }

    public sealed class RectTransform : Transform
    {
        /// <summary>
        /// anchoredPosition here is just the x and y of localPosition, since this stub has no
        /// anchors; in Unity it is measured from the anchor reference point, so it matches
        /// localPosition only for some anchor and pivot settings.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get => new Vector2(lp.x, lp.y);
            set { lp.x = value.x; lp.y = value.y; }
        }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
