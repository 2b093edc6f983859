using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of the tests: a fresh engine and an empty save folder for each test.
public abstract class GameTest : IDisposable
{
    protected readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Directory.CreateDirectory(SaveFolder);
        Engine.Reset();
        Application.persistentDataPath = SaveFolder;
    }

    public virtual void Dispose()
    {
        Engine.Reset();
        Directory.Delete(SaveFolder, true);
    }
}
