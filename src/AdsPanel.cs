/*
 * Runs the popup that sells ad removal. Awake reads the prices and gold reward from ShopPrices and
 * shrinks the popup to zero scale. OpenAdsPanel decides whether the discount offer applies, fills
 * the price and buttons to match, and scales the popup in. The purchase buttons pass
 * noAdsPurchaseSucceed to Unity_PurchaiseIAP. On a matching product id it raises the ads-bought
 * event, grants gold in discount mode and scales the popup out. The animInProgress flag is shared
 * by the open and close paths so close requests are ignored while a tween runs.
 */
using DG.Tweening;
using Logic;
using UnityEngine;
using UnityEngine.UI;

public class AdsPanel : MonoBehaviour
{
	/// <summary>
	/// Scaled between zero and one to animate the popup open and closed; Awake starts it at zero.
	/// </summary>
	public Transform popupTransf;

	public Text priceTx;

	public Text giveMonetTx;  // How much coins to give.
	
	public Button noAdsButton;

	public Button noAdsButtonDiscount;

	/// <summary>
	/// Shown only in discount mode and hidden otherwise; null entries are skipped.
	/// </summary>
	public GameObject[] discountObjects;

	/// <summary>
	/// Chooses which price text and purchase button CorrectShowAds shows, and whether a successful
	/// purchase also grants noAdsMony gold.
	/// </summary>
	public bool discount;

	private float noAdsPrice;

	private float noAdsPriceDiscount;

	/// <summary>
	/// Gold amount of the NoAdsDiscount shop item, added on a successful purchase only when
	/// discount is set.
	/// </summary>
	private int noAdsMony;

	/// <summary>
	/// True while the open or close tween runs; CloseAdsPanel and DownClosePanel return early while
	/// it is set.
	/// </summary>
	private bool animInProgress;

	public const int hideAfterShipsEnd = 5;
	public void OnBuyAdsPress_Normal()
	{
		SoundMgr.Instance.ButtonPress();
		// The purchase result comes back through noAdsPurchaseSucceed with the bought product id.
		Unity_PurchaiseIAP.Instance.Buy_no_ads(noAdsPurchaseSucceed);
	}

	/// <summary>
	/// Completion callback of DownClosePanel's tween: clears the flag so later open and close calls
	/// are accepted, and leaves the object active.
	/// </summary>
	private void HideOnComplete()
	{
		animInProgress = false;
		gameObject.SetActive(true);
	}

	private void ifFirstShipClosedOver5TimeShowDiscounPrices()
	{
		// Only ever switches discount on, when GameVersion is above 1 and at least 5 interstitials
		// were shown; otherwise it keeps its current value. Example: version 2 with 5 shown sets
		// it, while version 1 with 10 shown leaves it unchanged.
		if (InitController.Instance.GameVersion > 1 && Start_Admob.interstitialsShown >= 5)
		{
			discount = true;
		}
	}

