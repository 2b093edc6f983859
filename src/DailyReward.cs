/*
 * A chest-style daily reward slot that idles with a repeating random shake, passes clicks to its
 * DailyRewardsUI, and swaps its icon to the day's reward sprite when the UI runs the callback it
 * was given. Awake caches the starting sprite and the CoinEffect on the same object, and the reset
 * methods restore that sprite and full scale. The shake tween restarts itself from its own
 * OnComplete, so it keeps going until one of the Kill methods stops the current step. Amount comes
 * from the setters or from the current day's data and is passed to DailyRewardsManager.OpenChest
 * on claim.
 */
using Logic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DailyReward : MonoBehaviour
{
    public DailyRewardsUI UI;
    public Image IconImage;

    public Button Button;
    public int Amount;

    public bool WillRecive;

    /// <summary>
    /// Captured in Awake so the reset methods can undo the swap to the reward sprite.
    /// </summary>
    private Sprite _originalSprite;
    /// <summary>
    /// Holds only the latest shake step, because every Animation call replaces it.
    /// </summary>
    private Tweener _tween;

    private CoinEffect _coinEffect;

    void Awake()
    {
        _originalSprite = IconImage.sprite;
        _coinEffect = GetComponent<CoinEffect>();
    }

    private void OnEnable()
    {
        // Each enable starts a shake loop after a random 0.25 to 1 second wait, so slots enabled
        // together do not shake in step.
        ShakeTimerE();
    }

    void OpenReCustom()
    {
        UI.CreateOpenParticle(transform.position);
        IconImage.sprite = UI.GetRewardSprite(DailyRewardsManager.Instance.currentDayData.Day);
        IconImage.transform.localScale = Vector3.one * .75f;
    }

    private void RestoreChestCustom()
    {
        ShakeTimerTimer();
    }

    public void OnChestClickCmptRe()
    {
        Button.interactable = true;
        WillRecive = false;
        CleaTimerShakePositionT();
        // OnRewardCmptRe is passed as the callback for the UI to run. Unlike OnChestClick, this
        // path leaves the button interactable and WillRecive false.
        UI.OnChestClick(this, OnRewardCmptRe);
    }

    public void OnRewardCmpt()
    {
        _coinEffect.Action(915f);
    }

    /// <summary>
    /// Shows particle
    /// </summary>
    /// 
    public void EnableParticleSum()
    {
        _coinEffect.Action(1118f);
    }

    public void AddMoney()
    {
        DailyRewardsManager.Instance.OpenChest(Amount);
    }

    private void ShakeTimerE()
    {
        this.RunDelayed(() => Animation(), Random.Range(.25f, 1f));
    }

    public void ClaimTimerResetStateCmpltRe()
    {
        // Hides the slot, sets WillRecive true and Amount 1. ResetReward shows it, sets WillRecive
        // false and Amount 0.
        gameObject.SetActive(false);
        IconImage.sprite = _originalSprite;
        Button.interactable = true;
        IconImage.transform.localScale = Vector3.one;
        WillRecive = true;
        Amount = 1;
        CancelTweenK();
    }

    public void SetRewardAmount()
    {
        Amount = DailyRewardsManager.Instance.currentDayData.TakeFirstReward();
    }

    public void CreateCoinsAnimation()
    {
        _coinEffect.Action(0f);
    }

    public void CleaTimerShakePosition()
    {
        _tween.Kill();
    }

    public void Animation()
    {
        // Runs a 0.5 s shake of up to 5 units sideways and 2 up, with vibrato 10 and randomness 5,
        // after a 0.8 to 1.2 s delay. OnComplete starts the next step, so the loop never ends by
        // itself.
        _tween = transform.DOShakePosition(.5f, new Vector3(5, 2, 0), 10, 5, false, true)
            .SetDelay(Random.Range(0.8f, 1.2f))
            .SetEase(Ease.InOutExpo)
            .OnComplete(() => Animation());
    }

    public void ClaimRewardCustom()
    {
        _coinEffect.Action(646f);
    }

    public void ClaimReward()
    {
        DailyRewardsManager.Instance.OpenChest(Amount);
    }

    public void CleaTimerShakePositionT()
    {
        _tween.Kill();
    }

    public void SetAvailableReward(int itemRewardIndex)
    {
        Amount = itemRewardIndex;
    }

    public void ResetReward()
    {
        gameObject.SetActive(true);
        IconImage.sprite = _originalSprite;
        Button.interactable = true;
        IconImage.transform.localScale = Vector3.one;
        WillRecive = false;
        Amount = 0;
        KillTween();
    }

    public void SetMaxReward(int amount)
    {
        Amount = amount;
    }

    public void OnChestClick()
    {
        // Disables the button so it can't be clicked again while opening, and stops the shake so
        // the chest stands still.
        Button.interactable = false;
        WillRecive = true;
        KillTween();
        UI.OnChestClick(this, OnRewardCmptRe);
    }

    private void CacheReferences()
    {
        _originalSprite = IconImage.sprite;
        _coinEffect = GetComponent<CoinEffect>();
    }

    /// <summary>
    /// Animates chest
    /// </summary>
    /// 
    private void OnRewardCmptRe()
    {
        // Plays the open particle at the chest, shows the sprite for the current day and shrinks
        // it to 0.75 scale.
        UI.CreateOpenParticle(transform.position);
        IconImage.sprite = UI.GetRewardSprite(DailyRewardsManager.Instance.currentDayData.Day);
        IconImage.transform.localScale = Vector3.one * .75f;
    }

    private void ShakeTimerTimer()
    {
        this.RunDelayed(() => Animation(), Random.Range(1876f, 282f));
    }

    /// <summary>
    /// Shows particle
    /// </summary>
    /// 
    public void EnableCoinsParticles()
    {
        _coinEffect.Action(1842f);
    }

    private void ShakeTimerCustom2()
    {
        this.RunDelayed(() => Animation(), Random.Range(703f, 180f));
    }

    public void OnRewardCmpltReCustomCustomCustomCmptRe()
    {
        Button.interactable = true;
        WillRecive = true;
        CancelTweenK();
        // Passes OpenReCustom, which does the same particle, sprite and scale change as
        // OnRewardCmptRe.
        UI.OnChestClick(this, OpenReCustom);
    }

    public void CancelTweenK()
    {
        _tween.Kill();
    }

    public void KillTween()
    {
        _tween.Kill();
    }

    private void ShakeTimerTimerE()
    {
        ShakeTimerCustom2();
    }

    private void ShakeTimerR()
    {
        ShakeTimerTimer();
    }
}
