// Builds the "Tuto" scene: the tutorial missions (goal, goal with effect, corner goal) and the two
// booster lessons, chosen by the "mision" pref in Tuto.Start/Update. Only what the scripts use.
using UnityEngine;
using UnityEngine.UI;

public static class TutoScene {
    public static void Build() {
        Camera camera = StreetParts.MainCamera();
        Transform ground = StreetParts.Ground();
        Transform posBola = StreetParts.PosBola();
        Canvas canvas = global::Build.Obj<Canvas>("Canvas");
        GoalEffectController message = StreetParts.GoalMessage(canvas);
        GolDetection goal = StreetParts.Goal(message, StreetParts.Popups(canvas), out GameObject[] corners);

        // The posts (tag palos) show their message on a hit; LataTutorial hides it on respawn.
        Palos posts = StreetParts.Posts("palos").AddComponent<Palos>();
        Text postText = global::Build.Text("PostMessage", posts, "¡PALO!");
        postText.transform.position = new Vector3(0f, 3f, 0f);
        postText.gameObject.SetActive(false);
        posts.texto = postText.gameObject;
        mirarcamara billboard = global::Build.Obj<mirarcamara>("PostMessageFacing", posts);
        billboard.plano = postText.gameObject;
        billboard.camara = camera.gameObject;

        // The wall LataTutorial moves in front of the ball in the booster lessons; aside until then.
        GameObject wall = StreetParts.Wall(new GameObject("Barrera"));
        wall.transform.position = new Vector3(-20f, 0f, 10f);

        GameObject manager = global::Build.Obj("ManagerEscena", null, "ManagerEscena");
        ShootGestureListener listener = StreetParts.Listener(manager, camera, goal.transform, ground);
        Tuto tuto = manager.AddComponent<Tuto>();
        tuto.balon = BallPrefab();
        tuto.barrera = wall;
        tuto.porteria = goal.gameObject;
        tuto.cam = camera.gameObject;
        tuto.posicion = tuto.posBalon = posBola;
        tuto.monedas = 50;
        tuto.experiencia = 100;
        tuto.win = global::Build.Clip("Win");
        tuto.dobleTap = StreetParts.BoosterPrefab("DobleTap", BoosterTypes.DoubleSwipe);
        tuto.rompeBarrera = StreetParts.BoosterPrefab("RompeBarrera", BoosterTypes.SuperForce);
        tuto.adMobs = global::Build.Obj<GoogleAdsManager>("Google ads manager");

        SpectacularCameraTuto spectacular = camera.gameObject.AddComponent<SpectacularCameraTuto>();
        spectacular.shootGestureListener = listener;
        spectacular.positionTarget = goal.transform;
        spectacular.positionOffset = new Vector3(0f, 0.5f, 8f);
        spectacular.start = tuto;

        // Mission 2 (corner goal) ends in the corner zones; lesson 3 in the goal mouth.
        foreach (GameObject corner in corners) {
            corner.AddComponent<Escuadras>().textEsquadra = message;
            corner.AddComponent<FinalizarTuto>().tuto = tuto;
        }
        TutoBoosters lessonZone = StreetParts.Box(global::Build.Obj("BoosterLessonZone", goal), Vector3.zero,
            new Vector3(StreetParts.GoalWidth, StreetParts.GoalHeight, 0.4f), true).gameObject.AddComponent<TutoBoosters>();
        lessonZone.boosterTuto = tuto;

        tuto.boostermenu = StreetParts.BoosterPanel(canvas);
        tuto.fingerbooster = BoosterLessonPanel(canvas, camera, tuto.boostermenu.transform);
        tuto.finger = SwipeHintPanel(canvas, camera, corners[1].transform);
        tuto.menuWin = StreetParts.WinPanel(canvas);
        tuto.menuFail = StreetParts.LosePanel(canvas);

        // BotonFinish pauses (time stops), resumes, goes home, restarts the tutorial or goes to Calle.
        BotonFinish finish = canvas.gameObject.AddComponent<BotonFinish>();
        Button pauseButton = global::Build.Button("PauseButton", canvas, finish.Pause);
        pauseButton.onClick.AddListener(tuto.PauseButon);
        pauseButton.gameObject.SetActive(false);
        finish.botonPausa = tuto.botonPause = pauseButton.gameObject;
        PausePanelController pause = global::Build.Panel<PausePanelController>("PausePanel", canvas);
        pause.missionTextList = new[] { global::Build.Text("PauseMission1", pause), global::Build.Text("PauseMission2", pause), global::Build.Text("PauseMission3", pause) };
        global::Build.Set(pause, "continueButton", global::Build.Button("ContinueButton", pause, finish.Continue).gameObject);
        global::Build.Set(pause, "startButton", global::Build.Obj("PauseStart", pause));
        global::Build.Button("HomeButton", pause, finish.Home);
        finish.boton = global::Build.Button("RestartTutorialButton", pause, finish.Final).gameObject;
        global::Build.Button("StreetMatchButton", pause, finish.FinalMission);
        finish.menuPausa = pause.gameObject;
        tuto.pausemenu = pause;

        // The mission list of missions 0-2; its start button places the ball and starts play.
        BotonTutorial intro = global::Build.Obj<BotonTutorial>("MissionsPanel", canvas);
        intro.mision1 = global::Build.Text("Mission1", intro);
        intro.mision2 = global::Build.Text("Mission2", intro);
        intro.mision3 = global::Build.Text("Mission3", intro);
        intro.mision1Pause = pause.missionTextList[0];
        intro.mision2Pause = pause.missionTextList[1];
        intro.mision3Pause = pause.missionTextList[2];
        intro.boton = intro.gameObject;
        intro.botonPausa = pauseButton.gameObject;
        Button start = global::Build.Button("StartButton", intro, tuto.Instanciar1);
        start.onClick.AddListener(intro.Empezar);
    }

