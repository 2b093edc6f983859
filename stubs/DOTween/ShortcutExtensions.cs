// Stand-in for DOTween (DG.Tweening): the DO... shortcuts the game's files call on engine objects. Each one tweens
// a value of its target from the value it has when the tween starts (after any delay) to the end value.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random random = new System.Random();

        internal static float LerpFloat(float a, float b, float t) => a + (b - a) * t;
        static Vector3 LerpVector3(Vector3 a, Vector3 b, float t) => a + (b - a) * t;
        static Color LerpColor(Color a, Color b, float t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        static Vector3 Round(Vector3 v) => new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z));

        static Tweener FloatTween(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping = false)
        {
            DOSetter<float> set = snapping ? (x => setter(Mathf.Round(x))) : setter;
            return new TweenerCore<float>(getter, set, endValue, duration, LerpFloat, (a, b) => a + b) { target = target };
        }

        static Tweener Vector3Tween(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping = false)
        {
            DOSetter<Vector3> set = snapping ? (v => setter(Round(v))) : setter;
            return new TweenerCore<Vector3>(getter, set, endValue, duration, LerpVector3, (a, b) => a + b) { target = target };
        }

        static Tweener Custom(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, float duration, Func<Vector3, Vector3, float, Vector3> value)
        {
            return new TweenerCore<Vector3>(getter, setter, default(Vector3), duration, value, null) { target = target };
        }

        static Tweener Fade(object target, Func<Color> getColor, Action<Color> setColor, float endValue, float duration)
        {
            return FloatTween(target, () => getColor().a, a => { var c = getColor(); c.a = a; setColor(c); }, endValue, duration);
        }

        // Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.position.y, y => { var p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3Tween(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return FloatTween(target, () => target.localScale.y, y => { var s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
        }

        // Turns each euler angle the short way round to the end angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Custom(target, () => target.eulerAngles, v => target.rotation = Quaternion.Euler(v), duration, (start, _, e) =>
                start + new Vector3(Mathf.DeltaAngle(start.x, endValue.x), Mathf.DeltaAngle(start.y, endValue.y), Mathf.DeltaAngle(start.z, endValue.z)) * e);
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new TweenerCore<Quaternion>(() => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.SlerpUnclamped, null) { target = target };
        }

        // Swings the scale towards start + punch and back, vibrato half-swings that die out; ends at the start scale.
        // Elasticity (0..1) scales the swings to the other side.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            int swings = Math.Max(1, vibrato);
            float back = Mathf.Clamp01(elasticity);
            return Custom(target, () => target.localScale, v => target.localScale = v, duration, (start, _, e) =>
            {
                if (e >= 1f) return start;
                float s = Mathf.Sin(e * Mathf.PI * swings);
                if (s < 0f) s *= back;
                return start + punch * (s * (1f - e));
            });
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return target.DOShakePosition(duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        // Jumps to a random offset within strength each frame (dying out with fadeOut); ends at the start position.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            DOSetter<Vector3> set = snapping ? (v => target.position = Round(v)) : (v => target.position = v);
            // This stub ignores vibrato and randomness and jumps to a new random offset every
            // frame, while DOTween makes vibrato shakes over the duration with directions varied
            // by randomness degrees.
            return Custom(target, () => target.position, set, duration, (start, _, e) =>
            {
                if (e >= 1f) return start;
                float k = fadeOut ? 1f - e : 1f;
                return start + new Vector3(Rand() * strength.x, Rand() * strength.y, Rand() * strength.z) * k;
            });
        }

        static float Rand() => (float)(random.NextDouble() * 2 - 1);

        // Moves through the points (from the current position), straight or on a Catmull-Rom curve.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            return Custom(target, () => target.position, v => target.position = v, duration, (start, _, e) =>
            {
                if (path == null || path.Length == 0) return start;
                int segments = path.Length;
                // In this stub each point gets an equal share of the time, whatever the segment
                // lengths, while DOTween moves along the path at an even speed by length.
                float u = Mathf.Clamp(e, 0f, 1f) * segments;
                int i = Math.Min((int)u, segments - 1);
                float f = u - i;
                Vector3 P(int k) => k <= 0 ? start : path[Math.Min(k, segments) - 1];
                if (pathType == PathType.Linear) return LerpVector3(P(i), P(i + 1), f);
                Vector3 p0 = P(i - 1), p1 = P(i), p2 = P(i + 1), p3 = P(i + 2);
                return 0.5f * (2f * p1 + (p2 - p0) * f + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (f * f) + (3f * p1 - p0 - 3f * p2 + p3) * (f * f * f));
            });
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        // RectTransform

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.anchoredPosition.x, x => { var p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3Tween(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration, snapping);
        }

        // Colours and fades

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new TweenerCore<Color>(() => target.color, c => target.color = c, endValue, duration, LerpColor, null) { target = target };
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return FloatTween(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        // The end value is kept within 0..1.
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return FloatTween(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return FloatTween(target, () => target.value, v => target.value = v, endValue, duration, snapping);
        }

        // Rigidbody2D: the angle goes the whole way (a turn of 720 degrees spins twice).
        public static Tweener DORotate(this Rigidbody2D target, float endValue, float duration)
        {
            // This stub writes the rotation directly, while DOTween's Rigidbody2D shortcut goes
            // through MoveRotation.
            return FloatTween(target, () => target.rotation, r => target.rotation = r, endValue, duration);
        }
    }
}
