using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TweenUtilities : Singleton<TweenUtilities>
{
    #region Floats
    #region Linear
    /// <summary>
    /// Runs the tween on the caller's MonoBehaviour rather than on this singleton, so the coroutine
    /// stops if that behaviour's object is disabled or destroyed, and then neither the end value
    /// nor onComplete is delivered.
    /// </summary>
    public void LerpValue( MonoBehaviour monoBehaviour, System.Action<float> valueUpdateFunction,
                          float startValue, float endValue, float time, Action onComplete = null )
    {
        monoBehaviour.StartCoroutine( LerpValueLinearCoroutine( valueUpdateFunction, startValue, endValue, time, onComplete ) );
    }

    /// <summary>
    /// Sends one interpolated value per frame to valueUpdateFunction, then finishes with the exact
    /// endValue before calling onComplete.
    /// </summary>
    private IEnumerator LerpValueLinearCoroutine( System.Action<float> valueUpdateFunction, float startValue, float endValue, float time, System.Action onComplete = null )
    {
        float value = 0;
        float elapsed = 0;

        // When time is zero or negative the loop never runs, so only the end value is sent
        // and onComplete fires at once.
        while ( elapsed < time )
        {
            // The fraction is taken before elapsed grows, so the first frame sends startValue; for
            // example, start 0, end 10, time 2 and elapsed 1 give 5.
            value = Mathf.Lerp( startValue, endValue, elapsed / time );
            // Time.deltaTime is scaled time, so a timeScale of 0 stops elapsed from advancing and
            // the loop never finishes.
            elapsed += Time.deltaTime;

            valueUpdateFunction( value );

            yield return new WaitForEndOfFrame();
        }

        // The last value sent inside the loop falls short of the end, because elapsed was tested
        // before it grew, so the target is sent here explicitly.
        valueUpdateFunction( endValue );


        if ( onComplete != null )
            onComplete();
    }
    #endregion
    #endregion

    #region GoKit

    #region Set
    /// <summary>
    /// Builds a GoKit config and hands it to Go.to; the false argument makes propertyValue an
    /// absolute target rather than an offset from the current value.
    /// </summary>
    public void FloatProp(UnityEngine.Object target, string floatPropertyName, float propertyValue, float duration = 1f, GoEaseType easeType = GoEaseType.Linear, System.Action onBegin = null, System.Action onComplete = null)
    {
        GoTweenConfig config = new GoTweenConfig();

        //-- using .floatProp() we can tween any numeric property
        config.floatProp( floatPropertyName, propertyValue, false );
        config.easeType = easeType;

        // The lambdas wrap the optional callbacks, so a null onBegin or onComplete is simply
        // skipped.
        config.onBegin(t => { if (onBegin != null) onBegin(); } );
        config.onComplete(t => { if (onComplete != null) onComplete(); Go.killAllTweensWithTarget(transform); });

        Go.to(target, duration, config);
    }
    #endregion

    #region Scale
    public void ScaleTo(Transform target, Vector3 propertyValue, float duration, Action onBegin = null, Action onComplete = null)
    {
        GoTweenConfig config = new GoTweenConfig();

        config.scale( propertyValue, false );
        config.easeType = GoEaseType.Linear;

        config.onBegin(t => { if (onBegin != null) onBegin(); } );
        // On completion every tween on the target is killed, including any others still running on
        // it.
        config.onComplete(t => { if (onComplete != null) onComplete(); Go.killAllTweensWithTarget(target); });

        Go.to(target, duration, config);
    }
    #endregion

    #region GoTo
    public void GoTo(UnityEngine.Object target, Vector3 propertyValue, float duration, GoEaseType easeType = GoEaseType.Linear, Action onBegin = null, Action onComplete = null)
    {
        GoTweenConfig config = new GoTweenConfig();

        config.position( propertyValue, false );
        config.easeType = easeType;

        config.onBegin(t => { if (onBegin != null) onBegin(); });
        config.onComplete(t => { if (onComplete != null) onComplete(); Go.killAllTweensWithTarget(transform); });

        Go.to( target, duration, config );
    }
    #endregion

    #region PunchScale
    /// <summary>
    /// With useUnscaledTime true by default, the tween runs on time-scale-independent updates and
    /// keeps playing while Time.timeScale is 0, for example under a paused menu.
    /// </summary>
    public void PunchScale(Transform target, Vector3 propertyValue, float duration, bool useUnscaledTime = true, Action onBegin = null, Action onComplete = null)
    {
        GoTweenConfig config = new GoTweenConfig();

        config.scale( propertyValue, false );
        config.easeType = GoEaseType.Punch;

        if (useUnscaledTime)
        {
            config.propertyUpdateType = GoUpdateType.TimeScaleIndependentUpdate;
        }

        config.onBegin( t => { if (onBegin != null) onBegin(); } );
        config.onComplete( t => { if (onComplete != null) onComplete(); Go.killAllTweensWithTarget(target); } );

        Go.to( target, duration, config );
    }

    /// <summary>
    /// Does the same punch as PunchScale, but also locks the target's Button for the length of the
    /// tween.
    /// </summary>
    public void PunchScaleButton(Transform target, Vector3 propertyValue, float duration, bool useUnscaledTime = true, Action onBegin = null, Action onComplete = null)
    {
        GoTweenConfig config = new GoTweenConfig();

        // Looked up once at call time; if the target has no Button, the method only scales.
        var button = target.GetComponent<Button>();

        config.scale( propertyValue, false );
        config.easeType = GoEaseType.Punch;

        if (useUnscaledTime)
        {
            config.propertyUpdateType = GoUpdateType.TimeScaleIndependentUpdate;
        }

        // Disabling the Button component at the start stops it taking new clicks, and so starting
        // another punch, until the tween completes.
        config.onBegin( t => { if (onBegin != null) onBegin(); if (button != null) button.enabled = false; } );
        // The Button is re-enabled only in this callback, after the caller's onComplete has run.
        config.onComplete( t => { if (onComplete != null) onComplete(); if (button != null) button.enabled = true; Go.killAllTweensWithTarget(target); } );

        Go.to( target, duration, config );
    }
    #endregion

    #endregion
}
