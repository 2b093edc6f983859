/*
 * Drives a small clickable promo tile that shows one of five games as a sprite and a TextMeshPro
 * label. On Awake the first instance in the process picks a random game; later instances reuse the
 * index kept in a static backup. Display methods set the sprite and label and replace the
 * EventTrigger entries with one handler on a chosen pointer event. Clicking opens that game's
 * store link and advances to the next game, wrapping to 0. The new index is saved to the static
 * backup so the next tile created shows it.
 */
using Logic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class PromoSmall : MonoBehaviour
{
	public enum PSmallGames
	{
		TheCatapult2,
		TheArchers2,
		TheGunner,
		TheSpearman,
		TheCatapult
	}

	public PSmallGames currentBannerName;

	/// <summary>
	/// Index into bannersSprites; kept equal to the numeric value of currentBannerName.
	/// </summary>
	public int bannerImageIndex;

	public Sprite[] bannersSprites;

	public EventTrigger eventTrigger;

	public SpriteRenderer productImage;

	public TextMeshPro priceTX;

	/// <summary>
	/// Static across instances: false only until the first Awake, after which new tiles restore
	/// bannersSwitchBackup instead of picking at random.
	/// </summary>
	private static bool _clicked;

	/// <summary>
	/// Static index of the last shown game; it stays 0 until a click or RefreshBannerAtMainMenu
	/// writes it.
	/// </summary>
	private static int bannersSwitchBackup;

	private void ResetBannerImage3()
	{
		// Integer Random.Range excludes the maximum, giving 0 to Length-1; the array needs at
		// least one sprite and no more than five so the enum cast stays valid.
		int num = Random.Range(0, bannersSprites.Length);
		currentBannerName = (PSmallGames)num;
		bannerImageIndex = num;
		ShowPromoSmallBanner();
	}

	private void OnButtonPress()
	{
		SoundMgr.Instance.ButtonPress();
	}

	private void UpdateProductData(PSmallGames currentBanner)
	{
		switch (currentBanner)
		{
		case PSmallGames.TheCatapult2:
			// "<br>" is a TextMeshPro line-break tag, so the label spans two lines.
			priceTX.text = "Try <br> Catapult 2";
			break;
		case PSmallGames.TheArchers2:
			priceTX.text = "Try <br> Archers 2";
			break;
		case PSmallGames.TheGunner:
			priceTX.text = "Try <br> Gunner";
			break;
		case PSmallGames.TheSpearman:
			priceTX.text = "Try <br> Spearman";
			break;
		case PSmallGames.TheCatapult:
			priceTX.text = "Try <br> Catapult";
			break;
		}
	}

	private void ClickedSwitchButtonIfDrugar()
	{
		if (!_clicked)
		{
			// In this branch the flag stays false, so later calls keep picking at random.
			_clicked = false;
			ResetBannerImage5();
		}
		else
		{
			AutoSwitchActivateBackup(bannersSwitchBackup);
		}
	}

	private void FirstUserClickPressedAtMainMenu()
	{
		bannerImageIndex++;
		// Wraps past the end, e.g. index 4 with five sprites becomes 0.
		if (bannerImageIndex >= bannersSprites.Length)
		{
			bannerImageIndex = 0;
		}
		currentBannerName = (PSmallGames)bannerImageIndex;
		bannersSwitchBackup = bannerImageIndex;
		productImage.sprite = GetActiveBanner(currentBannerName);
		UpdateProductData(currentBannerName);
	}

	private void ShowPromoBannerMainMenu()
	{
		productImage.sprite = GetActiveBanner(currentBannerName);
		UpdateProductData(currentBannerName);
		// Clearing first keeps repeated calls from stacking several click handlers on the trigger.
		eventTrigger.triggers.Clear();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		// The entry is brand new, so this removal has nothing to remove.
		entry.callback.RemoveAllListeners();
		entry.callback.AddListener(OnClikedOpenMarket);
		eventTrigger.triggers.Add(entry);
	}

	private void SelectNewBanner3(int selectedBanner)
	{
		currentBannerName = (PSmallGames)selectedBanner;
		bannerImageIndex = selectedBanner;
		ShowPromoBannerMainMenuBottom();
	}

	private void OpenStoreLinks(PSmallGames currentGame)
	{
		switch (currentGame)
		{
		case PSmallGames.TheCatapult2:
			Links.OpenCatapult2_StoreLink();
			break;
		case PSmallGames.TheArchers2:
			Links.OpenArchers2_StoreLink();
			break;
		case PSmallGames.TheGunner:
			Links.OpenTheGunner_StoreLink();
			break;
		case PSmallGames.TheSpearman:
			Links.OpenSpearman_StoreLink();
			break;
		case PSmallGames.TheCatapult:
			Links.OpenCatapult_StoreLink();
			break;
		}
	}

	private void AutoSwitchActivateBackup(int bSwitchBarry)
	{
		currentBannerName = (PSmallGames)bSwitchBarry;
		bannerImageIndex = bSwitchBarry;
		ShowPromoSmallBanner();
	}

	private void SelectNewBanner4(int selectedBanner)
	{
		currentBannerName = (PSmallGames)selectedBanner;
		bannerImageIndex = selectedBanner;
		ShowPromoSmallBanner4();
	}

	private void ShowPromoSmallBanner()
	{
		productImage.sprite = GetActiveBanner(currentBannerName);
		UpdateProductData(currentBannerName);
		eventTrigger.triggers.Clear();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerClick;
		entry.callback.RemoveAllListeners();
		entry.callback.AddListener(OnClikedOpenMarket);
		eventTrigger.triggers.Add(entry);
	}

	private void ClickBannerSwitchRandom3()
	{
		if (!_clicked)
		{
			_clicked = false;
			ResetBannerImage();
		}
		else
		{
			AutoSwitchActivateBackup(bannersSwitchBackup);
		}
	}

	private void RefreshBannerAtMainMenu()
	{
		// Adds nothing; it only resets an out-of-range index to 0 and saves the index to the
		// backup.
		bannerImageIndex += 0;
		if (bannerImageIndex >= bannersSprites.Length)
		{
			bannerImageIndex = 0;
		}
		currentBannerName = (PSmallGames)bannerImageIndex;
		bannersSwitchBackup = bannerImageIndex;
		productImage.sprite = GetActiveBanner(currentBannerName);
		UpdateProductData(currentBannerName);
	}

	private void SelectBannerOnce()
	{
		if (!_clicked)
		{
			_clicked = true;
			ResetBannerImage3();
		}
		else
		{
			AutoSwitchActivateBackup(bannersSwitchBackup);
		}
	}

	private void OnClickedOpenMarketLink(BaseEventData eventData)
	{
		OnButtonPress();
		OpenMarketLinks(currentBannerName);
		RefreshBannerAtMainMenu();
	}

	private void ShowPromoSmallBanner2()
	{
		productImage.sprite = GetActiveBanner(currentBannerName);
		UpdateProductData(currentBannerName);
		eventTrigger.triggers.Clear();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		// Fires on pointer release, where the other display methods use click, exit or enter.
		entry.eventID = EventTriggerType.PointerUp;
		entry.callback.RemoveAllListeners();
		entry.callback.AddListener(OnClickedOpenMarketLink);
		eventTrigger.triggers.Add(entry);
	}

	private void OnClikedOpenMarket(BaseEventData eventData)
	{
		OnButtonPress();
		OpenStoreLinks(currentBannerName);
		FirstUserClickPressedAtMainMenu();
	}

	private void PressedSmallBanner()
	{
		SoundMgr.Instance.ButtonPress();
	}

	private void UpdateProductData2(PSmallGames currentBanner)
	{
		// Writes a fixed string per game into the same label, in place of the "Try" texts.
		switch (currentBanner)
		{
		case PSmallGames.TheCatapult2:
			priceTX.text = "orthographicSize";
			break;
		case PSmallGames.TheArchers2:
			priceTX.text = "DailyRewardLastOpenDay";
			break;
		case PSmallGames.TheGunner:
			priceTX.text = "coins_35k";
			break;
		case PSmallGames.TheSpearman:
			priceTX.text = "BossCannon";
			break;
		case PSmallGames.TheCatapult:
			priceTX.text = "Compounding Inert Tessellations";
			break;
		}
	}

	private void ShowPromoBannerMainMenuBottom()
	{
		productImage.sprite = GetActiveBanner(currentBannerName);
		UpdateProductData(currentBannerName);
		eventTrigger.triggers.Clear();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		// PointerExit fires when the pointer leaves the tile, so the store opens without a click.
		entry.eventID = EventTriggerType.PointerExit;
		entry.callback.RemoveAllListeners();
		entry.callback.AddListener(OnClikedOpenMarket);
		eventTrigger.triggers.Add(entry);
	}

	private void ClickBannerSwitchRandom()
	{
		if (!_clicked)
		{
			_clicked = false;
			ResetBannerImage4();
		}
		else
		{
			SelectNewBanner3(bannersSwitchBackup);
		}
	}

	private void ResetBannerImage4()
	{
		// Range 1 to Length-1, so index 0 (Catapult2) is never chosen here.
		int num = Random.Range(1, bannersSprites.Length);
		currentBannerName = (PSmallGames)num;
		bannerImageIndex = num;
		ShowPromoBannerMainMenuBottom();
	}

	private void ResetBannerImage5()
	{
		int num = Random.Range(0, bannersSprites.Length);
		currentBannerName = (PSmallGames)num;
		bannerImageIndex = num;
		ShowPromoBannerMainMenu();
	}

	private void OpenStoreLinksForANDROIDREF(PSmallGames currentGame)
	{
		switch (currentGame)
		{
		case PSmallGames.TheCatapult2:
			Links.OpenCatapult2_StoreLink();
			break;
		case PSmallGames.TheArchers2:
			Links.OpenArchers2_StoreLink();
			break;
		case PSmallGames.TheGunner:
			Links.OpenTheGunner_StoreLink();
			break;
		case PSmallGames.TheSpearman:
			Links.OpenSpearman_StoreLink();
			break;
		case PSmallGames.TheCatapult:
			Links.OpenCatapult_StoreLink();
			break;
		}
	}

	private Sprite GetActiveBanner(PSmallGames currentBanner)
	{
		// Assumes enum order matches sprite order.
		return bannersSprites[(int)currentBanner];
	}

	private void ClickedSwitchButtonIfDrugar2()
	{
		if (!_clicked)
		{
			_clicked = true;
			ResetBannerImage();
		}
		else
		{
			SelectNewBanner3(bannersSwitchBackup);
		}
	}

	private void ResetBannerImage()
	{
		int num = Random.Range(1, bannersSprites.Length);
		currentBannerName = (PSmallGames)num;
		bannerImageIndex = num;
		ShowPromoBannerMainMenuBottom();
	}

	private void OpenMarketLinks(PSmallGames currentGame)
	{
		switch (currentGame)
		{
		case PSmallGames.TheCatapult2:
			Links.OpenCatapult2_StoreLink();
			break;
		case PSmallGames.TheArchers2:
			Links.OpenArchers2_StoreLink();
			break;
		case PSmallGames.TheGunner:
			Links.OpenTheGunner_StoreLink();
			break;
		case PSmallGames.TheSpearman:
			Links.OpenSpearman_StoreLink();
			break;
		case PSmallGames.TheCatapult:
			Links.OpenCatapult_StoreLink();
			break;
		}
	}

	private void ShowPromoSmallBanner4()
	{
		productImage.sprite = GetActiveBanner(currentBannerName);
		UpdateProductData(currentBannerName);
		eventTrigger.triggers.Clear();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerExit;
		entry.callback.RemoveAllListeners();
		entry.callback.AddListener(OnClickedOpenMarketLink);
		eventTrigger.triggers.Add(entry);
	}

	private void ShowPromoSmallBanner3()
	{
		productImage.sprite = GetActiveBanner(currentBannerName);
		UpdateProductData2(currentBannerName);
		eventTrigger.triggers.Clear();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		// PointerEnter opens the store as soon as the pointer moves onto the tile.
		entry.eventID = EventTriggerType.PointerEnter;
		entry.callback.RemoveAllListeners();
		entry.callback.AddListener(OnClickedOpenMarketLink);
		eventTrigger.triggers.Add(entry);
	}

	/// <summary>
	/// The first tile in the process picks at random; every later one shows the backup index, which
	/// is 0 until a click or refresh saves another.
	/// </summary>
	private void Awake()
	{
		if (!_clicked)
		{
			_clicked = true;
			ResetBannerImage3();
		}
		else
		{
			AutoSwitchActivateBackup(bannersSwitchBackup);
		}
	}

	private void ClickBannerSwitchRandom6()
	{
		if (!_clicked)
		{
			// As in the other switch methods, the false branch leaves the flag unchanged.
			_clicked = false;
			ResetBannerImage4();
		}
		else
		{
			AutoSwitchActivateBackup(bannersSwitchBackup);
		}
	}

	private void FirstUserClcickPressedAtbMainMenu()
	{
		SoundMgr.Instance.ButtonPress();
	}
}
