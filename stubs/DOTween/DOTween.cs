// Stand-in for the DOTween tween library's core: tweens, sequences and the engine that runs them (DOTween is not on this machine).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only four of DOTween's eases exist here; DOTween has many more, such as InQuad and
    /// InOutSine.
    /// </summary>
    public enum Ease { Unset, Linear, InBack, OutBack }

    /// <summary>
    /// DOTween also has FastBeyond360 and WorldAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, LocalAxisAdd }

    public abstract class Tween
    {
        internal float duration, elapsed;
        internal int loops = 1, loopsDone;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal bool active = true, doneInSequence;
        internal object target;

        internal abstract void Render(float time);
        internal abstract void Rewind();
        internal abstract bool Alive();

        internal void Step(float dt)
        {
            if (!Alive()) { active = false; return; }
            elapsed += dt;
            while (active)
            {
                if (elapsed < duration - 1e-4f) { Render(elapsed); return; }
                Render(duration);
                if (!active) return;
                loopsDone++;
                if (loops >= 0 && loopsDone >= loops) { Complete(false); return; }
                elapsed = Mathf.Max(0, elapsed - duration);
                Rewind();
                if (duration <= 0) return;
            }
        }

        internal void Complete(bool jump)
        {
            if (jump && Alive()) Render(duration);
            active = false;
            Call(onComplete);
        }

        // As DOTween's safe mode: a callback that throws is logged and the other tweens go on.
        internal static void Call(TweenCallback callback)
        {
            try { if (callback != null) callback(); }
            catch (Exception e) { Debug.LogWarning("DOTween callback: " + e.GetType().Name + ": " + e.Message); }
        }
    }

    public class Tweener : Tween
    {
        internal Func<Action<float>> startup;
        Action<float> set;

        internal override bool Alive() { return !(target is UnityEngine.Object o) || o; }

        internal override void Render(float time)
        {
            if (set == null) set = startup();
            set(duration > 0 ? Evaluate(ease, Mathf.Clamp01(time / duration)) : 1);
        }

        internal override void Rewind() { if (set != null) set(0); }

        static float Evaluate(Ease e, float t)
        {
            const float s = 1.70158f;
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return t * t * ((s + 1) * t - s);
                case Ease.OutBack: t -= 1; return t * t * ((s + 1) * t + s) + 1;
                default: return 1 - (1 - t) * (1 - t); // Unset: DOTween's default, OutQuad
            }
        }
    }

    /// <summary>
    /// Only Append is here; DOTween's sequences also offer Join, Insert, intervals and callbacks.
    /// </summary>
    public class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> children = new List<KeyValuePair<float, Tween>>();

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            children.Add(new KeyValuePair<float, Tween>(duration, t));
            // The appended tween's own loops are ignored: one run of it is counted and played,
            // whereas DOTween gives a nested tween the time of all its loops.
            duration += t.duration;
            return this;
        }

        internal override bool Alive() { return children.TrueForAll(c => c.Value.Alive()); }

        internal override void Render(float time)
        {
            foreach (var c in children.ToArray())
            {
                if (time < c.Key || !active) break;
                Tween t = c.Value;
                float local = Mathf.Min(time - c.Key, t.duration);
                t.Render(local);
                if (local >= t.duration - 1e-4f && !t.doneInSequence)
                {
                    t.doneInSequence = true;
                    Call(t.onComplete);
                }
            }
        }

        internal override void Rewind()
        {
            for (int i = children.Count - 1; i >= 0; i--)
            {
                children[i].Value.Rewind();
                children[i].Value.doneInSequence = false;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        static DOTween()
        {
            Engine.Resetting += () => { tweens.Clear(); driver = null; };
        }

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenComponent>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.active) t.Step(dt);
            tweens.RemoveAll(t => !t.active);
        }

        internal static void Kill(object target, bool complete)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || !ReferenceEquals(t.target, target)) continue;
                if (complete) t.Complete(true); else t.active = false;
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(Time.deltaTime); }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// Play returns the tween unchanged: tweens here run from the moment they are added and
        /// cannot be paused, whereas DOTween's Play resumes a paused tween.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween { return t; }
    }
}

namespace DG.Tweening.Core { class Placeholder { } }
namespace DG.Tweening.Plugins { class Placeholder { } }
namespace DG.Tweening.Plugins.Options { class Placeholder { } }
namespace DG.Tweening.Plugins.Core.PathCore { class Placeholder { } }
