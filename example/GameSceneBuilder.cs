// Builds the "GameScene" scene: the camera behind the ball, the shoot gesture listener, the play
// scene manager (tag ManagerEscena) with every reference it uses, the target, squad points and the
// two human goalkeepers, and the HUD and panels of story and arcade play. PlaySceneManager adds the
// stage prefab (goal at the origin, facing +z), the ball, barrier, goalkeeper and drone itself.
// Only the objects, fields and Button listeners the scripts use; art is blank.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Make = Build;

public static class GameSceneBuilder {
    private static readonly AnimationCurve Pulse = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(0.5f, 1.25f), new Keyframe(1f, 1f));

    public static void Build() {
        Camera camera = Make.Obj<Camera>("Main Camera", null, "MainCamera");
        ShootGestureListener listener = Make.Obj<ShootGestureListener>("Shoot gesture listener", null, "Shoot gesture listener");
        listener.projectingCamera = camera;
        listener.trailObject = Make.Obj<TrailRenderer>("Swipe trail", listener).gameObject;
        listener.goalPosition = Make.Obj("Goal position").transform;
        listener.groundPosition = Make.Obj("Ground position").transform;
        SpectacularCameraController follow = camera.gameObject.AddComponent<SpectacularCameraController>();
        follow.shootGestureListener = listener;
        // After a kick the camera eases towards a spot in front of the goal and turns to the ball.
        follow.positionOffset = new Vector3(0f, 2f, 7f);

        ParticleSystem gestureParticles = Make.Obj<ParticleSystem>("Gesture particles", listener.trailObject.transform);
        gestureParticles.playOnAwake = false;
        gestureParticles.gameObject.AddComponent<ParticlesOnGesture>().particleSystemComponent = gestureParticles;
        gestureParticles.gameObject.AddComponent<FollowerScript>();

        Make.Obj("posBola", null, "posBola").transform.position = new Vector3(0f, 0.11f, 11.25f);
        // Out of play until a mission with targets puts it in front of the goal.
        GameObject target = Make.Obj("Target", null, "Diana");
        target.transform.position = new Vector3(0f, -10f, 0f);
        target.AddComponent<BoxCollider>().size = new Vector3(1f, 1f, 0.1f);
        target.AddComponent<Diana>();
        Transform[] squadPoints = { SquadPoint("Squad point left", -2.75f), SquadPoint("Squad point right", 2.75f) };

        PlaySceneManager manager = Make.Obj<PlaySceneManager>("ManagerEscena", null, "ManagerEscena");
        Make.Set(manager, "humanGoalkeeper1", HumanGoalkeeper("Human goalkeeper 1", -5f));
        Make.Set(manager, "humanGoalkeeper2", HumanGoalkeeper("Human goalkeeper 2", 5f));
        Make.Set(manager, "squadPointList", squadPoints);
        Make.Set(manager, "diana", target);
        manager.gameCamera = camera;
        manager.publi = Make.Obj<AdsManager>("AdsManager");
        Make.Obj<AdmobloadGameScene>("AdmobloadGameScene");
        manager.ganar = Make.Clip("Win");
        manager.perder = Make.Clip("Lose");
        manager.goalAudio = Make.Clip("Goal");
        manager.goalNino = Make.Clip("Goal kid");
        manager.ohhNino = Make.Clip("Ohh kid");
        manager.risaMala = Make.Clip("Evil laugh");
        manager.whatYouDone = Make.Clip("What you done");
        manager.ninoLlorando = Make.Clip("Crying kid");

        Hud(Make.Obj<Canvas>("HUD canvas"), manager);
        Canvas panels = Make.Obj<Canvas>("Panels canvas");
        Make.Set(manager, "menuCanvas", Make.Obj<Canvas>("Tutorial canvas").transform);
        manager.textPopupCanvas = PopupCanvas();
        manager.phaseInformationPanel = PhaseInformationPanel(panels);
        manager.arcadeInformationPanel = ArcadeInformationPanel(panels);
        manager.pausemenu = PausePanel(panels);
        manager.menuWin = WinningPanel(panels);
        manager.menuFail = LosingPanel(panels);
        manager.directBoosterBuyPanel = DirectBoosterBuyPanel(panels);
        manager.ballPanel = BallPanel(panels);
        NotificationPanel(panels);
        AchievedMissionPanelController achieved = Make.Obj<AchievedMissionPanelController>("Achieved mission panel", panels);
        achieved.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(-1600f, 0f);
        achieved.missionText = Make.Text("Achieved mission", achieved);
        achieved.showingClip = Make.Clip("Mission achieved");
    }

    private static Transform SquadPoint(string name, float x) {
        Transform point = Make.Obj(name, null, "SquadPoint").transform;
        point.position = new Vector3(x, 1.95f, -0.1f);
        return point;
    }

    // A kid keeper beside the goal, shown by the stages that have one (HumanGoalkeeperActivator).
    private static GameObject HumanGoalkeeper(string name, float x) {
        GameObject keeper = Make.Obj<LookToCamera>(name).gameObject;
        keeper.transform.position = new Vector3(x, 0f, 1f);
        keeper.SetActive(false);
        return keeper;
    }

    private static void Hud(Canvas hud, PlaySceneManager manager) {
        StoryDisplayPanel story = Make.Obj<StoryDisplayPanel>("Story display", hud);
        BarraEstrellas bar = Make.Image("Star bar", story).gameObject.AddComponent<BarraEstrellas>();
        bar.texturaPuntos = Make.Image("Points bar", bar);
        bar.marca1 = Make.Image("Mark 1", bar);
        bar.marca2 = Make.Image("Mark 2", bar);
        bar.marca3 = Make.Image("Mark 3", bar);
        bar.estrella1 = Make.Image("Bar star 1", bar);
        bar.estrella2 = Make.Image("Bar star 2", bar);
        bar.estrella3 = Make.Image("Bar star 3", bar);
        bar.estrellaConseguida = Make.Sprite("Star lit");
        Make.Text("Visitor LCD", story).gameObject.AddComponent<VisitorLCDController>();
        manager.storyDisplayPanel = story;

        GameDisplayPanel game = Make.Obj<GameDisplayPanel>("Game display", hud);
        game.pointsText = Make.Text("Points", game);
        game.objectiveText = Make.Text("Objective", game);
        manager.gameDisplayPanel = game;

        // Hidden until PlaySceneManager sets up the constraint (time or attempts).
        Timer timer = Make.Image("Timer", hud).gameObject.AddComponent<Timer>();
        Make.Set(timer, "timeText", Make.Text("Time left", timer));
        timer.gameObject.SetActive(false);
        manager.timer = timer;
        Counter counter = Make.Image("Counter", hud).gameObject.AddComponent<Counter>();
        Make.Set(counter, "counterText", Make.Text("Attempts left", counter));
        counter.gameObject.SetActive(false);
        manager.counter = counter;

        Make.Button("Pause button", hud, manager.ShowPauseMenu);
        Make.Button("Booster shop button", hud, manager.OpenDirectBoosterBuyPanel);
        manager.boostermenu = BoosterPanel(hud);

        manager.ninoCool = Animated("Kid cool", hud);
        manager.ninoPost = Animated("Kid post", hud);
        manager.ninoGol = Animated("Kid goal", hud);
        manager.ninoLoose = Animated("Kid lose", hud);
        manager.randall = Animated("Randall", hud);
        manager.textoRandall = Make.Text("Randall text", hud).gameObject.AddComponent<Animator>();
        GoalKidController kids = Make.Obj<GoalKidController>("Kid keys", hud);
        kids.pruebakid = manager.ninoGol.gameObject;
        kids.pruebaloose = manager.ninoLoose;

        manager.postEffect = Make.Text("Post effect", hud);
        manager.postEffect.gameObject.SetActive(false);
        textoAnimado pulse = Make.Obj<textoAnimado>("Post effect pulse", hud);
        pulse.elTextoQueSeMueve = manager.postEffect.gameObject;
        pulse.pulseCurve = Pulse;
    }

    private static Animator Animated(string name, Component parent) {
        return Make.Image(name, parent).gameObject.AddComponent<Animator>();
    }

    private static BoosterPanel BoosterPanel(Component parent) {
        BoosterPanel panel = Make.Obj<BoosterPanel>("Booster panel", parent);
        panel.sonidoUtilizar = Make.Clip("Booster used");
        panel.particulas = Prefabs.BurstPrefab("Booster used").gameObject;
        panel.doubleMoneyButton = BoosterButton(panel, BoosterTypes.DoubleMoney, panel.Coinsx2Pressed);
        panel.doubleSwipeButton = BoosterButton(panel, BoosterTypes.DoubleSwipe, panel.DoubleSwipePressed);
        panel.superForceButton = BoosterButton(panel, BoosterTypes.SuperForce, panel.SuperForcePressed);
        panel.timeButton = BoosterButton(panel, BoosterTypes.ExtraTime, panel.TimePressed);
        panel.time25Button = BoosterButton(panel, BoosterTypes.ExtraTime25, panel.Time25Pressed);
        panel.tryButton = BoosterButton(panel, BoosterTypes.ExtraTry, panel.TryPressed);
        panel.try3Button = BoosterButton(panel, BoosterTypes.ExtraTry3, panel.Try3Pressed);
        panel.magnetButton = BoosterButton(panel, BoosterTypes.Magnet, panel.MagnetPressed);
        return panel;
    }

    // Shown when the player holds the booster (PlaySceneManager.ActivateBoosters, OnBoosterTaken).
    private static Button BoosterButton(Component parent, BoosterTypes type, UnityAction onClick) {
        Button button = Make.Button("Booster " + type, parent, onClick);
        button.gameObject.SetActive(false);
        return button;
    }

    private static TextPopupCanvasController PopupCanvas() {
        TextPopupCanvasController popups = Make.Obj<Canvas>("Popup canvas").gameObject.AddComponent<TextPopupCanvasController>();
        Text popup = Make.Text("Popup", popups);
        popup.gameObject.SetActive(false);
        Make.Set(popups, "popupPrefab", popup);
        return popups;
    }

    private static PhaseInformationPanelController PhaseInformationPanel(Component parent) {
        PhaseInformationPanelController panel = Make.PhaseInformationPanel(parent);
        BackAndGo(panel, panel.OnBackButton, panel.OnGoButton);
        return panel;
    }

    private static ArcadeInformationPanelController ArcadeInformationPanel(Component parent) {
        ArcadeInformationPanelController panel = Make.Panel<ArcadeInformationPanelController>("Arcade information panel", parent);
        Make.Set(panel, "modalBackground", Make.Image("Arcade modal background", panel).gameObject);
        Make.Set(panel, "missionTextList", new[] {
            Make.Text("Arcade mission 1", panel), Make.Text("Arcade mission 2", panel), Make.Text("Arcade mission 3", panel)
        });
        BackAndGo(panel, panel.OnBackButton, panel.OnGoButton);
        return panel;
    }

    private static void BackAndGo(Component panel, UnityAction back, UnityAction go) {
        Button backButton = Make.Button("Back button", panel, back);
        Make.Set(panel, "backIcon", Make.Image("Back icon", backButton).gameObject);
        Make.Set(panel, "exitIcon", Make.Image("Exit icon", backButton).gameObject);
        Make.Button("Go button", panel, go);
    }

    private static PausePanelController PausePanel(Component parent) {
        PausePanelController panel = Make.Panel<PausePanelController>("Pause panel", parent);
        panel.missionTextList = new[] { Make.Text("Pause mission 1", panel), Make.Text("Pause mission 2", panel), Make.Text("Pause mission 3", panel) };
        Make.Set(panel, "starImageList", new[] { Make.Image("Pause star 1", panel), Make.Image("Pause star 2", panel), Make.Image("Pause star 3", panel) });
        Make.Set(panel, "litStarSprite", Make.Sprite("Star lit"));
        Make.Set(panel, "unlitStarSprite", Make.Sprite("Star unlit"));
        Make.Set(panel, "continueButton", Make.Button("Continue button", panel, panel.OnContinueButton).gameObject);
        Make.Set(panel, "startButton", Make.Button("Start button", panel, panel.OnContinueButton).gameObject);
        Make.Button("Restart button", panel, panel.OnResetButton);
        Make.Button("Exit button", panel, panel.OnExitButton);
        return panel;
    }

    private static WinningPanelController WinningPanel(Component parent) {
        WinningPanelController panel = Make.Panel<WinningPanelController>("Winning panel", parent);
        panel.gameObject.AddComponent<Animator>();
        panel.moneditas = Make.Clip("Coins");
        panel.litStarSprite = Make.Sprite("Star lit");
        panel.unlitStarSprite = Make.Sprite("Star unlit");

        panel.winningGroup = Make.Obj<CanvasGroup>("Winning group", panel);
        GameObject stars = Make.Obj("Stars", panel.winningGroup);
        Make.Set(panel, "starsDisplay", stars);
        panel.starImageList = new[] { Make.Image("Win star 1", stars.transform), Make.Image("Win star 2", stars.transform), Make.Image("Win star 3", stars.transform) };
        panel.missionTextList = new[] { Make.Text("Win mission 1", panel.winningGroup), Make.Text("Win mission 2", panel.winningGroup), Make.Text("Win mission 3", panel.winningGroup) };

        panel.podiumGroup = Make.Obj<CanvasGroup>("Podium group", panel);
        panel.experienceText = Make.Text("Experience gained", panel.podiumGroup);
        panel.moneyText = Make.Text("Money gained", panel.podiumGroup);
        panel.facebookUserIconList = new FacebookUserIcon[3];
        for (int i = 0; i < 3; i++) {
            FacebookUserIcon icon = Make.Obj<FacebookUserIcon>("Friend icon " + (i + 1), panel.podiumGroup);
            icon.profilePictureImage = Make.Obj<RawImage>("Friend picture " + (i + 1), icon);
            icon.foregroundText = Make.Text("Friend caption " + (i + 1), icon);
            icon.positionText = Make.Text("Friend position " + (i + 1), icon);
            panel.facebookUserIconList[i] = icon;
        }
        Make.Button("Win continue button", panel.podiumGroup, panel.ContinuePressed);
        Make.Button("Win restart button", panel.podiumGroup, panel.RestartPressed);
        Make.Button("Win exit button", panel.podiumGroup, panel.ExitPressed);
        Make.Set(panel, "loginButton", Make.Button("Win login button", panel.podiumGroup, panel.LoginPressed));
        Make.Set(panel, "shareButton", Make.Button("Share button", panel.podiumGroup, panel.SharePressed));

        panel.stageGroup = Make.Obj<CanvasGroup>("Stage unlocked group", panel);
        panel.stageLogo = Make.Image("Stage logo", panel.stageGroup);
        Make.Text("Stage unlocked caption", panel.stageGroup, "New stage unlocked!");
        Make.Button("Next stage button", panel.stageGroup, panel.NextStagePressed);
        Make.Button("Stay button", panel.stageGroup, panel.StayPressed);

        panel.comingSoonGroup = Make.Obj<CanvasGroup>("Coming soon group", panel);
        Make.Text("Coming soon caption", panel.comingSoonGroup, "More stages coming soon!");
        Make.Button("Coming soon stay button", panel.comingSoonGroup, panel.StayPressed);
        return panel;
    }

    private static LosingPanelController LosingPanel(Component parent) {
        LosingPanelController panel = Make.Panel<LosingPanelController>("Losing panel", parent);
        var friends = new LosingPanelFacebookItem[3];
        for (int i = 0; i < friends.Length; i++) {
            LosingPanelFacebookItem row = Make.Obj<LosingPanelFacebookItem>("Friend row " + (i + 1), panel);
            row.profilePicture = Make.Obj<RawImage>("Friend row picture " + (i + 1), row);
            row.positionText = Make.Text("Friend row position " + (i + 1), row, (i + 1).ToString());
            row.points = Make.Text("Friend row points " + (i + 1), row);
            friends[i] = row;
        }
        Make.Set(panel, "facebookItemList", friends);
        Make.Set(panel, "exitButton", Make.Button("Lose exit button", panel, panel.ExitButtonPressed));
        Make.Set(panel, "retryButton", Make.Button("Retry button", panel, panel.RetryButtonPressed));

        RetryPanelController retry = Make.Panel<RetryPanelController>("Retry panel", panel);
        Make.Set(retry, "moneyAmountText", Make.Text("Retry price", retry));
        Make.Set(retry, "moneyButton", Make.Button("Retry money button", retry, retry.OnMoneyButton));
        Make.Button("Video button", retry, retry.OnVideoButton).gameObject.AddComponent<VideoButtonController>();
        Make.Set(panel, "retryPanel", retry);

        ConfirmationPanelController confirmation = Make.Panel<ConfirmationPanelController>("Confirmation panel", panel);
        Make.Text("Confirmation question", confirmation, "Exit to the menu?");
        Make.Button("Yes button", confirmation, confirmation.OnYesButton);
        Make.Button("No button", confirmation, confirmation.OnNoButton);
        Make.Set(panel, "confirmationPanel", confirmation);
        return panel;
    }

    private static DirectBoosterBuyPanelController DirectBoosterBuyPanel(Component parent) {
        DirectBoosterBuyPanelController panel = Make.Panel<DirectBoosterBuyPanelController>("Booster shop", parent);
        Make.Set(panel, "priceText", Make.Text("Booster price", panel));
        Make.Set(panel, "moneyText", Make.Text("Booster shop money", panel));
        foreach (BoosterTypes type in Enum.GetValues(typeof(BoosterTypes))) {
            int index = (int)type;
            Make.Button("Buy " + type, panel, () => panel.BuyBooster(index));
        }
        Make.Button("Booster shop close button", panel, panel.OnCloseButton);
        return panel;
    }

    private static BallPanelController BallPanel(Component parent) {
        BallPanelController panel = Make.Panel<BallPanelController>("Ball panel", parent);
        Make.Set(panel, "ballIconImage", Make.Image("New ball icon", panel));
        Make.Set(panel, "ballNameText", Make.Text("New ball name", panel));
        Make.Button("Ball panel close button", panel, panel.OnCloseButton);
        return panel;
    }

    private static void NotificationPanel(Component parent) {
        NotificationPanelController panel = Make.Obj<NotificationPanelController>("Notification panel", parent);
        panel.gameObject.AddComponent<RectTransform>().anchoredPosition = new Vector2(-1600f, 0f);

        BoosterNotificationController booster = Make.Image("Booster notification", panel).gameObject.AddComponent<BoosterNotificationController>();
        booster.showingClip = Make.Clip("Notification");
        foreach (string field in new[] { "doubleMoney", "doubleSwipe", "extraAttempt", "extraAttempt3", "extraTime", "extraTime25", "magnet", "superForce" }) {
            Make.Set(booster, field + "NotificationSprite", Make.Sprite(field));
        }
        Make.Set(booster, "panelCaptionText", Make.Text("Booster notification caption", booster));
        Make.Set(booster, "panelDescriptionText", Make.Text("Booster notification description", booster));
        booster.gameObject.SetActive(false);
        Make.Set(panel, "boosterNotification", booster);

        MissionNotificationController mission = Make.Image("Mission notification", panel).gameObject.AddComponent<MissionNotificationController>();
        mission.showingClip = Make.Clip("Notification");
        Make.Set(mission, "panelCaptionText", Make.Text("Mission notification caption", mission));
        mission.gameObject.SetActive(false);
        Make.Set(panel, "missionNotification", mission);

        ArchivementsNotification achievement = Make.Image("Achievement notification", panel).gameObject.AddComponent<ArchivementsNotification>();
        achievement.showingClip = Make.Clip("Notification");
        foreach (string field in new[] { "pajarosAzules", "manzana", "cristal", "pajarosRojos", "papelera", "campoBasquet", "carritoHelados",
                                         "gordoCabron", "encimaRed", "ventana", "sacoBolas", "pelotaBasquet", "aspersor", "headshootPortero", "headshootBarrera" }) {
            Make.Set(achievement, field, Make.Sprite(field));
        }
        Make.Set(achievement, "panelCaptionText", Make.Text("Achievement notification caption", achievement));
        Make.Set(achievement, "panelDescriptionText", Make.Text("Achievement notification description", achievement));
        achievement.gameObject.SetActive(false);
        Make.Set(panel, "archivementNotification", achievement);
    }
}
