using Logic;
using UnityEngine;

namespace View
{
    /// <summary>
    /// The main menu and its states: the menu itself, the campaign map, the shop opened from either,
    /// settings, the wheel of fortune and the daily rewards dialog. Starts campaign levels by loading
    /// the game scene.
    /// </summary>
    public class GUIControl_MainMenu : MonoBehaviour
    {
        public enum MenuState
        {
            MainMenu,
            CampaignMode,
            ShopFromMainMenu,
            ShopFromCampaign,
            Settings,
            WheelOfFortuneMenu,
            ExitMenu
        }

        /// <summary>
        /// Set by the battle's shop button, so the menu opens straight into the shop.
        /// </summary>
        public static bool openShopOnStart;

        public MenuState m_CurrentMenuState = MenuState.MainMenu;

        /// <summary>
        /// The main menu's buttons, hidden while the map or the shop is shown.
        /// </summary>
        public GameObject menuButtons;

        /// <summary>
        /// The animated items of the main menu.
        /// </summary>
        public MenuAnimation menuAnimation;

        public ShopControl myShopControl;
        public Map mapScroller;
        public LoadingScreen loadingScreen;
        public DailyRewardsUI dailyRewardsUI;
        public FreeGiftUI freeGiftUI;
        public PromoBanner promoBanner;
        public GameObject settingsPanel;
        public GameObject wheelPanel;
        public GameObject disableInteractionsImage;

        /// <summary>
        /// Highest level reached from which the rate-us popup is offered on the map.
        /// </summary>
        public int rateUsFromLevel = 5;

        /// <summary>
        /// Set by the shop camera while it zooms.
        /// </summary>
        public bool isCameraMoving;

        /// <summary>
        /// Set by the map while it scrolls.
        /// </summary>
        public bool disableUIInput;

        private void Start()
        {
            m_CurrentMenuState = MenuState.MainMenu;
            // Back from a battle: the level load that led there is over.
            LevelManager.Instance.isLoadingLevel = false;

            if (openShopOnStart)
            {
                openShopOnStart = false;
                OpenShop();
            }
            else if (LevelManager.Instance.returnToMap)
            {
                StartCampaign(true);
            }
            // The banner decides itself whether it is due (once a session, not in the tutorial).
            promoBanner.ShowPromoBanner();
        }

        #region Input

        public bool IsCameraMoving()
        {
            return isCameraMoving;
        }

        public bool IsInAnimation()
        {
            return menuAnimation != null && menuAnimation.IsInAnimation();
        }

        public bool CanClickOnButton()
        {
            return !isCameraMoving && !IsInAnimation() && !disableUIInput && !LevelManager.Instance.isLoadingLevel;
        }

        #endregion

        #region Campaign

        /// <summary>
        /// With openMap the campaign map opens on the last open level; without it the level
        /// already chosen in LevelManager starts.
        /// </summary>
        public void StartCampaign(bool openMap = true)
        {
            if (!openMap)
            {
                StartCampaignGame();
                return;
            }

            m_CurrentMenuState = MenuState.CampaignMode;
            menuButtons.SetActive(false);
            LevelManager.Instance.Init();
            // The map scrolls from where the camera stands now up to the last open level.
            mapScroller.ToggleScrollingMap(true);
        }

        /// <summary>
        /// Loads the battle for LevelManager's current level in level mode.
        /// </summary>
        public void StartCampaignGame()
        {
            LevelManager levelManager = LevelManager.Instance;
            // The first level of a pending tutorial starts the tutorial's steps (nothing once it is done).
            if (levelManager.currentLevel == 1)
            {
                TutorialManager.Instance.BeginTutorial();
            }
            levelManager.SetCurrentLevel(levelManager.currentLevel);
            levelManager.ToggleLevelMode(true);
            loadingScreen.LoadScene("GameScene");
        }

        /// <summary>
        /// The endless battle: the game scene out of level mode.
        /// </summary>
        public void StartEndlessGame()
        {
            if (LevelManager.GetMaxReachedLevel() < GameBalance.data.MINIMUM_LEVEL_TO_UNLOCK_ENDLESS_MODE)
            {
                PopupMenuManager.Instance.OpenPopup(UITexts.EndlessModeLocked, "", PopupMenuManager.Instance.CloseCurrentPopup);
                return;
            }
            LevelManager.Instance.ToggleLevelMode(false);
            loadingScreen.LoadScene("GameScene");
        }

        /// <summary>
        /// LevelManager has chosen level 1; StartCampaignGame begins the tutorial with it.
        /// </summary>
        public void StartTutorial(bool fromMap)
        {
            StartCampaignGame();
        }

