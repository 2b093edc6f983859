/*
 * Binds one coin-shop button to a price entry and to a purchase action chosen by moneySource.
 * Awake looks up the ShopPrices entry by the enum value's name and fills rewardText with its
 * GoldAmount and costText with its Price plus "$". It then maps moneySource to a handler: the
 * rewarded-video entry pays GoldAmount through a reward-video callback, and the coin packs call
 * MoneyShopManager purchases. InitAlternate and InitBundle follow the same load-texts-wire order
 * with other mappings and suffixes. data must be loaded before any text method or getter reads it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MoneyShopSlot : MonoBehaviour
{
	/// <summary>
	/// Selects both the ShopPrices entry, by its name, and the button's handler.
	/// </summary>
	public EntryPoint moneySource;
	public Button purchaseButton;
	public Text rewardText;
	public Text costText;
	/// <summary>
	/// Entry loaded from ShopPrices. Every getter here returns its GoldAmount, and the price texts
	/// read its Price.
	/// </summary>
	private ShopPrices.MoneyPrices data;

	/// <summary>
	/// Each text is optional, and a null reference is skipped. The price is followed by a fixed
	/// suffix string.
	/// </summary>
	private void RefreshPriceTexts()
	{
		if (this.rewardText != null)
		{
			this.rewardText.text = this.GetBonusAmountToRecieve().ToString();
		}
		if (this.costText != null)
		{
			this.costText.text = this.data.Price.ToString() + "KlUiCgYcoHBzB8sjYA4z";
		}
	}

	/// <summary>
	/// Clears runtime listeners and then adds one, so repeated setup does not double a purchase.
	/// CoinPack3 gets the free-coins video, and CoinPack4 to 6 and 9 to 11 map in rising order to
	/// Buy_5000coins through Buy_250000coins. Any other value leaves the button with no runtime
	/// listener.
	/// </summary>
	private void SetupBundleBehavior()
	{
		this.purchaseButton.onClick.RemoveAllListeners();
		switch (this.moneySource)
		{
		case EntryPoint.CoinPack3:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnFreeCoinsClicked));
			return;
		case EntryPoint.CoinPack4:
			// The delegate binds to the MoneyShopManager.instance present when setup runs, so that
			// instance must already be set.
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_5000coins));
			return;
		case EntryPoint.CoinPack5:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_15000coins));
			return;
		case EntryPoint.CoinPack6:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_35000coins));
			return;
		case EntryPoint.CoinPack9:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_60000coins));
			return;
		case EntryPoint.CoinPack10:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_100000coins));
			return;
		case EntryPoint.CoinPack11:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_250000coins));
			return;
		default:
			return;
		}
	}

	private void OnShown()
	{
	}

	private void RequestRewardedAd()
	{
		this.ShowRewardedAd();
	}

	private void OnHidden()
	{
	}

	/// <summary>
	/// Shifted mapping: CoinPack5 opens the rewarded video, and CoinPack6 and 9 to 13 map in order
	/// to the 5000 to 250000 purchases.
	/// </summary>
	private void SetupExtendedBehavior()
	{
		this.purchaseButton.onClick.RemoveAllListeners();
		switch (this.moneySource)
		{
		case EntryPoint.CoinPack5:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnRewardedVideoClicked));
			return;
		case EntryPoint.CoinPack6:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_5000coins));
			return;
		case EntryPoint.CoinPack9:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_15000coins));
			return;
		case EntryPoint.CoinPack10:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_35000coins));
			return;
		case EntryPoint.CoinPack11:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_60000coins));
			return;
		case EntryPoint.CoinPack12:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_100000coins));
			return;
		case EntryPoint.CoinPack13:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_250000coins));
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Same as RefreshPriceTexts, apart from the getter used and the suffix.
	/// </summary>
	private void UpdatePriceTexts()
	{
		if (this.rewardText != null)
		{
			this.rewardText.text = this.GetCoinsAmount().ToString();
		}
		if (this.costText != null)
		{
			this.costText.text = this.data.Price.ToString() + "CatapultParticle";
		}
	}

	/// <summary>
	/// Loads data before filling texts, because the text methods read it.
	/// </summary>
	private void InitAlternate()
	{
		this.data = ShopPrices.Instance.GetMoneyData(this.moneySource.ToString());
		this.SetDescriptionTexts();
		this.SetupAlternateBehavior();
	}

	public int GetGoldAmount()
	{
		return this.data.GoldAmount;
	}

	public int GetCoinsAmount()
	{
		return this.data.GoldAmount;
	}

	private void PlayRewardedAd()
	{
		this.ShowRewardedAd();
	}

	/// <summary>
	/// Runs when the component loads, so the button is wired before any click. The lookup uses
	/// moneySource.ToString(); for example, CoinPack2 looks up "CoinPack2".
	/// </summary>
	private void Awake()
	{
		this.data = ShopPrices.Instance.GetMoneyData(this.moneySource.ToString());
		this.SetDescriptionTexts();
		this.SetupAndroidBehavior();
	}

	public int GetPackAmount()
	{
		return this.data.GoldAmount;
	}

	/// <summary>
	/// The callback captures this and reads data.GoldAmount only when it fires, then saves the
	/// balance straight after adding.
	/// </summary>
	private void WatchRewardedVideo()
	{
		// The coins are paid only when the shown video rewards.
		Start_Admob.Instance.ShowRewardVideo(delegate
		{
			Logic.NewDataController.Instance.AddMoney(this.data.GoldAmount);
			Logic.NewDataController.Instance.SaveMoney();
		});
	}

	/// <summary>
	/// Same mapping as SetupBundleBehavior.
	/// </summary>
	private void SetupAlternateBehavior()
	{
		this.purchaseButton.onClick.RemoveAllListeners();
		switch (this.moneySource)
		{
		case EntryPoint.CoinPack3:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnFreeCoinsClicked));
			return;
		case EntryPoint.CoinPack4:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_5000coins));
			return;
		case EntryPoint.CoinPack5:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_15000coins));
			return;
		case EntryPoint.CoinPack6:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_35000coins));
			return;
		case EntryPoint.CoinPack9:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_60000coins));
			return;
		case EntryPoint.CoinPack10:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_100000coins));
			return;
		case EntryPoint.CoinPack11:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_250000coins));
			return;
		default:
			return;
		}
	}

	private void ShowPriceTexts()
	{
		if (this.rewardText != null)
		{
			this.rewardText.text = this.GetPackAmount().ToString();
		}
		if (this.costText != null)
		{
			this.costText.text = this.data.Price.ToString() + "visiblToggleAdMob";
		}
	}

	/// <summary>
	/// Both video handlers lead to WatchRewardedVideo; which one is wired depends on the mapping in
	/// use.
	/// </summary>
	private void OnFreeCoinsClicked()
	{
		this.WatchRewardedVideo();
	}

	private void OnRewardedVideoClicked()
	{
		this.WatchRewardedVideo();
	}

	public int GetRewardAmount()
	{
		return this.data.GoldAmount;
	}

	public int GetBonusAmountToRecieve()
	{
		return this.data.GoldAmount;
	}

	/// <summary>
	/// Loads data, fills the texts with another suffix, then wires the bundle mapping.
	/// </summary>
	private void InitBundle()
	{
		this.data = ShopPrices.Instance.GetMoneyData(this.moneySource.ToString());
		this.ShowPriceTexts();
		this.SetupBundleBehavior();
	}

	private void ShowRewardedAd()
	{
	}

	/// <summary>
	/// Used by Awake and InitAlternate. For example, Price 2 and GoldAmount 5000 show "2$" and
	/// "5000".
	/// </summary>
	private void SetDescriptionTexts()
	{
		if (this.rewardText != null)
		{
			this.rewardText.text = this.GetRewardAmount().ToString();
		}
		if (this.costText != null)
		{
			this.costText.text = this.data.Price.ToString() + "$";
		}
	}

	private void Clear()
	{
	}

	/// <summary>
	/// The mapping Awake uses: RewardedVideo opens the video, and CoinPack1 to 6 map in order to
	/// Buy_5000coins through Buy_250000coins. Any other value leaves no runtime listener.
	/// </summary>
	private void SetupAndroidBehavior()
	{
		this.purchaseButton.onClick.RemoveAllListeners();
		switch (this.moneySource)
		{
		case EntryPoint.RewardedVideo:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnRewardedVideoClicked));
			return;
		case EntryPoint.CoinPack1:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_5000coins));
			return;
		case EntryPoint.CoinPack2:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_15000coins));
			return;
		case EntryPoint.CoinPack3:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_35000coins));
			return;
		case EntryPoint.CoinPack4:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_60000coins));
			return;
		case EntryPoint.CoinPack5:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_100000coins));
			return;
		case EntryPoint.CoinPack6:
			this.purchaseButton.onClick.AddListener(new UnityEngine.Events.UnityAction(MoneyShopManager.instance.Buy_250000coins));
			return;
		default:
			return;
		}
	}

	private void DisplayPriceTexts()
	{
		if (this.rewardText != null)
		{
			this.rewardText.text = this.GetCoinsAmount().ToString();
		}
		if (this.costText != null)
		{
			this.costText.text = this.data.Price.ToString() + "Music";
		}
	}

	private void NotifyShown()
	{
		this.OnShown();
	}

	public int GetTotalAmount()
	{
		return this.data.GoldAmount;
	}

	private void NotifyHidden()
	{
		this.OnHidden();
	}
}
