// The prefabs the game loads by name (Resources) and the assets the "Game manager" prefab lists.
using System.Collections.Generic;
using UnityEngine;

public static class Prefabs {
    public static readonly string[] StageKeys = { "Stage.Park", "Stage.School", "Stage.Beach", "Stage.FirstDivision" };
    public static readonly string[] BallKeys = { "Ball.Can", "Ball.Classic", "Ball.Beach", "Ball.Gold" };

    public static void Register() {
        GameObject manager = EngineHost.CreatePrefab("Game manager");
        GameManager gameManager = manager.AddComponent<GameManager>();
        var stages = new List<StageDefinition>();
        foreach (string key in StageKeys) {
            StageDefinition definition = new StageDefinition();
            Build.Set(definition, "key", key);
            Build.Set(definition, "icon", Build.Sprite(key + ".Icon"));
            stages.Add(definition);
        }
        Build.Set(gameManager, "stageDefinitionList", stages);
        var balls = new List<GameManager.BallEntry>();
        foreach (string key in BallKeys) {
            balls.Add(new GameManager.BallEntry { key = key, icon = Build.Sprite(key + ".Icon") });
        }
        Build.Set(gameManager, "ballList", balls);
        EngineHost.RegisterResource("Game manager", manager);
    }
}
