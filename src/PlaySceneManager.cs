/*
 * Runs one round of the shooting game scene. Awake wires this object to the UI panels, the goal,
 * post and target detectors, boosters, ads and Facebook. It then spawns the stage prefab, the
 * ball, the camera pose, the constraint (attempts or time) and any obstacles. Start hides play
 * behind an information panel that pauses the timer until Go is pressed. During play, detector
 * callbacks award points and feed either the story MissionController or the arcade MissionManager.
 * A goal, a target hit or a scoring crossbar hit sets the per-shot latches, which stop further
 * scoring until OnBallRespawn clears them. When the counter or timer runs out, OnConstraintEnded
 * ends the round with MissionComplete or MissionFailed, and the gameWin and gameLose flags keep
 * those two apart. Retries and exits reload "GameScene" or "Main menu".
 * GameManager.PreserveProgress carries a paid or video retry into the next Awake, which then keeps
 * the points and shortens the limit.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Extensions.UnityEngine;

public class PlaySceneManager : MonoBehaviour
{

    /// <summary>
    /// Enabled by ActivateHuman when its index is 1.
    /// </summary>
    [SerializeField]
    private UnityEngine.GameObject humanGoalkeeper1;

    /// <summary>
    /// Enabled by ActivateHuman for every index other than 1.
    /// </summary>
    [SerializeField]
    private UnityEngine.GameObject humanGoalkeeper2;

    /// <summary>
    /// AddMagnetParticleEffect parents one copy of the magnet effect to each of these transforms,
    /// besides the one on the ball.
    /// </summary>
    [SerializeField]
    private Transform[] squadPointList;

    /// <summary>
    /// The Pelota found by the "bola" tag right after InitializeMission instantiates the ball.
    /// Obstacle placement, popups and booster effects all read its transform.
    /// </summary>
    private Pelota ballInstance;
    /// <summary>
    /// Stays null unless the mission requires barriers and the stage has a barrier prefab.
    /// PutBarrier does nothing while it is null.
    /// </summary>
    private Barrier barrierInstance;
    /// <summary>
    /// Stays null unless the mission requires a goalkeeper and the stage has a goalkeeper prefab.
    /// PutGoalkeeper does nothing while it is null.
    /// </summary>
    private Goalkeeper goalkeeperInstance;
    /// <summary>
    /// Assigned in InitializeGameRequirements only when a drone is required and the stage defines a
    /// drone prefab.
    /// </summary>
    private Drone droneInstance;
    /// <summary>
    /// True when Awake consumed GameManager.PreserveProgress. InitializeGameConstraints then
    /// replaces the normal limit with 2 on the counter or 10 seconds on the timer, and clears this
    /// flag.
    /// </summary>
    private bool limitedConstraint;
    /// <summary>
    /// Disabled whenever a panel takes over or the round ends, so no shot can be taken. StartButon
    /// and OnDirectBoosterBuyPanelClosed turn it back on.
    /// </summary>
    private ShootGestureListener shootGestureListener;
    /// <summary>
    /// Set by a scoring crossbar hit. On respawn it decides whether the postPoints streak survives;
    /// it is cleared there for the next shot.
    /// </summary>
    private bool postHasBeenHit;

    public StoryDisplayPanel storyDisplayPanel;
    public GameDisplayPanel gameDisplayPanel;

    /// <summary>
    /// Its AlHacerClick handles the fail menu's resume-by-video request. Completion comes back
    /// through the static AdsManager.OnVideoWached event.
    /// </summary>
    public AdsManager publi;
    public BoosterPanel boostermenu;
    public PausePanelController pausemenu;
    public WinningPanelController menuWin;
    public LosingPanelController menuFail;

    public TextPopupCanvasController textPopupCanvas;
    public PhaseInformationPanelController phaseInformationPanel;
    public ArcadeInformationPanelController arcadeInformationPanel;
    [SerializeField]
    private Transform menuCanvas;

    /// <summary>
    /// Shows the localized crossbar message when a post hit does not score.
    /// </summary>
    public UnityEngine.UI.Text postEffect;
    /// <summary>
    /// Points for the next scoring crossbar hit in a HitsCrossbar mission. Each such hit raises it
    /// one step (20, 50, 80, 120, 180, 250). A shot that ends without one drops it back to 20.
    /// </summary>
    private int postPoints = 20;

    public DirectBoosterBuyPanelController directBoosterBuyPanel;
    public BallPanelController ballPanel;
    /// <summary>
    /// Written through DroneHasBeenHit and read and cleared by OnBallRespawn. If it is still false
    /// at respawn in a Destroy mission, the shot counts as a Fail.
    /// </summary>
    private bool droneHasBeenHit;

    /// <summary>
    /// Parented to the ball by AddDoubleSwipeParticleEffect and destroyed on the next respawn, so
    /// the visual lasts one shot.
    /// </summary>
    private GameObject doubleSwipeParticleEffect;
    private GameObject superForceParticleEffect;
    /// <summary>
    /// Holds the ball's magnet effect plus one per squad point. OnBallRespawn destroys each entry.
    /// </summary>
    private List<GameObject> magnetParticleEffectList = new List<GameObject>();

    /// <summary>
    /// Set to true when the DoubleSwipe booster is clicked.
    /// </summary>
    public bool doubleSwipeEnabled;
    public bool superForceEnabled;

    /// <summary>
    /// The target object. Awake subscribes to the OnTargetHit event of its Diana component when
    /// that component exists. InitializeGameRequirements moves it to a random x when the mission
    /// requires targets.
    /// </summary>
    [SerializeField]
    private GameObject diana;

    public GameObject barrera;
    public Camera gameCamera;
    public GameObject botonPause;


    public Timer timer;
    public Counter counter;

    /// <summary>
    /// gameLose and gameWin keep the two endings apart: MissionComplete returns early once gameLose
    /// is set, and MissionFailed returns early once gameWin is set.
    /// </summary>
    public bool gameLose;
    public bool gameWin;

    public Animator ninoCool;
    public Animator ninoPost;
    public Animator ninoGol;
    public Animator ninoLoose;
    public Animator randall;
    public Animator textoRandall;

    public AudioClip ganar;
    public AudioClip perder;
    public AudioClip goalAudio;
    public AudioClip goalNino;
    public AudioClip ohhNino;

    public AudioClip risaMala;
    public AudioClip whatYouDone;
    public AudioClip ninoLlorando;

    public Vector3 posBarrera;
    public Transform posCam;
    public GameObject textoMision;

    /// <summary>
    /// Per-shot latches checked by OnGoalDetected, OnPostDetected and OnTargetHit. A goal or target
    /// hit sets all three so a shot scores once. OnBallRespawn resets them.
    /// </summary>
    public bool goalDetected;
    public bool postDetected;
    public bool targetDetected;

    public AnimationCurve pulseCurve;

    /// <summary>
    /// Doubled by each DoubleMoney booster click (1, then 2, then 4) and applied to the money
    /// awarded in MissionComplete.
    /// </summary>
    private Int32 moneyMultiplier = 1;

    // Properties //
    // Down are analog of getters and setter in Java.

    private GameManager gm
    {
        // Reads the singleton on every access, so no reference is cached across scene reloads.
        get { return Singleton<GameManager>.Instance; }
    }

    /// <summary>
    /// Lets other objects report a drone hit for the current shot; see droneHasBeenHit.
    /// </summary>
    public bool DroneHasBeenHit
    {
        get { return droneHasBeenHit; }

        set { droneHasBeenHit = value; }
    }

    /// <summary>
    /// Mirrors postHasBeenHit; see that field for how OnBallRespawn uses it.
    /// </summary>
    public bool PostHasBeenHit
    {
        get { return postHasBeenHit; }

        set { postHasBeenHit = value; }
    }

    public bool SuperForceEnabled
    {
        get { return superForceEnabled; }
        set { superForceEnabled = value; }
    }


    // LifeCicle //

    private void Awake()
    {
        // Music is stopped here; InitializeMission starts the stage's ambient sound later in this
        // same Awake.
        Singleton<AudioManager>.Instance.StopMusic();

        // -Set and recibe events-

        phaseInformationPanel.OnBackButtonPressed += ExitToMainMenu;
        // Both information panels send Go to HideInformationPanel, which resumes the timer that
        // Start paused.
        phaseInformationPanel.OnGoButtonPressed += HideInformationPanel;

        arcadeInformationPanel.OnBackButtonPressed += ExitToMainMenu;
        arcadeInformationPanel.OnGoButtonPressed += HideInformationPanel;

        pausemenu.OnExitPressed += ExitToMainMenu;
        pausemenu.OnResetPressed += RepeatLevel;
        // Continue from the pause menu goes through StartButon, which re-enables shooting and
        // resumes the timer.
        pausemenu.OnContinuePressed += StartButon;

        // Closing the booster shop undoes the freeze set by OpenDirectBoosterBuyPanel.
        directBoosterBuyPanel.OnClose += OnDirectBoosterBuyPanelClosed;

        menuWin.OnContinuePressed += ContinueAfterWin;
        menuWin.OnRestartPressed += RepeatLevel;
        menuWin.OnExitPressed += ExitToMainMenu;
        menuWin.OnNextStagePressed += ExitToMainMenuGoingToNext;
        // The win panel's ad request goes through ShowInsterticial, which counts calls before
        // really showing an interstitial.
        menuWin.OnPubliShow += ShowInsterticial;

        menuFail.OnExitButtonPressed += ExitToMainMenu;
        menuFail.OnResumeByMoneyRequested += RepeatPhasePaying;
        // The video result comes back through OnVideoWatched, subscribed below, which reloads the
        // scene with preserved progress.
        menuFail.OnResumeByVideoRequested += publi.AlHacerClick;
        menuFail.OnRetryButtonPressed += RepeatLevel;
        menuFail.OnRetryPanelDissapear += ShowInsterticial;

        // Static event, so OnDestroy removes this handler. Otherwise a later scene would still
        // call into this destroyed manager.
        AdsManager.OnVideoWached += OnVideoWatched;

        boostermenu.OnBoosterClick += OnBoosterClick;
        // Fired when a booster is picked up during play, as opposed to the menu click handled by
        // OnBoosterClick.
        Booster.OnBoosterTaken += OnBoosterTaken;

        // An object with this tag must exist in the scene; otherwise go is null and the next line
        // throws.
        GameObject go = GameObject.FindGameObjectWithTag("Shoot gesture listener");
        shootGestureListener = go.GetComponent<ShootGestureListener>();

        // This local shadows the gm property but refers to the same singleton.
        GameManager gm = Singleton<GameManager>.Instance;

        // PreserveProgress is set by OnVideoWatched or RepeatPhasePaying just before reloading. It
        // is consumed here, so only that one reload keeps CurrentPoints and runs with a limited
        // constraint. Any other load starts from zero points.
        if (gm.PreserveProgress)
        {
            gm.PreserveProgress = false;
            limitedConstraint = true;
        }
        else
        {
            gm.CurrentPoints = 0;
            limitedConstraint = false;
        }

        FacebookManager.Instance.OnLoginSuccess += OnFacebookLoginSuccess;
        GoalDetector.OnGoalDetected += OnGoalDetected;
        PostDetector.OnPostDetected += OnPostDetected;
        // Target hits can only score when the diana object carries a Diana component.
        Diana d = diana.GetComponent<Diana>();

        if (d != null)
        {
            d.OnTargetHit += OnTargetHit;
        }

        // Shows a button for every booster that the persistent data marks as owned.
        ActivateBoosters();

        // The stage prefab is placed at the origin. InitializeMission aims the camera at the
        // origin, so this order matters.
        Stage stage = gm.CurrentStage;
        StageDefinition stageDefinition = gm.GetStageDefinition(stage.Key);
        GameObject scenePrefab = stageDefinition.ScenePrefab;
        Instantiate(scenePrefab, Vector3.zero, Quaternion.identity);

        // Spawns the ball, positions the camera, sets the constraint and the obstacles. It must
        // follow the stage prefab and the shoot-listener lookup above.
        InitializeMission();

        // Analytics code //
        gm.GoogleAnalyticsInstance.LogScreen("Gameplay screen");
    }


    /// <summary>
    /// Removes the handlers registered on static events and on the Facebook singleton, which
    /// outlive this scene. The Facebook manager is null-checked because it may no longer exist
    /// here.
    /// </summary>
    private void OnDestroy()
    {
        GoalDetector.OnGoalDetected -= OnGoalDetected;
        PostDetector.OnPostDetected -= OnPostDetected;
        AdsManager.OnVideoWached -= OnVideoWatched;

        boostermenu.OnBoosterClick -= OnBoosterClick;
        Booster.OnBoosterTaken -= OnBoosterTaken;

        FacebookManager facebookManager = FacebookManager.Instance;

        if (facebookManager != null)
        {
            facebookManager.OnLoginSuccess -= OnFacebookLoginSuccess;
        }

    }


    /// <summary>
    /// Runs after Awake, so the timer may already be running. When an information panel is shown it
    /// is paused here until HideInformationPanel.
    /// </summary>
    private void Start()
    {
        GameManager gm = Singleton<GameManager>.Instance;

        if (gm.GameMode == GameMode.Story)
        {
            // Right after a fresh scene load in story mode, the panel is skipped once.
            // InitializeMission has then already shown the tutorial, and
            // InitializeGameRequirements has already played the drone introduction.
            if (gm.GameSceneJustLoaded)
            {
                gm.GameSceneJustLoaded = false;
            }
            else
            {
                Phase currentPhase = gm.CurrentPhase;

                phaseInformationPanel.Show();
                phaseInformationPanel.Modal = true;
                phaseInformationPanel.AskForExit = true;
                phaseInformationPanel.UpdatePhaseInformationPanel(currentPhase);

                timer.PauseTimer();
            }
        }
        else
        {
            // Arcade always shows its information panel before play.
            arcadeInformationPanel.Show();
            arcadeInformationPanel.Modal = true;
            arcadeInformationPanel.AskForExit = true;

            timer.PauseTimer();
        }

        switch (gm.GameMode)
        {
            case GameMode.Story:
                storyDisplayPanel.gameObject.SetActive(true);
                gameDisplayPanel.gameObject.SetActive(false);

                break;
            // In arcade, the timer and counter get pivot x 0.5, anchor x 0.5 and position x 0,
            // which centers them horizontally.
            case GameMode.Arcade:
                storyDisplayPanel.gameObject.SetActive(false);
                gameDisplayPanel.gameObject.SetActive(true);

                RectTransform timerRectTransform = timer.GetComponent<RectTransform>();
                RectTransform counterRectTransform = counter.GetComponent<RectTransform>();

                timerRectTransform.pivot = new Vector2(0.5f, timerRectTransform.pivot.y);
                counterRectTransform.pivot = new Vector2(0.5f, counterRectTransform.pivot.y);

                timerRectTransform.SetAnchorX(0.5f);
                counterRectTransform.SetAnchorX(0.5f);

                timerRectTransform.SetPosX(0.0f);
                counterRectTransform.SetPosX(0.0f);
                break;
        }

        // When AdCounter is 0, the next ShowInsterticial call will show an ad, so one is requested
        // now in advance.
        if (Singleton<GameManager>.Instance.AdCounter == 0)
        {
            Singleton<GoogleAdsManager>.Instance.RequestInterstitial();
        }
    }

    // MonoBehaviour methods // 

    private void Update()
    { }


    // Public methods //

    public void ActivateHuman(int index)
    {
        // Only the index 1 is special; 0, 2 or any other value activates the second keeper.
        // Neither keeper is ever deactivated here.
        if (index == 1)
        {
            humanGoalkeeper1.SetActive(true);
        }
        else
        {
            humanGoalkeeper2.SetActive(true);
        }
    }


    // Private methods //
    private void ActivateBoosters()
    {
        // Each persisted booster flag maps to one button. This method only activates buttons and
        // never hides them. It runs again after the booster shop closes, so bought boosters
        // appear.
        if (gm.GamePersistentData.BoosterStatus.DoubleMoneyActive)
        {
            boostermenu.ActivateButton(BoosterTypes.DoubleMoney);
        }

        if (gm.GamePersistentData.BoosterStatus.DoubleSwipeActive)
        {
            boostermenu.ActivateButton(BoosterTypes.DoubleSwipe);
        }

        if (gm.GamePersistentData.BoosterStatus.ExtraTime15Active)
        {
            boostermenu.ActivateButton(BoosterTypes.ExtraTime);
        }

        if (gm.GamePersistentData.BoosterStatus.ExtraTime25Active)
        {
            boostermenu.ActivateButton(BoosterTypes.ExtraTime25);
        }

        if (gm.GamePersistentData.BoosterStatus.ExtraTry1Active)
        {
            boostermenu.ActivateButton(BoosterTypes.ExtraTry);
        }

        if (gm.GamePersistentData.BoosterStatus.ExtraTry3Active)
        {
            boostermenu.ActivateButton(BoosterTypes.ExtraTry3);
        }

        if (gm.GamePersistentData.BoosterStatus.MagnetActive)
        {
            boostermenu.ActivateButton(BoosterTypes.Magnet);
        }

        if (gm.GamePersistentData.BoosterStatus.SuperForceActive)
        {
            boostermenu.ActivateButton(BoosterTypes.SuperForce);
        }
    }


    /// <summary>
    /// Submits the lifetime TotalPoints, not the round's score. It is called after a win while
    /// logged in and after a Facebook login succeeds.
    /// </summary>
    private void FacebookRequestSaveScore()
    {
        FacebookScore facebookScore;
        facebookScore = new FacebookScore();
        facebookScore.ScoreValue = (UInt32) gm.GamePersistentData.TotalPoints;

        FacebookManager.Instance.RequestSetScore(facebookScore);
    }


    /// <summary>
    /// Both panels are hidden whatever the mode, since only the one Start showed is visible.
    /// </summary>
    private void HideInformationPanel()
    {
        phaseInformationPanel.Hide();
        arcadeInformationPanel.Hide();

        if (gm.GameMode == GameMode.Story)
        {
            MissionController missionController = gm.CurrentPhase.MissionController;
            MissionRequirements missionRequirements = missionController.Requirements;

            // Plays the drone introduction here when Start showed the panel, because
            // InitializeGameRequirements plays it only on a freshly loaded scene.
            if (missionRequirements.Drone == true)
            {
                randall.SetTrigger("presentacion");
                textoRandall.SetTrigger("presentacion");
            }
        }

        // Resumes the timer Start paused; shooting is not touched.
        timer.ResumeTimer();

        InitializeTutorial();

    }


    /// <summary>
    /// Story mode fills one mission line, at slot 0, and derives stars from the tier set for the
    /// current points. Arcade fills every slot of the pause list, and the win panel at the same
    /// indexes. The mission manager must therefore have at least missionTextList.Length missions.
    /// Stars equal the completed-mission count.
    /// </summary>
    public void UpdatePauseList()
    {
        switch (gm.GameMode)
        {
            case GameMode.Story:
                MissionController missionController = gm.CurrentPhase.MissionController;

                pausemenu.SetMissionText(0, missionController.GetDescription(true));
                pausemenu.SetStars(missionController.TierSet.GetTierForValue(gm.CurrentPoints));

                break;
            case GameMode.Arcade:
                MissionManager missionManager = gm.MissionManager;

                for (int index = 0; index < pausemenu.missionTextList.Length; index++)
                {
                    pausemenu.SetMissionText(index, missionManager[index].GetDescription(true));
                    menuWin.SetMissionText(index, missionManager[index].GetDescription());
                    // Persists the data on each loop pass, before the completion colour is read.
                    gm.SaveData();

                    pausemenu.SetMissionColor(index, missionManager[index].Completed);
                }

                pausemenu.SetStars(missionManager.CompletedMissions);

                break;
        }
    }


    /// <summary>
    /// Resumes from the pause menu. Time.timeScale is left alone because ShowPauseMenu never
    /// changes it.
    /// </summary>
    public void StartButon()
    {



        shootGestureListener.enabled = true;
        pausemenu.Hide();
        timer.ResumeTimer();

    }

    /// <summary>
    /// AdCounter works as a countdown. At 0 an ad is shown and the counter goes back to 2;
    /// otherwise it goes down by one. Starting from 0, ads show on calls 1, 4, 7 and so on, which
    /// is every third call.
    /// </summary>
    private void ShowInsterticial()
    {
        if (Singleton<GameManager>.Instance.AdCounter == 0)
        {
            Singleton<GoogleAdsManager>.Instance.ShowInterstitial();

            Singleton<GameManager>.Instance.AdCounter = 2;
        }
        else
        {
            Singleton<GameManager>.Instance.AdCounter--;
        }


    }

    /// <summary>
    /// Sets the ambient sound, spawns the mode's ball at a random spot, then puts the camera behind
    /// it. Constraints, requirements and, on a fresh load, the tutorial follow.
    /// </summary>
    private void InitializeMission()
    {
        GameManager gameManager = Singleton<GameManager>.Instance;
        Stage currentStage = gameManager.CurrentStage;
        StageDefinition stageDefinition = gm.GetStageDefinition(currentStage.Key);

        AudioClip ambientClip = stageDefinition.AmbientClip;
        float ambientClipVolume = stageDefinition.AmbientClipVolume;

        // Analytics code //
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Start, "GameScene", currentStage.Key, currentStage.Index.ToString());

        Singleton<AudioManager>.Instance.AmbientSoundVolume = ambientClipVolume;
        Singleton<AudioManager>.Instance.PlayAmbientSound(ambientClip);

        // Story mode takes the ball from the current phase; arcade uses the player's current ball.
        string ballKey = string.Empty;
        GameObject ballGameObject = null;

        switch (gm.GameMode)
        {
            case GameMode.Story:
                ballKey = gm.CurrentPhase.BallKey;
                ballGameObject = gm.GetBall(ballKey).gameObject;

                break;
            case GameMode.Arcade:
                ballKey = gm.CurrentBallKey;
                ballGameObject = gm.CurrentBall.gameObject;

                break;
        }

        // The ball lands on the ground (y 0.125) with x in [-15, 15] and z in [11.25, 20], always
        // on the positive-z side of the origin.
        Single ballPositionX = UnityEngine.Random.Range(-15.0f, 15.0f);
        Single ballPositionZ = UnityEngine.Random.Range(11.25f, 20.0f);
        Vector3 ballPosition = new Vector3(ballPositionX, 0.125f, ballPositionZ);

        Instantiate(ballGameObject, ballPosition, Quaternion.identity);

        // The spawned ball must carry the "bola" tag. FindGameObjectWithTag returns a single
        // object, so exactly one tagged ball is expected.
        this.ballInstance = GameObject.FindGameObjectWithTag("bola").GetComponent<Pelota>();
        this.ballInstance.OnRespawnTimeEnded += OnBallRespawn;

        Vector3 ballInstancePosition = ballInstance.transform.position;
        // Angle of the ball's ground position seen from the origin. The camera is pushed 2.75
        // units further out along it. Example: ball at (0, 0.125, 15) gives an angle of π/2, so
        // the camera sits at (0, 1.5, 17.75) looking at the origin.
        Single ballAngle = Mathf.Atan2(ballInstancePosition.z, ballInstancePosition.x);

        Single gameCameraPositionX = ballInstancePosition.x + 2.75f * Mathf.Cos(ballAngle);
        Single gameCameraPositionZ = ballInstancePosition.z + 2.75f * Mathf.Sin(ballAngle);

        gameCamera.transform.position = new Vector3(gameCameraPositionX, 1.5f, gameCameraPositionZ);
        gameCamera.transform.LookAt(Vector3.zero, Vector3.up);

        // PlayerPrefs remembers each ball key, so the ball panel appears once per ball on a
        // device.
        if (!PlayerPrefs.HasKey(ballKey))
        {
            ballPanel.Show(ballKey);
            PlayerPrefs.SetString(ballKey, ballKey);
        }

        // Requirements run after the ball and camera are placed, because PutBarrier reads the ball
        // position and the camera yaw.
        InitializeGameConstraints();
        InitializeGameRequirements();

        // On a fresh load Start skips the information panel, so the tutorial is shown now instead
        // of from HideInformationPanel.
        if (gm.GameSceneJustLoaded)
        {
            InitializeTutorial();
        }
    }

    /// <summary>
    /// Story mode only. The tutorial is created when the phase has a prefab, a menu canvas is set,
    /// and PlayerPrefs has no entry for its key. The key is then stored, so each tutorial appears
    /// once per device.
    /// </summary>
    private void InitializeTutorial()
    {
        if (gm.GameMode == GameMode.Story)
        {
            String tutorialKey = Singleton<GameManager>.Instance.CurrentPhase.TutorialKey;
            GameObject tutorialPrefab = Singleton<GameManager>.Instance.GetTutorial(tutorialKey);

            if ((tutorialPrefab != null) && (menuCanvas != null) && !PlayerPrefs.HasKey(tutorialKey))
            {
                GameObject tutorial = Instantiate(tutorialPrefab);
                // Passing false keeps the prefab's local layout under the canvas instead of
                // preserving its world position.
                tutorial.transform.SetParent(menuCanvas, false);

                PlayerPrefs.SetInt(tutorialKey, 1);
            }
        }
    }


    /// <summary>
    /// First picks a constraint type and value from the story mission or the arcade mode, then
    /// configures the counter or timer to call OnConstraintEnded when it runs out.
    /// </summary>
    private void InitializeGameConstraints()
    {
        MissionConstraintType missionConstraintType = MissionConstraintType.None;
        Int32 constraintValue = 0;

        switch (gm.GameMode)
        {
            case GameMode.Story:
                MissionController missionController = gm.CurrentPhase.MissionController;

                missionConstraintType = missionController.ConstraintType;
                constraintValue = missionController.ConstraintValue;

                break;
            case GameMode.Arcade:
                switch (gm.ArcadeMode)
                {
                    case ArcadeMode.Normal:
                        MissionManager missionManager = gm.MissionManager;

                        missionConstraintType = missionManager.Constraint;

                        switch (missionConstraintType)
                        {
                            case MissionConstraintType.Attempts:
                                // Normal arcade attempts are the stage's base plus the mission
                                // list's minimum. Example: 5 base plus 3 required gives 8, and the
                                // counter below shows 9.
                                constraintValue = gm.CurrentStage.ArcadeAttempts;
                                constraintValue = constraintValue + missionManager.MinimumRequiredAttempts;

                                break;
                            case MissionConstraintType.Time:
                                constraintValue = gm.CurrentStage.ArcadeTime;

                                break;
                            default:
                                constraintValue = 100;

                                break;
                        }

                        break;
                    // TimeTrial always starts at 45 seconds; goals can extend it in
                    // OnGoalDetected.
                    case ArcadeMode.TimeTrial:
                        missionConstraintType = MissionConstraintType.Time;
                        constraintValue = 45;

                        break;
                    // OneFail allows a single attempt, so the counter starts at 2.
                    case ArcadeMode.OneFail:
                        missionConstraintType = MissionConstraintType.Attempts;
                        constraintValue = 1;

                        break;
                    default:
                        missionConstraintType = MissionConstraintType.None;
                        constraintValue = 100;

                        break;
                }

                break;
        }


        switch (missionConstraintType)
        {
            case MissionConstraintType.Attempts:
                counter.gameObject.SetActive(true);
                counter.InfinityMode = false;
                // The counter gets the value plus one. A preserved retry overrides that with 2 and
                // clears limitedConstraint so it applies once.
                counter.CounterValue = constraintValue + 1;

                if (limitedConstraint)
                {
                    counter.CounterValue = 2;
                    limitedConstraint = false;
                }

                counter.OnZero += OnConstraintEnded;

                break;

            case MissionConstraintType.Time:
                timer.gameObject.SetActive(true);

                Single timeToStart = constraintValue;

                if (limitedConstraint)
                {
                    // A preserved retry gets 10 seconds instead of the normal limit.
                    timeToStart = 10.0f;
                    limitedConstraint = false;
                }

                timer.StartTimer(timeToStart);
                timer.OnTimerEnded += OnConstraintEnded;

                break;

            // With no constraint, the counter shows 99 in infinity mode and nothing subscribes
            // OnConstraintEnded. The round therefore never ends from this side.
            default:
                counter.gameObject.SetActive(true);
                counter.CounterValue = 99;
                counter.InfinityMode = true;
                break;
        }
    }


    /// <summary>
    /// Collects the mission's requirements and spawns the obstacles the stage provides. Arcade
    /// modes other than Normal use a freshly constructed MissionRequirements.
    /// </summary>
    private void InitializeGameRequirements()
    {
        MissionRequirements missionRequirements = new MissionRequirements();

        switch (gm.GameMode)
        {
            case GameMode.Story:
                MissionController missionController = gm.CurrentPhase.MissionController;

                missionRequirements = missionController.Requirements;

                break;
            case GameMode.Arcade:
                ArcadeMode arcadeMode = gm.ArcadeMode;

                switch (arcadeMode)
                {
                    case ArcadeMode.Normal:
                        MissionManager missionManager = gm.MissionManager;

                        missionRequirements = missionManager.Requirements;

                        break;
                    default:
                        missionRequirements = new MissionRequirements();

                        break;
                }

                break;
        }

        Stage stage = gm.CurrentStage;
        StageDefinition stageDefinition = gm.GetStageDefinition(stage.Key);

        if (missionRequirements.Barriers == true)
        {
            GameObject barrierPrefab = stageDefinition.BarrierPrefab;

            // A required obstacle is silently skipped when the stage defines no prefab for it.
            if (barrierPrefab != null)
            {
                barrierInstance = Instantiate(barrierPrefab).GetComponent<Barrier>();
                PutBarrier();
            }
        }

        if (missionRequirements.GoalKeeper == true)
        {
            GameObject goalKeeperPrefab = stageDefinition.GoalkeeperPrefab;

            if (goalKeeperPrefab != null)
            {
                goalkeeperInstance = Instantiate(goalKeeperPrefab).GetComponent<Goalkeeper>();

                PutGoalkeeper();
            }
        }

        if (missionRequirements.Drone == true)
        {
            Drone prefab = stageDefinition.DronePrefab;

            if (prefab != null)
            {
                droneInstance = Instantiate<Drone>(prefab);
            }

            // The introduction plays here only on a fresh load; otherwise HideInformationPanel
            // plays it after the panel closes.
            if (gm.GameSceneJustLoaded)
            {
                randall.SetTrigger("presentacion");
                textoRandall.SetTrigger("presentacion");
            }
            var textoPresentacion = textoRandall.GetComponent<Text>();
            // In a Points mission the drone text is replaced with the localized
            // "Randall.Challenge" string.
            if (textoPresentacion != null && Singleton<GameManager>.Instance.CurrentPhase.MissionController.MissionType == MissionType.Points)
            {
                textoPresentacion.text = Localization.GetString("Randall.Challenge");
            }
        }

        if (missionRequirements.Targets == true)
        {
            // The target sits at height 1.2 and z 0.5, with x random in [-2.5, 2.5].
            diana.transform.position = new Vector3(UnityEngine.Random.Range(-2.5f, 2.5f), 1.2f, 0.5f);
        }
    }


    /// <summary>
    /// Puts the barrier at the ball's ground position, turned to the camera's yaw. It then moves 10
    /// units along that local forward, which points where the camera looks. A final rotation of -90
    /// about x and 180 about y is applied, then the barrier is reset and shown. It runs at setup
    /// and at every respawn.
    /// </summary>
    private void PutBarrier()
    {
        if (barrierInstance != null)
        {
            Vector3 ballNextPos = this.ballInstance.transform.position;
            var rotationY = this.gameCamera.transform.rotation.eulerAngles.y;

            barrierInstance.transform.position = new Vector3(ballNextPos.x, 0f, ballNextPos.z);
            barrierInstance.transform.rotation = Quaternion.AngleAxis(rotationY, Vector3.up);

            var localpos = new Vector3(0, 0f, 10f);
            // Translate works in local space here, so the 10 units follow the camera's yaw rather
            // than world z.
            barrierInstance.transform.Translate(localpos);

            barrierInstance.transform.Rotate(new Vector3(-90, 180, 0));

            barrierInstance.Reset();
            barrierInstance.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Each call puts the goalkeeper at z 0.2 with x random in [-2.5, 2.5], then resets it.
    /// </summary>
    private void PutGoalkeeper()
    {
        if (goalkeeperInstance != null)
        {


            goalkeeperInstance.transform.position = new Vector3(UnityEngine.Random.Range(-2.5f, 2.5f), 0f, 0.2f);


            goalkeeperInstance.Reset();
        }
    }

    /// <summary>
    /// The effect is parented to the ball without keeping its world position, so it follows the
    /// ball. It is skipped when GameManager has no prefab for the key.
    /// </summary>
    private void AddDoubleSwipeParticleEffect()
    {
        GameObject prefab = Singleton<GameManager>.Instance.GetParticleEffect("Booster.DoubleSwipe");

        if (prefab != null)
        {
            doubleSwipeParticleEffect = Instantiate<GameObject>(prefab);
            doubleSwipeParticleEffect.transform.SetParent(ballInstance.transform, false);
        }
    }


    /// <summary>
    /// One copy goes on the ball and one on each squad point, pushed to local z 0.1. Every copy is
    /// tracked so OnBallRespawn can destroy it.
    /// </summary>
    private void AddMagnetParticleEffect()
    {
        GameObject prefab = Singleton<GameManager>.Instance.GetParticleEffect("Booster.Magnet");

        if (prefab != null)
        {
            GameObject ballParticle = Instantiate<GameObject>(prefab);
            ballParticle.transform.SetParent(ballInstance.transform, false);
            magnetParticleEffectList.Add(ballParticle);

            foreach (Transform squadPoint in squadPointList)
            {
                GameObject squadParticle = Instantiate<GameObject>(prefab);
                squadParticle.transform.SetParent(squadPoint.transform, false);
                squadParticle.transform.SetPositionZ(0.1f, TransformSpace.Local);
                magnetParticleEffectList.Add(squadParticle);
            }
        }
    }


    /// <summary>
    /// Parented to the ball like the double-swipe effect and destroyed at the next respawn.
    /// </summary>
    private void AddSuperForceParticleEffect()
    {
        GameObject prefab = Singleton<GameManager>.Instance.GetParticleEffect("Booster.SuperForce");

        if (prefab != null)
        {
            superForceParticleEffect = Instantiate<GameObject>(prefab);
            superForceParticleEffect.transform.SetParent(ballInstance.transform, false);
        }
    }


    /// <summary>
    /// Ends the round as a win, unless a loss was already recorded. It sends analytics, awards
    /// stars and money, unlocks the next story phase, updates lifetime stats, saves, and posts the
    /// score to Facebook.
    /// </summary>
    public void MissionComplete()
    {
        // Restores normal time first, since OpenDirectBoosterBuyPanel may have frozen it at 0.
        Time.timeScale = 1;

        if (gameLose)
            return;

        gameWin = true;

        timer.PauseTimer();

        var score = Singleton<GameManager>.Instance.CurrentPoints;

        // Analytics code
        if (gm.GameMode == GameMode.Story)
        {
            Phase currentPhase = gm.CurrentPhase;
            var currentPhaseDescriptor = string.Format("{0},{1}", currentPhase.StageKey, currentPhase.Index);

            Singleton<FacebookManager>.Instance.LogCustomEvent("level_complete", currentPhaseDescriptor);
            Singleton<GameManager>.Instance.GoogleAnalyticsInstance.LogEvent("Phase ended", "Win", currentPhaseDescriptor, score);

            // GameMetrics code
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(
                GameAnalyticsSDK.GAProgressionStatus.Complete,
                "GameScene",
                Singleton<GameManager>.Instance.CurrentStage.Key,
                Singleton<GameManager>.Instance.CurrentStage.Index.ToString(),
                score
            );

        }
        else
        {

            FacebookManager.Instance.LogCustomEvent("arcade_complete", string.Empty);
            Singleton<GameManager>.Instance.GoogleAnalyticsInstance.LogEvent("Arcade ended", "Win", string.Empty, score);

            // GameMetrics code
            GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(
                GameAnalyticsSDK.GAProgressionStatus.Complete,
                "GameScene",
                "Arcade",
                string.Empty,
                score
            );

        }

        menuWin.Show();

        Singleton<AudioManager>.Instance.PlaySoundEffect(ganar);

        shootGestureListener.enabled = false;

        if (gm.GameMode == GameMode.Story)
        {
            Phase currentPhase = gm.CurrentPhase;

            MissionController missionController = currentPhase.MissionController;
            // Stars only ever rise. Experience is the gain over the previous best, clamped at
            // zero. Example: best 1, now 3 gives 2 experience and stores 3. A later run with 2
            // stars gives 0 and keeps 3.
            Int32 achievedStars = currentPhase.AchievedStars;
            Int32 achievableStars = missionController.TierSet.GetTierForValue(score);

            if (achievableStars > achievedStars)
            {
                currentPhase.AchievedStars = achievableStars;
            }

            menuWin.SetLitStars(achievableStars);

            Int32 experienceToGain = Mathf.Max(achievableStars - achievedStars, 0);
            gm.GamePersistentData.Stars += experienceToGain;
            menuWin.SetExperienceToGain(experienceToGain);

            // Example: phase money 100 with one DoubleMoney click (multiplier 2) pays 200.
            Int32 moneyToGain = currentPhase.Money * moneyMultiplier;
            gm.GamePersistentData.Money += moneyToGain;
            menuWin.SetMoneyToGain(moneyToGain);

            currentPhase.RegisterCompletion(score);
            Phase nextPhase = gm.NextPhase;

            if (nextPhase != null)
            {
                nextPhase.Locked = false;
            }
        }
        else
        {
            MissionManager missionManager = gm.MissionManager;

            // Arcade lights one star per completed mission and hides the star display.
            menuWin.SetLitStars(missionManager.CompletedMissions);
            menuWin.SetStarDisplayActive(false);
            Int32 moneyToGain = 0;

            // Only completed missions pay. Example: yields 50 and 30 with a multiplier of 2 give
            // 160.
            foreach (Mission mission in missionManager)
            {
                if (mission.Completed)
                {
                    moneyToGain = moneyToGain + mission.MoneyYield;
                }
            }

            moneyToGain = moneyToGain * moneyMultiplier;
            gm.GamePersistentData.Money += moneyToGain;
            menuWin.SetMoneyToGain(moneyToGain);
        }

        // Lifetime stats are updated for both modes before the single SaveData call.
        gm.GamePersistentData.TotalMatches++;
        gm.GamePersistentData.TotalPoints += gm.CurrentPoints;
        Int32 matchRecord = gm.GamePersistentData.MatchRecord;
        gm.GamePersistentData.MatchRecord = Mathf.Max(matchRecord, gm.CurrentPoints);

        gm.SaveData();

        if (FacebookManager.Instance.LoggedIn == true)
        {
            FacebookRequestSaveScore();
        }
    }


    /// <summary>
    /// Ends the round as a loss, unless a win was already recorded. The ball is locked and input
    /// stopped at once; the fail menu follows after a 2-second coroutine.
    /// </summary>
    public void MissionFailed()
    {
        // WaitForSeconds runs on scaled time, so the time scale must not be 0 here or the menu
        // would never appear.
        Time.timeScale = 1;

        if (gameWin) return;

        ninoLoose.SetBool("loose", true);

        gameLose = true;
        GameObject go = GameObject.FindGameObjectWithTag("bola");
        if (null != go)
        {
            // Locks the ball so nothing more happens on the field while the fail menu is pending.
            go.GetComponent<Pelota>().SetLock(true);
        }

        timer.PauseTimer();
        Singleton<AudioManager>.Instance.PlaySoundEffect(ohhNino);
        shootGestureListener.enabled = false;


        Singleton<GameManager>.Instance.GamePersistentData.TotalMatches++;

        StartCoroutine(RetrasoMenuLoose(2.0f));
    }

    /// <summary>
    /// Sends fail analytics and shows the fail menu after the delay. The Facebook and Google events
    /// are story only; the GameAnalytics event is sent in both modes.
    /// </summary>
    IEnumerator RetrasoMenuLoose(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        if (gm.GameMode == GameMode.Story)
        {
            Phase currentPhase = Singleton<GameManager>.Instance.CurrentPhase;
            var currentPhaseDescriptor = string.Format("{0},{1}", currentPhase.StageKey, currentPhase.Index);

            Singleton<FacebookManager>.Instance.LogCustomEvent("level_failed", currentPhaseDescriptor);
            Singleton<GameManager>.Instance.GoogleAnalyticsInstance.LogEvent("Phase ended", "Fail", currentPhaseDescriptor, 0);
        }

        // GameMetrics code
        GameAnalyticsSDK.GameAnalytics.NewProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail, "GameScene", Singleton<GameManager>.Instance.CurrentStage.Key, Singleton<GameManager>.Instance.CurrentStage.Index.ToString());

        menuFail.Show();

        Singleton<AudioManager>.Instance.PlaySoundEffect(perder);



    }


    /// <summary>
    /// Freezes play while the shop is open: timer paused, input off, time scale 0.
    /// OnDirectBoosterBuyPanelClosed reverses each step.
    /// </summary>
    public void OpenDirectBoosterBuyPanel()
    {
        directBoosterBuyPanel.Show();
        timer.PauseTimer();
        shootGestureListener.enabled = false;
        Time.timeScale = 0;
    }


    /// <summary>
    /// Pauses through the timer and the shoot listener only, leaving Time.timeScale as it is, and
    /// refreshes the mission lines shown.
    /// </summary>
    public void ShowPauseMenu()
    {
        pausemenu.Show(PausePanelController.PausePanelShowMode.PausingGame);

        shootGestureListener.enabled = false;

        timer.PauseTimer();
        this.UpdatePauseList();
    }
    #region Callback Methods

    private void OnFacebookLoginSuccess()
    {
        FacebookRequestSaveScore();
    }


    /// <summary>
    /// Handles the ball's OnRespawnTimeEnded, which follows IniciarRespawn. Clears the shot
    /// latches, moves the obstacles for the next shot, settles drone and crossbar state, and
    /// removes booster visuals.
    /// </summary>
    private void OnBallRespawn()
    {
        goalDetected = false;
        postDetected = false;
        targetDetected = false;

        PutBarrier();
        PutGoalkeeper();

        if (droneHasBeenHit == true)
        {
            droneHasBeenHit = false;
        }
        else
        {
            // A shot without a drone hit counts as a Fail in a Destroy mission.
            MissionController missionController = gm.CurrentPhase.MissionController;

            if (missionController.MissionType == MissionType.Destroy)
            {
                missionController.RegisterGameplayEvent(GameplayEvents.Fail);
            }
        }

        // A scoring crossbar hit keeps the escalated postPoints for the next shot; a shot without
        // one resets it to 20.
        if (postHasBeenHit == true)
        {
            postHasBeenHit = false;
        }
        else
        {
            postPoints = 20;
        }

        // Booster visuals last one shot and are removed here.
        Destroy(doubleSwipeParticleEffect);
        Destroy(superForceParticleEffect);

        foreach (GameObject magnetParticleEffect in magnetParticleEffectList)
        {
            Destroy(magnetParticleEffect);
        }
    }


    private void OnDirectBoosterBuyPanelClosed()
    {
        directBoosterBuyPanel.Hide();
        timer.ResumeTimer();
        shootGestureListener.enabled = true;

        Time.timeScale = 1;
        ActivateBoosters();
    }


    /// <summary>
    /// Called when the counter or timer reaches zero. In story Points missions it checks
    /// MissionCompleted to pick win or loss. Other story missions, and every arcade round, end as
    /// failures here.
    /// </summary>
    private void OnConstraintEnded()
    {
        switch (gm.GameMode)
        {

            case GameMode.Story:

                MissionController missionController = gm.CurrentPhase.MissionController;

                if (missionController.MissionType == MissionType.Points)
                {
                    if (missionController.MissionCompleted == true)
                    {
                        MissionComplete();
                    }

                    else
                    {
                        MissionFailed();
                    }

                }

                else
                {
                    MissionFailed();
                }
                break;

            case GameMode.Arcade:
                MissionFailed();
                break;
        }


    }

    /// <summary>
    /// Callback tha catch gol event on the game..
    /// </summary>
    /// <param name="goalInfo">Have info about goal gye type etc.</param>
    private void OnGoalDetected(GoalInfo goalInfo)
    {
        // Latch: only the first goal of a shot counts, and it also blocks post and target scoring
        // until respawn.
        if (goalDetected == false)
        {
            goalDetected = true;
            postDetected = true;
            targetDetected = true;
            // Lifetime goals count in every mode, even when the goal is a wrong move.
            gm.GamePersistentData.TotalGoals++;

            if (gm.GameMode == GameMode.Story)
            {
                ballInstance.IniciarRespawn();

                MissionController missionController = gm.CurrentPhase.MissionController;

                // In target, Points and HitsCrossbar missions a goal is a wrong move and scores
                // nothing.
                if (missionController.Requirements.Targets == true || missionController.MissionType == MissionType.Points || missionController.MissionType == MissionType.HitsCrossbar)
                {

                    textPopupCanvas.ShowWrongMove(goalInfo.WorldPosition);
                }
                else
                {

                    ninoGol.SetBool("gol", true);
                    // The pitch is randomized between 0.932 and 1.044.
                    Singleton<AudioManager>.Instance.PlaySoundEffect(goalNino, UnityEngine.Random.Range(0.932f, 1.044f));
                    Singleton<AudioManager>.Instance.PlaySoundEffect(goalAudio);

                    // Story values are Normal 10, Sideways 30, Upper 60 and Squad 90. Only Squad
                    // registers GoalBordered; the others register GoalNormal.
                    switch (goalInfo.Type)
                    {
                        case GoalTypes.Normal:
                            missionController.RegisterGameplayEvent(GameplayEvents.GoalNormal);
                            missionController.RegisterGameplayPoints(10);
                            gm.CurrentPoints = gm.CurrentPoints + 10;
                            textPopupCanvas.ShowGoalPoints(goalInfo.WorldPosition, 10);

                            break;
                        case GoalTypes.Sideways:
                            missionController.RegisterGameplayEvent(GameplayEvents.GoalNormal);
                            missionController.RegisterGameplayPoints(30);
                            gm.CurrentPoints = gm.CurrentPoints + 30;
                            textPopupCanvas.ShowGoalPoints(goalInfo.WorldPosition, 30);

                            break;
                        case GoalTypes.Upper:
                            missionController.RegisterGameplayEvent(GameplayEvents.GoalNormal);
                            missionController.RegisterGameplayPoints(60);
                            gm.CurrentPoints = gm.CurrentPoints + 60;
                            textPopupCanvas.ShowGoalPoints(goalInfo.WorldPosition, 60);

                            break;
                        case GoalTypes.Squad:
                            missionController.RegisterGameplayEvent(GameplayEvents.GoalBordered);
                            missionController.RegisterGameplayPoints(90);
                            gm.CurrentPoints = gm.CurrentPoints + 90;
                            textPopupCanvas.ShowGoalPoints(goalInfo.WorldPosition, 90);

                            break;
                    }
                }

            }
            else // MODE ARCADE
            {
                // Arcade uses the same point values. Only the Normal arcade mode feeds the mission
                // manager, and only TimeTrial extends the timer.
                ballInstance.IniciarRespawn();
                ninoGol.SetBool("gol", true);
                Singleton<AudioManager>.Instance.PlaySoundEffect(goalNino, UnityEngine.Random.Range(0.932f, 1.044f));
                Singleton<AudioManager>.Instance.PlaySoundEffect(goalAudio);

                switch (goalInfo.Type)
                {
                    case GoalTypes.Normal:
                        if (gm.ArcadeMode == ArcadeMode.Normal)
                        {
                            MissionManager missionManager = gm.MissionManager;
                            missionManager.RegisterMissionEvent(GameplayEvents.GoalNormal, 0);
                            missionManager.RegisterMissionEvent(GameplayEvents.PointsByGoal, 10);
                        }

                        gm.CurrentPoints = gm.CurrentPoints + 10;
                        textPopupCanvas.ShowGoalPoints(goalInfo.WorldPosition, 10);

                        if (gm.ArcadeMode == ArcadeMode.TimeTrial)
                        {
                            // TimeTrial adds 1, 2, 5 and 5 seconds for Normal, Sideways, Upper and
                            // Squad goals. Example: an Upper goal gives 60 points and 5 extra
                            // seconds.
                            timer.ExtendTimer(1.0f);
                            textPopupCanvas.ShowTimeExtendText(goalInfo.WorldPosition + Vector3.down, 1);
                        }

                        break;
                    case GoalTypes.Sideways:
                        if (gm.ArcadeMode == ArcadeMode.Normal)
                        {
                            MissionManager missionManager = gm.MissionManager;
                            missionManager.RegisterMissionEvent(GameplayEvents.GoalNormal, 0);
                            missionManager.RegisterMissionEvent(GameplayEvents.PointsByGoal, 30);
                        }

                        gm.CurrentPoints = gm.CurrentPoints + 30;
                        textPopupCanvas.ShowGoalPoints(goalInfo.WorldPosition, 30);

                        if (gm.ArcadeMode == ArcadeMode.TimeTrial)
                        {
                            timer.ExtendTimer(2.0f);
                            textPopupCanvas.ShowTimeExtendText(goalInfo.WorldPosition + Vector3.down, 2);
                        }

                        break;
                    case GoalTypes.Upper:
                        if (gm.ArcadeMode == ArcadeMode.Normal)
                        {
                            MissionManager missionManager = gm.MissionManager;
                            missionManager.RegisterMissionEvent(GameplayEvents.GoalNormal, 0);
                            missionManager.RegisterMissionEvent(GameplayEvents.PointsByGoal, 60);
                        }

                        gm.CurrentPoints = gm.CurrentPoints + 60;
                        textPopupCanvas.ShowGoalPoints(goalInfo.WorldPosition, 60);

                        if (gm.ArcadeMode == ArcadeMode.TimeTrial)
                        {
                            timer.ExtendTimer(5.0f);
                            textPopupCanvas.ShowTimeExtendText(goalInfo.WorldPosition + Vector3.down, 5);
                        }

                        break;
                    case GoalTypes.Squad:
                        if (gm.ArcadeMode == ArcadeMode.Normal)
                        {
                            MissionManager missionManager = gm.MissionManager;
                            missionManager.RegisterMissionEvent(GameplayEvents.GoalBordered, 0);
                            missionManager.RegisterMissionEvent(GameplayEvents.PointsByGoal, 90);
                        }

                        gm.CurrentPoints = gm.CurrentPoints + 90;
                        textPopupCanvas.ShowGoalPoints(goalInfo.WorldPosition, 90);

                        if (gm.ArcadeMode == ArcadeMode.TimeTrial)
                        {
                            timer.ExtendTimer(5.0f);
                            textPopupCanvas.ShowTimeExtendText(goalInfo.WorldPosition + Vector3.down, 5);
                        }

                        break;
                }

            }

        }


    }


    /// <summary>
    /// Ignored once a goal, target or scoring crossbar has latched the shot. Every accepted hit
    /// starts the respawn and plays the ball's collision sound at the ball.
    /// </summary>
    private void OnPostDetected()
    {
        if (postDetected == false)
        {
            ballInstance.IniciarRespawn();

            // Parche de colision de poste
            AudioClip ballCollisionSound = ballInstance.ballCollisionSound;

            Singleton<AudioManager>.Instance.PlaySoundEffect(ballCollisionSound, ballInstance.gameObject);


            switch (gm.GameMode)
            {
                case GameMode.Story:
                    MissionController missionController = gm.CurrentPhase.MissionController;

                    // Every story crossbar hit is registered, whatever the mission type.
                    missionController.RegisterGameplayEvent(GameplayEvents.HitCrossbar);

                    if (missionController.MissionType == MissionType.HitsCrossbar)
                    {
                        // Only HitsCrossbar missions latch the shot here. In other missions a
                        // later goal on the same shot can still count.
                        goalDetected = true;
                        postDetected = true;
                        targetDetected = true;
                        ninoPost.SetBool("post", true);

                        textPopupCanvas.TemporaryCancelWrongMove();
                        Singleton<AudioManager>.Instance.PlaySoundEffect(goalNino, UnityEngine.Random.Range(0.932f, 1.044f));
                        Singleton<AudioManager>.Instance.PlaySoundEffect(goalAudio);
                        gm.CurrentPoints = gm.CurrentPoints + postPoints;
                        textPopupCanvas.ShowPostPoints(ballInstance.transform.position, postPoints);
                        postHasBeenHit = true;

                        // Escalation ladder: 20, 50, 80, 120, 180, then 250, where it stays.
                        // Example: three scoring hits in a row pay 20, 50 and 80, and the next
                        // would pay 120.
                        if (postPoints <= 20)
                        {
                            postPoints = 50;
                        }
                        else if (postPoints <= 50)
                        {
                            postPoints = 80;
                        }
                        else if (postPoints <= 80)
                        {
                            postPoints = 120;
                        }
                        else if (postPoints <= 120)
                        {
                            postPoints = 180;
                        }
                        else
                        {
                            postPoints = 250;
                        }
                    }

                    else
                    {
                        postEffect.text = Localization.GetString("GameplayEvent.Crossbar");
                        postEffect.gameObject.SetActive(true);
                    }

                    break;
                // Arcade crossbar hits give no points; they register an event and show the
                // message.
                case GameMode.Arcade:
                    MissionManager missionManager = gm.MissionManager;
                    missionManager.RegisterMissionEvent(GameplayEvents.HitCrossbar, 0);

                    postEffect.text = Localization.GetString("GameplayEvent.Crossbar");
                    postEffect.gameObject.SetActive(true);

                    break;
            }
        }
    }

    /// <summary>
    /// score comes from the Diana event. The first target hit latches the shot, adds those points,
    /// and feeds the story mission or the arcade mission manager. In arcade this happens in every
    /// mode, unlike goals.
    /// </summary>
    private void OnTargetHit(Int32 score)
    {
        if (targetDetected == false)
        {
            goalDetected = true;
            postDetected = true;
            targetDetected = true;

            textPopupCanvas.TemporaryCancelWrongMove();
            Singleton<AudioManager>.Instance.PlaySoundEffect(goalNino, UnityEngine.Random.Range(0.932f, 1.044f));
            Singleton<AudioManager>.Instance.PlaySoundEffect(goalAudio);
            ninoCool.SetBool("diana", true);
            gm.CurrentPoints = gm.CurrentPoints + score;
            textPopupCanvas.ShowTargetPoints(ballInstance.transform.position, score);

            switch (gm.GameMode)
            {
                case GameMode.Story:
                    MissionController missionController = gm.CurrentPhase.MissionController;

                    missionController.RegisterGameplayEvent(GameplayEvents.HitTarget);
                    missionController.RegisterGameplayPoints(score);

                    break;
                case GameMode.Arcade:
                    MissionManager missionManager = gm.MissionManager;

                    missionManager.RegisterMissionEvent(GameplayEvents.HitTarget, 0);
                    missionManager.RegisterMissionEvent(GameplayEvents.PointsByTarget, score);

                    break;
            }
        }
    }


    /// <summary>
    /// A booster picked up during play marks that booster as owned, activates its button, and gives
    /// 50 points. The points and popup, 1.1 below the ball, need a "bola" object.
    /// </summary>
    private void OnBoosterTaken(BoosterTypes boosterType)
    {
        switch (boosterType)
        {
            case BoosterTypes.DoubleMoney:
                gm.GamePersistentData.BoosterStatus.DoubleMoneyActive = true;
                break;
            case BoosterTypes.DoubleSwipe:
                gm.GamePersistentData.BoosterStatus.DoubleSwipeActive = true;
        break;
            case BoosterTypes.ExtraTime:
                gm.GamePersistentData.BoosterStatus.ExtraTime15Active = true;
                break;
            case BoosterTypes.ExtraTime25:
                gm.GamePersistentData.BoosterStatus.ExtraTime25Active = true;
                break;
            case BoosterTypes.ExtraTry:
                gm.GamePersistentData.BoosterStatus.ExtraTry1Active = true;
                break;
            case BoosterTypes.ExtraTry3:
                gm.GamePersistentData.BoosterStatus.ExtraTry3Active = true;
                break;
            case BoosterTypes.Magnet:
                gm.GamePersistentData.BoosterStatus.MagnetActive = true;
                break;
            case BoosterTypes.SuperForce:
                gm.GamePersistentData.BoosterStatus.SuperForceActive = true;
        break;
        }

        boostermenu.ActivateButton(boosterType);
        GameObject gObject = GameObject.FindGameObjectWithTag("bola");

        if (gObject != null)
        {
            textPopupCanvas.ShowBoosterPoints(gObject.transform.position + new Vector3(0,-1.1f,0),50);
            gm.CurrentPoints = gm.CurrentPoints + 50;
        }
    }


    /// <summary>
    /// Using a booster clears its owned flag and applies it right away. Money doubles the
    /// multiplier, time adds 15 or 25 seconds, tries add 1 or 3 to the counter, and Magnet and
    /// SuperForce enable their effects and visuals.
    /// </summary>
    private void OnBoosterClick(BoosterTypes boosterType)
    {
        switch (boosterType)
        {
            case BoosterTypes.DoubleMoney:
                gm.GamePersistentData.BoosterStatus.DoubleMoneyActive = false;
                moneyMultiplier = moneyMultiplier * 2;

                break;
            case BoosterTypes.DoubleSwipe:
                gm.GamePersistentData.BoosterStatus.DoubleSwipeActive = false;
                doubleSwipeEnabled = true;
                AddDoubleSwipeParticleEffect();

                break;
            case BoosterTypes.ExtraTime:
                gm.GamePersistentData.BoosterStatus.ExtraTime15Active = false;
                timer.ExtendTimer(15.0f);
                //accederEl timer y actituralizarlo añadiendo 15 
                break;

            case BoosterTypes.ExtraTime25:
                gm.GamePersistentData.BoosterStatus.ExtraTime25Active = false;
                timer.ExtendTimer(25.0f);
                //accederEl timer y actituralizarlo añadiendo 25
                break;
            case BoosterTypes.ExtraTry:
                gm.GamePersistentData.BoosterStatus.ExtraTry1Active = false;
                counter.CounterValue = counter.CounterValue + 1;

                break;
            case BoosterTypes.ExtraTry3:
                gm.GamePersistentData.BoosterStatus.ExtraTry3Active = false;
                counter.CounterValue = counter.CounterValue + 3;

                break;

            case BoosterTypes.Magnet:
                gm.GamePersistentData.BoosterStatus.MagnetActive = false;
                ballInstance.MagnetEnabled = true;
                AddMagnetParticleEffect();


                break;

            case BoosterTypes.SuperForce:
                gm.GamePersistentData.BoosterStatus.SuperForceActive = false;
                superForceEnabled = true;
                AddSuperForceParticleEffect();


                break;
        }
    }


    /// <summary>
    /// Records when and where the video was watched, then reloads with PreserveProgress set. The
    /// next Awake keeps the points and allows 2 attempts or 10 seconds.
    /// </summary>
    private void OnVideoWatched()
    {
        Singleton<GameManager>.Instance.LastVideoView = DateTime.Now;
        Singleton<GameManager>.Instance.LastVideoStage = Singleton<GameManager>.Instance.CurrentStage.Key;
        Singleton<GameManager>.Instance.LastVideoPhase = Singleton<GameManager>.Instance.CurrentPhase.Index;
        Singleton<GameManager>.Instance.PreserveProgress = true;
        SceneManager.LoadScene("GameScene");
    }


    /// <summary>
    /// Deducts the retry price shown on the fail panel and logs it to Facebook, Google Analytics
    /// and GameAnalytics. It then reloads with PreserveProgress set, like a video retry.
    /// </summary>
    private void RepeatPhasePaying()
    {
        int spentBills = menuFail.RetryPanel.MoneyAmount;
        gm.GamePersistentData.Money -= spentBills;

        string transactionId = "retry";

        switch (gm.GameMode)
        {
            case GameMode.Story:
                Phase currentPhase = gm.CurrentPhase;
                // Example: stage key "k" and phase index 2 give "retry_k_2"; arcade gives
                // "retry_arcade".
                transactionId += string.Format("_{0}_{1}", currentPhase.StageKey, currentPhase.Index);

                break;
            case GameMode.Arcade:
                transactionId += "_arcade";

                break;
        }


        Singleton<FacebookManager>.Instance.LogSoftPurchase(transactionId, spentBills);

        // Analytics code //
        Singleton<GameManager>.Instance.GoogleAnalyticsInstance.LogEvent("In-game purchase", "Retry", transactionId, spentBills);

        // GameMetrics code
        GameAnalyticsSDK.GameAnalytics.NewResourceEvent(GameAnalyticsSDK.GAResourceFlowType.Sink, "Bills", spentBills, "Retry", "Retry");


        Singleton<GameManager>.Instance.PreserveProgress = true;
        SceneManager.LoadScene("GameScene");
    }

    #endregion

    #region Button Methods

    /// <summary>
    /// Story mode returns to the phase selector; arcade returns to the main tab.
    /// </summary>
    public void ExitToMainMenu()
    {
        gm.MainMenuMode = MainMenuMode.ShowPhaseSelector;

        if (gm.GameMode == GameMode.Arcade)
        {
            gm.MainMenuMode = MainMenuMode.ShowMainTab;
        }

        SceneManager.LoadScene("Main menu");
    }

    /// <summary>
    /// NextStage must exist here, because its Key is read without a null check.
    /// </summary>
    public void ExitToMainMenuGoingToNext()
    {
        Stage nextStage = gm.NextStage;

        Singleton<GameManager>.Instance.SetCurrentStage(nextStage.Key);
        gm.MainMenuMode = MainMenuMode.ShowStageSelector;

        SceneManager.LoadScene("Main menu");
    }

    /// <summary>
    /// Story mode resets and selects the next phase before reloading, or goes to the phase selector
    /// when there is none. Arcade generates a new mission list for the current stage index.
    /// PreserveProgress stays unset, so Awake zeroes the points.
    /// </summary>
    public void ContinueAfterWin()
    {
        if (gm.GameMode == GameMode.Story)
        {
            Phase nextPhase = gm.NextPhase;

            if (nextPhase != null)
            {
                nextPhase.MissionController.ResetProgress();

                gm.SetCurrentPhase(nextPhase.StageKey, nextPhase.Index);
                SceneManager.LoadScene("GameScene");
            }
            else
            {
                gm.MainMenuMode = MainMenuMode.ShowPhaseSelector;
                SceneManager.LoadScene("Main menu");
            }
        }
        else
        {
            Int32 currentStageIndex = gm.CurrentStage.Index;
            gm.MissionManager.GenerateNewMissionList(currentStageIndex);
            SceneManager.LoadScene("GameScene");
        }
    }

    /// <summary>
    /// Resets both the story mission controller and the arcade mission manager whatever the mode,
    /// then reloads. Awake zeroes the points because PreserveProgress is not set.
    /// </summary>
    public void RepeatLevel()
    {
        Singleton<GameManager>.Instance.CurrentPhase.MissionController.ResetProgress();
        Singleton<GameManager>.Instance.MissionManager.ResetProgress();

        SceneManager.LoadScene("GameScene");
    }


    #endregion Button Methods




}
