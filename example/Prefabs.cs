// The prefabs the game loads by name (Resources) and the assets the "Game manager" prefab lists:
// per stage its scene prefab (goal, zones, posts, ground, achievement object, pocket), barrier,
// goalkeeper and drone; the balls with their icons; the in-game tutorials and booster particles.
// Layout: the goal mouth stands on the plane z = 0 (x from -3 to 3, bar at 2.26 m), facing +z where
// the ball is placed (PlaySceneManager and Pelota put it 11 to 26 m away, the camera behind it).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Prefabs {
    public static readonly string[] StageKeys = { "Stage.Park", "Stage.School", "Stage.Beach", "Stage.FirstDivision" };
    public static readonly string[] BallKeys = { "Ball.Can", "Ball.Classic", "Ball.Beach", "Ball.Gold" };
    private static readonly ArchivementsTypes[] StageArchivements = {
        ArchivementsTypes.parqueManzana, ArchivementsTypes.colePapelera, ArchivementsTypes.playaCarrito, ArchivementsTypes.artificialAspersor
    };

    public static void Register() {
        // The six boosters Pelota drops in front of the goal, in the order of its fields.
        var boosters = new Dictionary<BoosterTypes, GameObject>();
        foreach (BoosterTypes type in new[] { BoosterTypes.SuperForce, BoosterTypes.ExtraTry, BoosterTypes.DoubleMoney,
                                              BoosterTypes.DoubleSwipe, BoosterTypes.ExtraTime, BoosterTypes.Magnet }) {
            boosters[type] = BoosterPrefab(type);
        }
        GameObject barrier = BarrierPrefab();

        GameObject manager = EngineHost.CreatePrefab("Game manager");
        GameManager gameManager = manager.AddComponent<GameManager>();
        var stages = new List<StageDefinition>();
        for (int i = 0; i < StageKeys.Length; i++) {
            string key = StageKeys[i];
            StageDefinition definition = new StageDefinition();
            Build.Set(definition, "key", key);
            Build.Set(definition, "scenePrefab", StagePrefab(key, StageArchivements[i]));
            Build.Set(definition, "barrierPrefab", barrier);
            Build.Set(definition, "goalkeeperPrefab", GoalkeeperPrefab());
            Build.Set(definition, "dronePrefab", DronePrefab());
            Build.Set(definition, "icon", Build.Sprite(key + ".Icon"));
            Build.Set(definition, "ambientClip", Build.Clip(key + ".Ambient"));
            Build.Set(definition, "ambientClipVolume", 0.5f);
            stages.Add(definition);
        }
        Build.Set(gameManager, "stageDefinitionList", stages);
        var balls = new List<GameManager.BallEntry>();
        foreach (string key in BallKeys) {
            balls.Add(new GameManager.BallEntry { key = key, prefab = BallPrefab(key, boosters), icon = Build.Sprite(key + ".Icon") });
        }
        Build.Set(gameManager, "ballList", balls);
        Build.Set(gameManager, "tutorialList", new List<GameManager.PrefabEntry> {
            new GameManager.PrefabEntry { key = "Tutorial.Basics", prefab = TutorialPrefab<TutorialBasics>("Tutorial basics").gameObject },
            new GameManager.PrefabEntry { key = "Tutorial.Curve", prefab = TutorialPrefab<TutorialCurve>("Tutorial curve").gameObject },
            new GameManager.PrefabEntry { key = "Tutorial.Boosters", prefab = BoostersTutorialPrefab(boosters, barrier) }
        });
        var particles = new List<GameManager.PrefabEntry>();
        foreach (string key in new[] { "Booster.DoubleSwipe", "Booster.Magnet", "Booster.SuperForce" }) {
            ParticleSystem effect = EngineHost.CreatePrefab(key).AddComponent<ParticleSystem>();
            effect.loop = true;
            particles.Add(new GameManager.PrefabEntry { key = key, prefab = effect.gameObject });
        }
        Build.Set(gameManager, "particleEffectList", particles);
        EngineHost.RegisterResource("Game manager", manager);

        EngineHost.RegisterResource("Google ads manager", EngineHost.CreatePrefab("Google ads manager").AddComponent<GoogleAdsManager>().gameObject);
    }

    /// <summary>A particle burst that destroys itself when done (barrier explosion, booster use).</summary>
    public static ParticleSystem BurstPrefab(string name) {
        GameObject prefab = EngineHost.CreatePrefab(name);
        ParticleSystem burst = prefab.AddComponent<ParticleSystem>();
        prefab.AddComponent<ParticleSystemAutoDestroyer>();
        return burst;
    }

    private static GameObject StagePrefab(string key, ArchivementsTypes archivement) {
        GameObject stage = EngineHost.CreatePrefab(key);
        Box("Ground", stage, new Vector3(0f, -0.5f, 10f), new Vector3(80f, 1f, 80f), false);

        Transform goal = Build.Obj("Goal", stage.transform, "porteria").transform;
        Box("Left post", goal, new Vector3(-3.06f, 1.13f, 0f), new Vector3(0.12f, 2.38f, 0.12f), false).gameObject.AddComponent<PostDetector>();
        Box("Right post", goal, new Vector3(3.06f, 1.13f, 0f), new Vector3(0.12f, 2.38f, 0.12f), false).gameObject.AddComponent<PostDetector>();
        Box("Crossbar", goal, new Vector3(0f, 2.26f, 0f), new Vector3(6.24f, 0.12f, 0.12f), false).gameObject.AddComponent<PostDetector>();
        Box("Net", goal, new Vector3(0f, 1.2f, -2.2f), new Vector3(7f, 2.6f, 0.2f), false);
        // The special zones sit just behind the line; the Normal zone deeper, so a shot into a
        // corner or along the bar or a post reaches its own zone first.
        Zone("Squad zone left", goal, new Vector3(-2.6f, 1.85f, -0.3f), new Vector3(0.8f, 0.7f, 0.4f), GoalTypes.Squad);
        Zone("Squad zone right", goal, new Vector3(2.6f, 1.85f, -0.3f), new Vector3(0.8f, 0.7f, 0.4f), GoalTypes.Squad);
        Zone("Upper zone", goal, new Vector3(0f, 1.95f, -0.3f), new Vector3(4.4f, 0.5f, 0.4f), GoalTypes.Upper);
        Zone("Sideways zone left", goal, new Vector3(-2.65f, 0.75f, -0.3f), new Vector3(0.7f, 1.5f, 0.4f), GoalTypes.Sideways);
        Zone("Sideways zone right", goal, new Vector3(2.65f, 0.75f, -0.3f), new Vector3(0.7f, 1.5f, 0.4f), GoalTypes.Sideways);
        Zone("Normal zone", goal, new Vector3(0f, 1.1f, -1.2f), new Vector3(6f, 2.2f, 0.6f), GoalTypes.Normal);
        telaConAgujeros pocket = Box("Pocket", goal, new Vector3(0f, 0.4f, -1.8f), new Vector3(1.2f, 0.6f, 0.3f), true).gameObject.AddComponent<telaConAgujeros>();
        pocket.clothSound = Build.Clip("Cloth");

        Box("Out of bounds", stage, new Vector3(0f, 14.5f, 15f), new Vector3(70f, 31f, 50f), true).gameObject.AddComponent<OutOfBoundsDetector>();
        BoxCollider achievementBox = Box("Achievement", stage, new Vector3(6f, 2.5f, -1f), new Vector3(2f, 2f, 2f), false);
        Build.Set(achievementBox.gameObject.AddComponent<Archivements>(), "type", archivement);
        achievementBox.gameObject.AddComponent<Manzana>().sonidoManzana = Build.Clip("Apple");

        if (key == "Stage.School") {
            Build.Obj<HumanGoalkeeperActivator>("Human goalkeeper activator", stage.transform);
        }
        if (key == "Stage.FirstDivision") {
            Build.Obj<HumanGoalkeeperActivator2>("Human goalkeeper activator", stage.transform);
            // A line of players crossing the pitch between the ball and the goal.
            GameObject wall = Box("Mobile barrier", stage, new Vector3(0f, 0.9f, 7f), new Vector3(3f, 1.8f, 0.4f), false).gameObject;
            wall.tag = "barrera";
            wall.AddComponent<MobileBarrierController>();
            BarrierBehaviour(wall.AddComponent<Barrier>());
        }
        return stage;
    }

    private static BoxCollider Box(string name, Component parent, Vector3 position, Vector3 size, bool trigger) {
        BoxCollider box = Build.Obj<BoxCollider>(name, parent);
        box.transform.localPosition = position;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    private static BoxCollider Box(string name, GameObject parent, Vector3 position, Vector3 size, bool trigger) {
        return Box(name, parent.transform, position, size, trigger);
    }

    private static void Zone(string name, Component parent, Vector3 position, Vector3 size, GoalTypes type) {
        Build.Set(Box(name, parent, position, size, true).gameObject.AddComponent<GoalDetector>(), "goalType", type);
    }

    private static void BarrierBehaviour(Barrier barrier) {
        barrier.barrierSound = Build.Clip("Barrier");
        barrier.barrierExplosion = Build.Clip("Barrier explosion");
        barrier.particleSystemPrefab = BurstPrefab("Barrier explosion");
    }

    private static GameObject BarrierPrefab() {
        GameObject barrier = EngineHost.CreatePrefab("Barrier");
        barrier.tag = "barrera";
        // PlaySceneManager turns the wall with Rotate(-90, 180, 0) (a model lying on its back):
        // local z is then up and local y along the shot.
        BoxCollider box = barrier.AddComponent<BoxCollider>();
        box.size = new Vector3(2f, 0.4f, 1.8f);
        box.center = new Vector3(0f, 0f, 0.9f);
        BarrierBehaviour(barrier.AddComponent<Barrier>());
        return barrier;
    }

    private static GameObject GoalkeeperPrefab() {
        GameObject keeper = EngineHost.CreatePrefab("Goalkeeper");
        BoxCollider box = keeper.AddComponent<BoxCollider>();
        box.size = new Vector3(0.9f, 1.9f, 0.4f);
        box.center = new Vector3(0f, 0.95f, 0f);
        keeper.AddComponent<Goalkeeper>();
        return keeper;
    }

    private static Drone DronePrefab() {
        GameObject drone = EngineHost.CreatePrefab("Drone");
        // Where it is instantiated: the middle of its flight, high in the goal mouth.
        drone.transform.position = new Vector3(0f, 1.7f, 1f);
        drone.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.3f, 0.8f);
        return drone.AddComponent<Drone>();
    }

    private static GameObject BoosterPrefab(BoosterTypes type) {
        GameObject prefab = EngineHost.CreatePrefab("Booster " + type);
        prefab.tag = "Booster";
        BoxCollider box = prefab.AddComponent<BoxCollider>();
        box.size = new Vector3(0.6f, 0.6f, 0.6f);
        box.isTrigger = true;
        Booster booster = prefab.AddComponent<Booster>();
        booster.boosterType = type;
        booster.sonidoCoger = Build.Clip("Booster taken");
        prefab.AddComponent<AutoRotateZ>();
        return prefab;
    }

    private static Pelota BallPrefab(string key, Dictionary<BoosterTypes, GameObject> boosters) {
        GameObject prefab = EngineHost.CreatePrefab(key);
        prefab.tag = "bola";
        prefab.AddComponent<Rigidbody>().mass = 1f;
        prefab.AddComponent<ConstantForce>();
        prefab.AddComponent<SphereCollider>().radius = 0.11f;
        Pelota ball = prefab.AddComponent<Pelota>();
        // A swipe ending a little above the screen's middle reaches the goal from any spot Pelota
        // uses: about 27 m/s towards the aimed point plus 4 m/s upwards (forces act for one 1/30 s
        // step). A bowed swipe starts the ball towards its bow and bends it back.
        ball.fuerza = 810f;
        ball.fuerzaY = 120f;
        ball.impulso = -0.15f;
        ball.factor = 0.5f;
        ball.ballKickSound = Build.Clip("Kick");
        ball.ballCollisionSound = Build.Clip("Ball collision");
        ball.boosterAparece = Build.Clip("Booster appears");
        ball.superfuerza = boosters[BoosterTypes.SuperForce];
        ball.IntentoExtra = boosters[BoosterTypes.ExtraTry];
        ball.coinsx2 = boosters[BoosterTypes.DoubleMoney];
        ball.dobleTap = boosters[BoosterTypes.DoubleSwipe];
        ball.tiempoextra = boosters[BoosterTypes.ExtraTime];
        ball.magnet = boosters[BoosterTypes.Magnet];
        return ball;
    }

    private static T TutorialPrefab<T>(string name) where T : MonoBehaviour {
        GameObject prefab = EngineHost.CreatePrefab(name);
        prefab.AddComponent<RectTransform>();
        T tutorial = prefab.AddComponent<T>();
        Build.Set(tutorial, "tutorialDescription", Build.Text(name + " text", tutorial));
        Build.Set(tutorial, "fingerHelper", FingerHelper("Finger helper", tutorial));
        return tutorial;
    }

    private static GameObject BoostersTutorialPrefab(Dictionary<BoosterTypes, GameObject> boosters, GameObject barrier) {
        TutorialBoosters tutorial = TutorialPrefab<TutorialBoosters>("Tutorial boosters");
        tutorial.boosterFingerHelper = FingerHelper("Booster finger helper", tutorial);
        Build.Set(tutorial, "doubleSwipeBoosterPrefab", boosters[BoosterTypes.DoubleSwipe]);
        Build.Set(tutorial, "superForceBoosterPrefab", boosters[BoosterTypes.SuperForce]);
        Build.Set(tutorial, "barrera", barrier);
        return tutorial.gameObject;
    }

    // Inactive until the tutorial shows it, so it wakes (and finds its RectTransform) before animating.
    private static FingerHelperController FingerHelper(string name, Component parent) {
        GameObject go = Build.Obj(name, parent);
        go.SetActive(false);
        go.AddComponent<RectTransform>();
        FingerHelperController finger = go.AddComponent<FingerHelperController>();
        finger.originPosition = new Vector2(540f, 240f);
        finger.fingerImage = Build.Image(name + " finger", finger);
        finger.clickImage = Build.Image(name + " click", finger);
        return finger;
    }
}
