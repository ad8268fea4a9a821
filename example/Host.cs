// Registers what the Unity editor would hold for the game: the prefabs it loads by name and a
// builder for each scene it loads.
using UnityEngine;

public static class Host {
    public static void Setup() {
        Prefabs.Register();
        EngineHost.RegisterScene("Main menu", MainMenuScene.Build);
        EngineHost.RegisterScene("GameScene", GameSceneBuilder.Build);
        EngineHost.RegisterScene("Tuto", TutoScene.Build);
        EngineHost.RegisterScene("Calle", CalleScene.Build);
    }
}
