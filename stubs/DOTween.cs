// Stand-in for the DOTween tweening plugin (DG.Tweening): the real plugin needs Unity's player loop,
// so these tweens are advanced on game time by the stand-in engine calling DOTween.Tick each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only seven ease types exist here; the DOTween plugin defines many more, such as InOutQuad.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InQuad,
        OutQuad,
        InBack,
        OutBack,
        OutElastic
    }

    public delegate void TweenCallback();

    public class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal bool started;
        internal bool active = true;
        internal Action begin;
        internal Action<float> apply;
        internal Action finish;

        internal Tween()
        {
        }

        public bool IsActive()
        {
            return active;
        }

        public void Kill(bool complete = false)
        {
            if (!active)
            {
                return;
            }
            active = false;
            if (complete && target != null)
            {
                Complete();
            }
        }

        internal void Step(float deltaTime)
        {
            if (target == null)
            {
                active = false;
                return;
            }
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed += deltaTime;
            if (elapsed >= duration)
            {
                active = false;
                Complete();
                return;
            }
            apply(Easing.Evaluate(ease, elapsed / duration));
        }

        void Complete()
        {
            if (!started)
            {
                started = true;
                begin();
            }
            finish();
            if (onComplete != null)
            {
                onComplete();
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener()
        {
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        /// <summary>
        /// The fixed seed makes shakes repeat identically from run to run; the plugin takes its
        /// shake randomness from Unity's Random instead.
        /// </summary>
        internal static System.Random random = new System.Random(1);

        internal static Tweener Add(UnityEngine.Object target, float duration, Action begin, Action<float> apply, Action finish)
        {
            Tweener t = new Tweener { target = target, duration = duration, begin = begin, apply = apply, finish = finish };
            tweens.Add(t);
            return t;
        }

        // Tweens made during a Tick (e.g. in OnComplete) start on the next Tick.
        internal static void Tick(float deltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active)
                {
                    t.Step(deltaTime);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }

        /// <summary>
        /// Besides killing every tween, this reseeds the shake generator, which the plugin's
        /// KillAll does not do. It also takes no complete argument and never runs completion
        /// callbacks, whereas the plugin's KillAll(true) completes tweens first.
        /// </summary>
        public static int KillAll()
        {
            int count = 0;
            foreach (Tween t in tweens)
            {
                if (t.active)
                {
                    t.active = false;
                    count++;
                }
            }
            tweens.Clear();
            random = new System.Random(1);
            return count;
        }
    }

    static class Easing
    {
        const float Back = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.InBack:
                    return t * t * ((Back + 1f) * t - Back);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((Back + 1f) * t + Back) + 1f;
                case Ease.OutElastic:
                    if (t <= 0f || t >= 1f)
                    {
                        return t <= 0f ? 0f : 1f;
                    }
                    const float period = 0.3f;
                    return (float)Math.Pow(2.0, -10.0 * t) * Mathf.Sin((t - period / 4f) * 2f * Mathf.PI / period) + 1f;
                default:
                    return t * (2f - t);
            }
        }

        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease == Ease.Unset ? Ease.OutQuad : ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float Snap(float v, bool snapping)
        {
            return snapping ? Mathf.Round(v) : v;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(target, duration, () => from = target.localScale,
                t => target.localScale = Easing.Lerp(from, endValue, t), () => target.localScale = endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(target, duration, () => from = target.localPosition,
                t => target.localPosition = new Vector3(Snap(Easing.Lerp(from.x, endValue.x, t), snapping),
                    Snap(Easing.Lerp(from.y, endValue.y, t), snapping), Snap(Easing.Lerp(from.z, endValue.z, t), snapping)),
                () => target.localPosition = endValue);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return LocalMoveAxis(target, 0, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return LocalMoveAxis(target, 1, endValue, duration, snapping);
        }

        // Only the given axis is written; the others keep whatever the transform has each frame.
        static Tweener LocalMoveAxis(Transform target, int axis, float endValue, float duration, bool snapping)
        {
            float from = 0f;
            Action<float> set = v =>
            {
                Vector3 p = target.localPosition;
                if (axis == 0)
                {
                    p.x = v;
                }
                else
                {
                    p.y = v;
                }
                target.localPosition = p;
            };
            return DOTween.Add(target, duration, () => from = axis == 0 ? target.localPosition.x : target.localPosition.y,
                t => set(Snap(Easing.Lerp(from, endValue, t), snapping)), () => set(endValue));
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            Color from = Color.white;
            return DOTween.Add(target, duration, () => from = target.color,
                t => target.color = new Color(Easing.Lerp(from.r, endValue.r, t), Easing.Lerp(from.g, endValue.g, t),
                    Easing.Lerp(from.b, endValue.b, t), Easing.Lerp(from.a, endValue.a, t)),
                () => target.color = endValue);
        }

        // vibrato waypoints of shrinking random offsets (degrees), from and back to zero; the rotation
        // follows them around the start rotation and finishes exactly on it.
        public static Tweener DOShakeRotation(this Camera target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90)
        {
            Quaternion from = Quaternion.identity;
            Vector3[] points = null;
            return DOTween.Add(target, duration, () =>
                {
                    from = target.transform.localRotation;
                    points = ShakePoints(strength, Math.Max(2, vibrato), randomness);
                },
                t =>
                {
                    float pos = Mathf.Clamp01(t) * (points.Length - 1);
                    int i = Math.Min((int)pos, points.Length - 2);
                    target.transform.localRotation = from * Quaternion.Euler(Easing.Lerp(points[i], points[i + 1], pos - i));
                },
                () => target.transform.localRotation = from);
        }

        static Vector3[] ShakePoints(Vector3 strength, int count, float randomness)
        {
            float mix = Mathf.Clamp01(randomness / 180f);
            Vector3[] points = new Vector3[count + 1];
            for (int i = 1; i < count; i++)
            {
                float decay = 1f - (float)i / count;
                float sign = i % 2 == 0 ? -1f : 1f;
                points[i] = new Vector3(strength.x * ShakeFactor(sign, mix), strength.y * ShakeFactor(sign, mix),
                    strength.z * ShakeFactor(sign, mix)) * decay;
            }
            return points;
        }

        static float ShakeFactor(float sign, float mix)
        {
            return sign * (1f - mix) + ((float)DOTween.random.NextDouble() * 2f - 1f) * mix;
        }

        // A sine fading to zero with vibrato waves per second (at least one); the swing back past the
        // start is scaled by elasticity.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = Vector3.one;
            float halfWaves = Math.Max(2f, (float)Math.Round(2f * vibrato * duration));
            return DOTween.Add(target, duration, () => from = target.localScale,
                t =>
                {
                    float wave = Mathf.Sin(t * halfWaves * Mathf.PI);
                    if (wave < 0f)
                    {
                        wave *= Mathf.Clamp01(elasticity);
                    }
                    target.localScale = from + punch * (wave * (1f - t));
                },
                () => target.localScale = from);
        }
    }
}
