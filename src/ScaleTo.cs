/*
 * Six seconds after each activation, this tweens the object over 0.3 seconds with a BackIn ease
 * toward the scale that doScale selects, then deactivates it. OnEnable starts the tween and
 * GetTargetScale supplies the goal. The completion callback stops remaining tweens on the
 * transform and resets the scale, so the next activation begins again at full size.
 */
using DG.Tweening;
using UnityEngine;

public class ScaleTo : MonoBehaviour
{
    public enum DoScale
    {
        ToZero,
        ToOne,
        ToSpecific
    }

    public DoScale doScale;

    public Vector3 scaleSpecifiedVector;

    void ScaleAndHide(System.Action onFinished = null, float delay = 0f)
    {
        GoTweenConfig config = new GoTweenConfig();
        var go_Scale = GetTargetScale();

        config.scale(go_Scale);
        config.easeType = GoEaseType.BackIn;
        config.delay = delay;

        // Restoring the scale to one after hiding means a ToZero run does not leave the object
        // invisible on its next activation.
        config.onComplete(delegate (AbstractGoTween tween) { Go.killAllTweensWithTarget(transform); gameObject.SetActive(false); transform.localScale = Vector3.one; if (onFinished != null) onFinished(); });
        Go.to(transform, 0.3f, config);
    }
    void OnEnable()
    {
        ScaleAndHide(null, 6);
    }
    UnityEngine.Vector3 GetTargetScale()
    {
        switch (doScale)
        {
            case DoScale.ToZero:
                return Vector3.zero;

            case DoScale.ToOne:
                return Vector3.one;

            case DoScale.ToSpecific:
                return scaleSpecifiedVector;

            default:
                return Vector3.zero;
        }
    }
}
