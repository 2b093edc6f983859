/*
 * Runs the screenshot-save presentation. A SetImage variant puts a sprite into img, then
 * AnimateSnapshot starts a chain: shrink and tilt the image, pop in text and bottom, wait, shrink
 * the image away, and reset everything before calling the caller's onFinished. The flash methods
 * activate flashScreen and hook UnFlash to its onComplete event, and UnFlash then clears every
 * listener.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class UISaveScreenshot : MonoBehaviour
{
    public GameObject screenshotSave;

    public Image img;

    public TweenEffectBase flashScreen;

    public Text text;
    public Image bottom;
    /// <summary>
    /// FlashScreen, ShowFlash and DoFlash have identical bodies.
    /// </summary>
    public void FlashScreen()
    {
        flashScreen.gameObject.SetActive(true);
        flashScreen.onComplete.AddListener(UnFlash);
    }

    void UnFlash()
    {
        flashScreen.PlayReversedAndDisable();
        flashScreen.onComplete.RemoveAllListeners();
    }

    void HideFlash()
    {
        flashScreen.PlayReversedAndDisable();
        flashScreen.onComplete.RemoveAllListeners();
    }

    public void AnimateSnapshot(Action onFinished)
    {
        var t = img.transform;
        var sc = Vector3.one * 0.55f;
        float ro = 0;
        // The int overload excludes 100, so ran is 0..99: 51..99 gives a negative tilt of about 7
        // degrees and 0..50 a positive one.
        var ran = Random.Range(0, 100);
        if (ran > 50f)
        {
            ro = Random.Range(-6.5f, -7.5f);
        }
        else { ro = Random.Range(6.5f, 7.5f); }
        var rot = new Vector3(0, 0, ro);
        t.DOScale(sc, 0.4f).SetEase(Ease.OutSine);
        // Only the rotation tween continues the chain; the scale tween runs beside it for the same
        // 0.4 s.
        t.DORotate(rot, 0.4f).OnComplete(() => ShowText(onFinished));
    }

    /// <summary>
    /// Collapses text and bottom back to zero scale so ShowText can pop them in again on the next
    /// run.
    /// </summary>
    private void StopShowingSnapshot(Action onFinished)
    {
        screenshotSave.SetActive(false);
        img.transform.localScale = Vector3.one;
        img.transform.eulerAngles = Vector3.zero;
        img.gameObject.SetActive(false);
        img.GetComponent<CanvasGroup>().alpha = 0;
        text.transform.localScale = Vector3.zero;
        bottom.transform.localScale = Vector3.zero;
        flashScreen.gameObject.SetActive(false);
        onFinished?.Invoke();
    }

    /// <summary>
    /// SetImage, SetImage1 and SetImage5 keep the aspect ratio; SetImage3, SetImage4 and SetImage6
    /// stretch; SetImage2 sets the sprite but leaves img hidden.
    /// </summary>
    public void SetImage(Sprite s)
    {
        img.gameObject.SetActive(true);
        img.preserveAspect = true;
        img.sprite = s;
    }

    private void ShowText(Action onFinished)
    {
        text.color = Color.white;
        text.transform.DOScale(Vector3.one, 0.35f).SetDelay(0.2f).SetEase(Ease.OutBack);
        // bottom starts at 0.5 s and ends at 0.85 s, after text, so its completion advances to
        // Next.
        bottom.transform.DOScale(Vector3.one, 0.35f).SetEase(Ease.OutBack).SetDelay(0.5f).OnComplete(() => Next(onFinished));
    }

    public void SetImage1(Sprite s)
    {
        img.gameObject.SetActive(true);
        img.preserveAspect = true;
        img.sprite = s;
    }

    private void ShowText1(Action onFinished)
    {
        img.transform.DOScale(Vector3.zero, 0.2f).OnComplete(() => StopShowingSnapshot(onFinished));
    }

    public void SetImage2(Sprite s)
    {
        img.gameObject.SetActive(false);
        img.preserveAspect = true;
        img.sprite = s;
    }

    public void SetImage3(Sprite s)
    {
        img.gameObject.SetActive(true);
        img.preserveAspect = false;
        img.sprite = s;
    }

    public void ShowFlash()
    {
        flashScreen.gameObject.SetActive(true);
        flashScreen.onComplete.AddListener(UnFlash);
    }

    public void SetImage4(Sprite s)
    {
        img.gameObject.SetActive(true);
        img.preserveAspect = false;
        img.sprite = s;
    }

    public void SetImage5(Sprite s)
    {
        img.gameObject.SetActive(true);
        img.preserveAspect = true;
        img.sprite = s;
    }

    public void SetImage6(Sprite s)
    {
        img.gameObject.SetActive(true);
        img.preserveAspect = false;
        img.sprite = s;
    }

    public void StopShowingSnapshotGEE()
    {
        flashScreen.gameObject.SetActive(false);
        flashScreen.onComplete.AddListener(HideFlash);
    }

    /// <summary>
    /// Holds the finished text on screen for 1.2 s before ShowText1 shrinks the image over 0.2 s.
    /// </summary>
    private void Next(Action onFinished)
    {
        this.RunDelayed(() => ShowText1(onFinished), 1.2f);
    }

    public void DoFlash()
    {
        flashScreen.gameObject.SetActive(true);
        flashScreen.onComplete.AddListener(UnFlash);
    }
}
