/*
 * Walks the player through a seven-step booster tutorial. The step number picks the localized text
 * and what ShowState spawns and points at. Start subscribes to three events that move the step
 * forward: a booster pickup, a booster button click, and the ball's respawn timer ending. A
 * respawn also re-shows the overlay. Any touch hides the overlay until the next Show.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBoosters:MonoBehaviour{
	public FingerHelperController fingerHelper;
	public FingerHelperController boosterFingerHelper;
	public Text tutorialDescription;
	[SerializeField]
	private GameObject doubleSwipeBoosterPrefab;
	[SerializeField]
	private GameObject superForceBoosterPrefab;
	[SerializeField]
	private GameObject barrera;
	private PlaySceneManager playSceneManager;
	private Pelota pelota;


	/// <summary>
	/// Current tutorial step, 0 to 6; it indexes locKeyList and selects the ShowState case.
	/// </summary>
	private int state=0;
	/// <summary>
	/// One key per step, so these seven entries must stay aligned with the ShowState cases.
	/// </summary>
	private string[] locKeyList = new string[] {"Tutorial.Booster","Tutorial.BoosterUsing","Tutorial.DoubleSwipe","Tutorial.Booster","Tutorial.BoosterUsing","Tutorial.SuperForce","Tutorial.Luck"}; 
	/// <summary>
	/// Set once step 6 has been shown, after which respawns stop re-showing the overlay.
	/// </summary>
	private bool hideForever;
	public void Hide(){
		gameObject.SetActive(false);
	}

	public void PrepareNext(){
		state++;
	}

	public void Show(){
		gameObject.SetActive(true);
		tutorialDescription.text = Localization.GetString(locKeyList[state]);
		ShowState(state);
	}

	private void ShowState(int state){
		// Every step except 6 first clears boosters left from the previous step.
		switch(state){
		case 0:
		default:
			DestroyAllBoosters();
			GameObject dbooster = CreateBooster(doubleSwipeBoosterPrefab);
			fingerHelper.SetTargetForSwipe(Camera.main,dbooster.transform);
			fingerHelper.Show(false);
			boosterFingerHelper.Hide();
			break;
		case 1:
			DestroyAllBoosters();
			fingerHelper.Hide();
			boosterFingerHelper.ShowInBoosterArea();
			break;
		case 2:
			DestroyAllBoosters();
			fingerHelper.ShowDoubleSwipe();
			boosterFingerHelper.Hide();
			break;
		case 3:
			DestroyAllBoosters();
			GameObject sbooster = CreateBooster(superForceBoosterPrefab);
			fingerHelper.SetTargetForSwipe(Camera.main,sbooster.transform);
			fingerHelper.Show(false);
			boosterFingerHelper.Hide();
			break;
		case 4:
			DestroyAllBoosters();
			fingerHelper.Hide();
			boosterFingerHelper.ShowInBoosterArea();
			break;
		case 5:
			DestroyAllBoosters();
			GameObject sb = CreateBarrier(barrera);
			fingerHelper.SetTargetForSwipe(Camera.main,sb.transform);
			fingerHelper.Show(false);
			break;
		case 6:
			fingerHelper.Hide();
			boosterFingerHelper.Hide();
			break;
		}
	}

	private void DestroyAllBoosters(){
		GameObject[] arr = GameObject.FindGameObjectsWithTag("Booster");
		foreach(GameObject go in arr){
			Destroy(go);
		}
	}

	private GameObject CreateBooster(GameObject prefab){
		GameObject booster= Instantiate<GameObject>(prefab);
		// Random horizontal offset up to 2.7 either side, height between 0.45 and 1.45.
		booster.transform.position = new Vector3(Random.Range(-2.7f,2.7f),Random.Range(0.45f,1.45f),0.5f);
		booster.transform.rotation = new Quaternion(90f,0f,0f,90);
		return booster;
	}

	private GameObject CreateBarrier(GameObject prefab){
		GameObject sb = Instantiate<GameObject>(prefab);
		sb.transform.position = new Vector3(Random.Range(-2.7f,2.7f),0f,4f);
		return sb;
	}

	public void Awake(){
		Show();
	}

	/// <summary>
	/// Example: at step 2 the respawn shows step 3. At step 5 it jumps to step 6, shows the final
	/// text and sets hideForever, so the next respawn only hides the overlay and clears
	/// goalDetected.
	/// </summary>
	void OnRespawnTimeEnded(){
		if(state>=6){
			playSceneManager.goalDetected = false;
			Hide();
		}else{
			playSceneManager.goalDetected = true;
		}
		if(state==2){
			state = 3;
		}

		if(state==5){
			state= 6;
			playSceneManager.goalDetected = false;
		}
		if(!hideForever){
			Show();
		}else{
			playSceneManager.goalDetected = false;
		}
		if(state==6){
			hideForever = true;
		}

	}

	void OnBoosterTaken(BoosterTypes obj){
		// Only the matching booster type at the expected step advances; other pickups change
		// nothing.
		if(obj == BoosterTypes.DoubleSwipe && state==0){
			state=1;
		}
		if(obj == BoosterTypes.SuperForce && state==3){
			state= 4;
		}
	}

	public void Start(){
		playSceneManager = GetSceneManager();
		playSceneManager.goalDetected = true;
		pelota = GetBall();
		if(pelota!=null){
			pelota.OnRespawnTimeEnded += OnRespawnTimeEnded;
		}
		Booster.OnBoosterTaken +=OnBoosterTaken;
		// Clicking the booster button right after its pickup advances the step and re-shows the
		// overlay immediately.
		playSceneManager.boostermenu.OnBoosterClick += (BoosterTypes obj) => {
			if(obj == BoosterTypes.DoubleSwipe && state==1){
				state=2;
				Show();
			}
			if(obj == BoosterTypes.SuperForce && state==4){
				state=5;
				Show();
			}
		};
	}

	void OnDestroy(){
		if(pelota!=null){
			pelota.OnRespawnTimeEnded -= OnRespawnTimeEnded;
		}
		Booster.OnBoosterTaken -=OnBoosterTaken;
	}

	/// <summary>
	/// Any touch hides the overlay; a respawn or booster click brings it back through Show.
	/// </summary>
	void Update () {
		if(Input.touchCount>0){
			Hide();
		}
	}
		
	private Pelota GetBall(){
		GameObject b = GameObject.FindGameObjectWithTag("bola");
		if(b!=null){
			return b.GetComponent<Pelota>();
		}
		return null;
	}
	private PlaySceneManager GetSceneManager(){
		GameObject g = GameObject.FindGameObjectWithTag("ManagerEscena");
		if(g!=null){
			return g.GetComponent<PlaySceneManager>();
		}
		return null;
	}
}
