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

    // Where to swipe for the ball to reach the world point: the ball prefab kicks at 27 m/s towards
    // the point the swipe ends on (on the goal plane z = 0, seen from the camera) plus 4 m/s upwards.
    protected static Vector2 Aim(Vector3 target)
    {
        Camera camera = Camera.main;
        Vector3 ball = GameObject.FindGameObjectWithTag("bola").transform.position;
        Vector3 flat = new Vector3(target.x - ball.x, 0f, target.z - ball.z);
        float time = flat.magnitude / 27f;
        float up = ((target.y - ball.y + 4.905f * time * time) / time - 4f) / 27f;
        Vector3 direction = flat.normalized * Mathf.Sqrt(1f - up * up) + Vector3.up * up;
        Vector3 from = camera.transform.position;
        Vector3 screen = camera.WorldToScreenPoint(from + direction * (-from.z / direction.z));
        return new Vector2(screen.x, screen.y);
    }
}
