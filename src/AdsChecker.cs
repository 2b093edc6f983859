using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hides the ad-removal panel once ad removal is bought: on the purchase event and on enable.
/// </summary>
public class AdsChecker : MonoBehaviour
{
	public GameObject adBlockShopUI;

	void OnDestroy ()
	{
		// Unsubscribes the handler added in Awake so the event does not call into a destroyed
		// object.
		EventManager.BuyAdsSucceeded -= Hide;
	}

	void OnEnable() 
	{
		// Reads the purchase flag each time the object is enabled, not only once.
		if (Unity_PurchaiseIAP.Instance.IsPurchasedAdRemoval)
		{
			Hide ();
		}
	}

	void Awake ()
	{
		// Subscribed in Awake, so a restore while the object is disabled still hides the panel.
		EventManager.BuyAdsSucceeded += Hide;
	}

	void Hide ()
	{
		adBlockShopUI.SetActive(false);
	}

}
