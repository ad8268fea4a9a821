/*
 * Drives the tutorial scene. The PlayerPrefs key "mision" holds the stage: Start spawns the ball
 * with the dobleTap booster at stage 3 or rompeBarrera at stage 4, and Update watches goal counts
 * to move through stages 0 to 2. Taking a booster lights its button on the BoosterPanel and sets
 * its flag in persistent data. Clicking that button clears the flag again and shows the next
 * finger hint. Stage changes reload the Tuto scene; winning or finishing the booster tutorial
 * loads another scene.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Tuto : MonoBehaviour {
	LataTutorial pelota;
    public GameObject balon;
    public GameObject barrera;
	public GameObject porteria;
	public GameObject cam;
    public GameObject botonPause;
    public Transform posBalon;
    public Transform posCam;
    public Transform posicion;
	public TutorialPanelController finger;
	public Vector3 posBarrera;
	public bool start = true;
    public PausePanelController pausemenu;
    public WinningPanelController menuWin;
    public LosingPanelController menuFail;
    public Text exp;
    public Text coins;
    /// <summary>
    /// monedas and experiencia are what MissionComplete really adds, while the panel shows fixed
    /// amounts.
    /// </summary>
    public int monedas;
    public int experiencia;
    /// <summary>
    /// Watched by Update at stage 2; once it is true the tutorial ends with the win panel.
    /// </summary>
    public bool golBordes;
	public Text goles;
	public Text[] misionText;
    public GameObject memolesta31;
    public GameObject memolesta32;
    public GameObject memolesta11;
    public GameObject memolesta12;
    public GameObject memolesta21;
    public GameObject memolesta22;
    public AudioClip win;
	public int mision;
	public GameObject rompeBarrera;
	public GameObject dobleTap;

    //Para el tutorial de boosters\\
    public TutorialBoostersPanel fingerbooster;
	public BoosterPanel boostermenu;
    public bool doubleSwipeEnabled;
    public bool superForceEnabled;
    public int boostertuto;

    public GoogleAdsManager adMobs;

	private void Awake()
	{
		boostermenu = GameObject.FindGameObjectWithTag("otrotag").GetComponent<BoosterPanel>();

		// Booster.OnBoosterTaken belongs to the type, not this scene, so OnDestroy removes the
		// handler to stop calls into a destroyed Tuto.
		Booster.OnBoosterTaken += OnBoosterTaken;
		boostermenu.OnBoosterClick += OnBoosterClick;
		fingerbooster.OnPasedTutorialPressed += PassBosterTutorial;

		//Para el tutorial de los boosters DoubleSwipe y SuperForce\\
		menuWin.OnContinuePressed += TutoPasado;
		menuWin.OnPubliShow += () => { adMobs.ShowInterstitial(); };


		Singleton<AudioManager>.Instance.StopMusic();
	}

	private void OnDestroy()
	{
		Booster.OnBoosterTaken -= OnBoosterTaken;
	}

    void Start () {
        // A missing key counts as stage 3 here. Only stages 3 and 4 spawn anything in Start.
        mision = PlayerPrefs.GetInt("mision", 3);
        if (mision == 3)
        {
            InstanciarTutoBoosters1();
			fingerbooster.Show(0);
        }
        else if (mision == 4)
        {
			InstanciarTutoBoosters2();
			fingerbooster.Show(0);
        }
    }

	public void Instanciar1(){
        // The ball goes 5 units past posicion in z. The camera then takes the ball's x and z at
        // height 1.5 and faces the goal.
        Instantiate(balon, new Vector3(posicion.position.x,0.02f,posicion.position.z + 5), posicion.transform.rotation);
        GameObject.FindGameObjectWithTag ("bola").transform.LookAt (porteria.transform.position);
		posCam = GameObject.FindGameObjectWithTag ("bola").transform;
        cam.transform.position = new Vector3 (posCam.transform.position.x,1.5f, posCam.transform.position.z);
		cam.transform.LookAt (porteria.transform.position);
	}

	private void Instanciar2(){
		// Random spot with x from -15 to 15 and z from 11 to 20.
		Instantiate(balon, new Vector3(UnityEngine.Random.Range(-15f,15f),0.11f,UnityEngine.Random.Range(11f,20f)), posBalon.transform.rotation);
		GameObject.FindGameObjectWithTag ("bola").transform.LookAt (porteria.transform.position);
		posCam = GameObject.FindGameObjectWithTag ("bola").transform;
		cam.transform.position = new Vector3 (posCam.transform.position.x,1.5f, posCam.transform.position.z);
		cam.transform.LookAt (porteria.transform.position); 
	}

    private void InstanciarTutoBoosters1()
    {
        Instantiate(balon, new Vector3(posicion.position.x,0.02f,posicion.position.z + 10), posicion.transform.rotation);
        GameObject.FindGameObjectWithTag("bola").transform.LookAt(porteria.transform.position);
        posCam = GameObject.FindGameObjectWithTag("bola").transform;
        cam.transform.position = new Vector3(posCam.transform.position.x, 1.5f, posCam.transform.position.z);
        cam.transform.LookAt(porteria.transform.position);
        // The booster is placed in the same box ColocarBooster uses for the normal ball.
        Instantiate(dobleTap, new Vector3(UnityEngine.Random.Range(-2.7f, 2.7f), UnityEngine.Random.Range(0.45f, 1.45f), 0.5f), new Quaternion(90f, 0, 0, 90));
    }

	private void InstanciarTutoBoosters2()
	{
		Instantiate(balon, new Vector3(posicion.position.x,0.02f,posicion.position.z + 10), posicion.transform.rotation);
		GameObject.FindGameObjectWithTag("bola").transform.LookAt(porteria.transform.position);
		posCam = GameObject.FindGameObjectWithTag("bola").transform;
		cam.transform.position = new Vector3(posCam.transform.position.x, 1.5f, posCam.transform.position.z);
		cam.transform.LookAt(porteria.transform.position);
		Instantiate(rompeBarrera, new Vector3(UnityEngine.Random.Range(-2.7f, 2.7f), UnityEngine.Random.Range(0.45f, 1.45f), 0.5f), new Quaternion(90f, 0, 0, 90));
	}

	void Update (){
		// Read every frame. A missing key gives 0 here, unlike Start, which defaults to 3.
		int prueba = PlayerPrefs.GetInt ("mision");
		if (prueba == 0) {
            // TotalGoals is a running total, so stage 0 needs 1 goal and stage 1 needs 2 overall.
            if(Singleton<GameManager>.Instance.GamePersistentData.TotalGoals >= 1)
            {
                Invoke("PasarMisionTuto", 1f);
                // Saving the next stage at once stops this branch from firing again on later
                // frames during the 1-second delay. Setting chutar false blocks more kicks in the
                // meantime.
                PlayerPrefs.SetInt("mision", 1);
                chute = GameObject.FindGameObjectWithTag("bola").GetComponent<LataTutorial>();
                chute.chutar = false;
            }
		}

		else if (prueba == 1) {
			if(Singleton<GameManager>.Instance.GamePersistentData.TotalGoals >= 2)
            {
				Invoke ("PasarMisionTuto", 1f);
				PlayerPrefs.SetInt ("mision", 2);
                chute = GameObject.FindGameObjectWithTag("bola").GetComponent<LataTutorial>();
				chute.chutar = false;
			}		
		}

        else if (prueba == 2)
        {
            if (golBordes == true)
            {
                // Stage 2 ends with the win panel instead of a reload.
                Invoke("MissionComplete", 1f);
                PlayerPrefs.SetInt("mision", 3);
                chute = GameObject.FindGameObjectWithTag("bola").GetComponent<LataTutorial>();
                chute.chutar = false;
            }
        }
    }

    private LataTutorial chute;

    public void PasarMisionTuto()
    {
        // The reload makes Start and Update run again with the newly saved stage.
        SceneManager.LoadSceneAsync("Tuto");
        start = false;
    }

    public void MissionComplete()
    {
        menuWin.Show();
        // The panel always shows 100 experience, 50 coins and 3 stars, but the saved data grows by
        // experiencia and monedas.
        menuWin.SetExperienceToGain(100);
        menuWin.SetMoneyToGain(50);
        menuWin.SetLitStars(3);
        menuWin.SetMissionText(0, Localization.GetString("Mission.TutorialDescriptions.0"));
        menuWin.SetMissionText(1, Localization.GetString("Mission.TutorialDescriptions.1"));
        menuWin.SetMissionText(2, Localization.GetString("Mission.TutorialDescriptions.2"));
        for (int i = 0; i < 3; i++)
        {
            menuWin.SetMissionCompletedColor(i, true);
        }
        Singleton<AudioManager>.Instance.PlaySoundEffect(win);
        Singleton<GameManager>.Instance.GamePersistentData.ExperiencePoints += experiencia;
        Singleton<GameManager>.Instance.GamePersistentData.Money += monedas;
        start = false;
    }
	public void TutoPasado(){
		SceneManager.LoadSceneAsync ("Calle");
	}
    public void Exit()
    {
        SceneManager.LoadSceneAsync("Main menu");
    }
    public void Reset(){
		SceneManager.LoadSceneAsync ("Tuto");
    }
    public void PauseButon()
    {
        pausemenu.Show(PausePanelController.PausePanelShowMode.PausingGame);
    }
    public void PauseMenuExit()
    {
        // Loads synchronously, unlike Exit.
        SceneManager.LoadScene("Main menu");
    }
    public void PauseMenuGo()
    {
        pausemenu.Hide();
    }

	private void OnBoosterTaken(BoosterTypes boosterType)
	{
		// The panel is looked up again on every pickup instead of reusing the one from Awake.
		boostermenu = GameObject.FindGameObjectWithTag("otrotag").GetComponent<BoosterPanel>();
		boostermenu.ActivateButton(boosterType);

		// Only DoubleSwipe and SuperForce set a saved flag; other types only light their button.
		switch (boosterType) 
		{
		case BoosterTypes.DoubleSwipe:
            Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.DoubleSwipeActive = true;
			break;
		case BoosterTypes.SuperForce:
            Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.SuperForceActive = true;
			break;
		}
	}

	private void OnBoosterClick(BoosterTypes boosterType)
	{
		// Clicking uses up the saved flag, turns on the local switch and shows finger step 2 or 3.
		switch (boosterType) 
		{
		case BoosterTypes.DoubleSwipe:
            Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.DoubleSwipeActive = false;
			doubleSwipeEnabled = true;
			fingerbooster.Show(2);
			break;
		case BoosterTypes.SuperForce:
            Singleton<GameManager>.Instance.GamePersistentData.BoosterStatus.SuperForceActive = false;
			superForceEnabled = true;
			fingerbooster.Show(3);
			break;		
		}
	}

	public void PassBosterTutorial()
	{
		// Sets the main menu to open on the phase selector before GameScene loads.
		Singleton<GameManager>.Instance.MainMenuMode = MainMenuMode.ShowPhaseSelector;
		SceneManager.LoadSceneAsync("GameScene");
	}
}
