// Stand-in for DOTween's entry points, settings and shortcut extensions (DG.Tweening), for running the game without the engine.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => a + (b - a) * f);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => (int)Math.Round(a + (b - a) * (double)f));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(null, () => getter(), v => setter(v), endValue, duration, (a, b, f) => a + (b - a) * f);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // A tween from the current value (read when it starts, after its delay) to endValue.
        internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            T start = default(T);
            return new Tweener(target, duration, () => start = get(), f => set(lerp(start, endValue, f)));
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float f)
        {
            return a + (b - a) * f;
        }

        internal static Color Lerp(Color a, Color b, float f)
        {
            return new Color(a.r + (b.r - a.r) * f, a.g + (b.g - a.g) * f, a.b + (b.b - a.b) * f, a.a + (b.a - a.a) * f);
        }

        // Normalized interpolation along the shorter way.
        internal static Quaternion Lerp(Quaternion a, Quaternion b, float f)
        {
            float s = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w < 0f ? -1f : 1f;
            var q = new Quaternion(a.x + (s * b.x - a.x) * f, a.y + (s * b.y - a.y) * f, a.z + (s * b.z - a.z) * f, a.w + (s * b.w - a.w) * f);
            float n = (float)Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            return new Quaternion(q.x / n, q.y / n, q.z / n, q.w / n);
        }

        private static readonly System.Random random = new System.Random();

        // Random offsets around the start that fade out (if asked) and end back at the start.
        internal static Tweener Shake(object target, Func<Vector3> get, Action<Vector3> set, float duration, Vector3 strength, int vibrato, bool fadeOut)
        {
            Vector3 start = default(Vector3);
            Vector3[] points = null;
            var tweener = new Tweener(target, duration, () =>
            {
                start = get();
                int count = Math.Max(2, (int)(vibrato * duration));
                points = new Vector3[count + 1];
                for (int i = 1; i < count; i++)
                {
                    float k = fadeOut ? 1f - (float)i / count : 1f;
                    points[i] = new Vector3(Next() * strength.x * k, Next() * strength.y * k, Next() * strength.z * k);
                }
            }, f =>
            {
                float x = f * (points.Length - 1);
                int i = Math.Min((int)x, points.Length - 2);
                set(start + Lerp(points[i], points[i + 1], x - i));
            });
            tweener.EaseType = Ease.Linear;
            return tweener;
        }

        private static float Next()
        {
            return (float)(random.NextDouble() * 2.0 - 1.0);
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var sequence = DOTween.Sequence().AppendInterval(delay);
            sequence.Independent = ignoreTimeScale;
            sequence.Completed = callback;
            return sequence;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.Delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.EaseType = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.Loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.Completed = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Add(s.Duration, t);
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            return s.Add(atPosition, t);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.Duration += interval;
            return s;
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            return s.Shift(interval);
        }
    }

    public static class TweenExtensions
    {
        // Nested tweens are controlled by their sequence, as in DOTween.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.Parent == null && !t.Killed)
            {
                t.DoKill(complete);
            }
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            t.Playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            t.Playing = !t.Killed;
            return t;
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (t.Parent == null && !t.Killed)
            {
                t.DoRestart(includeDelay);
            }
        }

        public static bool IsPlaying(this Tween t)
        {
            return t.Playing && !t.Killed && !t.IsComplete;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here, whereas DOTween rounds the tweened values to whole numbers
        /// when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.position, v => target.position = v, endValue, duration, DOTween.Lerp);
        }

        /// <summary>
        /// snapping is ignored here, unlike DOTween.
        /// </summary>
        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.position.x, x =>
            {
                var p = target.position;
                p.x = x;
                target.position = p;
            }, endValue, duration, (a, b, f) => a + (b - a) * f);
        }

        /// <summary>
        /// snapping is ignored here, unlike DOTween.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return target.DORotateQuaternion(Quaternion.Euler(endValue), duration);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return DOTween.Make(target, () => target.rotation, q => target.rotation = q, endValue, duration, DOTween.Lerp);
        }

        // Moves straight to endValue while hopping numJumps times jumpPower high.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = default(Vector3);
            int jumps = Math.Max(1, numJumps);
            var tweener = new Tweener(target, duration, () => start = target.localPosition, f =>
            {
                float u = f * jumps % 1f;
                target.localPosition = DOTween.Lerp(start, endValue, f) + new Vector3(0f, jumpPower * 4f * u * (1f - u), 0f);
            });
            tweener.EaseType = Ease.Linear;
            return DOTween.Sequence().Append(tweener);
        }

        /// <summary>
        /// randomness and snapping are ignored here, so offsets are drawn uniformly on each axis;
        /// DOTween uses randomness to vary the shake direction.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Shake(target, () => target.localPosition, v => target.localPosition = v, duration, strength, vibrato, fadeOut);
        }

        /// <summary>
        /// randomness is ignored here, unlike DOTween.
        /// </summary>
        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Quaternion start = default(Quaternion);
            return DOTween.Shake(target, () =>
            {
                start = target.localRotation;
                return Vector3.zero;
            }, v => target.localRotation = start * Quaternion.Euler(v), duration, strength, vibrato, fadeOut);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, DOTween.Lerp);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return TweenManager.KillTarget(target, complete);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, DOTween.Lerp);
        }
    }

    public static class ShortcutExtensions46
    {
        /// <summary>
        /// snapping is ignored here, unlike DOTween.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, (a, b, f) => a + (b - a) * f);
        }

        /// <summary>
        /// snapping is ignored here, unlike DOTween.
        /// </summary>
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, () => target.anchoredPosition.y, y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue, duration, (a, b, f) => a + (b - a) * f);
        }

        /// <summary>
        /// randomness and snapping are ignored here, unlike DOTween.
        /// </summary>
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return DOTween.Shake(target, () => target.anchoredPosition, v => target.anchoredPosition = v, duration, strength, vibrato, fadeOut);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Make(target, () => target.color, c => target.color = c, endValue, duration, DOTween.Lerp);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.color.a, a =>
            {
                var c = target.color;
                c.a = a;
                target.color = c;
            }, endValue, duration, (a, b, f) => a + (b - a) * f);
        }
    }
}
