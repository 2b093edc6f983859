using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Logic
{
    /// <summary>
    /// The battle screen's HUD: score, coin and bonus popups, the level progress bar, the revive
    /// panel and the end-of-level panels with their buttons, and the level tutorial's hands and
    /// input blocker. One per game scene.
    /// </summary>
    public class GameMenuControl : MonoBehaviour
    {
        public static GameMenuControl Instance;

        /// <summary>
        /// Revives offered per level; after that a loss goes straight to the end panel.
        /// </summary>
        public int maxRessurections = 1;
        public int m_ressurectionsCount;

        /// <summary>
        /// True while the battle is being played, false once a revive or end panel is shown.
        /// </summary>
        public bool isBattleRunning;

        [Header("HUD")]
        public Text scoreText;
        public Text coinsPopupText;
        public Text bonusKillText;
        public ProgressBar progressBar;
        public GameObject CoinsPanel_GameMenu;
        public GameObject CoinsPanel_MainMenu;
        /// <summary>
        /// Canvas the dragged skill icons are placed on.
        /// </summary>
        public Canvas dragIconCanvas;
        public SkillArea skillActionArea;
        /// <summary>
        /// Parent of the popups opened in the game scene.
        /// </summary>
        public Transform tfBody;
        public GameObject ToastsHolder;
        /// <summary>
        /// Parent of the reward popup of a pack button.
        /// </summary>
        public GameObject packRewardParent;

        [Header("Panels")]
        public RevivePanel revivePanel;
        public GameObject levelCompletePanel;
        public GameObject levelFailedPanel;
        public Text endLevelCoinsText;
        /// <summary>
        /// Shop button of the end panels.
        /// </summary>
        public GameObject endPanelShopButton;
        /// <summary>
        /// Replay button of the end panels.
        /// </summary>
        public GameObject replayButton;
        /// <summary>
        /// Next level button of the level complete panel.
        /// </summary>
        public GameObject nextLevelButton;
        public View.LoadingScreen loadingScreen;

        [Header("Tutorial")]
        public GameObject TutorialHand;
        public GameObject TutorialHandOverlay;
        public GameObject TutorialTextAchiev;
        /// <summary>
        /// Hands of the level tutorial, numbered from 1 by SetTutorialHand.
        /// </summary>
        public GameObject[] levelTutorialHands = new GameObject[0];
        /// <summary>
        /// The hand CutoutManager points with in the game scene.
        /// </summary>
        public TutorialHandMove cutoutHand;
        public GameObject disableInteractionsImage;

        /// <summary>
        /// Screen aspect ratio (width / height) the skill area lays itself out by.
        /// </summary>
        public float laf
        {
            get { return (float)Screen.width / Screen.height; }
        }

        private Coroutine coinsPopupRoutine;
        private Coroutine bonusPopupRoutine;

        private void Awake()
        {
            Instance = this;
        }

        private void Start()
        {
            isBattleRunning = true;
            m_ressurectionsCount = 0;
            LevelManager.Instance.levelPassedEvent += OnLevelPassed;
            // Once every Start has run, so the catapult the tutorial toggles exists.
            this.RunAtEndOfFrame(StartLevelTutorial);
        }

        private void OnDestroy()
        {
            if (LevelManager.Instance != null)
            {
                LevelManager.Instance.levelPassedEvent -= OnLevelPassed;
            }
            if (Instance == this)
            {
                Instance = null;
            }
        }

        #region HUD

        /// <summary>
        /// Shows the points of the current level; animate punches the score on a gain.
        /// </summary>
        public void UpdateScore(bool animate)
        {
            if (scoreText == null)
            {
                return;
            }
            scoreText.text = InitController.Instance.GetPoint().ToString();
            if (animate)
            {
                scoreText.transform.DOPunchScale(Vector3.one * 0.2f, 0.3f);
            }
        }

        /// <summary>
        /// Shows the coins just earned for a second; the balance display follows the money event
        /// itself.
        /// </summary>
        public void AddToPopup(float coins)
        {
            if (coinsPopupText == null)
            {
                return;
            }
            coinsPopupText.text = "+" + Mathf.RoundToInt(coins);
            coinsPopupRoutine = ShowForAWhile(coinsPopupText.gameObject, coinsPopupRoutine);
        }

        /// <summary>
        /// killsBefore is the number of ships the multi kill had already counted.
        /// </summary>
        public void PopupBonusKill(int killsBefore)
        {
            if (bonusKillText == null)
            {
                return;
            }
            bonusKillText.text = "x" + (killsBefore + 1);
            bonusPopupRoutine = ShowForAWhile(bonusKillText.gameObject, bonusPopupRoutine);
        }

        private Coroutine ShowForAWhile(GameObject popup, Coroutine running)
        {
            if (running != null)
            {
                StopCoroutine(running);
            }
            popup.SetActive(true);
            return StartCoroutine(HideAfter(popup, 1f));
        }

        private IEnumerator HideAfter(GameObject popup, float seconds)
        {
            yield return new WaitForSeconds(seconds);
            popup.SetActive(false);
        }

        public void InitProgressBar(int shipsCount)
        {
            progressBar.EnableBar();
            progressBar.InitProgressBar(shipsCount);
        }

        /// <summary>
        /// A killed ship moves the bar one step; a boss fills it.
        /// </summary>
        public void UpdateProgressBar(bool isBoss)
        {
            if (isBoss)
            {
                progressBar.MaxProgressBar();
            }
            else
            {
                progressBar.UpdateProgressBar();
            }
        }

        #endregion

        #region End of level

        /// <summary>
        /// Called two seconds after the tower falls: the first loss of the level offers a revive,
        /// later ones end the level.
        /// </summary>
        public void SetRevivePanelOrEndLevelPanel()
        {
            isBattleRunning = false;
            if (m_ressurectionsCount < maxRessurections)
            {
                revivePanel.gameObject.SetActive(true);
                revivePanel.StartCountdown();
            }
            else
            {
                EndGame(true);
            }
        }

        /// <summary>
        /// The revive was paid for: the tower and catapult are rebuilt and the battle goes on.
        /// </summary>
        public void ContinueNew()
        {
            m_ressurectionsCount++;
            isBattleRunning = true;
            GlobalLogic.Instance.ContinueGameAfterDeath();
        }

        /// <summary>
        /// Shows the level failed panel (lost) or the level complete panel, with the coins earned in
        /// this battle.
        /// </summary>
        public void EndGame(bool lost)
        {
            isBattleRunning = false;
            revivePanel.gameObject.SetActive(false);
            levelFailedPanel.SetActive(lost);
            levelCompletePanel.SetActive(!lost);
            if (endLevelCoinsText != null)
            {
                endLevelCoinsText.text = Mathf.RoundToInt(GlobalLogic.Instance.Coins).ToString();
            }
            // The battle's coins and the campaign's progress go to the leaderboard (only while signed in).
            Leaderboard.Instance.IncludeScoreInLeaderboard(Mathf.RoundToInt(GlobalLogic.Instance.Coins), LevelManager.GetMaxReachedLevel());
            SetEndLevelTutorialStep(lost);
        }

        /// <summary>
        /// The tutorial goes on from the end panels: after a loss it points at replay, after the
        /// first level at the next level, after the second at the shop.
        /// </summary>
        private void SetEndLevelTutorialStep(bool lost)
        {
            TutorialManager tutorial = TutorialManager.Instance;
            if (lost)
            {
                tutorial.SetTutorialStep(TutorialManager.TutorialSteps.IfWeDie);
            }
            else if (LevelManager.Instance.currentLevel == 1)
            {
                tutorial.SetTutorialStep(TutorialManager.TutorialSteps.GoToNextLevel2);
            }
            else
            {
                tutorial.SetTutorialStep(TutorialManager.TutorialSteps.GoToShop);
            }
        }

        private void OnLevelPassed()
        {
            StartCoroutine(ShowLevelCompleteWithDelay());
        }

        private IEnumerator ShowLevelCompleteWithDelay()
        {
            // The same pause as before the revive panel, so the win can play out first.
            yield return new WaitForSeconds(2f);
            EndGame(false);
        }

        public void ReplayButton_Click()
        {
            SoundMgr.Instance.ButtonPress();
            TutorialManager.Instance.ReturnToCachedTutorialSteps();
            LevelManager.Instance.LoadLevelFromInGame(LevelManager.Instance.currentLevel);
            loadingScreen.LoadScene("GameScene");
        }

        /// <summary>
        /// Back to the campaign map, which scrolls to the newly opened level.
        /// </summary>
        public void NextLevelButton_Click()
        {
            SoundMgr.Instance.ButtonPress();
            LevelManager.Instance.SetMapMode(false);
            loadingScreen.LoadScene("MainScene");
        }

        public void MenuButton_Click()
        {
            SoundMgr.Instance.ButtonPress();
            LevelManager.Instance.ToggleLevelMode(false);
            loadingScreen.LoadScene("MainScene");
        }

        public void ShopButton_Click()
        {
            SoundMgr.Instance.ButtonPress();
            LevelManager.Instance.ToggleLevelMode(false);
            View.GUIControl_MainMenu.openShopOnStart = true;
            loadingScreen.LoadScene("MainScene");
        }

        #endregion

        #region Tutorial

        /// <summary>
        /// The tutorial battles start their steps here: the aiming hand on the first level, the
        /// skill hand on the third once the map has pointed there.
        /// </summary>
        private void StartLevelTutorial()
        {
            TutorialManager tutorial = TutorialManager.Instance;
            int level = LevelManager.Instance.currentLevel;
            if (level == 1)
            {
                tutorial.SetTutorialStep(TutorialManager.TutorialSteps.AimingAndHand);
            }
            else if (level == 3 && tutorial.CurrentTutorialStep == TutorialManager.TutorialSteps.PointLevel3OnMap)
            {
                tutorial.SetTutorialStep(TutorialManager.TutorialSteps.UseSkill);
            }
        }

        /// <summary>
        /// Shows level tutorial hand number handNumber (from 1) and hides the others; showText also
        /// shows the tutorial caption.
        /// </summary>
        public void SetTutorialHand(int handNumber, bool showText)
        {
            for (int i = 0; i < levelTutorialHands.Length; i++)
            {
                levelTutorialHands[i].SetActive(i == handNumber - 1);
            }
            if (TutorialTextAchiev != null)
            {
                TutorialTextAchiev.SetActive(showText);
            }
        }

        public void DisableLevelTutorial()
        {
            for (int i = 0; i < levelTutorialHands.Length; i++)
            {
                levelTutorialHands[i].SetActive(false);
            }
            if (TutorialTextAchiev != null)
            {
                TutorialTextAchiev.SetActive(false);
            }
        }

        #endregion
    }
}