        /// <summary>
        /// From the map back to the main menu.
        /// </summary>
        public void BackToMainMenu()
        {
            SoundMgr.Instance.ButtonPress();
            LevelManager.Instance.DeactivateLevels();
            mapScroller.ToggleScrollingMap(false);
            mapScroller.MoveToStartPosition();
            m_CurrentMenuState = MenuState.MainMenu;
            menuButtons.SetActive(true);
        }

        /// <summary>
        /// Offered once the player has come far enough; rating or declining both end the offers.
        /// </summary>
        public void OpenRateUsOnMap()
        {
            if (TutorialManager.Instance.IsTutorial)
            {
                return;
            }
            // The key InitController.AppRated writes.
            if (PlayerPrefs.GetInt("AppRated") == 1)
            {
                return;
            }
            if (LevelManager.GetMaxReachedLevel() < rateUsFromLevel)
            {
                return;
            }
            PopupMenuManager.Instance.OpenRateUsPopup();
        }

        #endregion

        #region Shop

        public void OpenShop()
        {
            SoundMgr.Instance.ButtonPress();
            m_CurrentMenuState = m_CurrentMenuState == MenuState.CampaignMode ? MenuState.ShopFromCampaign : MenuState.ShopFromMainMenu;
            myShopControl.EnterShop();
            // The tutorial that pointed at the shop goes on to the skills tab.
            if (TutorialManager.Instance.CurrentTutorialStep == TutorialManager.TutorialSteps.GoToShop)
            {
                TutorialManager.Instance.SetTutorialStep(TutorialManager.TutorialSteps.SkillsTab);
            }
        }

        /// <summary>
        /// Called by the shop once its exit animation is over.
        /// </summary>
        public void SetMenuFromExitShopScreen()
        {
            if (m_CurrentMenuState == MenuState.ShopFromCampaign)
            {
                m_CurrentMenuState = MenuState.CampaignMode;
            }
            else
            {
                m_CurrentMenuState = MenuState.MainMenu;
                menuButtons.SetActive(true);
            }
        }

        #endregion

        #region Dialogs

        /// <summary>
        /// Once a day: the dialog opens only when the day's reward can be claimed.
        /// </summary>
        public void OpenDailyRewardsDialog()
        {
            if (!DailyRewardsManager.Instance.CanClaimReward())
            {
                return;
            }
            dailyRewardsUI.OpenWindow();
        }

        /// <summary>
        /// The free gift opens only once its cooldown is over.
        /// </summary>
        public void OpenFreeGift()
        {
            if (!FreeGiftManager.Instance.CanClaimFreeGift())
            {
                return;
            }
            SoundMgr.Instance.ButtonPress();
            freeGiftUI.OpenPanel();
        }

        public void OpenWheelOfFortune()
        {
            SoundMgr.Instance.ButtonPress();
            m_CurrentMenuState = MenuState.WheelOfFortuneMenu;
            wheelPanel.SetActive(true);
        }

        public void CloseWheelOfFortune()
        {
            SoundMgr.Instance.ButtonPress();
            m_CurrentMenuState = MenuState.MainMenu;
            wheelPanel.SetActive(false);
        }

        #endregion

        #region Settings

        public void OpenSettings()
        {
            SoundMgr.Instance.ButtonPress();
            m_CurrentMenuState = MenuState.Settings;
            settingsPanel.SetActive(true);
        }

        public void CloseSettings()
        {
            SoundMgr.Instance.ButtonPress();
            m_CurrentMenuState = MenuState.MainMenu;
            settingsPanel.SetActive(false);
        }

        public void ToggleSound_Click()
        {
            SoundMgr.Instance.ToggleSound();
            SoundMgr.Instance.ButtonPress();
        }

        public void ToggleNotifications_Click()
        {
            SoundMgr.Instance.ButtonPress();
            NewDataController dataController = NewDataController.Instance;
            dataController.SetNotificationsState(dataController.GetLocalNotifications() == NotificationsState.On ? NotificationsState.Off : NotificationsState.On);
            dataController.SetNotifications();
        }

        public void ToggleControlHand_Click()
        {
            SoundMgr.Instance.ButtonPress();
            NewDataController dataController = NewDataController.Instance;
            dataController.SetControlHand(dataController.GetControlHand() == ControlHandednessMode.LeftHand ? ControlHandednessMode.RightHand : ControlHandednessMode.LeftHand);
        }

        public void PlayServicesButton_Click()
        {
            SoundMgr.Instance.ButtonPress();
            Unity_SavedGame.instance.PlayService_SignIN(null);
        }

        public void SignOutButton_Click()
        {
            SoundMgr.Instance.ButtonPress();
            Unity_SavedGame.instance.PlayService_SignOut();
        }

        #endregion
    }
}
