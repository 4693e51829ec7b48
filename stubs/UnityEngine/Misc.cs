// Stand-in for the Unity engine's Time, Debug, Random, PlayerPrefs, Application, attributes, UnityEvent and Android bridge (Unity is not on this machine).
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Write("" + message); }
        public static void LogWarning(object message) { Engine.Write("Warning: " + message); }
        public static void LogError(object message) { Engine.Write("Error: " + message); }
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// Results fall in [min, max), since NextDouble stays below 1, whereas Unity's float Range
        /// can return max; System.Random also gives other numbers than Unity for the same seed.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary, which starts empty in each process, whereas Unity's
        /// PlayerPrefs keep them between runs.
        /// </summary>
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) { return prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteAll() { prefs.Clear(); }
        public static void Save()
        {
            StringBuilder sb = new StringBuilder();
            foreach (var kv in prefs) sb.Append(kv.Key).Append('=').Append(kv.Value).Append('\n');
            File.WriteAllText(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), sb.ToString());
        }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, Android }

    public static class Application
    {
        static string persistent;
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
        public static bool quitRequested;
        public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets", "StreamingAssets"); } }
        public static string persistentDataPath
        {
            get
            {
                // A new temp folder for each process id, unlike Unity's fixed per-app path.
                if (persistent == null) persistent = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "game-persistent-" + Environment.ProcessId)).FullName;
                return persistent;
            }
        }
        public static void OpenURL(string url) { Engine.Write("OpenURL " + url); }
        /// <summary>
        /// Only sets a flag, while Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { quitRequested = true; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }

    public class AndroidJavaObject
    {
        public static readonly Dictionary<string, object> Statics = new Dictionary<string, object>();
        readonly string className;
        public AndroidJavaObject(string className) { this.className = className; }
        public T GetStatic<T>(string fieldName)
        {
            return Statics.TryGetValue(className + "." + fieldName, out object v) ? (T)v : default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        internal readonly List<(Object target, string method)> persistent = new List<(Object, string)>();
        readonly List<UnityAction> calls = new List<UnityAction>();

        internal void AddPersistentListener(Object target, string method) { persistent.Add((target, method)); }
        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (var (target, method) in persistent.ToArray())
            {
                if (!target) continue;
                MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                try { m.Invoke(target, null); }
                catch (TargetInvocationException e) { Engine.Write("Exception: " + e.InnerException); }
            }
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}
