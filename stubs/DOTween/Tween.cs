// Stand-in for DOTween's tweens, sequences and their update loop (DG.Tweening), for running the game without the engine.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>
    /// Only these seven of DOTween's ease types exist here; DOTween defines many more, such as
    /// InSine or InOutElastic.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        InCubic,
        OutCubic,
        OutQuart,
        InCirc,
        OutBounce
    }

    public abstract class Tween
    {
        internal float Delay;
        internal float Duration;
        internal int Loops = 1;
        internal Ease EaseType = Ease.OutQuad;
        internal bool Independent;
        internal object Target;
        internal TweenCallback Completed;
        internal Sequence Parent;
        internal bool Playing = true;
        internal bool Killed;
        internal bool IsComplete;
        private bool started;
        private int loop;
        private float elapsed;

        internal Tween()
        {
            TweenManager.Add(this);
        }

        internal float FullDuration
        {
            get { return Loops < 0 ? float.PositiveInfinity : Duration * Loops; }
        }

        internal abstract void Startup();

        // Sets the state at a position inside the current loop (0..Duration).
        internal abstract void MoveTo(float local, bool fire);

        // Goes to a position counted from the end of the delay, across loops; fire = callbacks run.
        internal void Goto(float position, bool fire)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            bool end = position >= FullDuration;
            int targetLoop = 0;
            float local = Duration;
            if (end)
            {
                targetLoop = Math.Max(Loops, 1) - 1;
            }
            else if (Duration > 0)
            {
                targetLoop = (int)(position / Duration);
                local = position - targetLoop * Duration;
            }
            while (loop < targetLoop)
            {
                MoveTo(Duration, fire);
                loop++;
                MoveTo(0, false);
            }
            loop = targetLoop;
            MoveTo(local, fire);
            bool was = IsComplete;
            IsComplete = end && fire;
            if (IsComplete && !was)
            {
                TweenManager.Call(Completed);
            }
        }

        internal void Update(float deltaTime)
        {
            if (TweenManager.IsDestroyed(Target))
            {
                DoKill(false);
                return;
            }
            elapsed += deltaTime;
            if (elapsed >= Delay)
            {
                Goto(elapsed - Delay, true);
                if (IsComplete)
                {
                    DoKill(false);
                }
            }
        }

        internal void DoRestart(bool includeDelay)
        {
            elapsed = includeDelay ? 0 : Delay;
            if (started)
            {
                Goto(0, false);
            }
            loop = 0;
            IsComplete = false;
            Playing = true;
        }

        internal virtual void DoKill(bool complete)
        {
            if (complete && !Killed && Loops >= 0)
            {
                Goto(FullDuration, true);
            }
            Killed = true;
            Playing = false;
        }
    }

    public class Tweener : Tween
    {
        private readonly Action startup;
        private readonly Action<float> apply;

        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            Target = target;
            Duration = duration;
            this.startup = startup;
            this.apply = apply;
        }

        internal override void Startup()
        {
            startup();
        }

        internal override void MoveTo(float local, bool fire)
        {
            if (TweenManager.IsDestroyed(Target))
            {
                return;
            }
            try
            {
                apply(Evaluate(EaseType, Duration > 0 ? local / Duration : 1f));
            }
            catch (Exception e)
            {
                // As DOTween's safe mode: a tween whose target is gone is killed instead of throwing.
                Debug.LogWarning("DOTween: a tween was killed after an error in its setter > " + e);
                Killed = true;
            }
        }

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                case Ease.OutQuart: return 1f - (1f - t) * (1f - t) * (1f - t) * (1f - t);
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutBounce:
                    if (t < 1f / 2.75f) return 7.5625f * t * t;
                    if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        private List<KeyValuePair<float, Tween>> items = new List<KeyValuePair<float, Tween>>();
        private float current;

        internal Sequence()
        {
            EaseType = Ease.Linear;
        }

        // A nested tween's delay becomes part of its place; infinite nested loops play once, as in DOTween.
        internal Sequence Add(float at, Tween tween)
        {
            tween.Parent = this;
            at += tween.Delay;
            tween.Delay = 0;
            if (tween.Loops < 0)
            {
                tween.Loops = 1;
            }
            items.Add(new KeyValuePair<float, Tween>(at, tween));
            Duration = Math.Max(Duration, at + tween.FullDuration);
            return this;
        }

        internal Sequence Shift(float interval)
        {
            items = items.Select(i => new KeyValuePair<float, Tween>(i.Key + interval, i.Value)).ToList();
            Duration += interval;
            return this;
        }

        internal override void Startup()
        {
            items = items.OrderBy(i => i.Key).ToList();
        }

        // Moves the nested tweens that lie between the current and the new position, in time order.
        internal override void MoveTo(float local, bool fire)
        {
            bool forward = local >= current;
            foreach (var item in forward ? items : Enumerable.Reverse(items))
            {
                float start = item.Key;
                float end = start + item.Value.FullDuration;
                if (forward ? start <= local && end >= current : start <= current && end >= local)
                {
                    item.Value.Goto(Math.Min(Math.Max(local - start, 0f), item.Value.FullDuration), fire && forward);
                }
            }
            current = local;
        }

        internal override void DoKill(bool complete)
        {
            base.DoKill(complete);
            foreach (var item in items)
            {
                item.Value.Killed = true;
            }
        }
    }

    // Advances every running tween once a frame from a hidden "[DOTween]" object.
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static TweenRunner runner;

        static TweenManager()
        {
            Engine.Resetting += () =>
            {
                tweens.Clear();
                runner = null;
            };
        }

        internal static void Add(Tween tween)
        {
            tweens.Add(tween);
            if (runner == null)
            {
                var gameObject = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(gameObject);
                runner = gameObject.AddComponent<TweenRunner>();
            }
        }

        internal static void Update()
        {
            foreach (var tween in tweens.ToArray())
            {
                if (tween.Playing && !tween.Killed && tween.Parent == null)
                {
                    tween.Update(tween.Independent ? Time.unscaledDeltaTime : Time.deltaTime);
                }
            }
            tweens.RemoveAll(t => t.Killed || t.Parent != null);
        }

        internal static int KillTarget(object target, bool complete)
        {
            var found = tweens.Where(t => t.Target == target && !t.Killed && t.Parent == null).ToList();
            found.ForEach(t => t.DoKill(complete));
            return found.Count;
        }

        internal static bool IsDestroyed(object target)
        {
            var unityObject = target as UnityEngine.Object;
            return !ReferenceEquals(unityObject, null) && unityObject == null;
        }

        // As DOTween's safe mode: an error inside a callback is logged, not thrown.
        internal static void Call(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was silently taken care of > " + e);
            }
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        private void Update()
        {
            TweenManager.Update();
        }
    }
}
