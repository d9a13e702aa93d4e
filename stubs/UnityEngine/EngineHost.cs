// NOT a Unity API: the host side of the Unity engine stand-in. Unity's player would load the scenes from
// the build, run the frame loop and feed the touch screen; here the host program (example/) and the tests
// do it through this class: they register a builder per scene and the resources, start the game, run
// frames on the simulated clock and set the input.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const int FrameRate = 30;

        static readonly Dictionary<string, Func<Object>> resourceLoaders = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> loadedResources = new Dictionary<string, Object>();

        // Set by Application.Quit.
        public static bool QuitRequested { get; internal set; }

        // The builder creates the scene's objects, components and references; Awake/OnEnable run after it.
        public static void RegisterScene(int buildIndex, string name, Action build) => SceneManager.Register(buildIndex, name, build);

        // What Resources.Load(path) returns (loaded once, with lifecycle held; a GameObject becomes a prefab asset).
        public static void RegisterResource(string path, Func<Object> load) => resourceLoaders[path] = load;

        internal static Object LoadResource(string path)
        {
            if (loadedResources.TryGetValue(path, out Object o) && Object.Alive(o)) return o;
            if (!resourceLoaders.TryGetValue(path, out Func<Object> load)) return null;
            Engine.Build(() =>
            {
                o = load();
                if (o is GameObject go) MakePrefab(go);
            });
            loadedResources[path] = o;
            return o;
        }

        // Turns a built object into a prefab asset: out of the scene, no lifecycle calls or updates, kept across
        // scene loads, unseen by Find/FindObjectsOfType; Instantiate makes ordinary scene copies of it.
        // Build prefabs inside a scene builder or a resource loader, where Awake/OnEnable are held back.
        public static GameObject MakePrefab(GameObject go)
        {
            if (go.tr.parentT != null) go.tr.SetParent(null, true);
            bool wasActive = go.activeInHierarchy;
            Engine.roots.Remove(go);
            if (!go.isPrefab) Engine.prefabs.Add(go);
            go.isPrefab = true;
            if (wasActive) Engine.Deactivate(go);
            return go;
        }

        // Loads the first scene now (Awake, OnEnable, sceneLoaded); Start comes in the first Frame().
        public static void StartGame(int sceneIndex = 0) => SceneManager.LoadNow(sceneIndex);

        // One frame of 1/30 s of real time (game time scaled by Time.timeScale).
        public static void Frame() => Engine.Frame();

        // The app closes: the objects are destroyed (OnDisable, OnDestroy) and PlayerPrefs saved.
        public static void Shutdown()
        {
            // No OnApplicationQuit is sent here; Unity's player sends it to every script before
            // the objects get OnDisable and OnDestroy.
            foreach (GameObject go in Engine.roots.ToArray()) Engine.DestroyNow(go);
            Engine.Compact();
            PlayerPrefs.Save();
        }

        // For several runs in one process: forgets every object, scene, resource, the clock, input and the
        // PlayerPrefs cache (read again from the data folder, BAIKOH_DATA, at next use). No callbacks run.
        public static void Reset()
        {
            Engine.Reset();
            SceneManager.Reset();
            resourceLoaders.Clear();
            loadedResources.Clear();
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Random.Reset();
            PlayerPrefs.Reset();
            Debug.Reset();
            Physics.Reset();
        }

        // An exception from a script the host called (an event it sent): reported as one from a script's Update.
        public static void ScriptException(Exception e) => Debug.EngineException(e);

        // ---- input for the next frame ----
        public static void SetTouch(TouchPhase phase, Vector2 screenPos) => Input.SetTouch(phase, screenPos);
        public static void ClearTouches() => Input.ClearTouches();
        public static void PressKey(KeyCode key) => Input.PressKey(key);

        // Every scene GameObject (DontDestroyOnLoad ones last), depth-first in hierarchy order.
        public static List<GameObject> AllObjects(bool includeInactive) => Engine.Hierarchy(includeInactive);
    }
}
