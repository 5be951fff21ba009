// Stands in for DOTween (DG.Tweening): tweens and sequences eased for real, run on the frame loop by a hidden component.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, InSine, OutQuad, OutCubic }

    public abstract class Tween
    {
        public bool autoKill = true;
        internal float delay;
        internal int loops = 1;
        internal TweenCallback onComplete;
        internal TweenCallback onKill;
        internal bool isNested;
        internal bool killed;
        internal float elapsed;
        bool started;
        bool complete;
        int completedLoops;

        /// Duration of one loop.
        internal abstract float Duration { get; }
        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : Duration * loops; } }

        protected virtual void Startup() { }
        protected abstract void ApplyAt(float loopPosition);
        protected virtual void Rewind() { ApplyAt(0f); }

        /// Places the tween at a position past its delay, running its loops and its completion once.
        internal void Goto(float position)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            float d = Duration;
            int loop = d <= 0f ? Math.Max(loops, 1) : (int)(position / d);
            bool done = loops >= 0 && loop >= loops;
            float at = done ? d : position - loop * d;
            if (done) loop = loops - 1;
            while (completedLoops < loop)
            {
                ApplyAt(d);
                completedLoops++;
                Rewind();
            }
            ApplyAt(at);
            if (done && !complete)
            {
                complete = true;
                Call(onComplete);
            }
        }

        /// Runs a callback; in safe mode an exception it throws is logged and the tween goes on.
        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            if (!DOTween.useSafeMode)
            {
                callback();
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween safe mode: an error inside a tween callback was taken care of: " + e);
            }
        }

        /// Back to its start, ready to run again inside a looping sequence.
        internal void Reset()
        {
            if (!started) return;
            completedLoops = 0;
            complete = false;
            Rewind();
        }

        internal void Update(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return;
            Goto(elapsed - delay);
            if (complete && autoKill) DoKill();
        }

        internal void DoKill()
        {
            if (killed) return;
            killed = true;
            TweenManager.Remove(this);
            Call(onKill);
        }
    }

    public abstract class Tweener : Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal float duration;

        internal override float Duration { get { return duration; } }

        protected override void ApplyAt(float loopPosition)
        {
            float t = duration <= 0f ? 1f : Mathf.Clamp01(loopPosition / duration);
            Apply(EaseManager.Evaluate(ease, t));
        }

        protected abstract void Apply(float easedValue);
        internal abstract void SwapFrom();
    }

    /// A tweener over a value read by a getter and written by a setter.
    public class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        T startValue;
        T endValue;
        bool fromSet;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
        }

        protected override void Startup()
        {
            if (!fromSet) startValue = getter();
        }

        protected override void Apply(float easedValue)
        {
            setter(lerp(startValue, endValue, easedValue));
        }

        internal override void SwapFrom()
        {
            startValue = endValue;
            endValue = getter();
            fromSet = true;
            setter(startValue);
        }
    }

    public sealed class Sequence : Tween
    {
        class Item
        {
            public float position;
            public Tween tween;
            public TweenCallback callback;
        }

        readonly List<Item> items = new List<Item>();
        float duration;
        float lastTweenInsertTime;
        float lastPosition = -1f;

        internal override float Duration { get { return duration; } }

        internal void Insert(float position, Tween t)
        {
            if (t == null) return;
            TweenManager.Remove(t);
            t.isNested = true;
            position += t.delay;
            items.Add(new Item { position = position, tween = t });
            lastTweenInsertTime = position;
            duration = Math.Max(duration, position + t.FullDuration);
        }

        internal void AddAppend(Tween t) { Insert(duration, t); }
        internal void AddJoin(Tween t) { Insert(lastTweenInsertTime, t); }
        internal void AddInterval(float interval) { duration += interval; }
        internal void AddCallback(TweenCallback callback)
        {
            items.Add(new Item { position = duration, callback = callback });
        }

        protected override void ApplyAt(float loopPosition)
        {
            foreach (Item item in items)
            {
                if (item.callback != null)
                {
                    if (lastPosition < item.position && item.position <= loopPosition) Call(item.callback);
                }
                else if (loopPosition >= item.position)
                {
                    item.tween.Goto(Math.Min(loopPosition - item.position, item.tween.FullDuration));
                }
            }
            lastPosition = loopPosition;
        }

        protected override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].tween != null) items[i].tween.Reset();
            }
            lastPosition = -1f;
        }
    }

    public static class DOTween
    {
        public static bool useSafeMode = true;

        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<float>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<long>(getter, setter, endValue, duration, (a, b, t) => (long)Math.Round(a + (b - a) * (double)t)));
        }

        /// Virtual tween: calls the setter with a value going from startValue to endValue.
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            float v = startValue;
            return To(() => v, x => { v = x; setter(x); }, endValue, duration);
        }

        internal static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return TweenManager.Add(new TweenerCore<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }
    }

    /// The running tweens, updated each frame by a hidden component (the "[DOTween]" object).
    static class TweenManager
    {
        static readonly List<Tween> active = new List<Tween>();
        static GameObject root;

        internal static T Add<T>(T t) where T : Tween
        {
            if (root == null)
            {
                root = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(root);
                root.AddComponent<DOTweenComponent>();
            }
            active.Add(t);
            return t;
        }

        internal static void Remove(Tween t) { active.Remove(t); }

        internal static void Update(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (!t.killed && !t.isNested) t.Update(dt);
            }
        }
    }

    public class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            TweenManager.Update(Time.deltaTime);
        }
    }

    static class EaseManager
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutCubic: return 1f - (1f - t) * (1f - t) * (1f - t);
                default: return t * (2f - t);
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { s.AddAppend(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.AddJoin(t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.AddInterval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.AddCallback(callback); return s; }

        public static T SetEase<T>(this T t, Ease ease) where T : Tweener { t.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween { t.onKill = action; return t; }

        /// The target jumps to the given value now and tweens back to where it was.
        public static Tweener From(this Tweener t) { t.SwapFrom(); return t; }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            // A tween nested in a Sequence is killed here too, whereas DOTween refuses to control
            // a nested tween and only logs a warning.
            if (t == null || t.killed) return;
            if (complete && t.loops >= 0) t.Goto(t.FullDuration);
            t.DoKill();
        }

        /// Tweens play from their creation (DOTween's autoplay), so there is nothing more to start.
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, x => target.localScale = x, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // snapping is ignored; DOTween rounds the tweened values to whole numbers when it is
            // true.
            return DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            // snapping is ignored, and the motion comes from the sine-based Punch below rather
            // than DOTween's own punch path, so the exact shape differs.
            return Punch(() => target.localPosition, x => target.localPosition = x, punch, duration, vibrato, elasticity);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Punch(() => target.localScale, x => target.localScale = x, punch, duration, vibrato, elasticity);
        }

        /// Jumps numJumps times (height jumpPower) while moving to endValue.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 start = Vector3.zero;
            numJumps = Math.Max(numJumps, 1);
            // Each hop is a sine hump on a linear ease, and snapping is ignored. DOTween builds
            // the jump from separate eased tweens on the vertical and horizontal axes, so the
            // curve differs.
            Tweener jump = DOTween.To(() => 0f, t =>
            {
                Vector3 p = start + (endValue - start) * t;
                p.y += jumpPower * Math.Abs((float)Math.Sin(t * numJumps * Math.PI));
                target.localPosition = p;
            }, 1f, duration).SetEase(Ease.Linear);
            return DOTween.Sequence().AppendCallback(() => start = target.localPosition).Append(jump);
        }

        /// Shakes around the value held at start, decaying to rest there; elasticity scales the backward swings.
        static Tweener Punch(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 start = Vector3.zero;
            bool started = false;
            return DOTween.To(() => 0f, t =>
            {
                if (!started)
                {
                    started = true;
                    start = getter();
                }
                float s = (float)Math.Sin(t * Math.Max(vibrato, 1) * Math.PI);
                if (s < 0f) s *= elasticity;
                setter(start + punch * (s * (1f - t)));
            }, 1f, duration).SetEase(Ease.Linear);
        }
    }
}
