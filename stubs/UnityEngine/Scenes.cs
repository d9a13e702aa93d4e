// Stand-in for UnityEngine.SceneManagement (Unity engine): scenes are built by the builders the host
// registered (EngineHost.RegisterScene). A load takes effect at the end of the frame (one asked for between
// frames, before the next frame's Updates); an async load reaches progress 0.9 the next frame and is activated
// at the end of a frame once allowSceneActivation.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Unity also has LoadSceneMode.Additive. Only single loads exist here, so sceneLoaded handlers
    /// always receive Single.
    /// </summary>
    public enum LoadSceneMode { Single = 0 }

    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        sealed class Entry
        {
            internal int index;
            internal string name;
            internal System.Action build;
        }

        sealed class Request
        {
            internal Entry entry;
            internal AsyncOperation op;   // null for LoadScene
        }

        static readonly List<Entry> registered = new List<Entry>();
        static readonly List<Request> pending = new List<Request>();
        internal static Scene activeScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => activeScene;

        public static void LoadScene(string sceneName) => Queue(Find(sceneName, -1), false);
        public static void LoadScene(int sceneBuildIndex) => Queue(Find(null, sceneBuildIndex), false);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Queue(Find(sceneName, -1), true);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => Queue(Find(null, sceneBuildIndex), true);

        static Entry Find(string name, int index)
        {
            Entry e = registered.Find(r => name != null ? r.name == name : r.index == index);
            if (e == null)
                Debug.EngineError(name != null
                    ? "Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."
                    : "Cannot load scene: Invalid scene with build index: " + index);
            return e;
        }

        static AsyncOperation Queue(Entry e, bool async)
        {
            if (e == null) return null;
            var r = new Request { entry = e, op = async ? new AsyncOperation() : null };
            pending.Add(r);
            return r.op;
        }

        internal static void Register(int index, string name, System.Action build)
        {
            registered.RemoveAll(r => r.index == index || r.name == name);
            registered.Add(new Entry { index = index, name = name, build = build });
        }

        // Loads now (the host's first scene).
        internal static void LoadNow(int index)
        {
            Entry e = Find(null, index);
            if (e != null) Load(e);
        }

        static void Load(Entry e)
        {
            Engine.LoadScene(new Scene { buildIndex = e.index, name = e.name }, e.build);
        }

        // End of frame: the first pending load goes ahead (an async one once it may activate).
        internal static void ProcessPending()
        {
            if (pending.Count == 0) return;
            Request r = pending[0];
            if (r.op != null && (r.op.progress < 0.9f || !r.op.allowSceneActivation))
            {
                r.op.progress = 0.9f;
                return;
            }
            pending.RemoveAt(0);
            Load(r.entry);
            r.op?.Complete();
        }

        internal static void RaiseLoaded(Scene scene)
        {
            if (sceneLoaded == null) return;
            foreach (UnityAction<Scene, LoadSceneMode> handler in sceneLoaded.GetInvocationList())
                try { handler(scene, LoadSceneMode.Single); } catch (System.Exception ex) { Debug.EngineException(ex); }
        }

        internal static void Reset()
        {
            registered.Clear();
            pending.Clear();
            sceneLoaded = null;
            activeScene = default(Scene);
        }
    }
}
