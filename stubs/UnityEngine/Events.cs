// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent with runtime
// listeners. Runtime listeners are not serialized, so Instantiate does not copy them (as in Unity); persistent
// calls (a script, a method name, an optional int, as the editor stores them in a scene or prefab) are, with
// their script re-pointed into the copy. Persistent calls run first.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    // Calls each listener in order.
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] readonly List<Delegate> listeners = new List<Delegate>();
        List<PersistentCall> calls = new List<PersistentCall>();

        [Serializable]
        class PersistentCall { public MonoBehaviour target; public string method; public int arg; public bool hasArg; }

        internal void AddPersistent(Delegate d, int? arg) =>
            calls.Add(new PersistentCall { target = (MonoBehaviour)d.Target, method = d.Method.Name, arg = arg ?? 0, hasArg = arg.HasValue });

        protected void Add(Delegate d) { if (d != null) listeners.Add(d); }

        protected void Call(Action<Delegate> call)
        {
            foreach (PersistentCall c in calls.ToArray())
                if (Object.Alive(c.target)) Messages.Send(c.target, c.method, c.hasArg ? new object[] { c.arg } : null);
            foreach (Delegate d in listeners.ToArray()) call(d);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => Call(d => ((UnityAction)d)());
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) => Call(d => ((UnityAction<T0>)d)(arg0));
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    // Stand-in for UnityEditor.Events.UnityEventTools (Unity editor): how a scene or prefab gets a persistent call.
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.AddPersistent(call, null);
        public static void AddIntPersistentListener(UnityEventBase unityEvent, UnityAction<int> call, int argument) => unityEvent.AddPersistent(call, argument);
    }
}
