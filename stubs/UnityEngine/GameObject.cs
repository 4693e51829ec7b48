// Stand-in for the Unity engine's GameObject (Unity is not on this machine).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroy, template;
        bool active = true;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool template)
        {
            this.name = name;
            this.template = template;
            // Every object gets a RectTransform, unlike Unity, where a new GameObject gets a plain
            // Transform.
            transform = new RectTransform();
            transform.gameObject = this;
            components.Add(transform);
            if (!template) Engine.objects.Add(this);
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return !template && ActiveChain; } }
        internal bool ActiveChain { get { return active && (transform.parent == null || transform.parent.gameObject.ActiveChain); } }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Propagate(!was);
        }

        internal void Propagate(bool on)
        {
            foreach (Component c in components.ToArray())
            {
                if (destroyed || activeInHierarchy != on) return;
                if (c is MonoBehaviour mb && !mb.destroyed) { if (on) mb.Activate(); else mb.Deactivate(); }
            }
            foreach (Transform t in transform.children.ToArray())
                if (t.gameObject.active) t.gameObject.Propagate(on);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            Cloner.FillSerialized(c);
            components.Add(c);
            if (c is MonoBehaviour mb && !template)
            {
                Engine.behaviours.Add(mb);
                if (activeInHierarchy) mb.Activate();
            }
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<T> list = new List<T>();
            Collect(list);
            return list.ToArray();
        }

        void Collect<T>(List<T> list)
        {
            if (!ActiveChain) return;
            foreach (Component c in components) if (c is T t) list.Add(t);
            foreach (Transform child in transform.children) child.gameObject.Collect(list);
        }

        /// <summary>
        /// Looks at inactive objects too, unlike Unity's GetComponentInParent without
        /// includeInactive, which returns only components on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name)
        {
            bool rootOnly = name.StartsWith("/");
            string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (go.name != parts[0] || !go.activeInHierarchy || (rootOnly && go.transform.parent != null)) continue;
                Transform t = parts.Length == 1 ? go.transform : go.transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour mb) { mb.Deactivate(); mb.Kill(); }
            components.Remove(c);
            c.destroyed = true;
        }

        internal void DestroyNow()
        {
            if (destroyed) return;
            if (activeInHierarchy) { active = false; Propagate(false); }
            Transform p = transform.parent;
            DestroyTree();
            if (p != null) p.children.Remove(transform);
        }

        void DestroyTree()
        {
            foreach (Component c in components.ToArray()) if (c is MonoBehaviour mb) mb.Kill();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.DestroyTree();
            foreach (Component c in components) c.destroyed = true;
            destroyed = true;
            Engine.objects.Remove(this);
        }
    }
}
