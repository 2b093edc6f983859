/*
 * Drives the main menu, campaign map, settings, popups, toasts, promo signs, sign-in, statistics
 * and tutorial through the running Player. Most steps type the Player's console commands, then
 * read the scene's components and saved values. MenuTest sits between GameTest and the test
 * classes. It adds lookups of the menu and data singletons, frame and second counters, and helpers
 * that find scene objects by name and fire a button's click. Every test here starts with ToMenu.
 * Several restart the Player midway, so values checked after Restart and WaitForScene are ones
 * that outlived the restart.
 */
using System.Linq;
using Logic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using View;
using Xunit;

// Base of the menu's tests: the Player started as a player starts it (a first run: the intro plays into the menu),
// with helpers to press the scene's buttons by name as the Player's `tap ObjectName` does.
public abstract class MenuTest : GameTest
{
    /// <summary>
    /// Looked up again on every access with FindObjectOfType, so it always finds the menu of the
    /// scene now loaded, and is null while no active menu exists, as in GameScene.
    /// </summary>
    protected GUIControl_MainMenu Menu => Object.FindObjectOfType<GUIControl_MainMenu>();
    /// <summary>
    /// The data controller's singleton, read fresh on each access so a restart's new instance is
    /// seen.
    /// </summary>
    protected NewDataController Data => NewDataController.Instance;

    /// <summary>
    /// Advances the Player by exactly n engine frames before the test goes on.
    /// </summary>
    protected static void Frames(int n) => Engine.RunFrames(n);

    /// <summary>
    /// Converts game time to frames at 60 per second, rounding up: Seconds(1) runs 60 frames,
    /// Seconds(4.5f) runs 270, and Seconds(0.01f) still runs one.
    /// </summary>
    protected static void Seconds(float s) => Engine.RunFrames(Mathf.CeilToInt(s * 60f));

    // The component on the object of that name (shown or not), as the scene names it.
    protected static T Named<T>(string name) where T : Component =>
        Object.FindObjectsOfType<T>(true).First(c => c.gameObject.name == name);

    // A tap on the button of that name: its click runs what the scene and the game hung on it.
    protected static void Click(string name)
    {
        // Only active buttons are searched, so a hidden button fails the test here, as First
        // throws when nothing matches.
        var button = Object.FindObjectsOfType<Button>().First(b => b.gameObject.name == name);
        // onClick.Invoke below skips the Button's own interactable check, so that check is made by
        // hand to keep a disabled button from firing.
        Assert.True(button.interactable, name + " is not interactable");
        // Runs the listeners directly, without an EventSystem raycast, so a button covered by
        // another panel still fires.
        button.onClick.Invoke();
        // Two frames pass so work the listeners start for the next frames has begun before the
        // caller asserts.
        Frames(2);
    }

    /// <summary>
    /// Level(2) finds the map object named "Level_2", shown or not.
    /// </summary>
    protected static MapLevel Level(int n) => Named<MapLevel>("Level_" + n);
}

public class MenuTests : MenuTest
{
    [Fact]
    public void CampaignMapShowsProgressAndStartsTheChosenLevel()
    {
        ToMenu();
        Type("tap CampaignButton");
        // The campaign tap switches the menu's state without a scene load.
        Assert.Equal(GUIControl_MainMenu.MenuState.CampaignMode, Menu.m_CurrentMenuState);
        // On a first run the first level is the last one open, and the next one is locked.
        Assert.Equal(Level(1), LevelManager.Instance.lastOpenLevel);
        Assert.Equal(MapLevel.LevelState.Locked, Level(2).levelState);

        // A tap on a locked level is ignored: no scene load starts and the active scene stays
        // MainScene.
        Type("tap Level_2");
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);

