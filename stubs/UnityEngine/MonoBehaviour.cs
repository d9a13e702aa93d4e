// Stand-in for UnityEngine.MonoBehaviour and the coroutine yield instructions (Unity engine): scripts,
// with Invoke/InvokeRepeating and coroutines scheduled by the engine's frame loop (Engine.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Scripts pass Invoke and coroutine requests to Engine, which schedules them and keeps each
    /// coroutine's wait state in the Coroutine fields below. A coroutine named by a string is
    /// looked up on the script's type through Messages. If no method returning IEnumerator is
    /// found, or the method throws, an engine error is reported and null is returned, as Unity
    /// reports a coroutine it couldn't start.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        // ---- Invoke by method name (scaled time) ----
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);
        public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);

        // ---- coroutines ----
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartNamed(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value) => StartNamed(methodName, new[] { value });

        Coroutine StartNamed(string methodName, object[] args)
        {
            var m = Messages.Find(GetType(), methodName, args == null ? 0 : 1) ?? Messages.Find(GetType(), methodName, -1);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.EngineError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine;
            try { routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : args); }
            catch (Exception e) { Debug.EngineException(e is TargetInvocationException t && t.InnerException != null ? t.InnerException : e); return null; }
            return Engine.StartCoroutine(this, routine, methodName);
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
    }

    public class YieldInstruction { }

    // A running coroutine; yield it to wait until it ends.
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Engine.Wait wait;
        internal int waitFrame;
        internal long waitPhase;
        internal float waitTime;
        internal Coroutine waitFor;
        internal AsyncOperation waitOp;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // Waits while keepWaiting is true; checked once a frame by the coroutine that yields it.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    // A background operation (scene load, web request): yield it to wait until isDone.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Complete()
        {
            isDone = true;
            progress = 1f;
        }
    }
}
