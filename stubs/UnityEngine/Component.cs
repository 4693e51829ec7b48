// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and coroutines (Unity is not on this machine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (this is MonoBehaviour mb && gameObject.activeInHierarchy) { if (value) mb.Activate(); else mb.Deactivate(); }
            }
        }
        public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnabled;

        public static void print(object message) { Debug.Log(message); }

        internal void Activate()
        {
            if (Engine.loading) return;
            if (!awoken) { awoken = true; Call("Awake"); }
            if (enabled && !onEnabled && !destroyed && gameObject.activeInHierarchy) { onEnabled = true; Call("OnEnable"); }
        }

        internal void Deactivate()
        {
            if (!onEnabled) return;
            onEnabled = false;
            Call("OnDisable");
            if (!gameObject.activeInHierarchy) StopAllCoroutines();
        }

        internal void Kill()
        {
            StopAllCoroutines();
            if (awoken && !destroyed) Call("OnDestroy");
            destroyed = true;
        }

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal void Call(string method)
        {
            Type type = GetType();
            if (!methods.TryGetValue((type, method), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, method)] = m;
            }
            if (m == null) return;
            try { m.Invoke(this, null); }
            catch (TargetInvocationException e) { Engine.Write("Exception: " + e.InnerException); }
        }

        /// <summary>
        /// Starts the coroutine and runs its first step even when the owner's game object is
        /// inactive or the behaviour is destroyed, unlike Unity, which logs an error and starts
        /// nothing for a coroutine on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine { owner = this };
            co.stack.Push(routine);
            Engine.coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines()
        {
            foreach (Coroutine co in Engine.coroutines) if (co.owner == this) co.done = true;
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object wait;
        internal double resumeAt;
        internal int frame;

        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (wait is WaitForEndOfFrame) return endOfFrame && frame <= Engine.frame;
            if (endOfFrame || frame >= Engine.frame) return false;
            if (wait is WaitForSeconds) return Engine.time >= resumeAt - 1e-5;
            if (wait is Coroutine c) return c.done;
            return true;
        }

        internal void Step()
        {
            while (!done && stack.Count > 0)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Engine.Write("Exception: " + ex); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                wait = e.Current;
                frame = Engine.frame + (wait is WaitForEndOfFrame && Engine.inEndOfFrame ? 1 : 0);
                if (wait is IEnumerator inner) { stack.Push(inner); continue; }
                if (wait is WaitForSeconds w) resumeAt = Engine.time + w.seconds;
                return;
            }
            done = true;
        }
    }
}
