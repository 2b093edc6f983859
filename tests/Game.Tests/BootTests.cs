/*
 * Drives the game from start-up through xUnit facts: each one boots the Player (Boot, Program.Boot
 * with a starting scene, or the console demo), sends lines to the tester console with Type and
 * then checks the scenes loaded, the saved values and the objects in the scene. Scene order is
 * recorded by handlers added to SceneManager.sceneLoaded before booting, because a handler added
 * after a load never hears of it. Restart checks what a save keeps across a quit, and the first
 * test makes a second launch by hand in the same way.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

// Boot, intro cinematic, tester console and debug switches, driven through the Player's scenes.
public class BootTests : BattleTest
{
    // The scenes loaded from here on, in order.
    List<string> ScenesLoaded()
    {
        var scenes = new List<string>();
        // This handler is not removed here, so the list keeps growing with every later load, and a
        // second call adds a second list rather than clearing this one.
        SceneManager.sceneLoaded += (scene, mode) => scenes.Add(scene.name);
        return scenes;
    }

    [Fact]
    public void FirstStartPlaysTheIntroBeforeTheMenu_LaterStartsGoStraightToTheMenu()
    {
        // Taken before Boot so that InitScene, the first load, is recorded too.
        var scenes = ScenesLoaded();
        TutorialCinematic cinematic = null;
        // The cinematic is looked up while its scene is loaded, because by the time Boot returns
        // the menu scene has been loaded after it.
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            if (scene.name == "CinematicIntroScene") cinematic = Object.FindObjectOfType<TutorialCinematic>();
        };
        Boot();
        Assert.Equal(new[] { "InitScene", "CinematicIntroScene", "MainScene" }, scenes);
        Assert.NotNull(GameBalance.data);
        // The intro showed each of its screens before it let the menu in.
        Assert.Equal(cinematic.movieTutorialScreens.Length, cinematic.tutorialScreenIndex);

        // A second launch by hand: quit, reset the engine, set persistentDataPath back to
        // SaveFolder so that the next boot reads the same save, and take a fresh list so that only
        // the second boot's scenes are compared.
        Application.Quit();
        Engine.Reset();
        Application.persistentDataPath = SaveFolder;
        scenes = ScenesLoaded();
        Boot();

        Assert.Equal(new[] { "InitScene", "MainScene" }, scenes);
    }

    [Fact]
    public void QuittingDuringTheIntroCountsItAsSeen()
    {
        // Starts in the intro itself, so the Restart below is a quit part-way through it.
        Program.Boot("CinematicIntroScene");

        Restart();

        // Coming back straight to the menu means the intro was marked as seen when the game quit.
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.True(NewDataController.Instance.HasFinishedTutorialIntro());
    }

    [Fact]
    public void LoaderOpensTheFirstSceneOnlyWhenItsBarIsFull()
    {
        Slider bar = null;
        float openedAt = -1f;
        SceneManager.sceneLoaded += (scene, mode) =>
        {
            // The bar is taken from InitScene's Loader, and the first load after that sets
            // openedAt once; the openedAt < 0 check keeps later loads from moving it.
            if (scene.name == "InitScene") bar = Object.FindObjectOfType<Loader>().Slider;
            else if (openedAt < 0f) openedAt = Time.time;
        };

        Boot();

        // 1.9 is a tenth of a second under the 2 s of the two stages.
        Assert.Equal(1f, bar.value);
        // Two stages of TimeToAnim (1 s) each fill the bar before the scene is let in.
        Assert.True(openedAt >= 1.9f, "opened at " + openedAt);
    }

    [Fact]
    public void SkippingTheIntroLoadsTheMenuAtOnce()
    {
        Program.Boot("CinematicIntroScene");

        Type("tap SkipButton");
        // 90 is the limit handed to WaitForScene.
        WaitForScene("MainScene", 90);

        Assert.True(NewDataController.Instance.HasFinishedTutorialIntro());
    }

    [Fact]
    public void CoinsAddedAtThePromptSurviveARestart()
    {
        Boot();

        Type("add_coins 500");
        Assert.Equal(500f, NewDataController.Instance.GetMoney());

        Restart();

        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
        Assert.Equal(500f, NewDataController.Instance.GetMoney());
    }

    [Fact]
    public void CoinCheatsAddTheDefaultAndSpendNoMoreThanTheBalance()
    {
        Boot();

        // With no amount the cheat adds a default of 100000 to the fresh save's empty balance.
        Type("add_coins");
        Assert.Equal(100000f, NewDataController.Instance.GetMoney());

        // 100000 - 400 = 99600.
        Type("spend_coins 400");
        Assert.Equal(99600f, NewDataController.Instance.GetMoney());

        Type("spend_coins 999999");
        // The overspend is cut down to the balance, so the statistic counts 400 + 99600 = 100000
        // and not the 999999 that was typed.
        Assert.Equal(0f, NewDataController.Instance.GetMoney());
        Assert.Equal(100000f, StatisticsManager.instance.savedStatistics.spendedMoney);
    }

    [Fact]
    public void BattleCheatsAreRefusedOutsideTheGameScene()
    {
        Boot();

        foreach (var line in new[] { "win", "die", "add_skills", "kill_spikeWall", "toggle_debug_canvas" })
        {
            // The log is cleared for each line so that it holds that line's warning and nothing
            // else.
            Log.Clear();
            Type(line);
            Assert.Equal(new[] { "Warning: You must be in 'Game Scene' to use this cheat!" }, Log);
        }
        // None of the refused cheats moved the game out of the menu.
        Assert.Equal("MainScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FpsToggleShowsAndHidesTheLabelInEveryScene()
    {
        Program.Boot("CinematicIntroScene");
        var label = Object.FindObjectOfType<FPSScript>();
        // The label exists in the intro scene with its Text off until it is switched on.
        Assert.False(label.GetComponent<Text>().enabled);

        Type("fps_toggle");
        Assert.True(InitController.Instance.FPS_ENABLED);
        Assert.True(label.enabled && label.GetComponent<Text>().enabled);

        // The label found in the intro is checked again after the menu loads, so that same object
        // outlives the scene change and updates its text there.
        WaitForScene("MainScene");
        Type("frames 2");
        Assert.EndsWith(" fps", label.GetComponent<Text>().text);

        Type("fps_toggle");
        Assert.False(InitController.Instance.FPS_ENABLED);
        Assert.False(label.enabled || label.GetComponent<Text>().enabled);
    }

    [Fact]
    public void ConsoleDemoSpawnsBallsFromEverySpawnerAndClearsThem()
    {
        Program.BootConsoleDemo();
        // The demo controller is found by name in GameBalance's assembly and its BallCount is read
        // by reflection.
        var controller = Object.FindObjectOfType(typeof(GameBalance).Assembly.GetType("Opencoding.Console.Demo.BallGameController"));
        var wall = GameObject.Find("Wall LEFT").transform;

        Type("spawn_balls 2");
        // 2 balls from each spawner make 6, which points to three spawners.
        Assert.Equal(6, (int)controller.GetType().GetProperty("BallCount").GetValue(controller));
        // Its inner face on the left edge of the view: half width 5 * 16/9, wall 15 thick.
        Assert.Equal(-5f * 1920f / 1080f - 7.5f, wall.position.x, 3);

        Type("clear_balls");
        Assert.Equal(0, (int)controller.GetType().GetProperty("BallCount").GetValue(controller));
    }

    [Fact]
    public void DebugSwitchesInBattle_HiddenDebugObjectsWaterKeysAndGodMode()
    {
        StartLevel();
        var catapult = GlobalLogic.Instance.m_catapult;
        // The balance data is a release one (IS_DEBUG_MODE 0).
        Assert.False(Object.FindObjectOfType<CheckDebugObject>(true).gameObject.activeSelf);

        var water = ReferencesHolder.instance.waterChanger;
        Type("key X");
        Assert.Equal(WaterType.Poison, water.currentWaterType);
        // The current water is the ZippyWater2D on waterObjects at the index of the WaterType
        // value.
        Assert.Same(water.waterObjects[(int)WaterType.Poison].GetComponent<ZippyWater2D>(), water.GetCurrentWater());
        Type("key Z");
        Assert.Equal(WaterType.Wavy, water.currentWaterType);

        // God mode keeps the catapult and the tower standing, but `die` still loses.
        Type("god");
        // A hit far beyond any health, which god mode must absorb over the 10 frames that follow.
        catapult.CatapultHit(100000f, catapult.transform.position);
        Type("frames 10");
        Assert.False(catapult.m_catapultDead);
        Type("kill_tower_critPart");
        Assert.False(Tower.towerDestroyed);
        Type("die");
        Type("frames 120");
        Assert.True(catapult.m_catapultDead);
        Assert.True(Menu.revivePanel.gameObject.activeSelf);
        Assert.True(InitController.Instance.IsInGodMode());
    }

    [Fact]
    public void BattleCheatsActOnTheGameScene()
    {
        StartLevel();
        var refs = ReferencesHolder.instance;
        var water = refs.waterChanger.GetCurrentWater();
        // The first child of the canvas tagged MainCanvas is the panel that canvas_toggle shows
        // and hides.
        var firstPanel = GameObject.FindGameObjectWithTag("MainCanvas").transform.GetChild(0).gameObject;

        // A 0 turns each switch off, and the same command without an argument brings it back on.
        Type("can_enemies_shoot 0");
        Assert.False(GlobalLogic.Instance.shootingEnabled);
        Type("can_enemies_shoot");
        Assert.True(GlobalLogic.Instance.shootingEnabled);
        Type("toggle_catapult 0");
        Assert.False(GlobalLogic.Instance.m_catapult.enabled);
        Type("toggle_catapult");
        Assert.True(GlobalLogic.Instance.m_catapult.enabled);
        Type("canvas_toggle 0");
        Assert.False(firstPanel.activeSelf);
        Type("canvas_toggle 1");
        Assert.True(firstPanel.activeSelf);
        // water_toggle swaps the current water with refs.oldWater: one is active while the other
        // is not.
        Type("water_toggle 0");
        Assert.False(water.gameObject.activeSelf);
        Assert.True(refs.oldWater.activeSelf);
        Type("water_toggle 1");
        Assert.True(water.gameObject.activeSelf);
        Assert.False(refs.oldWater.activeSelf);
        // Needed because Assert.All passes on an empty set, so the two checks below would prove
        // nothing without colliders.
        Assert.NotEmpty(water.GetComponentsInChildren<ZippyWater2DCollider>(true));
        Type("water_collidersToggle 0");
        // The search includes inactive children (true), so colliders on hidden water parts are
        // switched as well.
        Assert.All(water.GetComponentsInChildren<ZippyWater2DCollider>(true), c => Assert.False(c.GetComponent<Collider2D>().enabled));
        Type("water_collidersToggle 1");
        Assert.All(water.GetComponentsInChildren<ZippyWater2DCollider>(true), c => Assert.True(c.GetComponent<Collider2D>().enabled));
        Type("toggle_debug_canvas");
        // The debug canvas starts shown, so the first toggle hides it and the second shows it
        // again.
        Assert.False(refs.debugCanvasObj.activeSelf);
        Type("toggle_debug_canvas");
        Assert.True(refs.debugCanvasObj.activeSelf);

        Type("set_currentLevel 3");
        Assert.Equal(3, LevelManager.GetMaxReachedLevel());
        Assert.Equal(1, PlayerPrefs.GetInt("ShipsLevel_2"));

        // A drag of a sixth of half the screen's height aims at power 2; at swipe factor 2 it aims at 4.
        Type("catapult_SwapeFactor 2");
        Type("press 900 500");
        // The drag is 500 - 410 = 90 px, a sixth of 540 (half of a 1080 height); at the 45 px per
        // power that Throw uses this is power 2, doubled by the factor to 4.
        Type("press 900 410");
        Assert.Equal(4f, GlobalLogic.Instance.m_catapult.m_power, 3);

        // (toggle_enemies waits on the ship prefabs' child layout ZippyWaterExtentions reads: GetChild(1).GetChild(1).)
    }
}
