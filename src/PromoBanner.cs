/*
 * Shows a cross-promotion popup that advertises other games in a fixed order. ShowPromoBanner
 * checks a static once-per-process flag, a saved clicked flag, and tutorial and version state. It
 * then reloads each game's saved show count from PlayerPrefs. While Gunner has not yet been shown,
 * it activates the panel and picks the first game still under its quota: Catapult2 three times,
 * then Archers2 once, then Gunner once. It bumps that game's saved count and scales the border in,
 * wiring the buttons only after the tween finishes. Pressing play opens the store link, hides the
 * panel and saves the clicked flag as 1, which blocks ShowPromoBanner from then on.
 */
using Logic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class PromoBanner : MonoBehaviour
{
	public enum BannerGames
	{
		TheCatapult2,
		TheArchers2,
		TheGunner
	}

	/// <summary>
	/// Starts at TheCatapult2; SelectBannerToShow's first branch keeps whatever value it holds.
	/// </summary>
	public BannerGames currentBannerName;

	/// <summary>
	/// The three counts are copies of the saved PlayerPrefs values, refreshed by UpdateSeenTimes
	/// before each decision.
	/// </summary>
	public int gameCatapult2ShowTimes;

	public int gameArcher2ShowTimes;

	public int gameGunnerShowTimes;

	public Sprite[] bannersSprites;

	public Transform bannerBorder;

	public Button playButton;

	public Button closePanelButton;

	public Button bannerClickButton;

	private bool panelAnimInProcess;

	/// <summary>
	/// Quotas per game, checked in this order by SelectBannerToShow.
	/// </summary>
	private const int needToShowCatapult2 = 3;

	private const int needToShowArchers2 = 1;

	private const int needToShowGunner = 1;

	/// <summary>
	/// Counter keys are this prefix plus the enum name plus "_", e.g.
	/// "promoBanner_showTimes_TheGunner_".
	/// </summary>
	private string showTimes_ = "promoBanner_showTimes_";

	/// <summary>
	/// Holds 1 once a store link was opened from the banner and 0 when showing is allowed again;
	/// ShowPromoBanner refuses to run while it is 1.
	/// </summary>
	private string promoBanner_has_clicked_game = "promoBanner_has_clicked";

	/// <summary>
	/// Static, so once ShowPromoBanner opens the banner it stays blocked for every instance until
	/// the process restarts.
	/// </summary>
	private static bool UpdatedButtonPressed;

	public void ShowPromoBanner()
	{
		if (UpdatedButtonPressed || GetIfMarketClickedData() || !activeForShowingPromoBanner())
		{
			return;
		}
		// Counts must be reloaded before the end check, which relies on gameGunnerShowTimes.
		UpdateSeenTimes();
		if (!isThisShowingTimesEnded())
		{
			// Zero scale before activation so the banner grows from nothing instead of flashing at
			// full size.
			bannerBorder.localScale = Vector3.zero;
			OpenBannerPanel();
			SelectBannerToShow();
			bannerBorder.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(delegate
			{
				// The listeners are added only after the 0.5 s grow, so taps during it reach no
				// code handler; removing first avoids stacking them.
				playButton.onClick.RemoveAllListeners();
				playButton.onClick.AddListener(pressedPlayButton);
				closePanelButton.onClick.RemoveAllListeners();
				closePanelButton.onClick.AddListener(pressedClosePanel);
			});
			// Really marks the panel as open; the close methods act only while it is true.
			panelAnimInProcess = true;
			UpdatedButtonPressed = true;
		}
	}

	/// <summary>
	/// A missing key reads as 0, so a game never shown starts at zero.
	/// </summary>
	private int GetTimesToShow(BannerGames currentGame)
	{
		string text = showTimes_ + currentGame + "_";
		if (!PlayerPrefs.HasKey(text))
		{
			return 0;
		}
		return PlayerPrefs.GetInt(text);
	}

	/// <summary>
	/// Trace: counts (1,0,0) stay on the current name; (3,0,0) pick Archers2; (3,1,0) pick Gunner.
	/// Each branch saves the increased count, so the fifth call reaches Gunner.
	/// </summary>
	private void SelectBannerToShow()
	{
		if (gameCatapult2ShowTimes < needToShowCatapult2)
		{
			UpdateBorderImages();
			AddShowCountIn9VerticalGames();
		}
		else if (gameArcher2ShowTimes < needToShowArchers2)
		{
			currentBannerName = BannerGames.TheArchers2;
			UpdateBorderImages();
			AddShowCountIn9VerticalGames();
		}
		else if (gameGunnerShowTimes < needToShowGunner)
		{
			currentBannerName = BannerGames.TheGunner;
			UpdateBorderImages();
			AddShowCountIn9VerticalGames();
		}
	}

	private bool CanShowGunner()
	{
		if (gameGunnerShowTimes >= needToShowGunner)
		{
			return false;
		}
		return true;
	}

	private void pressedPlayButton()
	{
		OpenStoreLinks(currentBannerName);
		StopShowingPromoBanner();
		SetBannerClicked();
	}

	private void AddShowCountIn9VerticalGames()
	{
		string text = showTimes_ + currentBannerName.ToString() + "_";
		int num = GetTimesToShow(currentBannerName);
		// A missing or 0 count becomes 1 and any other value goes up by one, e.g. 2 becomes 3.
		num = ((num == 0) ? 1 : (num + 1));
		PlayerPrefs.SetInt(text, num);
	}

	private void UpdateBorderImages()
	{
		// Only the play button's sprite changes; the border image is not touched.
		playButton.image.sprite = GetActiveSpriteBorder(currentBannerName);
	}

	private void OpenStoreLinks(BannerGames currentGame)
	{
		switch (currentGame)
		{
		case BannerGames.TheCatapult2:
			Links.OpenCatapult2_StoreLink();
			break;
		case BannerGames.TheArchers2:
			Links.OpenArchers2_StoreLink();
			break;
		case BannerGames.TheGunner:
			Links.OpenTheGunner_StoreLink();
			break;
		}
	}

	public void PressedPlayButton()
	{
		if (panelAnimInProcess)
		{
			// Acts only while the panel is open and, unlike ClosePanel, leaves the flag true after
			// closing.
			panelAnimInProcess = true;
			SoundMgr.Instance.ButtonPress();
			bannerBorder.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(StopShowingPromoBanner);
		}
	}

	private void pressedClosePanel()
	{
		ClosePanel();
	}

	private bool isThisShowingTimesEnded()
	{
		// Gunner is last in the order, so one Gunner show means every quota is met and the banner
		// stops appearing.
		if (gameGunnerShowTimes >= 1)
		{
			return true;
		}
		return false;
	}

	private bool GetIfVertical1WasTrried()
	{
		if (PlayerPrefs.HasKey(promoBanner_has_clicked_game))
		{
			int @int = PlayerPrefs.GetInt(promoBanner_has_clicked_game);
			if (@int == 1)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	private void saveShowTimes()
	{
		// Writes under a "ShipEnd" key but reads its starting count from the "_" key.
		string text = showTimes_ + currentBannerName + "ShipEnd";
		int num = GetTimesToShow(currentBannerName);
		if (num == 0)
		{
			num = 1;
		}
		else
		{
			num++;
		}
		PlayerPrefs.SetInt(text, num);
	}

	private bool GetIfMarketClickedData()
	{
		if (PlayerPrefs.HasKey(promoBanner_has_clicked_game))
		{
			int @int = PlayerPrefs.GetInt(promoBanner_has_clicked_game);
			if (@int == 1)
			{
				return true;
			}
			return false;
		}
		return false;
	}

	private void OpenStoreLinksForL9(BannerGames currentGame)
	{
		// Opens a link only for Catapult2; other games do nothing here.
		if (currentGame == BannerGames.TheCatapult2)
		{
			Links.OpenCatapult2_StoreLink();
		}
	}

	private Sprite GetActiveSpriteBorder(BannerGames currentGame)
	{
		// Sprites are indexed in enum order, so the array needs at least three entries.
		return bannersSprites[(int)currentGame];
	}

	public void ClosePanel()
	{
		if (panelAnimInProcess)
		{
			// Cleared before the tween so a second close call is ignored; the object is
			// deactivated when the shrink ends.
			panelAnimInProcess = false;
			SoundMgr.Instance.ButtonPress();
			bannerBorder.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(StopShowingPromoBanner);
		}
	}

	private void SetOnBannerCloseOnagain()
	{
		PlayerPrefs.SetInt(promoBanner_has_clicked_game, 1);
	}

	private void SetBannerClicked()
	{
		PlayerPrefs.SetInt(promoBanner_has_clicked_game, 1);
	}

	private void SetBannerClickedOnce()
	{
		PlayerPrefs.SetInt(promoBanner_has_clicked_game, 1);
	}

	private void pressedClickButton()
	{
		OpenStoreLinksForL9(currentBannerName);
		HideBanner();
		SetOnBannerCloseOnagain();
	}

	private void StopShowingPromoBanner()
	{
		gameObject.SetActive(false);
	}

	private void HideBanner()
	{
		gameObject.SetActive(false);
	}

	private void SetMarketClickedDataActive()
	{
		// Writing 0 lifts the clicked block, so ShowPromoBanner can run again in a new process.
		PlayerPrefs.SetInt(promoBanner_has_clicked_game, 0);
	}

	private void SetIfIfGunnerTryDoneActive()
	{
		PlayerPrefs.SetInt(promoBanner_has_clicked_game, 0);
	}

	private void SetCanStartGunnerAgainOnBannerCloseActive()
	{
		PlayerPrefs.SetInt(promoBanner_has_clicked_game, 0);
	}

	private void SetIfIfGunnerTryDone()
	{
		PlayerPrefs.SetInt(promoBanner_has_clicked_game, 1);
	}

	private void ShowPromoBanner1()
	{
		gameObject.SetActive(true);
	}

	private bool isThisNotTutorialPart()
	{
		// Returns true only during the tutorial; both version branches return false.
		if (TutorialManager.Instance.IsTutorial)
		{
			return true;
		}
		if (InitController.Instance.GameVersion <= 0)
		{
			return false;
		}
		return false;
	}

	private void ShowPromoBanner2()
	{
		gameObject.SetActive(true);
	}

	private void OpenBannerPanel()
	{
		gameObject.SetActive(true);
	}

	private void ReInitializePromoBanner()
	{
		playButton.onClick.RemoveAllListeners();
		playButton.onClick.AddListener(pressedPlayButton);
		closePanelButton.onClick.RemoveAllListeners();
		// Here the close button opens the Catapult2 link and saves the clicked flag, rather than
		// just closing.
		closePanelButton.onClick.AddListener(pressedClickButton);
	}

	private void SetCanUseBannerOnceActive()
	{
		PlayerPrefs.SetInt(promoBanner_has_clicked_game, 1);
	}

	public void ShowPromoBanner3()
	{
		// Same checks and flow as ShowPromoBanner, but it resets the static flag to false, so it
		// can show again within the same process.
		if (UpdatedButtonPressed || GetIfVertical1WasTrried() || !activeForShowingPromoBanner())
		{
			return;
		}
		UpdateSeenTimes();
		if (!isThisShowingTimesEnded())
		{
			bannerBorder.localScale = Vector3.zero;
			ShowPromoBanner1();
			SelectBannerToShow();
			bannerBorder.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutBack).OnComplete(ReInitializePromoBanner);
			panelAnimInProcess = true;
			UpdatedButtonPressed = false;
		}
	}

	public void ClosePanelSlow()
	{
		if (panelAnimInProcess)
		{
			panelAnimInProcess = false;
			SoundMgr.Instance.ButtonPress();
			bannerBorder.DOScale(Vector3.zero, 0.5f).SetEase(Ease.InBack).OnComplete(StopShowingPromoBanner);
		}
	}

	private bool activeForShowingPromoBanner()
	{
		// Requires the tutorial to be off and GameVersion of at least 2.
		if (TutorialManager.Instance.IsTutorial)
		{
			return false;
		}
		if (InitController.Instance.GameVersion <= 1)
		{
			return false;
		}
		return true;
	}

	private void UpdateSeenTimes()
	{
		gameCatapult2ShowTimes = GetTimesToShow(BannerGames.TheCatapult2);
		gameArcher2ShowTimes = GetTimesToShow(BannerGames.TheArchers2);
		gameGunnerShowTimes = GetTimesToShow(BannerGames.TheGunner);
	}

	/// <summary>
	/// Both queries return the open flag, not the GameObject's active state.
	/// </summary>
	public bool ifPromoBanner_L9_isOpen()
	{
		return panelAnimInProcess;
	}

	public bool IsPanelOpen()
	{
		return panelAnimInProcess;
	}
}
