// Stand-in for DOTween (DG.Tweening): Tween, Tweener and Sequence. Time past the delay runs from 0 to
// duration * loops; each frame the value at the eased position is set, and the callbacks fire on the way.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease easeType = Ease.OutQuad;
        internal UpdateType updateType;
        internal bool isIndependentUpdate, isRelative;
        internal TweenCallback onStart, onUpdate, onStepComplete, onComplete;
        internal bool active = true, startupDone, isComplete;
        internal Sequence sequenceParent;
        internal double elapsedDelay, position; // double, so 60 frames of 1/60 s make a whole second
        internal int completedLoops;

        internal Tween()
        {
            DOTweenComponent.Add(this);
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        // Reads the start values (once, when the tween first runs past its delay).
        internal abstract void Startup();

        // Sets the value at eased position e (0..1 of one loop); loop counts the increments of LoopType.Incremental.
        internal abstract void Apply(float e, int loop);

        internal virtual void OnKilled() { }

        // Called each frame by the runner.
        internal void Update(double dt)
        {
            if (!active) return;
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
                elapsedDelay = delay;
            }
            GotoPosition(position + dt);
        }

        // Moves to time p past the delay (all loops), renders it and fires the callbacks passed on the way.
        internal void GotoPosition(double p)
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
                Call(onStart);
                if (!active) return;
            }
            int oldLoops = completedLoops;
            bool done = loops >= 0 && (duration <= 0f || p >= FullDuration);
            int loop;
            double local;
            if (done)
            {
                p = Math.Max(0f, FullDuration);
                loop = Math.Max(0, loops - 1);
                local = duration;
                completedLoops = loops;
            }
            else
            {
                if (p < 0) p = 0;
                loop = duration <= 0f ? 0 : (int)(p / duration);
                local = p - loop * duration;
                completedLoops = loop;
                isComplete = false;
            }
            position = p;
            bool backwards = loopType == LoopType.Yoyo && loop % 2 == 1;
            float time = (float)(backwards ? duration - local : local);
            Apply(Easing.Evaluate(easeType, time, duration), loopType == LoopType.Incremental ? loop : 0);
            Call(onUpdate);
            for (int i = oldLoops; i < completedLoops && active; i++) Call(onStepComplete);
            if (done && !isComplete && active)
            {
                isComplete = true;
                Call(onComplete);
                if (sequenceParent == null) DoKill(false); // a finished tween is killed
            }
        }

        internal void DoKill(bool complete)
        {
            if (!active) return;
            if (sequenceParent != null) return; // a tween inside a sequence is run by its sequence
            if (complete && !isComplete && loops >= 0)
            {
                GotoPosition(FullDuration);
                if (!active) return;
            }
            active = false;
            OnKilled();
        }

        // An error inside a callback is logged and the tween goes on.
        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: an error inside a tween callback was caught: " + e);
            }
        }
    }

    public abstract class Tweener : Tween
    {
    }

    // A tween of one value read by the getter and written by the setter; lerp(start, end, e) gives the value.
    internal sealed class TweenerCore<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        readonly Func<T, T, T> add;
        T startValue, endValue;

        internal TweenerCore(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Startup()
        {
            startValue = getter();
            if (isRelative && add != null) endValue = add(startValue, endValue);
        }

        internal override void Apply(float e, int loop)
        {
            setter(lerp(startValue, endValue, e + loop));
        }
    }

    public sealed class Sequence : Tween
    {
        class Item
        {
            public Tween tween;
            public float start;
            public float last = float.NaN;
        }

        readonly List<Item> items = new List<Item>();
        float lastInsertTime;
        float lastTime;

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void Add(float at, Tween t)
        {
            if (t == null || !t.active || t.sequenceParent != null) return;
            t.sequenceParent = this;
            if (t.loops < 0) t.loops = 1;
            items.Add(new Item { tween = t, start = at });
            float full = t.delay + t.FullDuration;
            duration = Math.Max(duration, at + full);
            lastInsertTime = at;
        }

        internal float LastInsertTime => lastInsertTime;

        internal override void Startup() { }

        internal override void Apply(float e, int loop)
        {
            float time = e * duration;
            bool forward = time >= lastTime;
            lastTime = time;
            for (int k = 0; k < items.Count; k++)
            {
                var item = items[forward ? k : items.Count - 1 - k];
                var t = item.tween;
                if (!t.active) continue;
                if (t.target is UnityEngine.Object o && o == null) continue;
                if (time < item.start && !t.startupDone) continue;
                float local = Math.Min(Math.Max(time - item.start - t.delay, 0f), t.FullDuration);
                if (local == item.last) continue;
                item.last = local;
                t.GotoPosition(local);
            }
        }

        internal override void OnKilled()
        {
            foreach (var item in items) item.tween.active = false;
        }
    }

    // The usual easing curves. Each family has an "in" curve; "out" and "in-out" are made from it.
    internal static class Easing
    {
        internal static float Evaluate(Ease ease, float time, float duration)
        {
            if (ease == Ease.INTERNAL_Zero) return 1f;
            if (duration <= 0f || time >= duration) return 1f;
            if (time <= 0f) return 0f;
            float t = time / duration;
            if (ease == Ease.Linear) return t;
            int code = (int)ease - (int)Ease.InSine;
            if (code < 0 || ease > Ease.InOutBounce) code = (int)Ease.OutQuad - (int)Ease.InSine; // Unset and unknown values: the default ease
            return Curve(code, t);
        }

        // code = 3 * family (Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Elastic, Back, Bounce) + In/Out/InOut.
        internal static float Curve(int code, float t)
        {
            int family = code / 3;
            switch (code % 3)
            {
                case 0: return In(family, t);
                case 1: return 1f - In(family, 1f - t);
                default: return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
            }
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case 1: return t * t;
                case 2: return t * t * t;
                case 3: return t * t * t * t;
                case 4: return t * t * t * t * t;
                case 5: return t <= 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                case 6: return 1f - (float)Math.Sqrt(Math.Max(0f, 1f - t * t));
                case 7: return t <= 0f || t >= 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
                case 8: return t * t * (2.70158f * t - 1.70158f);
                default: return 1f - BounceOut(1f - t);
            }
        }

        static float BounceOut(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
