using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: a fresh engine and an empty save folder for each test; the game starts as the Player starts it.
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    // What the game logged (Debug.Log and the like), as "Type: message".
    protected readonly List<string> Log = new List<string>();

    // The engine's random state as a new process starts it.
    static readonly UnityEngine.Random.State StartRandom = UnityEngine.Random.state;

    protected GameTest()
    {
        Directory.CreateDirectory(SaveFolder);
        Engine.Reset();
        Application.persistentDataPath = SaveFolder;
        // Nothing marked bought by another test, a fresh sign-in platform (signed out, no scores) and no notification
        // scheduled.
        UnityEngine.Purchasing.StandInStore.ClearBoughtForTest();
        SetStatic(typeof(GooglePlayGames.PlayGamesPlatform), "instance", null);
        UnityEngine.iOS.NotificationServices.CancelAllLocalNotifications();
        NewProcess();
        Application.logMessageReceived += Record;
    }

    void Record(string message, string stack, LogType type) => Log.Add(type + ": " + message);

    // A new process: the statics that Engine.Reset leaves alone start as a new run of the program starts them, whatever
    // ran before: the engine's random state, the balance data, and the game's session statics (the promo banner's and
    // the promo sign's once-a-session picks, the time of the last ad, the debug canvas switch, the menu's "open the
    // shop" order).
    static void NewProcess()
    {
        UnityEngine.Random.state = StartRandom;
        GameBalance.data = null;
        SetStatic(typeof(PromoBanner), "UpdatedButtonPressed", false);
        SetStatic(typeof(PromoSmall), "_clicked", false);
        SetStatic(typeof(PromoSmall), "bannersSwitchBackup", 0);
        SetStatic(typeof(Start_Admob), "lastAdTime", 0f);
        SetStatic(typeof(ConsoleCommands), "showDebugCanvas", true);
        View.GUIControl_MainMenu.openShopOnStart = false;
    }

    static void SetStatic(Type type, string field, object value) =>
        type.GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, value);

    // Boots InitScene as the Player does.
    protected void Boot()
    {
        Program.Boot();
    }

    // One typed line, as at the Player's prompt (a console command, tap, get or frames).
    protected void Type(string line)
    {
        Program.Execute(line);
    }

    // Runs frames until the named scene is active (or fails after max frames).
    protected void WaitForScene(string name, int max = 2000)
    {
        for (int i = 0; i < max && SceneManager.GetActiveScene().name != name; i++) Engine.RunFrame();
        Assert.Equal(name, SceneManager.GetActiveScene().name);
    }

    // Boots to the main menu.
    protected void ToMenu()
    {
        Boot();
        WaitForScene("MainScene");
    }

    // The pending tutorial skipped, as its skip does.
    protected static void SkipTutorial() => TutorialManager.Instance.ExitFromTutorial();

    // A quit and a new start of the Player: progress kept only in the save folder.
    protected void Restart()
    {
        Application.Quit();
        Engine.Reset();
        Application.persistentDataPath = SaveFolder;
        NewProcess();
        Boot();
    }

    public virtual void Dispose()
    {
        Application.logMessageReceived -= Record;
        Engine.Reset();
        Directory.Delete(SaveFolder, true);
    }
}
