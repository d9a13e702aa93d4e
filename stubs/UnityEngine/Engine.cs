// Stand-in for the Unity engine's player loop (internal; driven by EngineHost.Frame): lifecycle messages
// in Unity's order, Invoke and coroutine scheduling on the simulated clock, deferred destruction,
// scene object bookkeeping. Script exceptions are logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Engine
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Coroutine, Operation }

        sealed class InvokeEntry
        {
            internal MonoBehaviour owner;
            internal string method;
            internal float time, rate;
            internal bool dead;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();    // scene roots (DontDestroyOnLoad too)
        internal static readonly List<GameObject> prefabs = new List<GameObject>();  // prefab assets, out of the scene
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();        // awoken scripts, in Awake order
        static readonly List<MonoBehaviour> startQueue = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly List<Action> atNextFrame = new List<Action>();     // completions (web requests)
        internal static int hold;     // > 0 while a scene builder or resource loader runs: no Awake/OnEnable yet
        static long phase;

        // For the other stand-in libraries in this assembly: each clears its static state on EngineHost.Reset.
        internal static event Action OnReset;

        internal static List<GameObject> RootList(GameObject go) => go.isPrefab ? prefabs : roots;

        // ---- hierarchy walking ----
        // Scene roots first, then the DontDestroyOnLoad ones, each depth-first (Unity's hierarchy order).
        internal static List<GameObject> Hierarchy(bool includeInactive)
        {
            var list = new List<GameObject>();
            foreach (GameObject r in roots) if (!r.dontDestroy) Walk(r, includeInactive, list);
            foreach (GameObject r in roots) if (r.dontDestroy) Walk(r, includeInactive, list);
            return list;
        }
        static void Walk(GameObject go, bool includeInactive, List<GameObject> into)
        {
            if (!includeInactive && !go.activeSelf) return;
            into.Add(go);
            foreach (Transform c in go.tr.children) Walk(c.go, includeInactive, into);
        }

        // An array of the asked type (callers cast it, as Unity's result allows).
        internal static Object[] FindAll(Type type, bool includeInactive, bool includeAssets)
        {
            var gos = Hierarchy(includeInactive);
            if (includeAssets) foreach (GameObject p in prefabs) Walk(p, true, gos);
            var found = new List<Object>();
            foreach (GameObject go in gos)
            {
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
            }
            var result = (Object[])Array.CreateInstance(type, found.Count);
            found.CopyTo(result);
            return result;
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody rb) bodies.Add(rb);
            else if (c is Camera cam) cameras.Add(cam);
            // While Engine.hold is above zero (a scene builder or resource loader runs), a new
            // component waits for WakeAll. Unity's AddComponent instead calls Awake and OnEnable
            // at once on an active object.
            if (hold > 0 || !c.go.activeInHierarchy) return;
            if (c is Behaviour b) Wake(b); else EnableComponent(c);
        }

        // A built-in component that is not a Behaviour follows its object's activity.
        static void EnableComponent(Component c)
        {
            if (c.engineEnabled) return;
            c.engineEnabled = true;
            c.EngineEnable();
        }

        static void DisableComponent(Component c)
        {
            if (!c.engineEnabled) return;
            c.engineEnabled = false;
            c.EngineDisable();
        }

        // Awake once, then OnEnable if enabled (Awake runs even for a disabled script, as in Unity).
        static void Wake(Behaviour b)
        {
            var mb = b as MonoBehaviour;
            if (!b.awoken)
            {
                b.awoken = true;
                if (mb != null)
                {
                    live.Add(mb);
                    startQueue.Add(mb);
                    Messages.Send(mb, "Awake", null);
                }
            }
            if (!Object.Alive(b) || !b.go.activeInHierarchy || !b.enabled || b.enableSent) return;
            b.enableSent = true;
            b.EngineEnable();
            if (mb != null) Messages.Send(mb, "OnEnable", null);
        }

        static void Unenable(Behaviour b)
        {
            if (!b.enableSent) return;
            b.enableSent = false;
            b.EngineDisable();
            if (b is MonoBehaviour mb) Messages.Send(mb, "OnDisable", null);
        }

        // go has just become active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            if (hold > 0) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                if (!Object.Alive(c) || c.go != go) continue;
                if (c is Behaviour b) Wake(b); else EnableComponent(c);
            }
            foreach (Transform ch in go.tr.children.ToArray())
                if (ch.go.activeInHierarchy) Activate(ch.go);
        }

        // go has just stopped being active in the hierarchy: OnDisable, and its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (!Object.Alive(c)) continue;
                if (c is Behaviour b) Unenable(b); else DisableComponent(c);
                if (c is MonoBehaviour mb) StopCoroutines(mb, co => true);
            }
            foreach (Transform ch in go.tr.children.ToArray())
                if (ch.go.activeSelf) Deactivate(ch.go);
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.go == null || !b.awoken || !b.go.activeInHierarchy) return;
            if (b.enabled) Wake(b); else Unenable(b);
        }

        // After a scene builder: Awake and OnEnable for every active object not yet awake.
        internal static void WakeAll()
        {
            foreach (GameObject r in roots.ToArray())
                if (Object.Alive(r) && r.activeInHierarchy) Activate(r);
        }

        static void RunStarts()
        {
            if (startQueue.Count == 0) return;
            foreach (MonoBehaviour mb in startQueue.ToArray())
            {
                if (mb.destroyed) { startQueue.Remove(mb); continue; }
                if (mb.started || !mb.enableSent) continue;
                startQueue.Remove(mb);
                mb.started = true;
                Messages.Send(mb, "Start", null);
            }
        }

        static void RunMessage(string message)
        {
            foreach (MonoBehaviour mb in live.ToArray())
                if (mb.started && mb.enableSent && !mb.destroyed) Messages.Send(mb, message, null);
        }

        // ---- the frame ----
        internal static void Frame()
        {
            // Each frame lasts a fixed 1 / EngineHost.FrameRate on the simulated clock, not the
            // real time that has passed, as in Unity.
            Time.Advance(1f / EngineHost.FrameRate);
            Input.BeginFrame();
            SceneManager.ProcessPending(); // a load asked for between frames (the host's input) is in place first
            foreach (Action a in atNextFrame.ToArray()) { atNextFrame.Remove(a); try { a(); } catch (Exception e) { Debug.EngineException(e); } }
            RunStarts();
            while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
            {
                Time.BeginFixedStep();
                Physics.Simulate(Time.fixedDeltaTime);
                Time.EndFixedStep();
            }
            RunStarts();
            RunMessage("Update");
            RunInvokes();
            ResumeCoroutines(Wait.NextFrame);
            RunStarts();
            RunMessage("LateUpdate");
            ResumeCoroutines(Wait.EndOfFrame);
            FlushDestroys();
            SceneManager.ProcessPending();
        }

        // For the outside SDK stand-ins (a login dialog, an ad): runs the action in the first frame at least this much
        // unscaled time from now.
        internal static void AfterRealtime(float seconds, Action action)
        {
            float at = Time.realtimeSinceStartup + seconds - 1e-4f;
            Action check = null;
            check = () => { if (Time.realtimeSinceStartup < at) atNextFrame.Add(check); else action(); };
            atNextFrame.Add(check);
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, rate = rate });

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            foreach (InvokeEntry e in invokes)
                if (e.owner == (object)owner && (method == null || e.method == method)) e.dead = true;
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Exists(e => !e.dead && e.owner == (object)owner && (method == null || e.method == method));

        static void RunInvokes()
        {
            float now = Time.time;
            foreach (InvokeEntry e in invokes.Where(e => !e.dead && e.time <= now).OrderBy(e => e.time).ToList())
            {
                if (e.dead) continue;
                if (e.owner.destroyed) { e.dead = true; continue; }
                if (e.rate < 0) e.dead = true; else e.time += Math.Max(e.rate, 1e-5f);
                if (!Messages.Send(e.owner, e.method, null))
                    Debug.EngineError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
            invokes.RemoveAll(e => e.dead);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) { Debug.EngineError("Coroutine couldn't be started: the routine is null."); return null; }
            if (!Object.Alive(owner) || owner.go == null || !owner.go.activeInHierarchy)
            {
                Debug.EngineError("Coroutine couldn't be started because the the game object '" + (owner.go != null ? owner.go.name : "") + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, methodName = method };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == (object)owner && !co.done && which(co)) co.done = true;
        }

        // Runs the coroutine up to its next yield (nested IEnumerators run inside it, as Unity does).
        static void Step(Coroutine co)
        {
            while (!co.done)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                object current = null;
                try
                {
                    more = top.MoveNext();
                    if (more) current = top.Current;
                }
                catch (Exception e)
                {
                    Debug.EngineException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count > 0) continue;
                    co.done = true;
                    foreach (Coroutine w in coroutines.ToArray())
                        if (!w.done && w.wait == Wait.Coroutine && w.waitFor == co) Step(w);
                    return;
                }
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFrame = Time.frameCount;
                co.waitPhase = phase;
                co.waitFor = null;
                co.waitOp = null;
                switch (current)
                {
                    case WaitForSeconds w: co.wait = Wait.Seconds; co.waitTime = Time.time + w.seconds; break;
                    case WaitForEndOfFrame _: co.wait = Wait.EndOfFrame; break;
                    case Coroutine other when !other.done: co.wait = Wait.Coroutine; co.waitFor = other; break;
                    case AsyncOperation op: co.wait = Wait.Operation; co.waitOp = op; break;
                    default: co.wait = Wait.NextFrame; break;
                }
                return;
            }
        }

        static void ResumeCoroutines(Wait pass)
        {
            long thisPhase = ++phase;
            int frame = Time.frameCount;
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done || co.waitPhase >= thisPhase) continue;
                bool ready;
                switch (co.wait)
                {
                    case Wait.NextFrame: ready = pass == Wait.NextFrame && frame > co.waitFrame; break;
                    case Wait.Seconds: ready = pass == Wait.NextFrame && frame > co.waitFrame && Time.time >= co.waitTime; break;
                    case Wait.Operation: ready = pass == Wait.NextFrame && frame > co.waitFrame && co.waitOp.isDone; break;
                    default: ready = co.wait == pass; break;
                }
                if (ready) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destruction ----
        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is GameObject g && g.IsPrefabPart || obj is Component c && c.go != null && c.go.IsPrefabPart)
            {
                Debug.EngineError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (t > 0f) timedDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            else destroyQueue.Add(obj);
        }

        internal static void FlushDestroys()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
                if (timedDestroys[i].Value <= Time.time) { destroyQueue.Add(timedDestroys[i].Key); timedDestroys.RemoveAt(i); }
            for (int round = 0; round < 100 && destroyQueue.Count > 0; round++)
            {
                Object[] batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (Object o in batch) if (Object.Alive(o)) DestroyNow(o);
            }
            Compact();
        }

        internal static void DestroyNow(Object o)
        {
            if (o is GameObject go) DestroyGameObject(go);
            else if (o is Component c) DestroyComponent(c);
            else o.destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            SendOnDestroy(go);
            Transform t = go.tr;
            if (t.parentT != null) t.parentT.children.Remove(t);
            else { roots.Remove(go); prefabs.Remove(go); }
            Kill(go);
        }

        static void SendOnDestroy(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Messages.Send(mb, "OnDestroy", null);
            foreach (Transform ch in go.tr.children.ToArray()) SendOnDestroy(ch.go);
        }

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) Forget(c);
            foreach (Transform ch in go.tr.children) Kill(ch.go);
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                CancelInvokes(mb, null);
                StopCoroutines(mb, co => true);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Transform)
            {
                Debug.EngineError("Can't destroy Transform component of '" + c.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead. Destroying the transform component is not allowed.");
                return;
            }
            if (c.go != null)
            {
                if (c is Behaviour b)
                {
                    Unenable(b);
                    if (b is MonoBehaviour mb && mb.awoken) Messages.Send(mb, "OnDestroy", null);
                }
                else DisableComponent(c);
                c.go.components.Remove(c);
            }
            Forget(c);
        }

        // Drops destroyed entries from the engine's lists.
        internal static void Compact()
        {
            live.RemoveAll(o => o.destroyed);
            startQueue.RemoveAll(o => o.destroyed);
            colliders.RemoveAll(o => o.destroyed);
            bodies.RemoveAll(o => o.destroyed);
            cameras.RemoveAll(o => o.destroyed);
            invokes.RemoveAll(e => e.dead);
            coroutines.RemoveAll(c => c.done);
        }

        // ---- scenes ----
        // Destroys every scene root not kept by DontDestroyOnLoad, runs the builder with lifecycle held,
        // then Awake/OnEnable for the new objects, then sceneLoaded; Start comes before their first Update.
        internal static void LoadScene(Scene scene, Action build)
        {
            foreach (GameObject go in roots.ToArray())
                if (!go.dontDestroy) DestroyGameObject(go);
            Compact();
            SceneManager.activeScene = scene;
            Build(build);
            SceneManager.RaiseLoaded(scene);
            FlushDestroys();
        }

        // Runs host building code with Awake/OnEnable held back, then wakes what it made.
        internal static void Build(Action build)
        {
            hold++;
            try { build(); }
            finally { hold--; }
            if (hold == 0) WakeAll();
        }

        internal static void Reset()
        {
            roots.Clear(); prefabs.Clear(); colliders.Clear(); bodies.Clear(); cameras.Clear();
            live.Clear(); startQueue.Clear(); coroutines.Clear(); invokes.Clear();
            destroyQueue.Clear(); timedDestroys.Clear(); atNextFrame.Clear();
            hold = 0;
            if (OnReset != null)
                foreach (Action hook in OnReset.GetInvocationList())
                    try { hook(); } catch (Exception e) { Debug.EngineException(e); }
        }
    }

    // Finds and calls script methods by name (public or private, inherited), as Unity's messages do.
    internal static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // argc: the number of parameters wanted, or -1 for any.
        internal static MethodInfo Find(Type type, string name, int argc)
        {
            var key = (type, name, argc);
            if (cache.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && (argc < 0 || m.GetParameters().Length == argc)) { found = m; break; }
            cache[key] = found;
            return found;
        }

        internal static bool Has(Type type, string name) => Find(type, name, 1) != null || Find(type, name, 0) != null;

        // Calls the method (with args, or without when it takes none); an IEnumerator result runs as a
        // coroutine. False when the script has no such method. An exception is logged, as Unity does.
        internal static bool Send(MonoBehaviour target, string name, object[] args)
        {
            int argc = args == null ? 0 : args.Length;
            MethodInfo m = Find(target.GetType(), name, argc) ?? (argc > 0 ? Find(target.GetType(), name, 0) : null);
            if (m == null) return false;
            object result;
            try { result = m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Debug.EngineException(e.InnerException ?? e); return true; }
            catch (ArgumentException e) { Debug.EngineException(e); return true; }
            if (result is IEnumerator routine) Engine.StartCoroutine(target, routine, name);
            return true;
        }
    }
}
