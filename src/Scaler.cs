/*
 * Loops a GoKit scale tween on its transform between its starting scale and targetScale, beginning
 * one second after Start. Each leg lasts dur, so with dur 1 a full out-and-back cycle takes 2 s.
 * When stopAfterScale is set, a matching localPosition tween starts alongside each leg. The cycle
 * continues only while pingPong is true. The Prepare and Stop methods freeze the current transform
 * as the new targets, kill running tweens and disable the component.
 */
using UnityEngine;
using DG.Tweening;
public class Scaler : MonoBehaviour
{
    public float dur = 1;
    public Vector3 localPos;
    public Vector3 targetScale;
    public bool stopAfterScale, pingPong;
    public GoEaseType easeType, easeType1;
    private Vector3 originalScale, originalPos;
    // Use this for initialization
    void Start()
    {
        originalScale = transform.localScale;
        originalPos = transform.localPosition;
        this.RunDelayed(() => Scale(), 1);
    }

    public void PrepareAppearAnim()
    {
        localPos = transform.localPosition;
        targetScale = transform.localScale;
        stopAfterScale = false;
        pingPong = true;
        Go.killAllTweensWithTarget(transform);
        // Disabling also triggers OnDisable, which kills the transform's tweens a second time.
        this.enabled = false;
    }

    void InitialScaleAppear(AbstractGoTween tween)
    {
        PosTween();
    }

    void Scale()
    {
        // Together with the same check in ScaleTo, this means clearing pingPong stops the loop
        // before the next leg starts.
        if (!pingPong) return;
        GoTweenConfig scaleConfig = new GoTweenConfig();
        scaleConfig.scale(targetScale);
        scaleConfig.easeType = easeType;
        scaleConfig.onBegin(InitialScaleAppear);
        scaleConfig.onComplete(ScaleComplete);
        Go.to(transform, dur, scaleConfig);
    }

    public void PrepareDisappearAnim()
    {
        localPos = transform.localPosition;
        targetScale = transform.localScale;
        stopAfterScale = true;
        pingPong = false;
        Go.killAllTweensWithTarget(transform);
        this.enabled = false;
    }

    void PosTween()
    {
        if (!stopAfterScale) return;
        GoTweenConfig posConfig = new GoTweenConfig();
        posConfig.localPosition(localPos);
        posConfig.easeType = easeType1;
        Go.to(transform, dur, posConfig);
    }

    void ScaleTo()
    {
        if (!pingPong) return;
        GoTweenConfig scaleConfig = new GoTweenConfig();
        scaleConfig.scale(originalScale);
        scaleConfig.easeType = easeType;
        scaleConfig.onBegin(ReturnPosAppear);
        // This resolves to the ScaleTo overload that takes a tween. That overload restarts Scale
        // and snaps localPosition back to originalPos, which closes the cycle.
        scaleConfig.onComplete(ScaleTo);
        Go.to(transform, dur, scaleConfig);
    }

    void ScaleTo(AbstractGoTween tween)
    {
        Scale();
        transform.localPosition = originalPos;
    }

    void ReturnPosAppear(AbstractGoTween tween)
    {
        ReturnPosTween();
    }

    void ReturnPosTween()
    {
        if (!stopAfterScale) return;
        GoTweenConfig posConfig = new GoTweenConfig();
        posConfig.localPosition(originalPos);
        posConfig.easeType = easeType1;
        Go.to(transform, dur, posConfig);
    }

    void OnDisable()
    {
        Go.killAllTweensWithTarget(transform);
    }

   public void StopScale()
    {
        localPos = transform.localPosition;
        targetScale = transform.localScale;
        stopAfterScale = false;
        pingPong = false;
        Go.killAllTweensWithTarget(transform);
        this.enabled = false;
    }

    void ScaleComplete(AbstractGoTween tween)
    {
        ScaleTo();
    }

}
