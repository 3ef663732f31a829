using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts on an empty engine with a fresh save folder.
public abstract class GameTest : IDisposable
{
    protected readonly string saveDir = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        EngineLoop.Reset();
        Time.timeScale = 1;
        Application.persistentDataPath = saveDir;
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        if (Directory.Exists(saveDir))
        {
            Directory.Delete(saveDir, true);
        }
    }
}
