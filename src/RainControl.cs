/*
 * Drives a rain effect. RainStart fades a black overlay in, and only then turns on the particle
 * rain and the rain sound. RainStop fades the overlay out and turns both off at once. ToggleRain
 * switches emission on the two daylight systems straight away and switches the over-camera system
 * after a delay: 1.5 s when starting, 1 s when stopping.
 */
using UnityEngine;
using DG.Tweening;

public class RainControl : MonoBehaviour {

    public SpriteRenderer rainOverlay;
    public ParticleSystem daylightRainEffect, daylightRainEffect2, overCameraRain;

    ZippyWater2D water2D;
    void onLerpComplete()
    {
        rainOverlay.gameObject.SetActive(false);
    }

    void DisableRainOverlay()
    {
        Color rainColor = new Color(0f, 0f, 0f, 0f);
        // SetUpdate(true) runs this fade on unscaled time, so it still finishes while
        // Time.timeScale is zero, and its completion deactivates the overlay.
        rainOverlay.DOColor(rainColor, 1f).SetEase(Ease.OutSine).OnComplete(onLerpComplete).SetUpdate(true);
    }

   public void RainStop()
    {
        DisableRainOverlay();
        ToggleRain(false);
    }

    public void RainStart()
    {
        EnableRainOverlay();
    }

    void RainFall()
    {
        ToggleRain(true);
    }

    void EnableRainOverlay()
    {
        rainOverlay.gameObject.SetActive(true);
        Color rainColor = new Color(0f, 0f, 0f, .2f);
        // The rain itself begins only when this 1 s fade to alpha 0.2 completes.
        rainOverlay.DOColor(rainColor, 1f).SetEase(Ease.InSine).OnComplete(RainFall);
    }

    public void ToggleRain(bool toggle)
    {
        ToggleRainEffects(daylightRainEffect, toggle);
        ToggleRainEffects(daylightRainEffect2, toggle);
        FollowCamera();
        if (toggle)
        {
            Logic.SoundMgr.Instance.StartRainSound();
            DelayFunction(toggle, 1.5f);
        }
        else
        {
            DelayFunction(toggle, 1f);
            Logic.SoundMgr.Instance.StopRainSound();
        }
    }

    private void ToggleRainEffects(ParticleSystem rainObj, bool toggle)
    {
        var emissionModule = rainObj.emission;
        emissionModule.enabled = toggle;
        if (toggle)
        {
            daylightRainEffect.Play();
            daylightRainEffect2.Play();
            overCameraRain.Play();
        }
    }

    void DelayFunction(bool toggle, float time)
    {
        // The delayed call runs through RunDelayed with this component as owner.
        this.RunDelayed(() => ToggleRainEffects(overCameraRain, toggle), time);
    }

    void FollowCamera()
    {
        water2D = ReferencesHolder.instance.waterChanger.GetCurrentWater();
        Vector3 stickToCameraPos = overCameraRain.transform.position;
        // Only y is replaced, so the system keeps its own x and z but sits at the current water's
        // height.
        stickToCameraPos.y = water2D.transform.position.y;
        overCameraRain.transform.position = stickToCameraPos;
    }
}
