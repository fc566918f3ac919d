// Replacement for DOTween (DG.Tweening): the tween calls that the game's scripts make, interpolated
// for real over the engine stand-in's frames in scaled time, with the eases used.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these four eases exist in this stub, unlike DOTween's much larger set.
    /// </summary>
    public enum Ease { InQuad, OutQuad, OutBack, InCirc }

    public class Tween
    {
        internal UnityEngine.Object target;
        internal Action<float> apply;
        internal Action capture;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal TweenCallback onComplete;
        internal bool started, killed;

        /// <summary>
        /// Kill here takes no complete argument and never fires onComplete, whereas DOTween's
        /// Kill(true) completes the tween first.
        /// </summary>
        public void Kill()
        {
            if (killed) return;
            killed = true;
            DOTween.tweens.Remove(this);
        }

        internal void Update(float dt)
        {
            if (target == null) { Kill(); return; }
            elapsed += dt;
            if (elapsed < delay) return;
            if (!started) { started = true; capture(); }
            float t = duration <= 0 ? 1 : Mathf.Clamp01((elapsed - delay) / duration);
            apply(Eased(t));
            if (t >= 1) { Kill(); onComplete?.Invoke(); }
        }

        float Eased(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            const float c1 = 1.70158f;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutBack: return 1 + (c1 + 1) * (t - 1) * (t - 1) * (t - 1) + c1 * (t - 1) * (t - 1);
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - t * t);
                default: return t * (2 - t);
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();
        static DOTween() => Engine.lateFrame += () => { foreach (var t in tweens.ToList()) if (!t.killed) t.Update(Time.deltaTime); };

        internal static void KillAll()
        {
            foreach (var t in tweens.ToList()) t.Kill();
        }

        internal static Tweener To<T>(UnityEngine.Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            T start = default;
            var tw = new Tweener { target = target, duration = duration };
            tw.capture = () => start = get();
            tw.apply = e => set(lerp(start, end, e));
            tweens.Add(tw);
            return tw;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// A curve set here stays even if SetEase(Ease) is called after it, unlike DOTween, where
        /// the later SetEase replaces the curve.
        /// </summary>
        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween { t.curve = curve; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        static float F(float a, float b, float e) => a + (b - a) * e;
        static Vector3 V(Vector3 a, Vector3 b, float e) => Vector3.LerpUnclamped(a, b, e);
        static Color C(Color a, Color b, float e) => new Color(F(a.r, b.r, e), F(a.g, b.g, e), F(a.b, b.b, e), F(a.a, b.a, e));

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) => DOTween.To(t, () => t.localScale, v => t.localScale = v, end, duration, V);
        public static Tweener DOScale(this Transform t, float end, float duration) => t.DOScale(new Vector3(end, end, end), duration);
        public static Tweener DOScaleY(this Transform t, float end, float duration) =>
            DOTween.To(t, () => t.localScale.y, v => t.localScale = new Vector3(t.localScale.x, v, t.localScale.z), end, duration, F);
        public static Tweener DOMoveX(this Transform t, float end, float duration) =>
            DOTween.To(t, () => t.position.x, v => t.position = new Vector3(v, t.position.y, t.position.z), end, duration, F);
        public static Tweener DOMoveY(this Transform t, float end, float duration) =>
            DOTween.To(t, () => t.position.y, v => t.position = new Vector3(t.position.x, v, t.position.z), end, duration, F);
        public static Tweener DOLocalMoveX(this Transform t, float end, float duration) =>
            DOTween.To(t, () => t.localPosition.x, v => t.localPosition = new Vector3(v, t.localPosition.y, t.localPosition.z), end, duration, F);
        public static Tweener DORotateQuaternion(this Transform t, Quaternion end, float duration) =>
            DOTween.To(t, () => t.rotation, v => t.rotation = v, end, duration, (a, b, e) => Quaternion.Slerp(a, b, e));
        public static Tweener DOColor(this SpriteRenderer r, Color end, float duration) => DOTween.To(r, () => r.color, v => r.color = v, end, duration, C);
        public static Tweener DOColor(this Graphic g, Color end, float duration) => DOTween.To(g, () => g.color, v => g.color = v, end, duration, C);
        public static Tweener DOHorizontalNormalizedPos(this ScrollRect s, float end, float duration) =>
            DOTween.To(s, () => s.horizontalNormalizedPosition, v => s.horizontalNormalizedPosition = v, end, duration, F);
    }
}
