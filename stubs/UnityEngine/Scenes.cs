// Stand-in for the Unity engine's scene manager (Unity is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }

    public struct Scene
    {
        public Scene(string name) { this.name = name; }
        public string name { get; }
        public GameObject[] GetRootGameObjects()
        {
            return Engine.objects.FindAll(go => go.transform.parent == null && !go.dontDestroy).ToArray();
        }
    }

    public static class SceneManager
    {
        internal static Scene activeScene;
        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() { return activeScene; }

        public static void LoadScene(string sceneName)
        {
            Engine.Write("LoadScene " + sceneName);
            Engine.pendingScene = sceneName;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            LoadScene(sceneName);
            // The returned operation has no progress, isDone or allowSceneActivation, unlike
            // Unity's; the load is only queued by LoadScene.
            return new AsyncOperation();
        }

        internal static void RaiseSceneLoaded() { sceneLoaded?.Invoke(activeScene, LoadSceneMode.Single); }
        internal static void Clear() { sceneLoaded = null; }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction { }
}
