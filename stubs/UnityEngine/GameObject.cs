// Stand-in for UnityEngine.GameObject (Unity engine): a named object in the scene hierarchy holding a
// Transform and components; activation drives Awake/OnEnable/OnDisable (see Engine.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeFlag = true;
        string tagName = "Untagged";
        internal bool dontDestroy;   // DontDestroyOnLoad (roots only)
        internal bool isPrefab;      // a prefab asset root (EngineHost.MakePrefab): out of the scene

        public GameObject(string name) : this(name, false) { }
        public GameObject(string name, params Type[] components)
            : this(name, components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0)
        {
            if (components == null) return;
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            tr = rect ? new RectTransform() : new Transform();
            tr.go = this;
            components.Add(tr);
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        public Transform transform => tr;

        public bool activeSelf => activeFlag;
        public bool activeInHierarchy =>
            !destroyed && activeFlag && (tr.parentT == null ? !isPrefab : tr.parentT.go.activeInHierarchy);

        internal bool IsPrefabPart
        {
            get { Transform t = tr; while (t.parentT != null) t = t.parentT; return t.go.isPrefab; }
        }

        public void SetActive(bool value)
        {
            if (activeFlag == value || destroyed) return;
            bool was = activeInHierarchy;
            activeFlag = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            if (now) Engine.Activate(this); else Engine.Deactivate(this);
        }

        /// <summary>
        /// Any string is accepted as a tag here, and null gives "Untagged"; Unity instead throws
        /// when the tag is not defined in the project's tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value ?? "Untagged"; }
        public bool CompareTag(string tag) => tagName == tag;
        public int layer { get; set; }


        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(tr is RectTransform)) ReplaceTransform();
                return componentType.IsInstanceOfType(tr) ? tr : null;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.go = this;
            components.Add(c);
            if (c is MonoBehaviour) Serializer.ApplyDefaults(c);
            Engine.ComponentAdded(c);
            return c;
        }

        // As Unity does, adding a RectTransform replaces the plain Transform (same place in the hierarchy).
        void ReplaceTransform()
        {
            Transform old = tr;
            var r = new RectTransform { go = this };
            r.CopyLocal(old);
            r.parentT = old.parentT;
            r.children.AddRange(old.children);
            foreach (Transform c in r.children) c.parentT = r;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            components[0] = r;
            tr = r;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var l = new List<T>();
            foreach (Component c in components) if (c is T t) l.Add(t);
            return l.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Collect(this, includeInactive, l, true);
            return l.Count > 0 ? l[0] : default(T);
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var l = new List<T>();
            Collect(this, includeInactive, l, false);
            return l.ToArray();
        }
        static bool Collect<T>(GameObject go, bool includeInactive, List<T> into, bool firstOnly)
        {
            if (!includeInactive && !go.activeInHierarchy) return false;
            foreach (Component c in go.components)
                if (c is T t) { into.Add(t); if (firstOnly) return true; }
            foreach (Transform child in go.tr.children)
                if (Collect(child.go, includeInactive, into, firstOnly)) return true;
            return false;
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parentT)
            {
                if (!t.go.activeInHierarchy) continue;
                T found = t.go.GetComponent<T>();
                if (found != null) return found;
            }
            return default(T);
        }

        // ---- messages (by name, through reflection, to every MonoBehaviour of this object) ----
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && Alive(mb) && Messages.Send(mb, methodName, value == null ? null : new[] { value }))
                    received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.EngineError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding (active objects only) ----
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            if (name.IndexOf('/') < 0)
            {
                foreach (GameObject go in Engine.Hierarchy(false)) if (go.name == name) return go;
                return null;
            }
            bool rooted = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.Hierarchy(false))
            {
                if (go.name != parts[0] || (rooted && go.tr.parentT != null)) continue;
                Transform t = parts.Length > 1 ? go.tr.Find(parts[1]) : go.tr;
                if (t != null && t.go.activeInHierarchy) return t.go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries simply gives null here; Unity throws when the tag is
            // not defined in the project.
            foreach (GameObject go in Engine.Hierarchy(false)) if (go.tagName == tag) return go;
            return null;
        }
    }
}
