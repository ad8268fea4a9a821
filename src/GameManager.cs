/*
 * The game's persistent manager, created from the "Game manager" prefab and kept across scenes. At
 * start it loads the translations, reads the stages and phases from the Stages data file and
 * restores the saved data (totals and boosters, stage/phase progress, the arcade missions) from
 * PlayerPrefs. It holds the state that travels between scenes (mode, current stage, phase and
 * ball, points of the game being played, video and ad counters) and finds the assets that the
 * prefab's inspector lists give by key: stage definitions, balls, in-game tutorials and particles.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Prefab("Game manager", true)]
public class GameManager : Singleton<GameManager>
{
    /// <summary>
    /// A ball: its key, the prefab that carries Pelota and its icon.
    /// </summary>
    [Serializable]
    public class BallEntry
    {
        public string key;
        public Pelota prefab;
        public Sprite icon;
    }

    /// <summary>
    /// A prefab found by key (in-game tutorials, booster particle effects).
    /// </summary>
    [Serializable]
    public class PrefabEntry
    {
        public string key;
        public GameObject prefab;
    }

    private const string StagesResource = "Stages";
    private const string PersistentDataKey = "GamePersistentData";
    private const string GameProgressKey = "GameProgress";
    private const string MissionManagerKey = "MissionManager";
    private const string DefaultBallKey = "Ball.Can";
    private const string StageNotificationKey = "StageNotification.{0}";
    private const string ComingSoonNotificationKey = "StageNotification.CommingSoon";

    [SerializeField]
    private List<StageDefinition> stageDefinitionList = new List<StageDefinition>();

    [SerializeField]
    private List<BallEntry> ballList = new List<BallEntry>();

    [SerializeField]
    private List<PrefabEntry> tutorialList = new List<PrefabEntry>();

    [SerializeField]
    private List<PrefabEntry> particleEffectList = new List<PrefabEntry>();

    private string gameLanguage = "en";
    private int currentPoints;
    private GameMode gameMode = GameMode.Story;
    private ArcadeMode arcadeMode = ArcadeMode.Normal;
    private MainMenuMode mainMenuMode = MainMenuMode.ShowMainTab;
    private string currentStageKey;
    private int currentPhaseIndex = 1;
    private string currentBallKey = DefaultBallKey;

    private GamePersistentData gamePersistentData = new GamePersistentData();
    private GameProgress gameProgress = new GameProgress(null);
    private MissionManager missionManager = new MissionManager();
    private GoogleAnalyticsV4 googleAnalyticsInstance;

    // An interstitial is shown when it reaches 0 (every third time).
    private int adCounter = 2;
    private DateTime lastVideoView = DateTime.MinValue;
    private string lastVideoStage = string.Empty;
    private int lastVideoPhase;
    private bool preserveProgress;
    private bool gameSceneJustLoaded;

    public event Action<string> OnGameLanguageChanged = delegate {};

    public event Action<int> OnCurrentPointsChanged = delegate {};

    #region Properties

    public string GameLanguage
    {
        get { return this.gameLanguage; }
        set
        {
            this.gameLanguage = value;
            this.OnGameLanguageChanged(value);
        }
    }

    public int CurrentPoints
    {
        get { return this.currentPoints; }
        set
        {
            this.currentPoints = value;
            this.OnCurrentPointsChanged(value);
        }
    }

    public GameMode GameMode
    {
        get { return this.gameMode; }
        set { this.gameMode = value; }
    }

    public ArcadeMode ArcadeMode
    {
        get { return this.arcadeMode; }
        set { this.arcadeMode = value; }
    }

    public MainMenuMode MainMenuMode
    {
        get { return this.mainMenuMode; }
        set { this.mainMenuMode = value; }
    }

    public GamePersistentData GamePersistentData
    {
        get { return this.gamePersistentData; }
    }

    public GameProgress GameProgress
    {
        get { return this.gameProgress; }
    }

    public MissionManager MissionManager
    {
        get { return this.missionManager; }
    }

    public Stage CurrentStage
    {
        get { return this.GetStage(this.currentStageKey); }
    }

    public Phase CurrentPhase
    {
        get
        {
            Stage stage = this.CurrentStage;
            return stage != null ? stage.GetPhase(this.currentPhaseIndex) : null;
        }
    }

    /// <summary>
    /// The stage after the current one, or null after the last.
    /// </summary>
    public Stage NextStage
    {
        get
        {
            Stage stage = this.CurrentStage;
            Stage nextStage = null;

            if (stage != null)
            {
                foreach (Stage other in this.gameProgress.GameStageList)
                {
                    if (other.Index > stage.Index && (nextStage == null || other.Index < nextStage.Index))
                    {
                        nextStage = other;
                    }
                }
            }

            return nextStage;
        }
    }

    /// <summary>
    /// The phase after the current one in the same stage, or null after the last.
    /// </summary>
    public Phase NextPhase
    {
        get
        {
            Stage stage = this.CurrentStage;
            return stage != null ? stage.GetPhase(this.currentPhaseIndex + 1) : null;
        }
    }

    public string CurrentBallKey
    {
        get { return this.currentBallKey; }
        set { this.currentBallKey = value; }
    }

    public Pelota CurrentBall
    {
        get { return this.GetBall(this.currentBallKey); }
    }

    public GoogleAnalyticsV4 GoogleAnalyticsInstance
    {
        get
        {
            if (this.googleAnalyticsInstance == null)
            {
                this.googleAnalyticsInstance = this.GetComponent<GoogleAnalyticsV4>();

                if (this.googleAnalyticsInstance == null)
                {
                    this.googleAnalyticsInstance = this.gameObject.AddComponent<GoogleAnalyticsV4>();
                }
            }

            return this.googleAnalyticsInstance;
        }
    }

    public int AdCounter
    {
        get { return this.adCounter; }
        set { this.adCounter = value; }
    }

    public DateTime LastVideoView
    {
        get { return this.lastVideoView; }
        set { this.lastVideoView = value; }
    }

    public string LastVideoStage
    {
        get { return this.lastVideoStage; }
        set { this.lastVideoStage = value; }
    }

    public int LastVideoPhase
    {
        get { return this.lastVideoPhase; }
        set { this.lastVideoPhase = value; }
    }

    /// <summary>
    /// Set before reloading the game scene after a video or a payment: the game goes on with a
    /// short constraint instead of starting again.
    /// </summary>
    public bool PreserveProgress
    {
        get { return this.preserveProgress; }
        set { this.preserveProgress = value; }
    }

    public bool GameSceneJustLoaded
    {
        get { return this.gameSceneJustLoaded; }
        set { this.gameSceneJustLoaded = value; }
    }

    #endregion

    #region Stages and phases

    public Stage GetStage(string stageKey)
    {
        return this.gameProgress.GetStage(stageKey);
    }

    public StageDefinition GetStageDefinition(string stageKey)
    {
        foreach (StageDefinition stageDefinition in this.stageDefinitionList)
        {
            if (stageDefinition.Key == stageKey)
            {
                return stageDefinition;
            }
        }

        return null;
    }

    /// <summary>
    /// Makes the stage current, with the phase the player would play next in it.
    /// </summary>
    public void SetCurrentStage(string stageKey)
    {
        Stage stage = this.GetStage(stageKey);

        if (stage == null)
        {
            return;
        }

        this.currentStageKey = stage.Key;

        Phase phase = stage.LastUnlockedPhase;
        this.currentPhaseIndex = phase != null ? phase.Index : 1;
    }

    public void SetCurrentPhase(string stageKey, int phaseIndex)
    {
        if (this.GetStage(stageKey) == null)
        {
            return;
        }

        this.currentStageKey = stageKey;
        this.currentPhaseIndex = phaseIndex;
    }

    #endregion

    #region Assets by key

    public Pelota GetBall(string ballKey)
    {
        BallEntry ball = this.FindBall(ballKey);
        return ball != null ? ball.prefab : null;
    }

    public Sprite GetBallIcon(string ballKey)
    {
        BallEntry ball = this.FindBall(ballKey);
        return ball != null ? ball.icon : null;
    }

    /// <summary>
    /// A ball at random for the street match: the can or a ball that the stages up to that level
    /// make available (Calle is the first stage, PrimeraDivision reaches all of them).
    /// </summary>
    public Pelota GetRandomBall(GameStages gameStage)
    {
        int lastStageIndex = gameStage == GameStages.Calle ? 0 : int.MaxValue;
        List<Pelota> candidateList = new List<Pelota>();

        foreach (BallEntry ball in this.ballList)
        {
            if (ball.prefab != null && (ball.key == DefaultBallKey || this.StageListsBall(ball.key, lastStageIndex)))
            {
                candidateList.Add(ball.prefab);
            }
        }

        if (candidateList.Count == 0)
        {
            return this.GetBall(DefaultBallKey);
        }

        return candidateList[UnityEngine.Random.Range(0, candidateList.Count)];
    }

    public GameObject GetTutorial(string tutorialKey)
    {
        return FindPrefab(this.tutorialList, tutorialKey);
    }

    public GameObject GetParticleEffect(string particleKey)
    {
        return FindPrefab(this.particleEffectList, particleKey);
    }

    private BallEntry FindBall(string ballKey)
    {
        foreach (BallEntry ball in this.ballList)
        {
            if (ball.key == ballKey)
            {
                return ball;
            }
        }

        return null;
    }

    private bool StageListsBall(string ballKey, int lastStageIndex)
    {
        foreach (Stage stage in this.gameProgress.GameStageList)
        {
            if (stage.Index <= lastStageIndex && stage.AvailableBallList.Contains(ballKey))
            {
                return true;
            }
        }

        return false;
    }

    private static GameObject FindPrefab(List<PrefabEntry> prefabList, string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }

        foreach (PrefabEntry entry in prefabList)
        {
            if (entry.key == key)
            {
                return entry.prefab;
            }
        }

        return null;
    }

    #endregion

    #region Saved data

    private void Awake()
    {
        // Fresh objects for this instance (the prefab's field values are not shared).
        this.missionManager = new MissionManager();

        Localization.Initialize();
        this.LoadData();
    }

    // Like a Unity game's persistent manager, what changed since the last save is kept on quitting.
    protected override void OnApplicationQuit()
    {
        this.SaveData();
        base.OnApplicationQuit();
    }

    public void SaveData()
    {
        PlayerPrefs.SetString(PersistentDataKey, JsonUtility.ToJson(this.gamePersistentData));
        PlayerPrefs.SetString(GameProgressKey, this.gameProgress.SaveProgress());
        PlayerPrefs.SetString(MissionManagerKey, JsonUtility.ToJson(this.missionManager));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Deletes the saved game and goes back to the state of a first start. The tutorial scene's
    /// "mision" pref (callers set it themselves) and the one-off Facebook like are kept.
    /// </summary>
    public void DeleteData()
    {
        PlayerPrefs.DeleteKey(PersistentDataKey);
        PlayerPrefs.DeleteKey(GameProgressKey);
        PlayerPrefs.DeleteKey(MissionManagerKey);

        // What was shown once: new ball panels, in-game tutorials and stage slides.
        PlayerPrefs.DeleteKey(ComingSoonNotificationKey);

        foreach (BallEntry ball in this.ballList)
        {
            PlayerPrefs.DeleteKey(ball.key);
        }

        foreach (Stage stage in this.gameProgress.GameStageList)
        {
            PlayerPrefs.DeleteKey(string.Format(StageNotificationKey, stage.Key));

            foreach (Phase phase in stage.PhaseList)
            {
                PlayerPrefs.DeleteKey(phase.BallKey);
                PlayerPrefs.DeleteKey(phase.TutorialKey);
            }
        }

        PlayerPrefs.Save();

        // The same MissionManager object stays, so the panels subscribed to it keep listening.
        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(new MissionManager()), this.missionManager);
        this.LoadData();
    }

    private void LoadData()
    {
        TextAsset stageFile = Resources.Load<TextAsset>(StagesResource);
        this.gameProgress = new GameProgress(stageFile != null ? stageFile.text : null);
        this.gamePersistentData = new GamePersistentData();

        if (PlayerPrefs.HasKey(PersistentDataKey))
        {
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(PersistentDataKey), this.gamePersistentData);
        }

        if (PlayerPrefs.HasKey(GameProgressKey))
        {
            this.gameProgress.LoadProgress(PlayerPrefs.GetString(GameProgressKey));
        }

        if (PlayerPrefs.HasKey(MissionManagerKey))
        {
            JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString(MissionManagerKey), this.missionManager);
        }

        this.currentStageKey = null;

        if (this.gameProgress.GameStageList.Count > 0)
        {
            this.SetCurrentStage(this.gameProgress.GameStageList[0].Key);
        }
    }

    #endregion
}
