// Builds the "Calle" scene (the street match run by sceneManager) as sceneManager's fields name it,
// and the pieces it shares with "Tuto" (StreetParts). Only what the scripts use; art is blank.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class CalleScene {
    public static void Build() {
        Camera camera = StreetParts.MainCamera();
        Transform ground = StreetParts.Ground();
        Canvas canvas = global::Build.Obj<Canvas>("Canvas");
        TextPopupCanvasController popups = StreetParts.Popups(canvas);
        GolDetection goal = StreetParts.Goal(StreetParts.GoalMessage(canvas), popups, out GameObject[] corners);
        StreetParts.Posts(null).AddComponent<PostDetector>();

        GameObject manager = global::Build.Obj("ManagerEscena", null, "ManagerEscena");
        StreetParts.Listener(manager, camera, goal.transform, ground);
        // Pelota (the ball GameManager.GetRandomBall gives) listens on this tag.
        StreetParts.Listener(global::Build.Obj("Shoot gesture listener", null, "Shoot gesture listener"), camera, goal.transform, ground);
        sceneManager scene = manager.AddComponent<sceneManager>();
        scene.posBalon = StreetParts.PosBola();
        scene.porteria = goal.gameObject;
        scene.cam = camera.gameObject;
        scene.diana = global::Build.Obj<Diana>("Diana", null, "Diana").gameObject;
        StreetParts.Box(scene.diana, Vector3.zero, new Vector3(1f, 1f, 0.1f), false);
        scene.diana.transform.position = new Vector3(8f, 1.2f, 0.5f);
        scene.barrera = StreetParts.Wall(EngineHost.CreatePrefab("Barrera"));
        scene.tela = EngineHost.CreatePrefab("Tela");
        scene.tela.AddComponent<telaConAgujeros>().clothSound = global::Build.Clip("Cloth");
        foreach (GameObject corner in corners) {
            Vector3 hole = corner.transform.position;
            StreetParts.Box(scene.tela, new Vector3(hole.x, hole.y, 0.4f), new Vector3(1f, 0.8f, 0.2f), true);
        }
        scene.ganar = global::Build.Clip("Win");
        scene.perder = global::Build.Clip("Lose");
        scene.publi = global::Build.Obj<AdsManager>("AdsManager");
        scene.adMobs = global::Build.Obj<GoogleAdsManager>("Google ads manager");
        scene.textPopupCanvas = popups;
        scene.experience = global::Build.Text("Experience", canvas);
        scene.money = global::Build.Text("Money", canvas);
        scene.timer = global::Build.Panel<Timer>("Timer", canvas);
        global::Build.Set(scene.timer, "timeText", global::Build.Text("TimeLeft", scene.timer));
        scene.counter = global::Build.Panel<Counter>("Counter", canvas);
        global::Build.Set(scene.counter, "counterText", global::Build.Text("AttemptsLeft", scene.counter));
        scene.boostermenu = StreetParts.BoosterPanel(canvas);
        scene.menuWin = StreetParts.WinPanel(canvas);
        global::Build.Button("NextStageButton", scene.menuWin.podiumGroup, scene.menuWin.NextStagePressed);
        scene.menuFail = StreetParts.LosePanel(canvas);
        Button pauseButton = global::Build.Button("PauseButton", canvas, scene.LlamarPausa);
        pauseButton.onClick.AddListener(scene.UpdateList);
        scene.botonPause = pauseButton.gameObject;
        scene.botonPause.SetActive(false);

        // The pause panel: mission list with stars, completed marks and skip buttons, the stats rows.
        PausePanelController pause = global::Build.Panel<PausePanelController>("PausePanel", canvas);
        scene.pausemenu = pause;
        global::Build.Set(pause, "continueButton", global::Build.Button("ContinueButton", pause, pause.OnContinueButton).gameObject);
        global::Build.Set(pause, "startButton", global::Build.Button("StartButton", pause, pause.OnContinueButton).gameObject);
        global::Build.Button("RestartButton", pause, pause.OnResetButton);
        global::Build.Button("ExitToMenuButton", pause, pause.OnExitButton);
        global::Build.Set(pause, "litStarSprite", global::Build.Sprite("StarLit"));
        global::Build.Set(pause, "unlitStarSprite", global::Build.Sprite("StarUnlit"));
        var texts = new Text[3]; var costs = new Text[3]; var stars = new Image[3]; var marks = new GameObject[3]; var skips = new Button[3];
        for (int i = 0; i < 3; i++) {
            int index = i;
            texts[i] = global::Build.Text("PauseMission" + (i + 1), pause);
            stars[i] = global::Build.Image("Star" + (i + 1), pause);
            marks[i] = global::Build.Text("Completed" + (i + 1), pause, "✔").gameObject;
            marks[i].SetActive(false);
            skips[i] = global::Build.Button("SkipButton" + (i + 1), pause, () => pause.OnSkipButton(index));
            costs[i] = global::Build.Text("SkipCost" + (i + 1), skips[i]);
        }
        pause.missionTextList = texts;
        global::Build.Set(pause, "starImageList", stars);
        global::Build.Set(pause, "completedMarkList", marks);
        global::Build.Set(pause, "skipButtonList", skips);
        global::Build.Set(pause, "skipCostTextList", costs);
        scene.actuTiros = StatsRow("Kicks", "TIROS", pause);
        scene.actuGoles = StatsRow("Goals", "GOLES", pause);
        scene.actuPorcentaje = StatsRow("Accuracy", "PORCENTAJE", pause);
        scene.actuRecord = StatsRow("Record", "RÉCORD", pause);
    }

    static PauseMenuTableEntry StatsRow(string name, string label, Component parent) {
        PauseMenuTableEntry row = global::Build.Obj<PauseMenuTableEntry>(name + "Row", parent);
        row.fieldNameText = global::Build.Text(name + "Label", row, label);
        row.valueText = global::Build.Text(name + "Value", row);
        return row;
    }
}

