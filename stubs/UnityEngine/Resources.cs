// Stand-in for the Unity engine's Resources and Instantiate: assets from Assets/Resources, prefabs as JSON, cloning (Unity is not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static T Load<T>(string path) where T : Object
        {
            if (!cache.TryGetValue(path, out Object asset)) cache[path] = asset = LoadFile(path);
            if (asset is GameObject go && typeof(Component).IsAssignableFrom(typeof(T))) return (T)(object)go.GetComponent(typeof(T));
            // Images load only as Texture2D, so asking for a Sprite at an image path gives null
            // here, while Unity returns the sprite when the texture is imported as one.
            return asset as T;
        }

        static Object LoadFile(string path)
        {
            // Only the one Assets/Resources folder under the program's base directory is searched,
            // whereas Unity looks in every folder named Resources in the project.
            string dir = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources", Path.GetDirectoryName(path));
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            foreach (string file in Directory.GetFiles(dir, name + ".*"))
            {
                switch (Path.GetExtension(file).ToLowerInvariant())
                {
                    case ".json": return LoadPrefab(file, name);
                    case ".png": case ".jpg":
                        Texture2D tex = new Texture2D(2, 2) { name = name };
                        tex.LoadImage(File.ReadAllBytes(file));
                        return tex;
                    case ".wav": return AudioClip.FromWav(name, File.ReadAllBytes(file));
                }
            }
            return null;
        }

        static GameObject LoadPrefab(string file, string name)
        {
            var fields = new List<(Component, JsonElement)>();
            JsonElement json = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
            GameObject root = Build(json, null, fields);
            if (root.name == "") root.name = name;
            foreach (var (c, f) in fields)
                foreach (JsonProperty p in f.EnumerateObject()) SetMember(c, p.Name, p.Value, root);
            return root;
        }

        static GameObject Build(JsonElement e, Transform parent, List<(Component, JsonElement)> fields)
        {
            GameObject go = new GameObject(Str(e, "name"), true);
            RectTransform rt = (RectTransform)go.transform;
            if (parent != null) rt.SetParent(parent, false);
            if (e.TryGetProperty("active", out JsonElement v)) go.SetActive(v.GetBoolean());
            if (e.TryGetProperty("position", out v)) rt.localPosition = (Vector3)Value(v, typeof(Vector3), null);
            if (e.TryGetProperty("scale", out v)) rt.localScale = (Vector3)Value(v, typeof(Vector3), null);
            if (e.TryGetProperty("size", out v)) rt.sizeDelta = (Vector2)Value(v, typeof(Vector2), null);
            if (e.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    Type t = FindType(c.GetProperty("type").GetString());
                    Component comp = go.AddComponent(t);
                    if (c.TryGetProperty("fields", out JsonElement f)) fields.Add((comp, f));
                }
            if (e.TryGetProperty("children", out v))
                foreach (JsonElement c in v.EnumerateArray()) Build(c, rt, fields);
            return go;
        }

        static string Str(JsonElement e, string key) { return e.TryGetProperty(key, out JsonElement v) ? v.GetString() : ""; }

        internal static Type FindType(string name)
        {
            if (types.TryGetValue(name, out Type found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = a.GetTypes(); } catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type t in all)
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) found = t;
                if (found != null) break;
            }
            if (found == null) throw new Exception("Prefab component type not found: " + name);
            return types[name] = found;
        }

        static void SetMember(object target, string name, JsonElement v, GameObject root)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, All);
                if (f != null) { f.SetValue(target, Value(v, f.FieldType, root, f.GetValue(target))); return; }
            }
            PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
            if (p == null || !p.CanWrite) throw new Exception("Prefab field not found: " + target.GetType().Name + "." + name);
            p.SetValue(target, Value(v, p.PropertyType, root, p.CanRead ? p.GetValue(target) : null));
        }

        static object Value(JsonElement v, Type t, GameObject root, object existing = null)
        {
            if (t == typeof(string)) return v.GetString();
            if (t == typeof(bool)) return v.GetBoolean();
            if (t.IsEnum) return Enum.Parse(t, v.GetString());
            if (t.IsPrimitive) return Convert.ChangeType(v.GetDouble(), t);
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Color))
            {
                float[] n = new float[4] { 0, 0, 0, 1 };
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray()) n[i++] = x.GetSingle();
                if (t == typeof(Vector2)) return new Vector2(n[0], n[1]);
                if (t == typeof(Vector3)) return new Vector3(n[0], n[1], n[2]);
                return new Color(n[0], n[1], n[2], n[3]);
            }
            if (typeof(UnityEvent).IsAssignableFrom(t))
            {
                UnityEvent ev = (UnityEvent)(existing ?? Activator.CreateInstance(t));
                foreach (JsonElement l in v.ValueKind == JsonValueKind.Array ? (IEnumerable<JsonElement>)v.EnumerateArray() : new[] { v })
                {
                    GameObject go = At(root, Str(l, "target"));
                    string method = Str(l, "method");
                    Component c = go.components.Find(x => x.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null);
                    if (c == null) throw new Exception("Prefab event method not found: " + method);
                    ev.AddPersistentListener(c, method);
                }
                return ev;
            }
            if (t.IsArray)
            {
                Array a = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
                int i = 0;
                foreach (JsonElement x in v.EnumerateArray()) a.SetValue(Value(x, t.GetElementType(), root), i++);
                return a;
            }
            if (t == typeof(GameObject)) return At(root, v.GetString());
            if (typeof(Component).IsAssignableFrom(t)) return At(root, v.GetString()).GetComponent(t);
            throw new Exception("Prefab field type not supported: " + t.Name);
        }

        static GameObject At(GameObject root, string path)
        {
            Transform t = path == "" ? root.transform : root.transform.Find(path);
            if (t == null) throw new Exception("Prefab path not found: " + root.name + "/" + path);
            return t.gameObject;
        }
    }

    // Instantiate: a live copy with Unity's serialization semantics.
    static class Cloner
    {
        const BindingFlags All = Resources.All;
        static readonly object Skip = new object();
        static readonly Assembly Stubs = typeof(Object).Assembly;

        internal static Object Clone(Object original)
        {
            GameObject src = original is Component c ? c.gameObject : (GameObject)original;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Build(src, map);
            foreach (var kv in map)
                if (kv.Key is Component from && !(from is Transform)) CopyFields(from, kv.Value, map, typeof(Component));
            copy.name = src.name + "(Clone)";
            if (src.activeSelf) copy.SetActive(true);
            return map[original];
        }

        static GameObject Build(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.SetActive(false);
            map[src] = go;
            RectTransform s = (RectTransform)src.transform, d = (RectTransform)go.transform;
            map[s] = d;
            d.localPosition = s.localPosition;
            d.localScale = s.localScale;
            d.localEulerAngles = s.localEulerAngles;
            d.sizeDelta = s.sizeDelta;
            d.pivot = s.pivot;
            foreach (Component c in src.components)
                if (!(c is Transform)) map[c] = go.AddComponent(c.GetType());
            foreach (Transform child in s.children)
            {
                GameObject cg = Build(child.gameObject, map);
                cg.transform.SetParent(d, false);
                if (child.gameObject.activeSelf) cg.SetActive(true);
            }
            return go;
        }

        // As Unity's serializer: a script's serialized UnityEvent, array and List fields are never null.
        internal static void FillSerialized(Component c)
        {
            for (Type t = c.GetType(); t.Assembly != Stubs; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(All))
                {
                    Type ft = f.FieldType;
                    if (f.IsInitOnly || f.IsNotSerialized || !f.IsPublic && !f.IsDefined(typeof(SerializeField)) || f.GetValue(c) != null) continue;
                    if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (typeof(UnityEvent).IsAssignableFrom(ft) || ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map, Type stop)
        {
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
            for (Type t = from.GetType(); t != stop && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                bool stub = t.Assembly == Stubs;
                foreach (FieldInfo f in t.GetFields(All))
                {
                    if (f.IsInitOnly && !typeof(UnityEvent).IsAssignableFrom(f.FieldType) || f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!stub && !f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    object v = Copy(f.GetValue(from), map, stub);
                    if (v != Skip) f.SetValue(to, v);
                }
            }
        }

        static object Copy(object v, Dictionary<Object, Object> map, bool stub)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object r) ? r : o;
                case string _: return v;
                case UnityEvent ev:
                    UnityEvent e = (UnityEvent)Activator.CreateInstance(ev.GetType());
                    foreach (var (target, method) in ev.persistent) e.AddPersistentListener((Object)Copy(target, map, stub), method);
                    return e;
                case Array a:
                    Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), map, stub), i);
                    return na;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList nl = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object x in l) nl.Add(Copy(x, map, stub));
                    return nl;
            }
            Type t = v.GetType();
            if (t.IsValueType || stub) return v;
            if (!t.IsSerializable) return Skip;
            object copy = Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, typeof(object));
            return copy;
        }
    }
}
