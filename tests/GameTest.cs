// What the tests that run the game share: saved data in a folder of their own, the log kept for
// assertions, and an engine cleared after each test.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public abstract class GameTest : IDisposable
{
    protected readonly string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected readonly List<string> log = new List<string>();

    protected GameTest()
    {
        EngineHost.Log = log.Add;
    }

    public virtual void Dispose()
    {
        EngineHost.Reset();
        EngineHost.Log = Console.WriteLine;
        EngineHost.PersistentDataPath = null;
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    protected static GameManager Gm => Singleton<GameManager>.Instance;

    // A start of the game (again) on this test's saved data.
    protected GameManager StartGame()
    {
        EngineHost.Reset();
        EngineHost.PersistentDataPath = dir;
        Host.Setup();
        return Gm;
    }
}
