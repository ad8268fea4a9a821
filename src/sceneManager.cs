/*
 * Runs one free-kick match from scene load to exit. Awake wires panel, ad and booster events and
 * shows the mission list, and Start then places the ball, camera, target, wall and net for the
 * current mission. Time or attempt limits are set up paused, so play only begins when StartButon
 * resumes them. The match ends in either MissionComplete or MissionFailed, which update the
 * persistent stats. Every way out of the match goes through NextLevel, RepeatLevel or a main-menu
 * load, and these pick a scene from the saved "mision" value.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class sceneManager : MonoBehaviour
{
	/// <summary>
	/// Exposes the in-match Super Force flag, which is set when that booster is clicked.
	/// </summary>
	public bool SuperForceEnabled
	{
		get
		{
			return this.superForceEnabled;
		}
		set
		{
			this.superForceEnabled = value;
		}
	}

	private void ShowInsterticial()
	{
		this.adMobs.ShowInterstitial();
	}

	/// <summary>
	/// Runs before Start, so the mission list and the pause panel exist before IniciarMision reads
	/// the constraint. When every mission is done, a fresh list is generated. The current points
	/// are reset to 0 for the new match.
	/// </summary>
	private void Awake()
	{
		this.pausemenu.OnExitPressed += new Action(this.Exit);
		this.pausemenu.OnResetPressed += new Action(this.RepeatLevel);
		this.pausemenu.OnContinuePressed += new Action(this.StartButon);
		// Booster.OnBoosterTaken, PostDetector.OnPostDetected and AdsManager.OnVideoWached are static
		// events that outlive this object, so OnDestroy removes these handlers again.
		AdsManager.OnVideoWached += this.DespuesPubli;
		this.menuWin.OnContinuePressed += new Action(this.NextLevel);
		this.menuWin.OnNextStagePressed += new Action(this.GoToNextLevel);
		this.menuWin.OnPubliShow += new Action(this.ShowInsterticial);
		this.menuFail.OnExitButtonPressed += new Action(this.ReturnToMainMenu);
		this.menuFail.OnResumeByMoneyRequested += new Action(this.ResumeLevelPaying);
		this.menuFail.OnResumeByVideoRequested += new Action(this.publi.AlHacerClick);
		this.menuFail.OnRetryButtonPressed += new Action(this.RepeatLevel);
		this.menuFail.OnRetryPanelDissapear += new Action(this.ShowInsterticial);
		this.boostermenu.OnBoosterClick += new Action<BoosterTypes>(this.OnBoosterClick);
		Booster.OnBoosterTaken += new Action<BoosterTypes>(this.OnBoosterTaken);
		PostDetector.OnPostDetected += new Action(this.OnPostDetected);
		this.diana.GetComponent<Diana>().OnTargetHit += new Action<int>(this.OnTargetHit);
		// Skipping an objective marks it complete and charges skipCoste from the saved money.
		this.pausemenu.OnObjectiveSkipped += delegate(int missionIndex)
		{
			this.mision[missionIndex].SetCompleted(true);
			Singleton<GameManager>.Instance.GamePersistentData.Money -= this.pausemenu.skipCoste;
			this.pausemenu.SetMissionCompleted(missionIndex, true);
		};
		this.shootScript = GameObject.FindGameObjectWithTag("ManagerEscena").GetComponent<ShootGestureListener>();
		this.mision = Singleton<GameManager>.Instance.MissionManager;
		if (this.mision.CompletedAllMissions)
		{
			this.mision.GenerateNewMissionList(0);
		}
		this.pausemenu.Show(PausePanelController.PausePanelShowMode.StartingMission);
		this.UpdateListInitial();
		Singleton<GameManager>.Instance.CurrentPoints = 0;
		Singleton<FacebookManager>.Instance.OnLoginSuccess += new Action(this.FacebookLoginSuccess);
		this.ActivateBoosters();
		Singleton<AudioManager>.Instance.StopMusic();
	}

	/// <summary>
	/// Re-enables the buttons for boosters whose persistent flags were set by pickups in earlier
	/// matches.
	/// </summary>
	private void ActivateBoosters()
	{
		if (Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.DoubleMoneyActive)
		{
			this.boostermenu.ActivateButton(BoosterTypes.DoubleMoney);
		}
		if (Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.DoubleSwipeActive)
		{
			this.boostermenu.ActivateButton(BoosterTypes.DoubleSwipe);
		}
		if (Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.SuperForceActive)
		{
			this.boostermenu.ActivateButton(BoosterTypes.SuperForce);
		}
		if (Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.ExtraTime15Active)
		{
			this.boostermenu.ActivateButton(BoosterTypes.ExtraTime);
		}
		if (Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.ExtraTry1Active)
		{
			this.boostermenu.ActivateButton(BoosterTypes.ExtraTry);
		}
	}

	private void OnDestroy()
	{
		if (Singleton<FacebookManager>.Instance != null)
		{
			Singleton<FacebookManager>.Instance.OnLoginSuccess -= new Action(this.FacebookLoginSuccess);
		}
		Booster.OnBoosterTaken -= new Action<BoosterTypes>(this.OnBoosterTaken);
		PostDetector.OnPostDetected -= new Action(this.OnPostDetected);
		AdsManager.OnVideoWached -= this.DespuesPubli;
	}

	/// <summary>
	/// Fills the pause and win panels from missions 0 through Length-1 of the pause list. Missions
	/// already completed are also marked on the pause panel. Data is saved on each pass.
	/// </summary>
	public void UpdateListInitial()
	{
		for (int i = 0; i < this.pausemenu.missionTextList.Length; i++)
		{
			this.pausemenu.SetMissionText(i, this.mision[i].GetDescription());
			if (this.mision[i].Completed)
			{
				this.pausemenu.SetMissionCompleted(i, true);
			}
			this.menuWin.SetMissionText(i, this.mision[i].GetDescription());
			Singleton<GameManager>.Instance.SaveData();
			this.pausemenu.SetMissionColor(i, this.mision[i].Completed);
		}
		this.pausemenu.SetStars(this.mision.CompletedMissions);
	}

	/// <summary>
	/// Refreshes the same panels as UpdateListInitial, but the pause panel gets
	/// GetDescription(true).
	/// </summary>
	public void UpdateList()
	{
		for (int i = 0; i < this.pausemenu.missionTextList.Length; i++)
		{
			this.pausemenu.SetMissionText(i, this.mision[i].GetDescription(true));
			this.menuWin.SetMissionText(i, this.mision[i].GetDescription());
			Singleton<GameManager>.Instance.SaveData();
			this.pausemenu.SetMissionColor(i, this.mision[i].Completed);
		}
		this.pausemenu.SetStars(this.mision.CompletedMissions);
	}

	private void Start()
	{
		this.IniciarMision();
		// The loop is fixed at 3, so the mission list must hold at least three missions.
		for (int i = 0; i < 3; i++)
		{
			this.pausemenu.SetMissionSkipCost(i, this.mision[i].SkipCost);
		}
	}

	/// <summary>
	/// Wired to the pause panel's Continue button. It turns on the gesture listener, then resumes
	/// the timer that IniciarMision left paused. The ball in play enables its own kick when placed.
	/// </summary>
	public void StartButon()
	{
		this.shootScript.enabled = true;
		this.start = true;
		this.pausemenu.Hide();
		this.botonPause.SetActive(true);
		this.timer.ResumeTimer();
	}

	private void IniciarMision()
	{
		AudioClip backgroundMusic = null;
		Singleton<AudioManager>.Instance.PlayAmbientSound(backgroundMusic);
		this.balon = Singleton<GameManager>.Instance.GetRandomBall(GameStages.Calle).gameObject;
		// Spawns the ball at a random spot: x from -15 to 15 and z from 11 to 20, at a height of
		// 0.11.
		this.pelota = UnityEngine.Object.Instantiate(this.balon, new Vector3(UnityEngine.Random.Range(-15f, 15f), 0.11f, UnityEngine.Random.Range(11f, 20f)), this.posBalon.transform.rotation).GetComponent<Pelota>();
		this.pelota.OnRespawnTimeEnded += new Action(this.OnBallRespawn);
		GameObject.FindGameObjectWithTag("bola").transform.LookAt(this.porteria.transform.position);
		this.posCam = GameObject.FindGameObjectWithTag("bola").transform;
		// Places the camera over the ball at a height of 1.5, facing the goal.
		this.cam.transform.position = new Vector3(this.posCam.transform.position.x, 1.5f, this.posCam.transform.position.z);
		this.cam.transform.LookAt(this.porteria.transform.position);
		if (this.mision.Constraint == MissionConstraintType.Time)
		{
			this.timer.gameObject.SetActive(true);
			// A time limit of 30 with the Extra Time booster stored gives 45 seconds. The stored
			// booster is used up here, and the button that Awake lit for it goes out.
			int segundos = this.mision.ConstraintValue;
			if (Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.ExtraTime15Active)
			{
				Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.ExtraTime15Active = false;
				this.boostermenu.timeButton.gameObject.SetActive(false);
				segundos += 15;
			}
			this.timer.StartTimer(segundos);
			// The timer starts paused, so the countdown only runs after StartButon.
			this.timer.PauseTimer();
			this.timer.OnTimerEnded += new Action(this.MissionFailed);
		}
		if (this.mision.Constraint == MissionConstraintType.Attempts)
		{
			this.counter.gameObject.SetActive(true);
			// The Extra Try booster adds one attempt and is used up here, and its button goes out.
			// The mission fails when the counter goes negative.
			int intentos = this.mision.ConstraintValue;
			if (Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.ExtraTry1Active)
			{
				Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.ExtraTry1Active = false;
				this.boostermenu.tryButton.gameObject.SetActive(false);
				intentos++;
			}
			this.counter.CounterValue = intentos;
			this.counter.OnNegative += new Action(this.MissionFailed);
		}
		if (this.mision.Requirements.Targets)
		{
			// The target is placed at a random x between -2.5 and 2.5, at a height of 1.2.
			this.diana.transform.position = new Vector3(UnityEngine.Random.Range(-2.5f, 2.5f), 1.2f, 0.5f);
		}
		if (this.mision.Requirements.Barriers)
		{
			// The wall is placed at the ball-minus-goal offset on the ground. It is then moved 10
			// units along its own z axis and turned upright.
			this.posBarrera = this.posCam.transform.position - this.porteria.transform.position;
			UnityEngine.Object.Instantiate(this.barrera, new Vector3(this.posBarrera.x, 0f, this.posBarrera.z), this.posCam.transform.rotation);
			GameObject.FindGameObjectWithTag("barrera").transform.Translate(new Vector3(0f, 0f, 10f));
			GameObject.FindGameObjectWithTag("barrera").transform.Rotate(new Vector3(-90f, 180f, 0f));
		}
		if (this.mision.Requirements.Pockets)
		{
			UnityEngine.Object.Instantiate(this.tela, new Vector3(0f, 0f, 0f), Quaternion.identity);
		}
	}

	/// <summary>
	/// Each new placement of the ball takes an attempt, unless every mission is done: then the match
	/// is won. A shot that left the missions' progress unchanged is a fail, which resets the "in a
	/// row" missions. After a win or a loss, placements count no more.
	/// </summary>
	private void OnBallRespawn()
	{
		this.postDetected = false;
		if (this.gameWin || this.gameLose)
		{
			return;
		}
		if (this.mision.CompletedAllMissions)
		{
			this.gameWin = true;
			this.MissionComplete();
			return;
		}
		if (this.missionHash == this.mision.Hash)
		{
			this.mision.RegisterMissionEvent(GameplayEvents.Fail, 0);
		}
		else
		{
			this.missionHash = this.mision.Hash;
		}
		if (this.mision.Constraint == MissionConstraintType.Attempts)
		{
			this.counter.DecrementTry();
		}
	}

	/// <summary>
	/// A hit on the target counts for the target missions and adds its score, shown at the ball.
	/// </summary>
	private void OnTargetHit(int score)
	{
		this.mision.RegisterMissionEvent(GameplayEvents.HitTarget, 0);
		this.mision.RegisterMissionEvent(GameplayEvents.PointsByTarget, score);
		Singleton<GameManager>.Instance.CurrentPoints += score;
		this.textPopupCanvas.ShowTargetPoints(this.pelota.transform.position, score);
	}

	/// <summary>
	/// A post or the crossbar counts once per shot for the crossbar missions.
	/// </summary>
	private void OnPostDetected()
	{
		if (!this.postDetected)
		{
			this.postDetected = true;
			this.mision.RegisterMissionEvent(GameplayEvents.HitCrossbar, 0);
		}
	}

	/// <summary>
	/// The gameLose check stops a late goal from winning after the fail panel is already shown.
	/// </summary>
	public void MissionComplete()
	{
		if (this.gameLose)
		{
			return;
		}
		this.timer.PauseTimer();
		this.menuWin.Show();
		this.menuWin.SetLitStars(this.mision.CompletedMissions);
		for (int i = 0; i < 3; i++)
		{
			this.menuWin.SetMissionCompletedColor(i, true);
		}
		// The experience awarded is the sum of all missions' MoneyYield times
		// experienceMultiplier. For example, yields of 10, 20 and 30 give 60. The money awarded is
		// the same sum times moneyMultiplier.
		int recompensa = 0;
		foreach (Mission mission in Singleton<GameManager>.Instance.MissionManager)
		{
			recompensa += mission.MoneyYield;
		}
		Singleton<AudioManager>.Instance.PlaySoundEffect(this.ganar);
		this.shootScript.enabled = false;
		Singleton<GameManager>.Instance.GamePersistentData.ExperiencePoints += recompensa * this.experienceMultiplier;
		this.menuWin.SetExperienceToGain(recompensa * this.experienceMultiplier);
		Singleton<GameManager>.Instance.GamePersistentData.Money += recompensa * this.moneyMultiplier;
		this.menuWin.SetMoneyToGain(recompensa * this.moneyMultiplier);
		int matchRecord = Singleton<GameManager>.Instance.GamePersistentData.MatchRecord;
		Singleton<GameManager>.Instance.GamePersistentData.MatchRecord = Mathf.Max(matchRecord, Singleton<GameManager>.Instance.CurrentPoints);
		Singleton<GameManager>.Instance.GamePersistentData.TotalMatches++;
		Singleton<GameManager>.Instance.GamePersistentData.TotalPoints += Singleton<GameManager>.Instance.CurrentPoints;
		// If the player is not logged in, the score is pushed later from FacebookLoginSuccess.
		if (Singleton<FacebookManager>.Instance.LoggedIn)
		{
			this.FacebookRequestSaveScore();
		}
		Singleton<GameManager>.Instance.SaveData();
		this.start = false;
	}

	/// <summary>
	/// Counts the match but adds no points or experience. It locks the ball if one is in the scene.
	/// </summary>
	public void MissionFailed()
	{
		this.menuFail.Show();
		this.gameLose = true;
		GameObject bola = GameObject.FindGameObjectWithTag("bola");
		if (bola != null)
		{
			bola.GetComponent<Pelota>().SetLock(true);
		}
		this.timer.PauseTimer();
		Singleton<AudioManager>.Instance.PlaySoundEffect(this.perder);
		this.shootScript.enabled = false;
		Singleton<GameManager>.Instance.GamePersistentData.TotalMatches++;
		this.start = false;
	}

	private void FacebookLoginSuccess()
	{
		this.FacebookRequestSaveScore();
	}

	private void FacebookRequestSaveScore()
	{
		FacebookScore fb_score = new FacebookScore();
		// The first two arguments of each call follow on from the previous call: 0+19=19 and
		// 19+20=39. The last range ends at 39+25=64.
		fb_score.SetBytes(0, 19, Singleton<GameManager>.Instance.GamePersistentData.TotalMatches);
		fb_score.SetBytes(19, 20, Singleton<GameManager>.Instance.GamePersistentData.TotalGoals);
		fb_score.SetBytes(39, 25, Singleton<GameManager>.Instance.GamePersistentData.TotalPoints);
		Singleton<FacebookManager>.Instance.RequestSetScore(fb_score);
	}

	/// <summary>
	/// Redraws the experience and money labels every frame, so spending and rewards show at once.
	/// </summary>
	private void Update()
	{
		this.experience.text = Singleton<GameManager>.Instance.GamePersistentData.ExperiencePoints.ToString();
		this.money.text = Singleton<GameManager>.Instance.GamePersistentData.Money.ToString();
	}

	/// <summary>
	/// Called when a rewarded video finishes. It stores the viewing time and then reloads through
	/// NextLevel.
	/// </summary>
	public void DespuesPubli()
	{
		Singleton<GameManager>.Instance.LastVideoView = DateTime.Now;
		this.NextLevel();
	}

	private void GoToNextLevel()
	{
	}

	/// <summary>
	/// Charges the retry panel's price, then reloads through NextLevel.
	/// </summary>
	private void ResumeLevelPaying()
	{
		int moneyAmount = this.menuFail.RetryPanel.MoneyAmount;
		Singleton<GameManager>.Instance.GamePersistentData.Money -= moneyAmount;
		this.NextLevel();
	}

	/// <summary>
	/// Clears mission progress and loads the main menu asynchronously. ReturnToMainMenu does the
	/// same with a synchronous load.
	/// </summary>
	public void Exit()
	{
		this.mision.ResetProgress();
		SceneManager.LoadSceneAsync("Main menu");
	}

	public void LlamarPausa()
	{
		this.actuTiros.SetValue(Singleton<GameManager>.Instance.GamePersistentData.TotalKicks.ToString());
		this.actuGoles.SetValue(Singleton<GameManager>.Instance.GamePersistentData.TotalGoals.ToString());
		int totalKicks = Singleton<GameManager>.Instance.GamePersistentData.TotalKicks;
		// Integer division runs before the float conversion. For example, 7 goals in 9 kicks gives
		// 700/9 = 77, so the label shows "77%". With no kicks the value is 0, which avoids
		// dividing by zero.
		float percentage = (totalKicks > 0) ? (Singleton<GameManager>.Instance.GamePersistentData.TotalGoals * 100 / totalKicks) : 0;
		this.actuPorcentaje.SetValue(percentage.ToString("#,00") + "%");
		this.pausemenu.Show(PausePanelController.PausePanelShowMode.PausingGame);
		this.pausemenu.SetStars(this.mision.CompletedMissions);
		this.timer.PauseTimer();
		this.shootScript.enabled = false;
		this.start = false;
	}

	/// <summary>
	/// Picks the next scene from the saved "mision" value, which reads as 0 when the key is
	/// missing. A value of 2 or less loads Tuto. A value of 3 with more than 500 experience also
	/// loads Tuto. Otherwise the current scene reloads, for example 3 with 400 experience.
	/// </summary>
	public void NextLevel()
	{
		int misionGuardada = PlayerPrefs.GetInt("mision");
		Scene activeScene = SceneManager.GetActiveScene();
		if (misionGuardada <= 2)
		{
			SceneManager.LoadSceneAsync("Tuto");
			return;
		}
		if (Singleton<GameManager>.Instance.GamePersistentData.ExperiencePoints > 500 && misionGuardada < 4)
		{
			SceneManager.LoadScene("Tuto");
			return;
		}
		SceneManager.LoadScene(activeScene.name);
	}

	/// <summary>
	/// Clears progress first, then uses NextLevel's branching without the experience check.
	/// </summary>
	public void RepeatLevel()
	{
		this.mision.ResetProgress();
		int misionGuardada = PlayerPrefs.GetInt("mision");
		Scene activeScene = SceneManager.GetActiveScene();
		if (misionGuardada <= 2)
		{
			SceneManager.LoadSceneAsync("Tuto");
			return;
		}
		SceneManager.LoadScene(activeScene.name);
	}

	/// <summary>
	/// Using a booster clears its stored flag and applies its effect to this match only: doubled
	/// money, double swipe, super force, 15 extra seconds or one extra attempt.
	/// </summary>
	private void OnBoosterClick(BoosterTypes boosterType)
	{
		switch (boosterType)
		{
		case BoosterTypes.DoubleMoney:
			Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.DoubleMoneyActive = false;
			this.moneyMultiplier *= 2;
			return;
		case BoosterTypes.DoubleSwipe:
			Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.DoubleSwipeActive = false;
			this.doubleSwipeEnabled = true;
			return;
		case BoosterTypes.SuperForce:
			Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.SuperForceActive = false;
			this.superForceEnabled = true;
			return;
		case BoosterTypes.ExtraTime:
			Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.ExtraTime15Active = false;
			this.timer.ExtendTimer(15f);
			return;
		case BoosterTypes.ExtraTry:
			Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.ExtraTry1Active = false;
			this.counter.CounterValue++;
			return;
		default:
			return;
		}
	}

	/// <summary>
	/// Picking up a booster stores it for later use and lights its button. It also awards 50
	/// points, with a popup 1.1 units below the ball, but only if a ball is found.
	/// </summary>
	private void OnBoosterTaken(BoosterTypes boosterType)
	{
		switch (boosterType)
		{
		case BoosterTypes.DoubleMoney:
			Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.DoubleMoneyActive = true;
			break;
		case BoosterTypes.DoubleSwipe:
			Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.DoubleSwipeActive = true;
			break;
		case BoosterTypes.SuperForce:
			Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.SuperForceActive = true;
			break;
		case BoosterTypes.ExtraTime:
			Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.ExtraTime15Active = true;
			break;
		case BoosterTypes.ExtraTry:
			Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.ExtraTry1Active = true;
			break;
		}
		this.boostermenu.ActivateButton(boosterType);
		GameObject bola = GameObject.FindGameObjectWithTag("bola");
		if (bola != null)
		{
			Vector3 position = bola.transform.position;
			Vector3 localPosition = new Vector3(0f, -1.1f, 0f);
			this.textPopupCanvas.ShowBoosterPoints(position + localPosition, 50);
			Singleton<GameManager>.Instance.CurrentPoints += 50;
		}
	}

	private void ReturnToMainMenu()
	{
		this.mision.ResetProgress();
		SceneManager.LoadScene("Main menu");
	}

	/// <summary>
	/// Multiplies the experience awarded in MissionComplete.
	/// </summary>
	private int experienceMultiplier = 1;

	/// <summary>
	/// Multiplies the money awarded in MissionComplete; doubled by the Double Money booster.
	/// </summary>
	private int moneyMultiplier = 1;

	private MissionManager mision;

	private Pelota pelota;

	/// <summary>
	/// The missions' progress (MissionManager.Hash) at the previous placement of the ball.
	/// </summary>
	private int missionHash;

	private bool postDetected;

	private ShootGestureListener shootScript;

	public GameObject diana;

	public GameObject balon;

	public GameObject barrera;

	public GameObject porteria;

	public GameObject cam;

	public GameObject tela;

	public GameObject botonPause;

	public Timer timer;

	public Counter counter;

	public PauseMenuTableEntry actuTiros;

	public PauseMenuTableEntry actuGoles;

	public PauseMenuTableEntry actuPorcentaje;

	public PauseMenuTableEntry actuRecord;

	/// <summary>
	/// Set by MissionFailed and checked by MissionComplete.
	/// </summary>
	public bool gameLose;

	public bool gameWin;

	public AudioClip ganar;

	public AudioClip perder;

	public Transform posBalon;

	public Vector3 posBarrera;

	public Transform posCam;

	public int gol;

	public int golesSeguidos;

	public int golEscuadra;

	public int darDiana;

	public int punteria;

	public int palo;

	public bool fail;

	public int failCount;

	/// <summary>
	/// True while play is running. StartButon sets it, and winning, failing or pausing clears it.
	/// </summary>
	public bool start;

	public AdsManager publi;

	public GoogleAdsManager adMobs;

	public BoosterPanel boostermenu;

	public PausePanelController pausemenu;

	public WinningPanelController menuWin;

	public LosingPanelController menuFail;

	public Text exp;

	public Text coins;

	public int monedas;

	public TextPopupCanvasController textPopupCanvas;

	public Text experience;

	public Text money;

	public bool doubleSwipeEnabled;

	private bool superForceEnabled;
}