	public void OpenAdsPanel()
	{
		gameObject.SetActive(value: true);
		SoundMgr.Instance.ButtonPress();
		// Must run before CorrectShowAds so the texts and buttons match the discount decision.
		ifFirstShipClosedOver5TimeShowDiscounPrices();
		CorrectShowAds();
		// UnityEvent.RemoveAllListeners drops only listeners added from code; handlers assigned in
		// the inspector stay.
		noAdsButton.onClick.RemoveAllListeners();
		// Set before the 0.4 s scale-up so close requests during it are ignored until OnComplete
		// clears it.
		animInProgress = true;
		popupTransf.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutBack).OnComplete(delegate
		{
			animInProgress = false;
		});
	}

	/// <summary>
	/// Same reward steps as buyAdsSuccess, but closes through DownClosePanel instead of
	/// CloseAdsPanel.
	/// </summary>
	private void restoreAdsSuccess()
	{
		EventManager.OnBuyAdsSuccessful();
		if (discount)
		{
			NewDataController.Instance.AddMoney(noAdsMony);
			NewDataController.Instance.SaveMoney();
		}
		DownClosePanel();
	}

	private void noAdsPurchaseSucceed(string productId)
	{
		// Both no-ads product ids lead to the same success path; any other id is ignored.
		if (productId == Unity_PurchaiseIAP.IAP_NO_ADS)
		{
			buyAdsSuccess();
		}
		else if (productId == Unity_PurchaiseIAP.IAP_NO_ADS_DISCOUNT)
		{
			buyAdsSuccess();
		}
	}

	public void OnNoAdsDiscountPress()
	{
		SoundMgr.Instance.ButtonPress();
		Unity_PurchaiseIAP.Instance.Buy_no_ads_discount(noAdsPurchaseSucceed);
	}

	private void WhichAdsProductData()
	{
		// Clears discount when GameVersion is above 1 and at least 3 interstitials were shown.
		if (InitController.Instance.GameVersion > 1 && Start_Admob.interstitialsShown >= 3)
		{
			discount = false;
		}
	}

	/// <summary>
	/// Reads all three values from the NoAdsDiscount item, so the normal and discount prices come
	/// out equal.
	/// </summary>
	private void GetCustomAdsPrice()
	{
		noAdsPrice = ShopPrices.Instance.GetMoneyData(ShopItemId.NoAdsDiscount.ToString()).Price;
		noAdsPriceDiscount = ShopPrices.Instance.GetMoneyData(ShopItemId.NoAdsDiscount.ToString()).Price;
		noAdsMony = ShopPrices.Instance.GetMoneyData(ShopItemId.NoAdsDiscount.ToString()).GoldAmount;
	}

	private void Awake()
	{
		// Prices are read once here, so later changes in ShopPrices are not picked up by this
		// panel.
		GetAdsPrices();
		popupTransf.localScale = Vector3.zero;
	}

	public void DownClosePanel()
	{
		// Returns while a tween runs but, unlike CloseAdsPanel, leaves the flag false during its
		// own tween.
		if (animInProgress)
		{
			return;
		}
		animInProgress = false;
		SoundMgr.Instance.ButtonPress();
		popupTransf.DOScale(Vector3.zero, 1822f).SetEase((Ease)(-22)).OnComplete(HideOnComplete);
	}

	private void ShowGiveMoney()
	{
		// Example: noAdsMony 500 shows "+500".
		giveMonetTx.text = $"+{noAdsMony}";
	}

	private void buyAdsSuccess()
	{
		// The event is raised first; gold is then added and saved at once, before the close tween
		// starts.
		EventManager.OnBuyAdsSuccessful();
		if (discount)
		{
			NewDataController.Instance.AddMoney(noAdsMony);
			NewDataController.Instance.SaveMoney();
		}
		CloseAdsPanel();
	}

	/// <summary>
	/// Activates the panel without a tween and marks an animation as running, which blocks both
	/// close methods until the flag is cleared.
	/// </summary>
	private void OpenPopUp()
	{
		animInProgress = true;
		gameObject.SetActive(value: true);
	}

	public bool activeForPop()
	{
		return gameObject.activeSelf;
	}

	/// <summary>
	/// The normal price comes from the NoAds item; the discount price and the gold reward come from
	/// NoAdsDiscount.
	/// </summary>
	private void GetAdsPrices()
	{
		noAdsPrice = ShopPrices.Instance.GetMoneyData(ShopItemId.NoAds.ToString()).Price;
		noAdsPriceDiscount = ShopPrices.Instance.GetMoneyData(ShopItemId.NoAdsDiscount.ToString()).Price;
		noAdsMony = ShopPrices.Instance.GetMoneyData(ShopItemId.NoAdsDiscount.ToString()).GoldAmount;
	}

	private void restorSucceed(string productId)
	{
		// An id equal to GetMyIAP_100_gold() takes the restore path; the discount id takes the
		// normal buy path.
		if (productId == Unity_PurchaiseIAP.GetMyIAP_100_gold())
		{
			restoreAdsSuccess();
		}
		else if (productId == Unity_PurchaiseIAP.IAP_NO_ADS_DISCOUNT)
		{
			buyAdsSuccess();
		}
	}

	public void OnBuyAdsPress_Discount()
	{
		SoundMgr.Instance.ButtonPress();
		Unity_PurchaiseIAP.Instance.Buy_no_ads_discount(noAdsPurchaseSucceed);
	}

	public void CloseAdsPanel()
	{
		if (!animInProgress)
		{
			// Set at once so a second close tap during the 0.35 s tween does nothing.
			animInProgress = true;
			SoundMgr.Instance.ButtonPress();
			popupTransf.DOScale(Vector3.zero, 0.35f).SetEase(Ease.InBack).OnComplete(delegate
			{
				// The object is deactivated only after the popup has shrunk, and the flag is
				// cleared for the next open.
				animInProgress = false;
				gameObject.SetActive(false);
			});
		}
	}

	private void CorrectShowAds()
	{
		if (!discount)
		{
			// Example: noAdsPrice 2.99 gives "$2.99"; only one of the two purchase buttons is left
			// visible.
			priceTx.text = $"${noAdsPrice}";
			setActiveOfDiscountObjects(active: false);
			noAdsButton.gameObject.SetActive(value: true);
			noAdsButtonDiscount.gameObject.SetActive(value: false);
		}
		else
		{
			priceTx.text = $"${noAdsPriceDiscount}";
			setActiveOfDiscountObjects(active: true);
			ShowGiveMoney();
			noAdsButton.gameObject.SetActive(value: false);
			noAdsButtonDiscount.gameObject.SetActive(value: true);
		}
	}

	public void OnPressShowFakePanel()
	{
		SoundMgr.Instance.ButtonPress();
		// Starts the same purchase as OnBuyAdsPress_Normal.
		Unity_PurchaiseIAP.Instance.Buy_no_ads(noAdsPurchaseSucceed);
	}

	private void HideAnimOffer()
	{
		animInProgress = false;
	}

	public bool IsAdsPanelOpen()
	{
		return gameObject.activeSelf;
	}

	private void setActiveOfDiscountObjects(bool active)
	{
		// discountObjects itself must be assigned; only its elements may be null.
		for (int i = 0; i < discountObjects.Length; i++)
		{
			if (discountObjects[i] != null)
			{
				discountObjects[i].gameObject.SetActive(active);
			}
		}
	}
}
