/*
 * Animates a UI Text counting from one integer to another over a set time, using a DOTween float
 * tween that writes the truncated value on each update. StartIncrement and lowAndHighNumber store
 * the range and duration in fields, then build the tween through one of two private helpers. All
 * members share the animationEnded flag, which is true while updates run and blocks new starts.
 * Only StopIncrementing and HaltIncrement also kill tweens targeted at this component.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class IncrementValueAnimation : MonoBehaviour
{

    int highNumber = 10000;
    [HideInInspector]
    public Text Text;
    private int lowNumber, newValue;
    private float duration = 4;
    /// <summary>
    /// Despite its name, this is true while the tween is updating, and a start call does nothing
    /// while it is true.
    /// </summary>
    private bool animationEnded = false;

    #region Increment Value

    public void StartIncrement(int lowNumber, int highNumber, float duration, bool useUnscale = false, System.Action completionCallback = null)
    {
        this.lowNumber = lowNumber;
        this.highNumber = highNumber;
        this.duration = duration;
        if (!animationEnded)
            IncrementValueDoT(useUnscale, completionCallback);
    }

    public void StopIncrementing()
    {
        animationEnded = false;
        StopAllCoroutines();
        // Kill here does not complete the tween, so the completion callback does not fire.
        DOTween.Kill(this);
    }

    public bool IsIncrementing()
    {
        return animationEnded;
    }

    #endregion Increment Value

    #region Increment Value Using DoTween

    public bool IsIncrement()
    {
        return animationEnded;
    }

    public void StopIncrement()
    {
        animationEnded = false;
        // The tween is not killed here, so its next update sets the flag back to true.
        StopAllCoroutines();
    }

    #endregion Increment Value Using DoTween

    private void IncrementValueDoT(bool useUnscale = false, System.Action completionCallback = null)
    {
        // The cast truncates, so 4.99 midway through 0 to 10 shows 4. SetTarget(this) lets
        // DOTween.Kill(this) find the tween, and SetUpdate(true) keeps it counting while timeScale
        // is 0.
        DOTween.To(val => { newValue = (int)val; }, lowNumber, highNumber, duration).SetTarget(this)
            .SetUpdate(useUnscale).OnUpdate(() => { Text.text = newValue.ToString(); animationEnded = true; })
        .OnComplete(() =>
        {
            // The flag is cleared before the callback, so the callback can start a new count.
            animationEnded = false;
            if (completionCallback != null)
                completionCallback.Invoke();
        });
    }

    private void Awake()
    {
        // RequireComponent makes sure a Text is present for this lookup.
        Text = GetComponent<Text>();
    }

    public bool IsIncrement1()
    {
        return animationEnded;
    }

    public bool IsIncrementing1()
    {
        return animationEnded;
    }

    public bool IsIncrementing2()
    {
        return animationEnded;
    }

    public bool IsAnimating()
    {
        return animationEnded;
    }

    public void StopIncrement1()
    {
        animationEnded = false;
        StopAllCoroutines();
    }

    public void StopIncrement2()
    {
        animationEnded = false;
        StopAllCoroutines();
    }

    public void HaltIncrement()
    {
        // Leaves the flag true, so start calls are skipped until a Stop method clears it.
        animationEnded = true;
        StopAllCoroutines();
        DOTween.Kill(this);
    }

    public void HaltIncrement1()
    {
        animationEnded = true;
        StopAllCoroutines();
    }

    public void HaltIncrement2()
    {
        animationEnded = true;
        StopAllCoroutines();
    }

    public void HaltIncrement3()
    {
        animationEnded = true;
        StopAllCoroutines();
    }

    public void HaltIncrement4()
    {
        animationEnded = true;
        StopAllCoroutines();
    }

    private void IncrementValueDoT1(bool useUnscale = false, System.Action completionCallback = null)
    {
        DOTween.To(val => { newValue = (int)val; }, lowNumber, highNumber, duration).SetTarget(this)
            .SetUpdate(useUnscale).OnUpdate(() => { Text.text = newValue.ToString(); animationEnded = true; })
            .OnComplete(() =>
            {
                // Unlike IncrementValueDoT, the flag stays true after finishing, so later starts
                // are skipped until a Stop method clears it.
                animationEnded = true;
                if (completionCallback != null)
                    completionCallback.Invoke();
            });
    }

    public void lowAndHighNumber(int lowNumber, int highNumber, float time, bool useUnscale = false, System.Action completionCallback = null)
    {
        this.lowNumber = lowNumber;
        this.highNumber = highNumber;
        duration = time;
        if (!animationEnded)
            IncrementValueDoT1(useUnscale, completionCallback);
    }

    public bool NumberAreIncrementing()
    {
        return animationEnded;
    }

    public bool IncrementValues()
    {
        return animationEnded;
    }
}
