// Stand-in for the Unity player's main loop: the host's part (example and tests) runs frames here (Unity is not on this machine).
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Engine
    {
        public static Action<string> SceneBuilder;
        public static event Action Resetting;
        public static readonly List<string> Log = new List<string>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double at)> pendingDestroy = new List<(Object, double)>();
        internal static int frame;
        internal static double time;
        internal static bool inEndOfFrame, loading;
        internal static string pendingScene;

        // Input.cs delivers the pending input of the frame here.
        static partial void DeliverInput();

        public static void Write(string line)
        {
            Console.WriteLine(line);
            Log.Add(line);
        }

        /// <summary>
        /// Time moves by the dt passed in, and the frame has no FixedUpdate step, unlike the Unity
        /// player loop, which measures deltaTime and also runs FixedUpdate.
        /// </summary>
        public static void Frame(float dt = 1f / 60f)
        {
            frame++;
            time += dt;
            Time.time = (float)time;
            Time.deltaTime = dt;
            DeliverInput();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour mb = behaviours[i];
                if (!mb.started && !mb.destroyed && mb.awoken && mb.isActiveAndEnabled) { mb.started = true; mb.Call("Start"); }
            }
            ForStarted("Update");
            RunCoroutines(false);
            ForStarted("LateUpdate");
            inEndOfFrame = true;
            RunCoroutines(true);
            inEndOfFrame = false;
            DestroyPending();
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.done);
            if (pendingScene != null) LoadPendingScene();
        }

        public static void Run(float seconds)
        {
            double end = time + seconds - 1e-6;
            while (time < end && !Application.quitRequested) Frame();
        }

        public static void Reset()
        {
            for (int i = 0; i < 3 && objects.Count > 0; i++)
                foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) go.DestroyNow();
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            pendingScene = null;
            SceneManager.activeScene = new Scene();
            SceneManager.Clear();
            Resources.cache.Clear();
            Application.quitRequested = false;
            Application.platform = RuntimePlatform.Android;
            AndroidJavaObject.Statics.Clear();
            frame = 0;
            time = 0;
            Time.time = 0;
            Time.deltaTime = 0;
            Log.Clear();
            Resetting?.Invoke();
        }

        static void ForStarted(string method)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled) mb.Call(method);
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner.destroyed) co.done = true;
                if (co.Ready(endOfFrame)) co.Step();
            }
        }

        static void DestroyPending()
        {
            for (int i = 0; i < pendingDestroy.Count; i++)
            {
                var (obj, at) = pendingDestroy[i];
                if (at > time + 1e-5) continue;
                pendingDestroy.RemoveAt(i--);
                Object.DestroyImmediate(obj);
            }
        }

        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null && !go.dontDestroy) go.DestroyNow();
            SceneManager.activeScene = new Scene(name);
            // As a loaded scene file: every object exists and is active before the first Awake.
            loading = true;
            try { SceneBuilder?.Invoke(name); }
            finally { loading = false; }
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) mb.Activate();
            SceneManager.RaiseSceneLoaded();
        }
    }
}
