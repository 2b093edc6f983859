// Stand-in for DOTween (DG.Tweening): the static entry points, the enums and delegates the game's files use.
// Tweens really run: a hidden runner advances them over the engine stand-in's frames (see DOTweenComponent).
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Families in the usual order (Sine, Quad, Cubic, Quart, Quint, Expo, Circ, Elastic, Back, Bounce), three modes each.
    public enum Ease
    {
        Unset, Linear,
        InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce,
        INTERNAL_Zero
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum UpdateType { Normal, Late, Fixed }

    public enum PathType { Linear, CatmullRom }

    public enum PathMode { Full3D, Sidescroller2D }

    public static class DOTween
    {
        // A value tween with no target: the setter gets the value going from startValue to endValue.
        // Linear unless SetEase says otherwise (the callers count on an even count-up).
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = new TweenerCore<float>(() => startValue, setter, endValue, duration, ShortcutExtensions.LerpFloat, (a, b) => a + b);
            t.easeType = Ease.Linear;
            return t;
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        // Kills every running tween whose target is targetOrId; returns how many.
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (var t in new List<Tween>(DOTweenComponent.tweens))
            {
                if (t.active && t.sequenceParent == null && t.target != null && ReferenceEquals(t.target, targetOrId))
                {
                    t.DoKill(complete);
                    n++;
                }
            }
            return n;
        }
    }
}
