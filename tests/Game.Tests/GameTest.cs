using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: a fresh engine and an empty save folder for each test; the game starts as the Player starts it.
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(SaveFolder);
        Engine.Reset();
        Application.persistentDataPath = SaveFolder;
    }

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

    // A quit and a new start of the Player: progress kept only in the save folder.
    protected void Restart()
    {
        Application.Quit();
        Engine.Reset();
        Application.persistentDataPath = SaveFolder;
        Boot();
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        Directory.Delete(SaveFolder, true);
    }
}
