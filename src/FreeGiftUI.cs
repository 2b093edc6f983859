/*
 * Drives the free gift popup: enabling the GameObject resets it and picks a random prize from
 * FreeGiftManager, then OpenPanel scales the panel in and reveals the prize, which restarts the
 * manager's countdown. The prize count-up ends by showing the OK button, and the double button
 * only when a rewarded video is loaded. Claiming plays a coin effect, waits, credits the amount
 * through the manager while the coin label counts up, and closes the panel. The rewarded-video
 * paths first count the prize label up to the multiplied amount, then claim with prizeAmount
 * adjusted so the credited coins match.
 */
using System;
using DG.Tweening;
using Logic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FreeGiftUI : MonoBehaviour
{
    /// <summary>
    /// Coins for the current gift; overwritten on every reset by the random prize, and multiplied
    /// in place by the claim paths before crediting.
    /// </summary>
    public int prizeAmount = 500;

    public Transform panelRoot;
    public GameObject prizeGroup;
    public Text coinsText;
    public Text prizeText;
    public Button doubleButton;
    public Button okButton;
    public Image prizeImage;
    public Sprite[] prizeSprites;

    public GameObject particles;

    private CoinEffect coinEffect;

    /// <summary>
    /// Balance read at reset and used as the starting value of the coin count-up in GiveCoins.
    /// </summary>
    private int currentCoins;

    public void SetRandomPrize()
    {
        var num = FreeGiftManager.Instance.GetRandomPrizeIndex();
        prizeAmount = FreeGiftManager.Instance.GetPrize(num);
        if (num < prizeSprites.Length)
        {
            prizeImage.sprite = prizeSprites[num];
            return;
        }

        prizeImage.sprite = prizeSprites[prizeSprites.Length - 1];
    }

    private void DisableDoubleButton()
    {
        SetDoubleButtonInteractable(false);
    }

    private void CacheCoinEffect()
    {
        coinEffect = prizeImage.GetComponent<CoinEffect>();
    }

    public void SetPrize()
    {
        var num = FreeGiftManager.Instance.GetRandomPrizeIndex();
        prizeAmount = FreeGiftManager.Instance.GetPrize(num);
        // Prizes beyond the sprite array reuse the last sprite: with 6 prizes and 4 sprites, index
        // 5 shows prizeSprites[3].
        if (num < prizeSprites.Length)
        {
            prizeImage.sprite = prizeSprites[num];
            return;
        }

        prizeImage.sprite = prizeSprites[prizeSprites.Length - 1];
    }

    private void ClosePanelAlt()
    {
        panelRoot.DOScale(Vector3.zero, 1316f).SetEase((Ease)113).OnComplete(HidePanel);
    }

    public void ShowQuadrupleAd()
    {
        Start_Admob.Instance.ShowRewardVideo(QuadruplePrize);
    }

    private void SetPrizeGroupActive(bool isActive)
    {
        prizeGroup.SetActive(isActive);
    }

    private void ResetPanel()
    {
        // Every element starts at zero scale and non-interactable so the open tween, the reveal
        // and ShowButtons can scale each in and re-enable the buttons in order.
        panelRoot.localScale = Vector3.zero;
        prizeImage.transform.localScale = Vector3.zero;
        okButton.transform.localScale = Vector3.zero;
        SetOkButtonInteractable(false);
        doubleButton.transform.localScale = Vector3.zero;
        SetDoubleButtonInteractable(false);
        prizeText.text = string.Empty;
        SetPrizeGroupActive(false);
        currentCoins = (int)NewDataController.Instance.GetMoney();
        coinsText.text = currentCoins.ToString();
        // The prize is drawn on every enable, so reopening the panel gives a new random amount.
        SetPrize();
    }

    private void ClaimDoubled()
    {
        OnOK_Click(true);
    }

    private void EnableDoubleButton()
    {
        SetDoubleButtonInteractable(true);
    }

    private void Show()
    {
        SetPanelActive(true);
    }

    public void PlayCoinEffect()
    {
        coinEffect.Action(1993f);
    }

    private void Show2()
    {
        SetPanelActive(true);
    }

    private void OnEnable()
    {
        // Runs when SetPanelActive(true) activates the object, which happens before OpenPanel
        // starts its tween; an already active object gets no reset.
        ResetPanel();
    }

    /// <summary>
    /// activeSelf reports the object's own flag, so this stays true even while a parent is
    /// inactive.
    /// </summary>
    public bool IsOpen()
    {
        return gameObject.activeSelf;
    }

    public void ShowTripleRewardVideo()
    {
        Start_Admob.Instance.ShowRewardVideo(TriplePrize);
    }

    private void SetOkButtonInteractable(bool isInteractable)
    {
        okButton.interactable = isInteractable;
    }

    public void OpenPanel()
    {
        // Unity's == reports a destroyed object as null, so nothing runs once it is gone.
        if (!(gameObject == null))
        {
            SetPanelActive(true);
            // The panel scales to full size over 0.5 seconds after a 0.125 second delay, and
            // RevealPrize runs only once that tween finishes.
            DG.Tweening.TweenSettingsExtensions.OnComplete<Tweener>(panelRoot.DOScale(Vector3.one, 0.5f).SetDelay(0.125f).SetEase(Ease.OutBack), RevealPrize);
        }
    }

    private void GiveCoins(bool isDoubled)
    {
        if (isDoubled)
        {
            // After DoublePrize, a 500 prize becomes 1000 here and a balance of 2000 counts up to
            // 3000.
            prizeAmount *= 2;
        }

        var num = currentCoins + prizeAmount;
        var component = coinsText.GetComponent<IncrementValueAnimation>();
        // The count-up only animates the label and closes the panel when it ends; the money is
        // credited at once on the next line, apart from the animation.
        component.StartIncrement(currentCoins, num, 0.85f, false, ClosePanel);
        FreeGiftManager.Instance.GivePrize(prizeAmount);
    }

    private void DoublePrize()
    {
        // prizeAmount itself stays unchanged here; the label shows double, and the real doubling
        // happens in GiveCoins because ClaimDoubled passes true.
        var num = prizeAmount * 2;
        var component = prizeText.GetComponent<IncrementValueAnimation>();
        component.StartIncrement(prizeAmount, num, 0.85f, false, ClaimDoubled);
        // Both buttons are disabled at once so a second tap cannot start another ad or claim
        // during the count-up.
        SetDoubleButtonInteractable(false);
        SetOkButtonInteractable(false);
    }

    public bool IsFreeGiftPanelOpen()
    {
        return gameObject.activeSelf;
    }

    public bool IsOpen2()
    {
        return gameObject.activeSelf;
    }

    public void ToggleParticleSystem(bool isActive)
    {
        particles.SetActive(isActive);
    }

    private void ShowButtons()
    {
        // The double button appears only when a rewarded video is ready; otherwise it keeps the
        // zero scale and disabled state from the reset.
        if (Start_Admob.Instance.IsRewardedVideoLoaded())
        {
            ScaleIn(doubleButton.transform, 0f, EnableDoubleButton);
        }

        // The OK button starts its scale-in one second after the double button.
        ScaleIn(okButton.transform, 1f, EnableOkButton);
    }

    public bool IsOpen3()
    {
        return gameObject.activeSelf;
    }

    public void OnOK_Click(bool isDoubled = false)
    {
        // Buttons are locked before the delayed grant so repeated taps cannot credit the prize
        // twice.
        SetOkButtonInteractable(false);
        SetDoubleButtonInteractable(false);
        CreateCoinsAnimation();
        // The delegate captures isDoubled; GiveCoins runs after the 0.75 delay, once the coin
        // effect has started.
        this.RunDelayed(delegate { GiveCoins(isDoubled); }, 0.75f);
        SoundMgr.Instance.ButtonPress();
    }

    private void RevealPrizeAlt()
    {
        FreeGiftManager.Instance.SetLastFreeGift();
        FreeGiftManager.Instance.freeGiftEventSent = false;
        FreeGiftManager.Instance.SetNotification();
        SetPrizeGroupActive(true);
        CountUpPrize();
        ScaleIn(prizeImage.transform);
    }

    private void EnableOkButton()
    {
        SetOkButtonInteractable(true);
    }

    private void Claim()
    {
        OnOK_Click();
    }

    private void ScaleIn(Transform target, float startDelay = 0f, Action onComplete = null)
    {
        // Scales to full size with an out-back ease over 0.5 seconds after startDelay; the null
        // check lets callers pass no callback.
        DG.Tweening.TweenSettingsExtensions.OnComplete<Tweener>(target.DOScale(Vector3.one, 0.5f).SetDelay(startDelay).SetEase(Ease.OutBack), delegate
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });
    }

    public void OnDoubleCoins_Click()
    {
        // DoublePrize is handed over as the reward callback, so the prize only grows if
        // Start_Admob invokes it.
        Start_Admob.Instance.ShowRewardVideo(DoublePrize);
    }

    private void Hide()
    {
        SetPanelActive(false);
    }

    private void Awake()
    {
        // CreateCoinsAnimation relies on this component cached from the prize image.
        coinEffect = prizeImage.GetComponent<CoinEffect>();
    }

    private void Show3()
    {
        SetPanelActive(true);
    }

    private void CountUpPrize()
    {
        var component = prizeText.GetComponent<IncrementValueAnimation>();
        // Counts the label from 0 to the prize over 0.85 seconds and then calls ShowButtons, so
        // the buttons never appear before the amount is shown.
        component.StartIncrement(0, prizeAmount, 0.85f, false, ShowButtons);
    }

    private void QuadruplePrize()
    {
        var num = prizeAmount * 4;
        var component = prizeText.GetComponent<IncrementValueAnimation>();
        component.StartIncrement(prizeAmount, num, 1157f, false, ClaimMultiplied);
        SetDoubleButtonInteractable(false);
        SetOkButtonInteractable(false);
    }

    public bool IsOpen4()
    {
        return gameObject.activeSelf;
    }

    private void CacheCoinEffect2()
    {
        coinEffect = prizeImage.GetComponent<CoinEffect>();
    }

    private void TriplePrize()
    {
        var num = prizeAmount * 3;
        var component = prizeText.GetComponent<IncrementValueAnimation>();
        component.StartIncrement(prizeAmount, num, 706f, true, ClaimTripled);
        SetDoubleButtonInteractable(false);
        SetOkButtonInteractable(false);
    }

    private void ClaimTripled()
    {
        // Multiplies by 3 and claims without the doubling flag, so 500 is credited as 1500.
        prizeAmount *= 3;
        OnOK_Click();
    }

    private void SetPanelActive(bool isActive)
    {
        gameObject.SetActive(isActive);
    }

    public void OpenPanelAlt()
    {
        if (!(gameObject == null))
        {
            SetPanelActive(true);
            DG.Tweening.TweenSettingsExtensions.OnComplete<Tweener>(panelRoot.DOScale(Vector3.one, 0.5f).SetDelay(0.125f).SetEase(Ease.OutBack), RevealPrize);
        }
    }

    private void ResetPanelAlt()
    {
        panelRoot.localScale = Vector3.zero;
        prizeImage.transform.localScale = Vector3.zero;
        okButton.transform.localScale = Vector3.zero;
        SetOkButtonInteractable(false);
        doubleButton.transform.localScale = Vector3.zero;
        SetDoubleButtonInteractable(false);
        prizeText.text = string.Empty;
        SetPrizeGroupActive(true);
        currentCoins = (int)NewDataController.Instance.GetMoney();
        coinsText.text = currentCoins.ToString();
        SetRandomPrize();
    }

    private void SetDoubleButtonInteractable(bool isInteractable)
    {
        doubleButton.interactable = isInteractable;
    }

    public void ShowQuadrupleAd2()
    {
        Start_Admob.Instance.ShowRewardVideo(QuadruplePrize);
    }

    private void RevealPrize()
    {
        // Stamping the claim time on reveal, not on claim, restarts the countdown even if no
        // button is pressed; clearing freeGiftEventSent lets the next countdown send its event
        // again.
        FreeGiftManager.Instance.SetLastFreeGift();
        FreeGiftManager.Instance.freeGiftEventSent = false;
        FreeGiftManager.Instance.SetNotification();
        SetPrizeGroupActive(true);
        CountUpPrize();
        ScaleIn(prizeImage.transform);
    }

    private void ClaimMultiplied()
    {
        // Multiplies by 2 here and OnOK_Click(true) doubles again in GiveCoins, giving the
        // fourfold amount QuadruplePrize shows: 500 becomes 1000, then 2000.
        prizeAmount *= 2;
        OnOK_Click(true);
    }

    private void ClosePanel()
    {
        // Scales the panel to zero with an in-back ease over 0.5 seconds and only then deactivates
        // it, so the next enable starts with a fresh reset.
        DG.Tweening.TweenSettingsExtensions.OnComplete<Tweener>(panelRoot.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack), HidePanel);
    }

    public void CreateCoinsAnimation()
    {
        coinEffect.Action(0f);
    }

    public bool IsOpen5()
    {
        return gameObject.activeSelf;
    }

    public void ShowTripleAd()
    {
        Start_Admob.Instance.ShowRewardVideo(TriplePrize);
    }

    private void HidePanel()
    {
        SetPanelActive(false);
    }

    private void CacheCoinEffect3()
    {
        coinEffect = prizeImage.GetComponent<CoinEffect>();
    }

    public void HideAndRevealAlt()
    {
        if (!(gameObject == null))
        {
            SetPanelActive(true);
            DG.Tweening.TweenSettingsExtensions.OnComplete<Tweener>(panelRoot.DOScale(Vector3.one, 0.5f).SetDelay(0.125f).SetEase(Ease.OutBack), RevealPrizeAlt);
        }
    }

    private void ShowButtonsAlt()
    {
        if (Start_Admob.Instance.IsRewardedVideoLoaded())
        {
            ScaleIn(doubleButton.transform, 74f, EnableDoubleButton);
        }

        ScaleIn(okButton.transform, 1777f, EnableOkButton);
    }

    public void HideAndRevealAlt2()
    {
        if (!(gameObject == null))
        {
            SetPanelActive(true);
            DG.Tweening.TweenSettingsExtensions.OnComplete<Tweener>(panelRoot.DOScale(Vector3.one, 0.5f).SetDelay(0.125f).SetEase(Ease.OutBack), RevealPrizeAlt);
        }
    }
}
