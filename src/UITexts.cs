/*
 * Central store of the English strings shown by the UI. Because they are compile-time constants,
 * their values are copied into each call site, so callers built separately must be rebuilt to see
 * a change.
 */
using UnityEngine;

public class UITexts
{
	public const string GameTitle = "The Catapult: Clash with Pirates!";

	/// <summary>
	/// Sign in and sign out each pair a short button label with a confirmation question.
	/// </summary>
	public const string SignIn = "Sign in";
	public const string SignInQuestion = "Sign in to Play Games?";
	public const string SignOut = "Sign out";
	public const string SignOutQuestion = "Sign out from Play Games?";

	public const string RateUs = "Rate us!";
	/// <summary>
	/// Each save or load question pairs with a warning naming which copy is overwritten: saving
	/// replaces the server data, loading replaces the local data.
	/// </summary>
	public const string SaveGameQuestion = "Save Game?";
	public const string SaveGameWarning = "(data on server will be lost)";
	public const string LoadGameQuestion = "Load Game?";
	public const string LoadGameWarning = "(local data will be lost)";

	public const string OffNotifications = "Off notifications";
	public const string DisableNotificationsQuestion = "Disable Notifications?";

	/// <summary>
	/// Toggle labels come in pairs, one for each state of the setting.
	/// </summary>
	public const string AimingTipOn = "Aiming Tip ON";
	public const string AimingTipOff = "Aiming Tip OFF";
	public const string LeftHand = "Left Hand";
	public const string RightHand = "Right Hand";

	public const string FreeSpinAvailable = "Free spin is available!";
	public const string FreeGiftAvailable = "Free gift is available!";
	public const string TapToGetFreeCoinsGift = "Tap to get FREE coins! 🎁";
	/// <summary>
	/// Same text as the line above, minus the trailing gift emoji.
	/// </summary>
	public const string TapToGetFreeCoins = "Tap to get FREE coins!";
	public const string FreeChestReady = "Free chest is ready!";
	//{Blitz
	// Display a message when endless mode is locked.
	public const string EndlessModeLocked = "ENDLESS MODE IS LOCKED";
	public const string Reward = "Reward";
	//{DoubleUp
	public const string DoubleUpSuccess = "You have successfully doubled your coins!";
	//{Lucky
	public const string LuckyBonusSuccess = "You have successfully get your bonus!";
	//}
	public const string Error = "Error";
	public const string AdNotLoaded = "The Ad is not loaded yet, or there is a network problem :)";
	//{Links
	public const string YouTubeLink = "https://www.youtube.com/channel/UCECiibpMVvUAGcx7oQtNskg";
	/// <summary>
	/// Several of these addresses also appear as literals in Links, so changing one here does not
	/// change what those methods open.
	/// </summary>
	public const string GooglePlusLink = "https://plus.google.com/communities/101610688560136657829";
	public const string FacebookLink = "https://www.facebook.com/SELNONOGames";
	public const string VKontakteLink = "https://vk.com/byvgames";
	public const string DeveloperStoreLink = "https://play.google.com/store/apps/dev?id=6985261208004197434";
	public const string RateUsMarketLink = "market://details?id=com.selnono.theships";
	public const string Catapult2StoreLink = "https://play.google.com/store/apps/details?id=com.selnono.TheCatapult2";
	public const string Archers2StoreLink = "https://play.google.com/store/apps/details?id=com.selnono.TheArchers2";
	public const string TheGunnerStoreLink = "https://play.google.com/store/apps/details?id=com.selnono.TheGunner";
	public const string SpearmanStoreLink = "https://play.google.com/store/apps/details?id=com.selnono.TheSpearman";
	public const string CatapultStoreLink = "https://play.google.com/store/apps/details?id=com.selnono.TheCatapult";
}
