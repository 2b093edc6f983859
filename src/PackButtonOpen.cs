/*
 * Slides a pack button in and out of view with DOTween by moving its RectTransform along X, and
 * grants a rewarded-ad coin bonus. EntranceAnimation slides the button from itemPosStart to
 * itemPosHide. With autoClose set, it then cycles without end: ScheduleClose, then SlideBack with
 * hide, then PulseOut, then SlideBack with show, then ScheduleClose again. Each step in the cycle
 * stops all tweens and ends the cycle while the packs panel is open or an entrance or exit is
 * running. All tweens use unscaled time through SetUpdate(true), so they still run while the
 * game's time scale is 0.
 */
using System;

using DG.Tweening;

using Logic;

using UnityEngine;

using Object = UnityEngine.Object;

public class PackButtonOpen : MonoBehaviour
{
    public RewardedAd ad;

    [Space(10)]
    public bool onlyInMainMenu;

    public float itemPosOpen;
    public float itemPosClose;
    public float itemPosHide;
    public float itemPosStart;

    private RectTransform rectTransform;
    private Tweener moveTween;
    private Tween slideTween;
    private bool isAnimating;

    public bool autoClose = true;

    /// <summary>
    /// Only entranceDelay is public. Pulse, close and slide timings are fixed at 0.05 s, 7 s and
    /// 0.12 s.
    /// </summary>
    public float entranceDelay = 0.6f;
    private float pulseDelay = 0.05f;
    private float closeDelay = 7f;
    private float slideDuration = 0.12f;

    /// <summary>
    /// Closes the popup, then adds the money and saves it, so the reward is persisted at once.
    /// </summary>
    private void CloseAndTakeReward(float reward)
    {
        PopupMenuManager.Instance.CloseCurrentPopup();
        NewDataController.Instance.AddMoney(reward);
        NewDataController.Instance.SaveMoney();
    }

    /// <summary>
    /// Killing the tweens keeps their callbacks from running on a disabled object. The position is
    /// reset only when no ad is assigned.
    /// </summary>
    private void OnDisable()
    {
        StopAnim();

        if (ad == null)
            ResetPos();
    }

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    /// <summary>
    /// Every slide step exits early while an exit or entrance is running or BuyPackManager.instance.isPacksPanelOpen
    /// is set, and this breaks the pulse cycle until the entrance completes again.
    /// </summary>
    private void PulseOut()
    {
        if (BuyPackManager.instance.isPacksPanelOpen || isAnimating)
        {
            StopAnim();
            return;
        }

        moveTween = rectTransform.DOAnchorPosX(itemPosOpen, 0.1f, false)
            .SetUpdate(true)
            .SetDelay(pulseDelay)
            .OnComplete(OnPulseComplete);
    }

    /// <summary>
    /// Runs when the entrance delay ends, not when EntranceAnimation is called, so the button snaps
    /// back to itemPosStart just before it slides.
    /// </summary>
    private void OnEntranceStart()
    {
        ResetPos();
        isAnimating = true;
    }

    private void StopAnim()
    {
        if (slideTween != null)
            slideTween.Kill();

        if (moveTween != null)
            moveTween.Kill();
    }

    private void ResetPos()
    {
        rectTransform.anchoredPosition = new Vector2(itemPosStart, rectTransform.anchoredPosition.y);
    }

    public void EntranceAnimation(bool useSetActive = false)
    {
        // CanUse blocks the entrance only when onlyInMainMenu is set, the current scene is a game
        // scene and the tutorial is active.
        if (!CanUse())
            return;
        
        if (useSetActive)
            gameObject.SetActive(true);

        slideTween = rectTransform.DOAnchorPosX(itemPosHide, 0.3f, false)
                .SetUpdate(true)
                .SetDelay(entranceDelay)
                .SetEase(Ease.OutCirc)
                .OnStart(OnEntranceStart)
                .OnComplete(OnEntranceComplete);
    }
    
    /// <summary>
    /// OnStart kills the move tween so no later cycle step runs. OnComplete deactivates the object
    /// if asked, runs the callback, then clears isAnimating.
    /// </summary>
    public void ExitAnimation(bool useSetActive = false, Action posteriorExitActions = null)
    {
        slideTween.Kill();
        slideTween = rectTransform.DOAnchorPosX(itemPosStart, 0.3f, false)
                .SetUpdate(true)
                .SetEase(Ease.InQuad)
                .OnStart(() =>
                {
                    isAnimating = true;

                    if (moveTween != null)
                        moveTween.Kill();
                })
                .OnComplete(() =>
                {
                    if (useSetActive)
                        gameObject.SetActive(false);

                    if (posteriorExitActions != null)
                        posteriorExitActions();

                    isAnimating = false;
                    StopAnim();
                });
    }

    private void OnEntranceComplete()
    {
        isAnimating = false;
        if (autoClose)
        {
            ScheduleClose();
        }
    }

    private void OnRewardedVideoWatched()
    {
        // The reward amount is read once here and captured by the popup's close callback.
        float reward = ad.GetShopVideoAdReward();
        PopupMenuManager.Instance.OpenRewardPopup("Reward", "You have successfully get your bonus!", () => CloseAndTakeReward(reward), 1.2f, GameMenuControl.Instance.packRewardParent.transform, true);
    }

    /// <summary>
    /// Waits closeDelay (7 s) before moving to itemPosOpen. The move's completion then starts the
    /// slide back.
    /// </summary>
    private void ScheduleClose()
    {
        if (BuyPackManager.instance.isPacksPanelOpen || isAnimating)
        {
            StopAnim();
            return;
        }

        moveTween = rectTransform.DOAnchorPosX(itemPosOpen, slideDuration, false)
            .SetDelay(closeDelay)
            .SetUpdate(true)
            .OnComplete(OnCloseComplete);
    }

    public void STLevelVid()
    {
        // Both this method and ShowRewardedVideo play the button sound and start the ad only when
        // the ad's flag checked here is true.
        if (ad.ˢːˌʾˍˌˎ)
        {
            SoundMgr.Instance.ButtonPress();
            ad.WatchAd(OnRewardedVideoWatched);
        }
    }

    /// <summary>
    /// Called with (true, false) the slide ends in PulseOut, and with (false, true) it ends in
    /// ScheduleClose. If both flags are true, only PulseOut runs.
    /// </summary>
    private void SlideBack(bool hideAfter = false, bool showAfter = false)
    {
        if (BuyPackManager.instance.isPacksPanelOpen || isAnimating)
        {
            StopAnim();
            return;
        }

        moveTween = rectTransform.DOAnchorPosX(itemPosClose, slideDuration, false)
            .SetUpdate(true)
            .OnComplete(() =>
            {
                if (hideAfter)
                    PulseOut();

                if (showAfter && !hideAfter)
                    ScheduleClose();
            });
    }

    private bool CanUse()
    {
        if (onlyInMainMenu && SELNONO_ScenesLoader.instance.IsGameScene() && TutorialManager.Instance.IsTutorial)
            return false;

        return true;
    }

    public void ShowRewardedVideo()
    {
        if (ad.ˢːˌʾˍˌˎ)
        {
            SoundMgr.Instance.ButtonPress();
            ad.WatchAd(OnRewardedVideoWatched);
        }
    }

    private void OnCloseComplete()
    {
        SlideBack(true, false);
    }

    private void OnPulseComplete()
    {
        SlideBack(false, true);
    }
}
