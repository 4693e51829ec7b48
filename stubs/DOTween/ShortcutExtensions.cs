// Stand-in for DOTween's shortcut extension methods on transforms, UI graphics and sprites (DOTween is not on this machine).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // startup runs when the tween starts: it reads the start value and returns the setter of eased progress k.
        static Tweener To(object target, float duration, Func<Action<float>> startup)
        {
            return DOTween.Add(new Tweener { target = target, duration = duration, startup = startup });
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, duration, () => { Vector3 s = t.localScale; return k => t.localScale = Vector3.LerpUnclamped(s, endValue, k); });
        }

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(t, duration, () => { Vector3 s = t.position; return k => t.position = Vector3.LerpUnclamped(s, endValue, k); });
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
        {
            return To(t, duration, () => { Vector3 s = t.localPosition; return k => t.localPosition = Vector3.LerpUnclamped(s, endValue, k); });
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration)
        {
            return To(t, duration, () =>
            {
                float s = t.localPosition.x;
                return k => { Vector3 p = t.localPosition; p.x = Mathf.LerpUnclamped(s, endValue, k); t.localPosition = p; };
            });
        }

        // Adds only the change since the last step, so several of these can move one target at once.
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 byValue, float duration)
        {
            return To(t, duration, () =>
            {
                Vector3 done = Vector3.zero;
                return k => { Vector3 now = byValue * k; t.localPosition += now - done; done = now; };
            });
        }

        // Fast turns each angle the short way to the end; LocalAxisAdd adds endValue to the angles.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(t, duration, () =>
            {
                Vector3 s = t.localEulerAngles, by = endValue;
                if (mode == RotateMode.Fast) by = new Vector3(Turn(s.x, endValue.x), Turn(s.y, endValue.y), Turn(s.z, endValue.z));
                return k => t.localEulerAngles = s + by * k;
            });
        }

        static float Turn(float from, float to)
        {
            float d = (to - from) % 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
        {
            return To(t, duration, () => { Vector2 s = t.anchoredPosition; return k => t.anchoredPosition = s + (endValue - s) * k; });
        }

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
        {
            return Fade(g, () => g.color, c => g.color = c, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            return Fade(r, () => r.color, c => r.color = c, endValue, duration);
        }

        static Tweener Fade(object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return To(target, duration, () =>
            {
                float s = get().a;
                return k => { Color c = get(); c.a = Mathf.LerpUnclamped(s, endValue, k); set(c); };
            });
        }

        // Kills the tweens of this target; complete first jumps them to their end and calls their OnComplete.
        public static void DOKill(this Component target, bool complete = false)
        {
            DOTween.Kill(target, complete);
        }
    }
}
