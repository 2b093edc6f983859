/*
 * Runs a daily-reward chest popup. On enable it resets the view, reads the current day and reward
 * caps from DailyRewardsManager, and gives every chest an amount. OpenWindow scales the panel in
 * and then calls the manager's day and chest bookkeeping. A chest click hides the other chests,
 * flies the chosen one to endPos and punches it, counts up its amount, then counts the shown
 * player money up and offers the spin button and, if an ad is loaded, the ad-doubling button.
 * isClickable gates CloseWindow, and OnDisable clears everything so the next enable starts fresh.
 */
using System;
using DG.Tweening;
using Logic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DailyRewardsUI : MonoBehaviour
{
	public Transform container;

	public Button closeButton;
	public Button spinButton;
	public Button adsSpinButton;

	public GameObject dailyRewardsEnd;
	public Text title;

	public Text maxRewardText;
	public Text currentRewardText;
	public Text totalCoinsText;

	public GameObject dailyCoinsContainer;
	public Text playerMoneyText;

	public GameObject openParticle;

	public int maxReward;
	public int lastDayReward;
	public Sprite[] rewardSprites;

	public HorizontalLayoutGroup layoutGroup;

	public DailyReward[] rewards;

	public Transform endPos;
	public DailyReward clickedChest;

	private int playerCurrentMoney;

	/// <summary>
	/// Set false while a money count runs; set true when the spin button finishes scaling in, or
	/// when a money count ends while the spin button is active.
	/// </summary>
	public bool isClickable;

	private void SetClickable()
	{
		isClickable = true;
	}

    void EnableAdsSpinButton(bool isInteractable)
    {
        adsSpinButton.interactable = isInteractable;
	}

	private void InitSettings()
	{
		// Zero scale lets OpenWindow's tween grow the panel; the ad button stays hidden until
		// SpinClaim decides.
		container.localScale = Vector3.zero;
		adsSpinButton.transform.localScale = Vector3.zero;
		ToggleCoins(false);
		EnableAdsSpinButton(false);
		dailyRewardsEnd.gameObject.SetActive(true);
		ChangeVisualDay(DailyRewardsManager.Instance.currentDay,
		                DailyRewardsManager.Instance.maxDays);
		SetVisualReward();
		SetChestsReward();
		// Cached as int; every AddReward count starts from this value.
		playerCurrentMoney = (int) NewDataController.Instance.GetMoney();
		playerMoneyText.text = playerCurrentMoney.ToString();
	}

    public void OpenWindow()
    {
        gameObject.SetActive(true);
        if (gameObject != null)
        {
            ToggleSpinButton(false);
            // Grows over 0.5s after a 0.125s delay; PrepareChestsOpen runs only once the tween
            // completes.
            container.DOScale(Vector3.one, 0.5f).SetDelay(0.125f).SetEase(Ease.OutBack)
                     .OnComplete(PrepareChestsOpen);
        }
    }

	/// <summary>
	/// The clicked chest must be stored before MoveChest, which tweens clickedChest; callback fires
	/// after the move and punch end.
	/// </summary>
	public void OnChestClick(DailyReward chest, Action callback)
	{
		SetClickedChest(chest);
		HideUnclickedChests();
		MoveChest(callback);
		dailyRewardsEnd.gameObject.SetActive(false);
		SoundMgr.Instance.ButtonPress();
	}

    /// <summary>
    /// allowSpin is true after the chest's own reward and false after the doubled one, so the ad
    /// button is offered at most once per opening.
    /// </summary>
    void SpinClaim(bool allowSpin)
    {
		closeButton.interactable = true;
        if (allowSpin)
        {
            ShowSpinButton();
            if (Start_Admob.Instance.IsRewardedVideoLoaded())
            {
                ShowSpinAdsButton();
            }
        }
        else
        {
			adsSpinButton.transform.localScale = Vector3.zero;
            EnableAdsSpinButton(false);
        }
		// Listeners are replaced rather than added so repeated calls leave a single CloseWindow
		// handler.
		closeButton.onClick.RemoveAllListeners();
        closeButton.onClick.AddListener(CloseWindow);
	}

    void PunchChest(System.Action callback) {
        Vector3 punchScale = new Vector3(0.8f, 1.2f, 1f);
		Singleton<TweenUtilities>.instance.PunchScale(clickedChest.transform,
												  punchScale,
		                                          1f,
		                                          false, null, callback);
    }

	public void OnDoubleCoins_Click()
    {
       Start_Admob.Instance.ShowRewardVideo(DoubleRewards);
    }

    private void OnEnable()
    {
        InitSettings();
    }

    private void OnDisable()
    {
        ClearAtributes();
    }

	private void MoveChest(System.Action finishAction)
	{
		Vector3 endPos = this.endPos.position;
		// ShowChestReward starts in the same callback as the punch, so the amount counts up while
		// the chest is still punching.
		clickedChest.transform.DOMove(endPos, 0.5f).OnComplete(() =>
		{
			PunchChest(() =>
			{
				finishAction();
				SoundMgr.Instance.BarrelDestroy();
			});
			ShowChestReward();
		});
	}

	private void SetClickedChest(DailyReward chest)
	{
		clickedChest = chest;
	}

	private void AddReward(int reward, bool canSpin)
	{
		clickedChest.AddMoney();
		// Example: cached money 500 and reward 100 counts the text from 500 to 600 over 0.85s.
		int endCount = playerCurrentMoney + reward;
		isClickable = false;
		playerMoneyText.GetComponent<IncrementValueAnimation>()
		               .StartIncrement(playerCurrentMoney, endCount, 0.85f, false, () =>
		               {
			               // If the spin button is not yet active, closing stays blocked until
			               // ShowSpinButton's tween calls SetClickable.
			               if (spinButton.gameObject.activeSelf && !isClickable)
			               {
				               isClickable = true;
			               }
			               SpinClaim(canSpin);
		               });
	}

	private void ToggleCoins(bool show)
	{
		dailyCoinsContainer.SetActive(show);
	}

	private void PrepareChestsOpen()
	{
		DailyRewardsManager.Instance.SetCurrentDayPrefs();
		DailyRewardsManager.Instance.SetLastOpenedChest();
		ToggleCoins(true);
	}

	private void ToggleSpinButton(bool show)
	{
		spinButton.gameObject.SetActive(show);
	}

	private void AddChestReward()
	{
		AddReward(clickedChest.Amount, true);
	}

	private void OnRewardCounted()
	{
		clickedChest.CreateCoinsAnimation();
		GameExtensions.RunDelayed(this, () =>
		{
			AddChestReward();
		}, 0.75f);
	}

	private void ShowSpinButton()
	{
		spinButton.transform.localScale = Vector3.zero;
		spinButton.interactable = true;
		ToggleSpinButton(true);
		// Grows after a 1s delay; only on completion does SetClickable allow closing.
		spinButton.transform.DOScale(Vector3.one, 0.5f).SetDelay(1f).SetEase(Ease.OutBack)
		          .OnComplete(SetClickable);
		spinButton.onClick.RemoveAllListeners();
		spinButton.onClick.AddListener(CloseSpin);
	}

	public Sprite GetRewardSprite(int index)
	{
		// Out-of-range indexes return null instead of throwing.
		if (index >= rewardSprites.Length || index < 0)
		{
			return null;
		}

		return rewardSprites[index];
	}

	private void CloseSpin()
	{
		CloseWindow();

		SoundMgr.Instance.ButtonPress();
	}

	public void CloseWindow()
	{
		// Close requests are ignored while a count or the spin button's intro is still running.
		if (!isClickable)
		{
			return;
		}

		closeButton.interactable = false;
		spinButton.interactable = false;
        adsSpinButton.interactable = false;

        container.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack)
                 .OnComplete(() =>
                 {
                     // Deactivation triggers OnDisable, which resets the panel for its next use.
                     gameObject.SetActive(false);
                 });
	}

	public bool IsDailyPanelOpen()
	{
		return gameObject.activeSelf;
	}

	private void ChangeVisualDay(int currentDay, int maxDay)
	{
		currentRewardText.text = $"Day {currentDay} / {maxDay}";
	}

	/// <summary>
	/// Counts the reward text from 0 to the chest amount over 1.35s, then OnRewardCounted spawns
	/// coins and credits the amount 0.75s later.
	/// </summary>
	private void ShowChestReward()
	{
		int bead = clickedChest.Amount;
		totalCoinsText.gameObject.SetActive(true);
		totalCoinsText.GetComponent<IncrementValueAnimation>()
		              .StartIncrement(0, bead, 1.35f, false, OnRewardCounted);
	}

	private void SetVisualReward()
	{
		maxReward = DailyRewardsManager.Instance.GetMaxRewardOfCurrentDay();
		lastDayReward = DailyRewardsManager.Instance.GetMaxRewardOfLastDay();
		maxRewardText.text = lastDayReward.ToString();
	}

	private void DoubleRewards()
	{
		// Example: Amount 100 counts the reward text from 100 to 200, then AddReward counts the
		// money text from the cached money to cached money plus 200.
		int doubledReward = clickedChest.Amount * 2;
		isClickable = false;
		SoundMgr.Instance.ButtonPress();
		EnableAdsSpinButton(false);
		adsSpinButton.transform.localScale = Vector3.zero;
		totalCoinsText.GetComponent<IncrementValueAnimation>()
		              .StartIncrement(clickedChest.Amount, doubledReward, 1.35f, false, () =>
		              {
			              clickedChest.CreateCoinsAnimation();
			              GameExtensions.RunDelayed(this, () =>
			              {
				              AddReward(doubledReward, false);
			              }, 0.75f);
		              });
	}

	private void SetChestsReward()
	{
		// On the last day every chest gets maxReward; otherwise each draws its own amount and one
		// random chest is overwritten with maxReward.
		int currentBead = DailyRewardsManager.Instance.currentDay;
		int maxDay = DailyRewardsManager.Instance.maxDays;

		for (int i = 0; i < rewards.Length; i++)
		{
			if (currentBead != maxDay)
			{
				rewards[i].SetRewardAmount();
			}
			else if (currentBead == maxDay)
			{
				rewards[i].SetMaxReward(maxReward);
			}
		}

		if (currentBead != maxDay)
		{
			// The int overload of Random.Range excludes the upper bound, so the index runs from 0
			// to Length - 1.
			int randomIndex = Random.Range(0, rewards.Length);
			rewards[randomIndex].SetMaxReward(maxReward);
		}
	}

	private void ClearAtributes()
	{
		// Re-enables the title and layout that HideUnclickedChests turned off.
		clickedChest = null;
		title.enabled = true;
		layoutGroup.enabled = true;
		totalCoinsText.gameObject.SetActive(false);
		closeButton.interactable = true;
		closeButton.onClick.RemoveAllListeners();
		spinButton.interactable = true;
		spinButton.onClick.RemoveAllListeners();
        adsSpinButton.interactable = true;
		ToggleSpinButton(false);
		EnableAdsSpinButton(false);
		maxReward = 0;
		lastDayReward = 0;

		for (int i = 0; i < rewards.Length; i++)
		{
			rewards[i].ResetReward();
		}
	}

	private void HideUnclickedChests()
	{
		for (int i = 0; i < rewards.Length; i++)
		{
			// Chests whose WillRecive flag is false are deactivated; each chest's tween is killed
			// either way.
			if (!rewards[i].WillRecive)
			{
				rewards[i].gameObject.SetActive(false);
			}

			rewards[i].KillTween();
		}

		title.enabled = false;
		// Disabling the layout group stops it from repositioning the remaining chest while
		// MoveChest tweens it.
		layoutGroup.enabled = false;
	}

	public void CreateOpenParticle(Vector3 pos)
	{
		// The clone uses the prefab's own rotation and is created without a parent.
		Instantiate(openParticle, pos, openParticle.transform.rotation);
	}

	private void ShowSpinAdsButton()
	{
		// Starts from zero scale so the button pops in with an OutBack ease once it is made
		// interactable.
		adsSpinButton.transform.localScale = Vector3.zero;
		EnableAdsSpinButton(true);
		adsSpinButton.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack);
	}
}
