// Stand-in for the DOTween tweening library: tweens that the engine stand-in advances each frame,
// really interpolating the values that the game's shortcuts name, with delays, eases, loops and callbacks.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        OutBack,
        OutElastic,
        OutBounce
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360,
        WorldAxisAdd,
        LocalAxisAdd
    }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onComplete;
        internal bool started, killed;
        /// <summary>Reads the start values when the tween starts, after its delay.</summary>
        internal Action begin;
        /// <summary>Puts the value at the eased position 0..1 (above 1 or below 0 for overshooting eases).</summary>
        internal Action<float> apply;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static readonly System.Random shakeRandom = new System.Random();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return Add(null, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
        }

        internal static Tweener Add(object target, float duration, Action begin, Action<float> apply)
        {
            var tween = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        internal static Tweener Shake(object target, float duration, Vector3 strength, Func<Vector3> get, Action<Vector3> set, bool fadeOut)
        {
            Vector3 origin = Vector3.zero;
            return Add(target, duration, () => origin = get(), t =>
            {
                float left = t >= 1f ? 0f : fadeOut ? 1f - t : 1f;
                set(origin + new Vector3(Offset(strength.x), Offset(strength.y), Offset(strength.z)) * left);
            }).SetEase(Ease.Linear);
        }

        static float Offset(float strength)
        {
            return (float)(shakeRandom.NextDouble() * 2.0 - 1.0) * strength;
        }

        internal static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.killed)
                    continue;
                float dt = deltaTime;
                if (tween.delay > 0f)
                {
                    tween.delay -= dt;
                    if (tween.delay > 0f)
                        continue;
                    dt = -tween.delay;
                    tween.delay = 0f;
                }
                Begin(tween);
                if (tween.killed)
                    continue;
                tween.elapsed += dt;
                float total = tween.duration * tween.loops;
                if (tween.loops >= 0 && tween.elapsed >= total)
                {
                    Complete(tween);
                    continue;
                }
                float position = tween.duration <= 0f ? 1f : (tween.elapsed % tween.duration) / tween.duration;
                tween.apply(Evaluate(tween.ease, position));
            }
            tweens.RemoveAll(t => t.killed);
        }

        static void Begin(Tween tween)
        {
            if (tween.started)
                return;
            tween.started = true;
            tween.begin();
            if (tween.onStart != null)
                tween.onStart();
        }

        internal static void Complete(Tween tween)
        {
            Begin(tween);
            tween.apply(1f);
            tween.killed = true;
            if (tween.onComplete != null)
                tween.onComplete();
        }

        /// <summary>Ends the target's tweens; with complete they first jump to their end and call OnComplete.</summary>
        internal static int Kill(object target, bool complete)
        {
            int count = 0;
            foreach (var tween in tweens.ToArray())
                if (!tween.killed && tween.target == target)
                {
                    count++;
                    if (complete)
                        Complete(tween);
                    else
                        tween.killed = true;
                }
            return count;
        }

        public static void KillAll()
        {
            foreach (var tween in tweens)
                tween.killed = true;
            tweens.Clear();
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutBack:
                    const float s = 1.70158f;
                    t -= 1f;
                    return t * t * ((s + 1f) * t + s) + 1f;
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f)
                        return t;
                    return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
                case Ease.OutBounce:
                    if (t < 1f / 2.75f)
                        return 7.5625f * t * t;
                    if (t < 2f / 2.75f)
                        return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f)
                        return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default:
                    return t * (2f - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        /// <summary>-1 loops for ever.</summary>
        public static T SetLoops<T>(this T tween, int loops) where T : Tween
        {
            tween.loops = loops;
            return tween;
        }

        public static T OnStart<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onStart = action;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        /// <summary>Does nothing on a null tween.</summary>
        public static void Kill(this Tween tween, bool complete = false)
        {
            if (tween == null || tween.killed)
                return;
            if (complete)
                DOTween.Complete(tween);
            else
                tween.killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(object target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = Vector3.zero, to = Vector3.zero;
            return DOTween.Add(target, duration, () => { from = get(); to = end(from); }, t => set(from + (to - from) * t));
        }

        /// <summary>Moves one axis (0 x, 1 y) to endValue; the other axes keep whatever they are at each step.</summary>
        static Tweener Axis(object target, float duration, Func<Vector3> get, Action<Vector3> set, int axis, float endValue)
        {
            float from = 0f;
            return DOTween.Add(target, duration, () => from = get()[axis], t =>
            {
                Vector3 v = get();
                v[axis] = from + (endValue - from) * t;
                set(v);
            });
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.position, v => target.position = v, v => endValue);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, 0, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.position, v => target.position = v, 1, endValue);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localPosition, v => target.localPosition = v, 1, endValue);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, v => endValue);
        }

        /// <summary>LocalAxisAdd adds to the current angles; the other modes go to the given angles.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, v => mode == RotateMode.LocalAxisAdd ? v + endValue : endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, duration, () => target.localScale, v => target.localScale = v, v => endValue);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(Vector3.one * endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Axis(target, duration, () => target.localScale, v => target.localScale = v, 1, endValue);
        }

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOTween.Shake(target, duration, strength, () => target.localScale, v => target.localScale = v, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Shake(target, duration, strength, () => target.localPosition, v => target.localPosition = v, fadeOut);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, 0, endValue);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, 1, endValue);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            Color from = Color.white;
            return DOTween.Add(target, duration, () => from = target.color, t => target.color = Color.LerpUnclamped(from, endValue, t));
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 1f;
            return DOTween.Add(target, duration, () => from = target.color.a, t =>
            {
                var c = target.color;
                c.a = from + (endValue - from) * t;
                target.color = c;
            });
        }
    }
}