    // The tutorial ball (tag bola); forces such that an upward swipe from 16-21 m reaches the goal.
    static GameObject BallPrefab() {
        GameObject ball = EngineHost.CreatePrefab("LataTutorial");
        ball.tag = "bola";
        ball.AddComponent<SphereCollider>().radius = 0.11f;
        ball.AddComponent<ConstantForce>();
        LataTutorial lata = ball.AddComponent<LataTutorial>();
        lata.fuerza = 750f;
        lata.fuerzaY = 156f;
        lata.ballSound = global::Build.Clip("Kick");
        return ball;
    }

    // The booster lessons' panel: text, finger (FingerHelperTUTO) and the button ending the tutorial.
    static TutorialBoostersPanel BoosterLessonPanel(Canvas canvas, Camera camera, Transform boosterButtons) {
        TutorialBoostersPanel panel = global::Build.Panel<TutorialBoostersPanel>("BoosterTutorialPanel", canvas);
        panel.tutorialDescription = global::Build.Text("BoosterTutorialText", panel);
        panel.projectingCamera = camera;
        panel.posBoton = boosterButtons;
        FingerHelperTUTO finger = global::Build.Image("BoosterFinger", panel).gameObject.AddComponent<FingerHelperTUTO>();
        finger.fingerImage = finger.GetComponent<Image>();
        finger.clickImage = global::Build.Image("BoosterFingerClick", finger);
        panel.fingerHelper = finger;
        panel.botonfinal = global::Build.Button("FinishTutorialButton", panel, panel.PassBoosterTutorial).gameObject;
        return panel;
    }

    // Tuto.finger: the swipe hint panel (FingerHelperController); no script in this scene shows it.
    static TutorialPanelController SwipeHintPanel(Canvas canvas, Camera camera, Transform corner) {
        TutorialPanelController panel = global::Build.Panel<TutorialPanelController>("TutorialPanel", canvas);
        panel.tutorialDescription = global::Build.Text("TutorialText", panel);
        panel.projectingCamera = camera;
        panel.squadTransform = corner;
        FingerHelperController finger = global::Build.Image("Finger", panel).gameObject.AddComponent<FingerHelperController>();
        finger.fingerImage = finger.GetComponent<Image>();
        finger.clickImage = global::Build.Image("FingerClick", finger);
        panel.fingerHelper = finger;
        return panel;
    }
}