/// <summary>
/// What "Tuto" and "Calle" share. The scripts fix the layout: boosters and the target at z 0.5 in
/// front of the goal line and balls from z 11 on, looking at the goal, so the goal stands at the
/// origin with its mouth on z = 0 facing +z, and the ball's spot (posBola) is 11 m in front.
/// </summary>
internal static class StreetParts {
    public const float GoalWidth = 7.32f, GoalHeight = 2.44f;

    public static BoxCollider Box(GameObject owner, Vector3 center, Vector3 size, bool trigger) {
        BoxCollider box = owner.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    public static Camera MainCamera() {
        Camera camera = Build.Obj<Camera>("Main Camera", null, "MainCamera");
        camera.transform.position = new Vector3(0f, 1.5f, 16f);
        camera.transform.LookAt(new Vector3(0f, GoalHeight / 2f, 0f));
        return camera;
    }

    public static Transform Ground() {
        GameObject ground = Build.Obj("Ground");
        Box(ground, new Vector3(0f, -0.5f, 0f), new Vector3(200f, 1f, 200f), false);
        return ground.transform;
    }

    public static Transform PosBola() {
        GameObject spot = Build.Obj("PosBola", null, "posBola");
        spot.transform.position = new Vector3(0f, 0f, 11f);
        return spot.transform;
    }

    public static ShootGestureListener Listener(GameObject owner, Camera camera, Transform goal, Transform ground) {
        ShootGestureListener listener = owner.AddComponent<ShootGestureListener>();
        listener.projectingCamera = camera;
        listener.trailObject = Build.Obj<TrailRenderer>("Trail", owner.transform).gameObject;
        listener.goalPosition = goal;
        listener.groundPosition = ground;
        return listener;
    }

    // The goal message (tag GOL) that GolDetection and the zones play.
    public static GoalEffectController GoalMessage(Canvas canvas) {
        GameObject message = Build.Obj<Animator>("GoalMessage", canvas, "GOL").gameObject;
        GoalEffectController effect = message.AddComponent<GoalEffectController>();
        effect.messageText = Build.Text("GoalText", effect);
        return effect;
    }

    public static TextPopupCanvasController Popups(Canvas canvas) {
        TextPopupCanvasController popups = Build.Obj<TextPopupCanvasController>("PopupCanvas", canvas);
        Text popup = Build.Text("PointsPopup", popups);
        popup.gameObject.SetActive(false);
        Build.Set(popups, "popupPrefab", popup);
        return popups;
    }

    /// <summary>
    /// The goal (tag porteria, GolDetection): its trigger fills the goal behind the zone triggers at
    /// the mouth, which claim a shot first: corners (GolEscuadra), low by the posts (GolPaloBajo),
    /// under the bar (GolRozandoLarguero). A net stops the ball at the back.
    /// </summary>
    public static GolDetection Goal(GoalEffectController message, TextPopupCanvasController popups, out GameObject[] corners) {
        GolDetection goal = Build.Obj<GolDetection>("Porteria", null, "porteria");
        goal.transform.position = new Vector3(0f, GoalHeight / 2f, 0f);
        Box(goal.gameObject, new Vector3(0f, 0f, -1.2f), new Vector3(GoalWidth, GoalHeight, 1.6f), true);
        Box(Build.Obj("Net", goal), new Vector3(0f, 0f, -2.1f), new Vector3(GoalWidth + 1f, GoalHeight + 1f, 0.2f), false);
        goal.goalSound = Build.Clip("Goal");
        goal.points = popups;
        goal.texto = message;
        corners = new GameObject[2];
        for (int i = 0; i < 2; i++) {
            float side = i == 0 ? -1f : 1f;
            corners[i] = Zone<GolEscuadra>(i == 0 ? "CornerLeft" : "CornerRight", goal, new Vector3(side * 3.16f, 0.82f, -0.1f), new Vector3(1f, 0.8f, 0.4f)).gameObject;
            corners[i].GetComponent<GolEscuadra>().textEsquadra = message;
            Zone<GolPaloBajo>(i == 0 ? "PostLeft" : "PostRight", goal, new Vector3(side * 3.26f, -0.4f, -0.1f), new Vector3(0.8f, 1.64f, 0.4f)).textAjustadoAlPalo = message;
        }
        Zone<GolRozandoLarguero>("UnderBar", goal, new Vector3(0f, 1.02f, -0.1f), new Vector3(5.32f, 0.4f, 0.4f)).textAjustadoAlPalo = message;
        return goal;
    }

    static T Zone<T>(string name, Component goal, Vector3 center, Vector3 size) where T : Component {
        GameObject zone = Build.Obj(name, goal);
        zone.transform.localPosition = center;
        Box(zone, Vector3.zero, size, true);
        return zone.AddComponent<T>();
    }

    // Solid posts and crossbar, with a tag when the scene's scripts look them up.
    public static GameObject Posts(string tag) {
        GameObject posts = Build.Obj("Palos", null, tag);
        Box(posts, new Vector3(-3.72f, 1.25f, 0f), new Vector3(0.12f, 2.5f, 0.12f), false);
        Box(posts, new Vector3(3.72f, 1.25f, 0f), new Vector3(0.12f, 2.5f, 0.12f), false);
        Box(posts, new Vector3(0f, 2.5f, 0f), new Vector3(7.56f, 0.12f, 0.12f), false);
        return posts;
    }

    /// <summary>
    /// The wall (tag barrera). The scripts turn it by (-90, 180, 0) after facing it along the shot,
    /// so its local z is its height and its local y its thickness.
    /// </summary>
    public static GameObject Wall(GameObject wall) {
        wall.tag = "barrera";
        Box(wall, new Vector3(0f, 0f, 0.5f), new Vector3(4f, 0.5f, 2.2f), false);
        return wall;
    }

    public static GameObject BoosterPrefab(string name, BoosterTypes type) {
        GameObject prefab = EngineHost.CreatePrefab(name);
        prefab.tag = "Booster";
        Box(prefab, Vector3.zero, new Vector3(0.9f, 0.9f, 0.9f), true);
        Booster booster = prefab.AddComponent<Booster>();
        booster.boosterType = type;
        booster.sonidoCoger = Build.Clip("BoosterTaken");
        return prefab;
    }

    // The booster panel (tag otrotag): a hidden button per booster, shown when one is taken.
    public static BoosterPanel BoosterPanel(Canvas canvas) {
        BoosterPanel panel = Build.Obj<BoosterPanel>("BoosterPanel", canvas, "otrotag");
        panel.sonidoUtilizar = Build.Clip("BoosterUse");
        panel.particulas = EngineHost.CreatePrefab("BoosterParticles");
        panel.particulas.AddComponent<ParticleSystem>();
        panel.particulas.AddComponent<ParticleSystemAutoDestroyer>();
        panel.doubleMoneyButton = BoosterButton("DoubleMoneyButton", panel, panel.Coinsx2Pressed);
        panel.doubleSwipeButton = BoosterButton("DoubleSwipeButton", panel, panel.DoubleSwipePressed);
        panel.superForceButton = BoosterButton("SuperForceButton", panel, panel.SuperForcePressed);
        panel.timeButton = BoosterButton("ExtraTimeButton", panel, panel.TimePressed);
        panel.time25Button = BoosterButton("ExtraTime25Button", panel, panel.Time25Pressed);
        panel.tryButton = BoosterButton("ExtraTryButton", panel, panel.TryPressed);
        panel.try3Button = BoosterButton("ExtraTry3Button", panel, panel.Try3Pressed);
        panel.magnetButton = BoosterButton("MagnetButton", panel, panel.MagnetPressed);
        return panel;
    }

    static Button BoosterButton(string name, Component panel, UnityAction pressed) {
        Button button = Build.Button(name, panel, pressed);
        button.gameObject.SetActive(false);
        return button;
    }

    // The win panel: win slide (stars, mission texts), podium (counters, login/share, continue).
    public static WinningPanelController WinPanel(Canvas canvas) {
        WinningPanelController win = Build.Panel<WinningPanelController>("WinPanel", canvas);
        win.winningGroup = Build.Obj<CanvasGroup>("WinningGroup", win);
        win.podiumGroup = Build.Obj<CanvasGroup>("PodiumGroup", win);
        win.stageGroup = Build.Obj<CanvasGroup>("StageGroup", win);
        win.comingSoonGroup = Build.Obj<CanvasGroup>("ComingSoonGroup", win);
        win.litStarSprite = Build.Sprite("StarLit");
        win.unlitStarSprite = Build.Sprite("StarUnlit");
        win.starImageList = new Image[3];
        win.missionTextList = new Text[3];
        win.facebookUserIconList = new FacebookUserIcon[3];
        for (int i = 0; i < 3; i++) {
            win.starImageList[i] = Build.Image("WinStar" + (i + 1), win.winningGroup);
            win.missionTextList[i] = Build.Text("WinMission" + (i + 1), win.winningGroup);
            FacebookUserIcon icon = Build.Obj<FacebookUserIcon>("FriendIcon" + (i + 1), win.podiumGroup);
            icon.foregroundText = Build.Text("FriendName" + (i + 1), icon);
            icon.positionText = Build.Text("FriendPosition" + (i + 1), icon);
            win.facebookUserIconList[i] = icon;
        }
        Build.Set(win, "starsDisplay", Build.Obj("StarsDisplay", win.winningGroup));
        Build.Set(win, "loginButton", Build.Button("LoginButton", win.podiumGroup, win.LoginPressed));
        Build.Set(win, "shareButton", Build.Button("ShareButton", win.podiumGroup, win.SharePressed));
        win.experienceText = Build.Text("ExperienceGained", win.podiumGroup);
        win.moneyText = Build.Text("MoneyGained", win.podiumGroup);
        win.stageLogo = Build.Image("StageLogo", win.stageGroup);
        win.moneditas = Build.Clip("Coins");
        Build.Button("WinContinueButton", win.podiumGroup, win.ContinuePressed);
        return win;
    }

    // The lose panel: friend rows, exit (with confirmation) and retry, the retry panel (pay or video).
    public static LosingPanelController LosePanel(Canvas canvas) {
        LosingPanelController lose = Build.Panel<LosingPanelController>("LosePanel", canvas);
        var rows = new LosingPanelFacebookItem[3];
        for (int i = 0; i < 3; i++) {
            rows[i] = Build.Obj<LosingPanelFacebookItem>("FriendRow" + (i + 1), lose);
            rows[i].points = Build.Text("FriendPoints" + (i + 1), rows[i]);
        }
        Build.Set(lose, "facebookItemList", rows);
        RetryPanelController retry = Build.Panel<RetryPanelController>("RetryPanel", lose);
        Build.Set(retry, "moneyAmountText", Build.Text("RetryPrice", retry));
        Build.Set(retry, "moneyButton", Build.Button("PayToResumeButton", retry, retry.OnMoneyButton));
        Build.Button("VideoButton", retry, retry.OnVideoButton);
        Build.Set(lose, "retryPanel", retry);
        ConfirmationPanelController confirm = Build.Panel<ConfirmationPanelController>("ConfirmExitPanel", lose);
        Build.Button("ConfirmYesButton", confirm, confirm.OnYesButton);
        Build.Button("ConfirmNoButton", confirm, confirm.OnNoButton);
        Build.Set(lose, "confirmationPanel", confirm);
        Build.Set(lose, "exitButton", Build.Button("ExitButton", lose, lose.ExitButtonPressed));
        Build.Set(lose, "retryButton", Build.Button("RetryButton", lose, lose.RetryButtonPressed));
        return lose;
    }
}
