using UnityEngine;

// Token: 0x02000110 RID: 272
public class EventManager : MonoBehaviour
{
	// Token: 0x14000068 RID: 104
	public static event EventManager.PlayGamesConnectHandler OnPlayGamesConnect;

	// Token: 0x14000069 RID: 105
	public static event EventManager.SavegameSelectedHandler OnSavegameSelected;

	// Token: 0x1400006B RID: 107
	public static event EventManager.LoadGameFailHandler OnLoadGameFail;

	// Token: 0x1400006C RID: 108
	public static event EventManager.CatapultDieHandler CatapultDied;

	// Token: 0x1400006E RID: 110
	public static event EventManager.TowerDestroyHandler TowerDestroyed;

	// Token: 0x1400006F RID: 111
	public static event EventManager.LoadGameSuccessHandler OnLoadGameSuccess;

	// Token: 0x14000071 RID: 113
	public static event EventManager.BuyAdsSuccessfulHandler BuyAdsSucceeded;

	// Token: 0x14000073 RID: 115
	public static event EventManager.RewardedVideoLoadHandler OnRewardedVideoLoaded;

	// Token: 0x14000074 RID: 116
	public static event EventManager.WheelFreeSpinHandler OnWheelFreeSpin;

	/// <summary>
	/// These events are static, so subscriptions outlive scenes and any EventManager instance. A
	/// listener must unsubscribe itself, or a destroyed object's handler keeps being called and
	/// stays referenced.
	/// </summary>
	public static event EventManager.FreeGiftHandler OnFreeGift;

	/// <summary>
	/// With no subscribers the event field is null, so this check makes raising a no-op instead of
	/// a NullReferenceException. Handlers run synchronously in subscription order, and an exception
	/// in one skips the rest and reaches the caller.
	/// </summary>
	public static void FreeGiftEvent()
	{
		// The field is read twice, so an unsubscribe on another thread between the check and the
		// call could still throw. Raise and unsubscribe on one thread.
		if (EventManager.OnFreeGift != null)
		{
			EventManager.OnFreeGift();
		}
	}

	/// <summary>
	/// This raises the same OnFreeGift event as FreeGiftEvent and NotifyFreeGift, and subscribers
	/// cannot tell which one was called.
	/// </summary>
	public static void RaiseFreeGift()
	{
		if (EventManager.OnFreeGift != null)
		{
			EventManager.OnFreeGift();
		}
	}

	public static void NotifyFreeGift()
	{
		if (EventManager.OnFreeGift != null)
		{
			EventManager.OnFreeGift();
		}
	}

	/// <summary>
	/// Despite the On prefix, this raises TowerDestroyed rather than handling it.
	/// </summary>
	public static void OnTowerDestroy()
	{
		if (EventManager.TowerDestroyed != null)
		{
			EventManager.TowerDestroyed();
		}
	}

	public static void OnCatapultDie()
	{
		if (EventManager.CatapultDied != null)
		{
			EventManager.CatapultDied();
		}
	}

	/// <summary>
	/// This raises the same CatapultDied event as OnCatapultDie.
	/// </summary>
	public static void RaiseCatapultDie()
	{
		if (EventManager.CatapultDied != null)
		{
			EventManager.CatapultDied();
		}
	}

	public static void LoadGameFail()
	{
		if (EventManager.OnLoadGameFail != null)
		{
			EventManager.OnLoadGameFail();
		}
	}

	public static void RaiseLoadGameFail()
	{
		if (EventManager.OnLoadGameFail != null)
		{
			EventManager.OnLoadGameFail();
		}
	}

	public static void NotifyLoadGameFail()
	{
		if (EventManager.OnLoadGameFail != null)
		{
			EventManager.OnLoadGameFail();
		}
	}

	public static void LoadGameSuccess()
	{
		if (EventManager.OnLoadGameSuccess != null)
		{
			EventManager.OnLoadGameSuccess();
		}
	}

	public static void RaiseLoadGameSuccess()
	{
		if (EventManager.OnLoadGameSuccess != null)
		{
			EventManager.OnLoadGameSuccess();
		}
	}

	public static void OnBuyAdsSuccessful()
	{
		if (EventManager.BuyAdsSucceeded != null)
		{
			EventManager.BuyAdsSucceeded();
		}
	}

	public static void SavegameSelected()
	{
		if (EventManager.OnSavegameSelected != null)
		{
			EventManager.OnSavegameSelected();
		}
	}

	public static void RaiseSavegameSelected()
	{
		if (EventManager.OnSavegameSelected != null)
		{
			EventManager.OnSavegameSelected();
		}
	}

	public static void OnRewardedVideoLoadHandle()
	{
		if (EventManager.OnRewardedVideoLoaded != null)
		{
			EventManager.OnRewardedVideoLoaded();
		}
	}

	public static void RaiseRewardedVideoLoaded()
	{
		if (EventManager.OnRewardedVideoLoaded != null)
		{
			EventManager.OnRewardedVideoLoaded();
		}
	}

	public static void NotifyRewardedVideoLoaded()
	{
		if (EventManager.OnRewardedVideoLoaded != null)
		{
			EventManager.OnRewardedVideoLoaded();
		}
	}

	public static void WheelFreeSpinEvent()
	{
		if (EventManager.OnWheelFreeSpin != null)
		{
			EventManager.OnWheelFreeSpin();
		}
	}

	public static void RaiseWheelFreeSpin()
	{
		if (EventManager.OnWheelFreeSpin != null)
		{
			EventManager.OnWheelFreeSpin();
		}
	}

	public static void PlayGamesConnectEvent()
	{
		if (EventManager.OnPlayGamesConnect != null)
		{
			EventManager.OnPlayGamesConnect();
		}
	}

	public static void RaisePlayGamesConnect()
	{
		if (EventManager.OnPlayGamesConnect != null)
		{
			EventManager.OnPlayGamesConnect();
		}
	}

	// Token: 0x02000707 RID: 1799
	// (Invoke) Token: 0x0600A4A4 RID: 42148
	public delegate void PlayGamesConnectHandler();

	// Token: 0x02000708 RID: 1800
	// (Invoke) Token: 0x0600A4A8 RID: 42152
	public delegate void SavegameSelectedHandler();

	// Token: 0x02000709 RID: 1801
	// (Invoke) Token: 0x0600A4AC RID: 42156
	public delegate void LoadGameFailHandler();

	// Token: 0x0200070A RID: 1802
	// (Invoke) Token: 0x0600A4B0 RID: 42160
	public delegate void CatapultDieHandler();

	// Token: 0x0200070B RID: 1803
	// (Invoke) Token: 0x0600A4B4 RID: 42164
	public delegate void TowerDestroyHandler();

	// Token: 0x0200070C RID: 1804
	// (Invoke) Token: 0x0600A4B8 RID: 42168
	public delegate void LoadGameSuccessHandler();

	// Token: 0x0200070D RID: 1805
	// (Invoke) Token: 0x0600A4BC RID: 42172
	public delegate void BuyAdsSuccessfulHandler();

	// Token: 0x0200070E RID: 1806
	// (Invoke) Token: 0x0600A4C0 RID: 42176
	public delegate void RewardedVideoLoadHandler();

	// Token: 0x0200070F RID: 1807
	// (Invoke) Token: 0x0600A4C4 RID: 42180
	public delegate void WheelFreeSpinHandler();

	/// <summary>
	/// Every handler type takes no arguments, so listeners get no data with an event and must read
	/// any state elsewhere.
	/// </summary>
	public delegate void FreeGiftHandler();
}
