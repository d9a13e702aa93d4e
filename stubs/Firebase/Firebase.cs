// Stand-in for the Firebase Unity SDK (Firebase, Firebase.Extensions; Auth.cs, Database.cs, Storage.cs): the
// game's server, kept under BAIKOH_CLOUD and shared by every process that names the same folder. Its tasks
// complete at once (the work is local); ContinueWithOnMainThread runs their continuations on the main thread in
// a later frame, as the SDK's extension does, through a hidden object that keeps itself across scenes.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public class FirebaseException : Exception
    {
        public FirebaseException(string message) : base(message)
        {
        }
    }

    // The main-thread loop: each frame it runs the queued continuations, polls the database and hands its
    // listeners one change event, so writes made apart reach them in frames apart, as over a network.
    internal sealed class FirebaseLoop : MonoBehaviour
    {
        static FirebaseLoop loop;
        static readonly Queue<Action> work = new Queue<Action>();
        static readonly Queue<Action> events = new Queue<Action>();

        internal static void Ensure()
        {
            if (loop != null) return;
            GameObject go = new GameObject("FirebaseLoop");
            DontDestroyOnLoad(go);
            loop = go.AddComponent<FirebaseLoop>();
        }

        internal static void Post(Action action)
        {
            work.Enqueue(action);
        }

        internal static void PostEvent(Action action)
        {
            events.Enqueue(action);
        }

        void Update()
        {
            Action[] now = work.ToArray();
            work.Clear();
            foreach (Action a in now) Run(a);
            Database.FirebaseDatabase.Poll();
            if (events.Count > 0) Run(events.Dequeue());
        }

        // The app closing (this object goes only then) is this client's disconnection; the server's clock has run
        // on to where this phone's stopped.
        void OnDestroy()
        {
            Database.FirebaseDatabase.Disconnect();
            Functions.CloudFunctions.Now();
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.EngineException(e); // as an exception escaping a script's Update
            }
        }
    }
}

namespace Firebase.Extensions
{
    public static class TaskExtension
    {
        /// <summary>
        /// Returns nothing here, while the SDK's version returns a Task that completes after the
        /// continuation has run, so nothing can be chained after it.
        /// </summary>
        public static void ContinueWithOnMainThread(this Task task, Action<Task> continuation)
        {
            FirebaseLoop.Ensure();
            task.ContinueWith(t => FirebaseLoop.Post(() => continuation(t)), TaskContinuationOptions.ExecuteSynchronously);
        }

        public static void ContinueWithOnMainThread<T>(this Task<T> task, Action<Task<T>> continuation)
        {
            FirebaseLoop.Ensure();
            task.ContinueWith(t => FirebaseLoop.Post(() => continuation(t)), TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
