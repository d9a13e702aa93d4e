// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine): a part attached to a
// GameObject; a Behaviour can be enabled/disabled (OnEnable/OnDisable).
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject => go;
        public Transform transform => this as Transform ?? go?.tr;

        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        // Engine-side reactions of built-in components to becoming active/inactive (e.g. play on awake).
        [NonSerialized] internal bool engineEnabled;
        internal virtual void EngineEnable() { }
        internal virtual void EngineDisable() { }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;
        [NonSerialized] internal bool awoken, enableSent;

        public bool enabled
        {
            get => enabledFlag;
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Engine.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => enabledFlag && go != null && go.activeInHierarchy;
    }
}
