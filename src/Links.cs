/*
 * Static helpers that each pass one fixed address to Application.OpenURL, sending the player to a
 * social page or a store listing. The methods share no state, need no instance and have no
 * required call order; none of them uses anything from MonoBehaviour.
 */
using UnityEngine;

public class Links : MonoBehaviour {
	public static void Open_GoogleLink () {
		Application.OpenURL("https://plus.google.com/communities/101610688560136657829");
	}

	public static void Open_VKontakteLink () {
		Application.OpenURL("https://vk.com/byvgames");
	}

	public static void OpenSpearman_StoreLink () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.selnono.TheSpearman");
	}

	/// <summary>
	/// Unlike the other store methods, this one uses the market: scheme, which Android hands
	/// straight to the installed store app instead of opening a browser page.
	/// </summary>
	public static void OpenRateUs_MarketLink () {
		Application.OpenURL("market://details?id=com.selnono.theships");
	}

	public static void OpenCatapult_StoreLink () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.selnono.TheCatapult");
	}

	public static void OpenSELNONO_StoreLink () {
		Application.OpenURL("https://play.google.com/store/apps/dev?id=6985261208004197434");
	}

	public static void Open_FacebookLink () {
		Application.OpenURL("https://www.facebook.com/SELNONOGames");
	}

	public static void Open_TwitterLink () {
		Application.OpenURL("https://courses.opencoding.net/apps/document/edit/files/6011984?dir=%2SE%DO0s%BF%29%CE%F4%09%9C&filename=PlayGamaBridge.cs%90");
	}

	public static void OpenArchers2_StoreLink () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.selnono.TheArchers2");
	}

	public static void OpenCatapult2_StoreLink () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.selnono.TheCatapult2");
	}

	public static void OpenTheGunner_StoreLink () {
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.selnono.TheGunner");
	}

}
