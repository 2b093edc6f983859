using UnityEngine;
using UnityEngine.UI;

namespace View
{
    public class PlayGamesUIControl : MonoBehaviour
    {
        /// <summary>
        /// Makes the main-menu sign-in button non-interactable if it exists. It stays that way
        /// until the next status update turns it back on while signed out.
        /// </summary>
        public void DisableMainMenuLoginBttn()
        {
            if (this.m_MainMenu_PlayServices != null)
            {
                this.m_MainMenu_PlayServices.interactable = false;
            }
        }

        public void ShowLeaderboardUI()
        {
            // Plays the shared button sound before opening the leaderboard, so the sound plays on
            // every press.
            Logic.SoundMgr.Instance.ButtonPress();
            Leaderboard.Instance.ShowLeaderboard();
        }

        private void OnDisable()
        {
            // Pairs with the subscription in OnEnable. Without it, a disabled or destroyed
            // instance would still get connect events.
            EventManager.OnPlayGamesConnect -= this.HandleOnLoginStatus;
        }

        private void OnEnable()
        {
            // Subscribes on every enable, as OnDisable unsubscribes, then applies the current status
            // at once, so the UI is right before any event fires.
            EventManager.OnPlayGamesConnect += this.HandleOnLoginStatus;
            this.HandleOnLoginStatus();
        }

        /// <summary>
        /// Reads the current sign-in status once and pushes it to the main-menu button, the
        /// settings button and its icon. Then it re-enables the settings buttons.
        /// </summary>
        private void HandleOnLoginStatus()
        {
            bool statusPlayService = Unity_SavedGame.instance.GetStatus_PlayService();
            this.ToggleMainMenuLoginBttn(statusPlayService);
            this.ToggleSettingsSignInBttn(statusPlayService);
            // Always passes true, so buttons turned off elsewhere through ToggleButtons(false)
            // come back after every status update.
            this.ToggleButtons(true);
        }

        /// <summary>
        /// Only reached as the settings button's click handler, which SetSettingsSignOutButton
        /// installs while signed out.
        /// </summary>
        private void LoginButton()
        {
            this.DisableMainMenuLoginBttn();
            this.m_gUI_MainMenu.PlayServicesButton_Click();
        }

        public void ToggleSettingsServicesIcon(bool unlocked)
        {
            if (unlocked)
            {
                this.m_GreenCheck.SetActive(true);
                this.m_RedCross.SetActive(false);
            }
            else
            {
                this.m_GreenCheck.SetActive(false);
                this.m_RedCross.SetActive(true);
            }
        }

        /// <summary>
        /// When signed out, the login button is shown, made clickable and given an opaque white
        /// tint. When signed in, it is hidden and the flag button is shown in its place.
        /// </summary>
        private void ToggleMainMenuLoginBttn(bool signedIn)
        {
            if (this.m_MainMenu_PlayServices != null)
            {
                if (!signedIn)
                {
                    this.m_MainMenu_PlayServices.gameObject.SetActive(true);
                    this.m_MainMenu_PlayServices.interactable = true;
                    this.m_MainMenu_PlayServices.image.color = new Color(1f, 1f, 1f, 1f);
                    this.m_PlayServicesButtonFlag.gameObject.SetActive(false);
                }
                else
                {
                    this.m_MainMenu_PlayServices.gameObject.SetActive(false);
                    this.m_PlayServicesButtonFlag.gameObject.SetActive(true);
                }
            }
        }

        private void ToggleSettingsSignInBttn(bool signedIn)
        {
            // The null check only covers relabelling the settings button. The icon below is
            // updated either way.
            if (this.m_signOutButton != null)
            {
                if (signedIn)
                {
                    this.SetSettingsSignInButton();
                }
                else
                {
                    this.SetSettingsSignOutButton();
                }
            }
            // Needs m_GreenCheck and m_RedCross to be set, since ToggleSettingsServicesIcon uses
            // them without checks.
            this.ToggleSettingsServicesIcon(signedIn);
        }

        public void ToggleButtons(bool enabled)
        {
            if (this.m_signOutButton != null)
            {
                this.m_signOutButton.interactable = enabled;
            }
            if (this.m_gdpr != null)
            {
                this.m_gdpr.interactable = enabled;
            }
            if (this.m_LeaderboardUI != null)
            {
                this.m_LeaderboardUI.interactable = enabled;
            }
        }

        /// <summary>
        /// Used while signed in: it labels the button "Sign out" and routes clicks to the main
        /// menu's sign-out handler. Clearing listeners first matters, since status updates repeat
        /// and stacked handlers would each run on one click.
        /// </summary>
        public void SetSettingsSignInButton()
        {
            this.m_signOutButton.onClick.RemoveAllListeners();
            this.m_signOutButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.m_gUI_MainMenu.SignOutButton_Click));
            this.m_signOutButton.transform.GetComponentInChildren<Text>().text = "Sign out";
        }

        /// <summary>
        /// Counterpart used while signed out: it labels the button "Sign in" and routes clicks to
        /// LoginButton.
        /// </summary>
        public void SetSettingsSignOutButton()
        {
            this.m_signOutButton.onClick.RemoveAllListeners();
            this.m_signOutButton.onClick.AddListener(new UnityEngine.Events.UnityAction(this.LoginButton));
            // GetComponentInChildren also searches the button's own object, so the first Text
            // found there or below gets the label.
            this.m_signOutButton.transform.GetComponentInChildren<Text>().text = "Sign in";
        }

        public GUIControl_MainMenu m_gUI_MainMenu;

        public Button m_MainMenu_PlayServices;

        public Button m_signOutButton;

        public Button m_LeaderboardUI;

        public Button m_gdpr;

        public Button m_PlayServicesButtonFlag;

        public GameObject m_RedCross;

        public GameObject m_GreenCheck;
    }
}