        Type("tap Level_1");
        WaitForScene("GameScene");
        Assert.True(LevelManager.Instance.levelModeActive);
        Assert.Equal(1, LevelManager.Instance.currentLevel);
    }

    [Fact]
    public void MapScrollsFromTheMenuUpToTheLastOpenLevelAndBackWakingTheShipsInView()
    {
        ToMenu();
        // set_currentLevel 5 opens the map up to Level_5, which the asserts below expect as the
        // last open level.
        Type("set_currentLevel 5");
        Type("tap CampaignButton");
        // A second of frames lets the map finish scrolling to the last open level before its
        // position is read.
        Frames(60);
        var map = Menu.mapScroller;
        Assert.Equal(Level(5), LevelManager.Instance.lastOpenLevel);
        // Compared to three decimal places: the map's x ends on Level_5's x.
        Assert.Equal(Level(5).transform.position.x, map.transform.position.x, 3);
        // A ship coming into the camera's view hears OnBecameVisible (its explosion shows), one leaving it
        // OnBecameInvisible; the levels' bodies, woken in view, stay where the map holds them.
        Assert.True(Level(5).mapShip.isVisible);
        Assert.True(Level(5).mapShip.explosionObject.activeSelf);
        Assert.False(Level(1).mapShip.isVisible);

        // Held arrows pan the camera, but never past the last open level nor before the start.
        Type("press MapRightArrow");
        // A second and a half of holding right leaves x unchanged, because Level_5 is already the
        // right end.
        Frames(90);
        Assert.Equal(Level(5).transform.position.x, map.transform.position.x, 3);
        Type("release");
        Type("press MapLeftArrow");
        // Right after the left press the map has already left Level_5 by more than one unit.
        Assert.True(map.transform.position.x < Level(5).transform.position.x - 1f);
        // Four seconds of holding left reach x = 0, the left end, where the map stops.
        Frames(240);
        Assert.Equal(0f, map.transform.position.x, 3);
        Type("release");
        Assert.True(Level(1).mapShip.isVisible);
        Assert.False(Level(5).mapShip.isVisible);
        Assert.False(Level(5).mapShip.explosionObject.activeSelf);
        // An exact position: the map's movement has not displaced Level_2's body.
        Assert.Equal(new Vector3(15f, -10f, 0f), Level(2).transform.position);

        Type("tap BackToMenuButton");
        Frames(60);
        // Back to the menu hides the whole level map and brings back the menu buttons.
        Assert.False(LevelManager.Instance.levelsParent.activeSelf);
        Assert.Equal(GUIControl_MainMenu.MenuState.MainMenu, Menu.m_CurrentMenuState);
        Assert.True(Menu.menuButtons.activeSelf);
    }

    [Fact]
    public void SettingsToggleSoundNotificationsAndHandAndKeepThem()
    {
        ToMenu();
        Type("tap SettingsButton");
        Assert.True(Menu.settingsPanel.activeSelf);
        // Each tap flips one setting from its first-run value: sound goes off, notifications go
        // Off, and the hand turns to RightHand, which is checked after the restart.
        Type("tap SoundButton");
        Type("tap NotificationsButton");
        Type("tap ControlHandButton");
        Assert.False(SoundMgr.Instance.IsSoundOn());
        Assert.Equal(NotificationsState.Off, Data.GetLocalNotifications());
        Type("tap CloseSettings");
        Assert.False(Menu.settingsPanel.activeSelf);

        // The restart reloads MainScene, so the three settings checked next must have been saved.
        Restart();
        WaitForScene("MainScene");
        Assert.False(SoundMgr.Instance.IsSoundOn());
        Assert.Equal(ControlHandednessMode.RightHand, Data.GetControlHand());
        // Notifications still off: the free gift no longer schedules its notice.
        Assert.Equal(NotificationsState.Off, Data.GetLocalNotifications());
        // Asking the free gift to schedule its notice adds nothing while notifications are Off.
        FreeGiftManager.Instance.SetNotification();
        Assert.Empty(UnityEngine.iOS.NotificationServices.scheduledLocalNotifications);
    }

    [Fact]
    public void PopupsOpenOneAtATimeAndCloseOnTheirButton()
    {
        ToMenu();
        // popup_Error opens one popup titled "Error" under the main canvas.
        Type("popup_Error");
        Frames(5);
        var popup = Object.FindObjectOfType<PopupMenu>();
        Assert.Equal("Error", popup.Title.text);
        Assert.Equal(ReferencesHolder.instance.mainCanvas.transform, popup.transform.parent);
        // A second popup asked for while one is open is dropped: still just one PopupMenu exists.
        PopupMenuManager.Instance.OpenPopup("Second", "dropped", PopupMenuManager.Instance.CloseCurrentPopup);
        Assert.Single(Object.FindObjectsOfType<PopupMenu>());

        // OkButton closes the popup; once none is open a new one can be opened again.
        Click("OkButton");
        Frames(2);
        Assert.Null(Object.FindObjectOfType<PopupMenu>());
        Type("popup_Error");
        Assert.NotNull(Object.FindObjectOfType<PopupMenu>());
    }

    [Fact]
    public void RateUsIsOfferedOnTheMapFromLevelFiveUntilAnswered()
    {
        ToMenu();
        SkipTutorial();
        // Marks level 5 as reached, the level from which the rate-us popup is offered.
        LevelManager.SetMaxReachedLevelOnWin(5);
        Type("tap CampaignButton");
        // A second on the map gives the popup time to appear.
        Seconds(1);
        Assert.NotNull(Object.FindObjectOfType<PopupMenu>());
        // Answering no also saves AppRated = 1, which keeps the popup from coming back on the next
        // map visit.
        Click("NegativeButton");
        Frames(2);
        Assert.Null(Object.FindObjectOfType<PopupMenu>());
        Assert.Equal(1, PlayerPrefs.GetInt("AppRated"));

        // Called on the menu directly instead of through a button, then the map is opened again.
        Menu.BackToMainMenu();
        Type("tap CampaignButton");
        Seconds(1);
        Assert.Null(Object.FindObjectOfType<PopupMenu>());
    }

    [Fact]
    public void BattleToastsTellOfTheDueFreeSpinThenTheFreeGift()
    {
        ToMenu();
        SkipTutorial();
        Type("tap CampaignButton");
        Level(1).ClickOnLevel();
        WaitForScene("GameScene");
        // Two seconds into the battle the first toast is showing, parented under the battle menu's
        // toast holder.
        Seconds(2);
        var toast = Object.FindObjectOfType<Toast>();
        Assert.Equal("Free spin is available!", toast.txtMessage.text);
        Assert.Equal(GameMenuControl.Instance.ToastsHolder.transform, toast.transform.parent);
        // One toast at a time: it slides in, waits and goes, and the next one follows.
        Seconds(4.5f);
        Assert.Equal("Free gift is available!", Object.FindObjectOfType<Toast>().txtMessage.text);
        // Six more seconds and the queue is empty.
        Seconds(6);
        Assert.Null(Object.FindObjectOfType<Toast>());
    }

    [Fact]
    public void PromoBannerIsOfferedOnceAndItsPlayOpensTheStore()
    {
        ToMenu();
        // Before SkipTutorial and a restart the banner is hidden; after them it shows within a
        // second.
        Assert.False(Menu.promoBanner.gameObject.activeSelf);
        SkipTutorial();
        Restart();
        WaitForScene("MainScene");
        Seconds(1);
        Assert.True(Menu.promoBanner.gameObject.activeSelf);

        Click("PromoPlay");
        // The Player logs OpenURL calls, so the store link is checked by its Play Store prefix in
        // Log.
        Assert.Contains(Log, line => line.Contains("OpenURL: https://play.google.com/store/apps/details?id="));
        Assert.False(Menu.promoBanner.gameObject.activeSelf);

        // (Restart is a new session: the banner could show again, but the store has been opened.)
        Restart();
        WaitForScene("MainScene");
        // After the store was opened the banner stays hidden in the new session.
        Assert.False(Menu.promoBanner.gameObject.activeSelf);
    }

    [Fact]
    public void PromoBannersCloseOnlyClosesIt()
    {
        ToMenu();
        SkipTutorial();
        Restart();
        WaitForScene("MainScene");
        Seconds(1);

        Click("PromoClose");
        Seconds(1);
        Assert.False(Menu.promoBanner.gameObject.activeSelf);
        // Closing the banner logs no OpenURL at all.
        Assert.DoesNotContain(Log, line => line.Contains("OpenURL"));
    }

    [Fact]
    public void PromoSignOpensItsGamesStoreAndShowsTheNextGame()
    {
        ToMenu();
        var sign = Object.FindObjectOfType<PromoSmall>();
        var shown = sign.currentBannerName;
        // Fires the first EventTrigger entry's callback with null event data, as a press on the
        // sign would.
        sign.eventTrigger.triggers[0].callback.Invoke(null);
        Assert.Contains(Log, line => line.Contains("OpenURL: https://play.google.com/store/apps/details?id="));
        // The shown banner moves on by one and wraps: with 3 sprites, banner 2 moves to 0.
        Assert.Equal(((int)shown + 1) % sign.bannersSprites.Length, (int)sign.currentBannerName);
    }

    [Fact]
    public void SignInFromTheMenuFlipsItsButtonsAndSignOutFlipsThemBack()
    {
        ToMenu();
        // Named includes inactive objects, so a hidden button can still be found and checked.
        Assert.True(Named<Button>("PlayServicesButton").gameObject.activeSelf);
        Type("tap PlayServicesButton");
        // The Play Services tap signs in at once, and the signed-in buttons take the sign-in
        // button's place.
        Assert.True(Unity_SavedGame.instance.GetStatus_PlayService());
        Assert.False(Named<Button>("PlayServicesButton").gameObject.activeSelf);
        Assert.True(Named<Button>("PlayServicesSignedIn").gameObject.activeSelf);
        // The first Text named "Label" is the sign-in/out button's caption.
        Assert.Equal("Sign out", Named<Text>("Label").text);

        // Click, unlike Type, also asserts the button is interactable before signing out.
        Click("SignInOutButton");
        Assert.False(Unity_SavedGame.instance.GetStatus_PlayService());
        Assert.Equal("Sign in", Named<Text>("Label").text);
        Assert.True(Named<Button>("PlayServicesButton").gameObject.activeSelf);
    }

    [Fact]
    public void SignedInPlayerScoresReachTheLeaderboardAtTheBattleEnd()
    {
        ToMenu();
        Type("tap CampaignButton");
        Type("tap Level_1");
        WaitForScene("GameScene");
        Type("win");
        // 120 frames, two seconds, let the end of battle post its score before the leaderboard is
        // read.
        Type("frames 120");
        // Signed out: the score is dropped.
        Assert.Empty(Scores());

        // Signed in: the battle's coins plus the campaign's progress.
        Type("tap MenuButton");
        WaitForScene("MainScene");
        Type("tap PlayServicesButton");
        Type("tap CampaignButton");
        Type("tap Level_2");
        WaitForScene("GameScene");
        Type("win");
        Type("frames 120");
        // After signing in and winning level 2 there is exactly one score.
        Assert.Single(Scores());
        // The posted value is the coins shown on the end screen plus the max reached level: with
        // 150 coins shown and level 3 reached it would be 153.
        Assert.Equal(int.Parse(GameMenuControl.Instance.endLevelCoinsText.text) + LevelManager.GetMaxReachedLevel(), Scores()[0].value);
    }

    /// <summary>
    /// The scores arrive only through the LoadScores callback, so this returns whatever the
    /// callback set before LoadScores returned, and null if it has not run.
    /// </summary>
    static UnityEngine.SocialPlatforms.IScore[] Scores()
    {
        UnityEngine.SocialPlatforms.IScore[] scores = null;
        Social.LoadScores("YOUR_LEADERBOARD_ID", s => scores = s);
        return scores;
    }

    [Fact]
    public void StatisticsScreenShowsTheSavedTotals()
    {
        ToMenu();
        // 800 earned and 300 spent, which the screen shows as totals; with no shots fired,
        // accuracy shows 0%.
        Type("add_coins 800");
        Type("spend_coins 300");
        Type("tap StatisticsButton");
        Seconds(1);
        var stats = Object.FindObjectOfType<StatisticsUI>();
        Assert.Equal("Money earned:", stats.moneyEarned_text.titleText.text);
        Assert.Equal("800", stats.moneyEarned_text.resultText.text);
        Assert.Equal("300", stats.moneySpent_Text.resultText.text);
        Assert.Equal("0%", stats.accuracyText.resultText.text);
    }

    [Fact]
    public void TutorialGoesOnAfterItsFirstLevelIsLostAndReplayed()
    {
        ToMenu();
        Type("tap CampaignButton");
        Type("tap Level_1");
        WaitForScene("GameScene");
        Seconds(1);
        // Losing level 1 during the tutorial; 14 seconds later the tutorial sits at its IfWeDie
        // step.
        Type("die");
        Seconds(14);
        Assert.Equal(TutorialManager.TutorialSteps.IfWeDie, TutorialManager.Instance.CurrentTutorialStep);

        // A replay and a win then move the tutorial on to GoToNextLevel2, as a first-time win
        // would.
        Type("tap ReplayButton");
        WaitForScene("GameScene");
        Seconds(1);
        Type("win");
        Seconds(3);
        Assert.Equal(TutorialManager.TutorialSteps.GoToNextLevel2, TutorialManager.Instance.CurrentTutorialStep);
    }

    [Fact]
    public void TutorialLeadsFromTheFirstLevelsWinThroughTheShopsFreeSkillToLevelThreesSkill()
    {
        ToMenu();
        Type("tap CampaignButton");
        Type("tap Level_1");
        WaitForScene("GameScene");
        Seconds(1);
        // Level 1 begins the tutorial: its first hand shows.
        Assert.True(GameMenuControl.Instance.levelTutorialHands[0].activeSelf);
        Type("win");
        Seconds(3);
        // A win on level 1 moves the tutorial to GoToNextLevel2 and shows the battle's cutout
        // hand.
        Assert.Equal(TutorialManager.TutorialSteps.GoToNextLevel2, TutorialManager.Instance.CurrentTutorialStep);
        Assert.True(GameMenuControl.Instance.cutoutHand.gameObject.activeSelf);
        Type("tap NextLevelButton");
        WaitForScene("MainScene");
        Seconds(2);
        // Back on the map, a blocker covers the campaign and a hand points at level 2.
        Assert.Equal(TutorialManager.TutorialSteps.PointLevel2OnMap, TutorialManager.Instance.CurrentTutorialStep);
        Assert.True(CutoutManager.Instance.campaignBlocker.activeSelf);
        Assert.True(CutoutManager.Instance.mapHand.gameObject.activeSelf);

        // TutorialLevelButton is the button the blocker leaves open, and it starts level 2.
        Type("tap TutorialLevelButton");
        WaitForScene("GameScene");
        Assert.Equal(2, LevelManager.Instance.currentLevel);
        Seconds(1);
        Type("win");
        Seconds(3);
        // A win on level 2 sends the tutorial to the shop.
        Assert.Equal(TutorialManager.TutorialSteps.GoToShop, TutorialManager.Instance.CurrentTutorialStep);
        Type("tap ShopButton");
        WaitForScene("MainScene");
        Seconds(4);
        Assert.True(Object.FindObjectOfType<ShopControl>().IsInShop());
        // Kept so that the tutorial's skill buy below can be shown to cost nothing.
        float money = Data.GetMoney();

        Type("tap SkillsTab");
        Seconds(1);
        Assert.True(CutoutManager.Instance.buttonHand.gameObject.activeSelf);
        Type("tap Buy_RainOfArrows");
        // The tutorial buy is free: the step moves to BackToLevels and the balance is unchanged,
        // while the slot then shows its normal price of 50.
        Assert.Equal(TutorialManager.TutorialSteps.BackToLevels, TutorialManager.Instance.CurrentTutorialStep);
        Assert.Equal(money, Data.GetMoney());
        Seconds(1);
        Assert.Equal(50f, Named<ShopSlot>("RainOfArrows").buyPrice);

        Type("tap BackButton");
        Seconds(1);
        Type("tap CampaignButton");
        Seconds(2);
        // The map's hand now points at level 3, again through TutorialLevelButton.
        Assert.Equal(TutorialManager.TutorialSteps.PointLevel3OnMap, TutorialManager.Instance.CurrentTutorialStep);
        Type("tap TutorialLevelButton");
        WaitForScene("GameScene");
        Assert.Equal(3, LevelManager.Instance.currentLevel);
        Seconds(2);
        // The free skill waits in the first skill slot, and the hand shows how to drag it onto the battle.
        Assert.Equal(TutorialManager.TutorialSteps.UseSkill, TutorialManager.Instance.CurrentTutorialStep);
        // The skill count shows 5 in the first skill panel before any use.
        Assert.Equal("5", IngameShop.Instance.panels[IngameShop.Instance.firstSkillPanel].countText.text);
        Assert.True(GameMenuControl.Instance.TutorialHand.activeSelf);

        // The skill dragged onto the battle ends the tutorial, for good.
        Type("drag SkillSlot1 1500 540");
        Assert.Equal("4", IngameShop.Instance.panels[IngameShop.Instance.firstSkillPanel].countText.text);
        Assert.False(TutorialManager.Instance.IsTutorial);
        // Tutorial_Main = 1 in PlayerPrefs is what keeps the tutorial off after the restart below.
        Assert.Equal(1, PlayerPrefs.GetInt("Tutorial_Main"));
        // The whole tutorial run must log no line starting with "Exception".
        Assert.DoesNotContain(Log, line => line.StartsWith("Exception"));
        Restart();
        WaitForScene("MainScene");
        Assert.False(TutorialManager.Instance.IsTutorial);
    }
}
