/*
 * Controls the kickable ball. Start subscribes it to the shot gesture listener, and each gesture
 * becomes forces on the rigidbody plus a sideways constant force. While kicking is disabled, a
 * respawn timer counts down. When it runs out, Respawn checks for a win, records the spent attempt
 * when a scene manager exists, puts the ball at a random spot facing the goal, puts the camera
 * behind it and may spawn a booster. The kickEnabled flag links these steps: a kick clears it,
 * except for the first kick of a double swipe, and ColocarBalon sets it again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;

public class Pelota : MonoBehaviour {
    public AudioClip ballKickSound;
    public AudioClip ballCollisionSound;
	public AudioClip boosterAparece;

    /// <summary>
    /// fuerza scales the gesture force and fuerzaY is an upward force added on each kick.
    /// guardarFuerzaDeY keeps the starting fuerzaY so it can be restored after a double swipe
    /// zeroes it. factor scales the lasting sideways force and impulso scales the one-off curve
    /// impulse.
    /// </summary>
    public float fuerza, fuerzaY, guardarFuerzaDeY, factor, impulso;

    private Transform posicion;
    private GameObject cam;
    private Transform posCam;
    public SpectacularCameraController spectacularCamera;
    private Transform porteria;
    private Vector3 posBarrera;
    private int mision;

    private Rigidbody rigidBodyComp;

    ShootGestureListener shootGestureListener;

    public GameObject superfuerza;
	public GameObject magnet;
    public GameObject coinsx2;
    public GameObject dobleTap;
    public GameObject tiempoextra;
	public GameObject IntentoExtra;

    public Diana diana;

    /// <summary>
    /// Lets IniciarRespawn shorten the countdown only once per kick; Chutar sets it back to true.
    /// </summary>
    bool funcionaporfavor = true;

    PlaySceneManager playSceneManager;

    /// <summary>
    /// Seconds left before Respawn runs; it only counts down while kicking is disabled.
    /// </summary>
    float respawnTime;

    /// <summary>
    /// Both events start with an empty handler, so Invoke and direct calls work even when nobody
    /// has subscribed.
    /// </summary>
    public event Action OnRespawnTimeEnded = () => { };
    public event Action OnFail = () => { };

    ConstantForce constantForceComponent;
    /// <summary>
    /// Snapshot of the mission manager's hash. BorrarChutAnterior registers a fail only while the
    /// hash is unchanged; otherwise it takes the new hash and skips the fail.
    /// </summary>
    int missionHash;

    bool kickEnabled;
	bool magnetEnabled;

	public bool KickEnabled {
	    get {
	        return kickEnabled;
	    }

	    internal set {
	        kickEnabled = value;
	    }
	}

	public bool MagnetEnabled {
	    get {
	        return magnetEnabled;
	    }

		internal set {
	        magnetEnabled = value;
	    }
	}

	/// <summary>
	/// Targets the magnet steers the ball toward after a kick.
	/// </summary>
	GameObject[] squadPoints;
	
	// Use this for initialization
	void Start ()
    {
		squadPoints = GameObject.FindGameObjectsWithTag ("SquadPoint");
	
		shootGestureListener = GameObject.FindGameObjectWithTag("Shoot gesture listener").GetComponent<ShootGestureListener>();
        // Every gesture reaches Chutar, but Chutar ignores it unless kicking is enabled.
        shootGestureListener.OnShotGesture += Chutar;

        playSceneManager = GameObject.FindGameObjectWithTag("ManagerEscena").GetComponent<PlaySceneManager>();

        cam = GameObject.FindGameObjectWithTag("MainCamera");
		porteria = GameObject.FindGameObjectWithTag ("porteria").GetComponent<Transform> ();
		posicion = GameObject.FindGameObjectWithTag ("posBola").GetComponent<Transform> ();
        diana = GameObject.FindGameObjectWithTag("Diana").GetComponent<Diana>();
        rigidBodyComp = GetComponent<Rigidbody>();

		constantForceComponent=GetComponent<ConstantForce>();
        missionHash = Singleton<GameManager>.Instance.MissionManager.Hash;

        // Saved after the inspector value is loaded, so Chutar can restore fuerzaY after the first
        // kick of a double swipe.
        guardarFuerzaDeY = fuerzaY;
    }

    void LateUpdate()
    {
        // relativeForce eases toward zero with t = 0.75 × deltaTime. At 60 fps t is 0.0125, so
        // about 98.75% of it is kept each frame.
        constantForceComponent.relativeForce = Vector3.Lerp(constantForceComponent.relativeForce, Vector3.zero, .75f * Time.deltaTime);
	}

    // Update is called once per frame
    void Update()
    {
		// The countdown runs only after a kick, so a ball waiting to be kicked never respawns on
		// its own.
		if (!kickEnabled) {
			respawnTime -= Time.deltaTime;

			if (respawnTime < 0) {
				// Respawn ends in ColocarBalon, which enables kicking again and so stops this
				// countdown.
				Respawn ();
			}
		}

		// The magnet pulls only on a ball already kicked; OnCollisionEnter turns it off at the
		// first contact.
		if (magnetEnabled && !kickEnabled && squadPoints != null)
		{
			// Starting value for the squared distance, so points more than 1000 units away are
			// never chosen.
			float dist = 1000000f;
			Transform transToFollow = null;		
			foreach (var point in squadPoints) {
				// Squared distance skips the square root but keeps the same order, so the nearest
				// point still wins.
				float d = Vector3.SqrMagnitude( transform.position - point.transform.position);
				if (d < dist) {
					transToFollow = point.transform;
					dist = d;
				}
			}

			if (transToFollow != null) {
				var speed = rigidBodyComp.velocity.magnitude;
				var curvelocity = rigidBodyComp.velocity;
				// Keeps the ball's current speed and only turns its direction toward the point.
				Vector3 reftohome = (transToFollow.position - transform.position).normalized * speed;
				// t is 0.025 × squared distance, and Vector3.Lerp clamps t to 1. At a squared
				// distance of 40 or more (about 6.3 units) the velocity turns fully toward the
				// point; at 2 units (squared 4) t is 0.1. The pull therefore softens near the
				// target.
				rigidBodyComp.velocity = Vector3.Lerp(curvelocity, reftohome, 0.025f * dist);
			}
		}
	}

	public void SetLock(bool lockState)
    {
        // The rigidbody is fetched in Start, so a call before then changes nothing.
        if(rigidBodyComp != null)
            rigidBodyComp.isKinematic = lockState;
    }

    void Chutar(ShootInfo obj)
    {
        if (kickEnabled) {            
            // The gesture force and the upward force use the default ForceMode.Force for this
            // single step. The curve is an instant impulse, and a fixed torque around Vector3.left
            // adds spin.
            rigidBodyComp.AddForce(obj.Force * fuerza);
            rigidBodyComp.AddForce(Vector3.up * fuerzaY);
            rigidBodyComp.AddForce(obj.PerpendicularForce * obj.Curve * impulso, ForceMode.Impulse);
            rigidBodyComp.AddTorque(Vector3.left * 2, ForceMode.Impulse);

            // This constant sideways force keeps bending the ball until a collision calls
            // RemoveEffect or ColocarBalon clears it.
            Vector3 f = obj.PerpendicularForce * obj.Curve * factor;
            constantForceComponent.force = f;

            Singleton<GameManager>.Instance.GamePersistentData.TotalKicks++;

            Singleton<AudioManager>.Instance.PlaySoundEffect(ballKickSound, gameObject);

            // First kick of a double swipe. Kicking stays enabled so a second gesture can kick
            // again, time runs at half speed and the next kick gets no upward force. AutoRespawn
            // closes the window; WaitForSeconds uses scaled time, so 3 seconds at scale 0.5 last 6
            // real seconds.
            if (playSceneManager != null && playSceneManager.doubleSwipeEnabled)
            {
                playSceneManager.doubleSwipeEnabled = false;
                Time.timeScale = 0.5f;

                fuerzaY = 0;
                shootGestureListener.gestureRadius = 100f;
                StartCoroutine(AutoRespawn(3f));
            }
            else
            {
                // A normal kick, or the second kick of a double swipe: kicking stops and the time
                // scale, upward force and gesture radius go back to normal.
                kickEnabled = false;
                Time.timeScale = 1f;
                fuerzaY = guardarFuerzaDeY;
                shootGestureListener.gestureRadius = 0.2f;
            }
            // Starts the 3-second respawn countdown and lets IniciarRespawn shorten it again.
            respawnTime = 3;
            funcionaporfavor = true;
        }
    }

    /// <summary>
    /// Closes the double-swipe window if no second kick came, leaving 1 second until Respawn.
    /// Respawn stops all coroutines, so a pending call is dropped.
    /// </summary>
    public IEnumerator AutoRespawn(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        kickEnabled = false;
        respawnTime = 1f;
    }

    public void RemoveEffect()
    {
        constantForceComponent.force = Vector3.zero;
    }

    /// <summary>
    /// Cuts the countdown to 1 second, but only on the first call after each kick.
    /// </summary>
    public void IniciarRespawn()
    {
        if (funcionaporfavor == true)
        {
            respawnTime = 1;
            funcionaporfavor = false;
        }
    }

    /// <summary>
    /// Looks up the scene manager on demand if Start did not find one.
    /// </summary>
    private void MisionCompletada()
    {
		if (playSceneManager != null)
		{
			playSceneManager.MissionComplete();
		}
		else
		{
			playSceneManager = GameObject.FindGameObjectWithTag ("ManagerEscena").GetComponent<PlaySceneManager>();
			playSceneManager.MissionComplete();
		}
    }

    void Respawn()
    {
        // The time scale is restored and coroutines are stopped first, so a slowed double swipe or
        // a pending AutoRespawn cannot leak into the next attempt.
        Time.timeScale = 1f;

		StopAllCoroutines ();

		SetLock(false);
        // Without a PlaySceneManager (the street match), the scene counts attempts and wins itself.
        if (playSceneManager != null)
        {
            WinComprobation();
            BorrarChutAnterior();
        }
        else
        {
            Destroy(GameObject.FindGameObjectWithTag("Booster"), 0);
            diana.diana = false;
        }
        // The ball is placed before the camera because ColocarCamara reads the new ball position.
        ColocarBalon();
        ColocarCamara();
        ColocarBooster();

		// Listeners are told only after the ball, camera and any booster are in place.
		OnRespawnTimeEnded.Invoke ();
    }

	void WinComprobation()
	{
        // Story mode ends only for missions that are not of the Points type, once completed.
        // Arcade ends when all missions are done. Other modes never end here.
        switch (Singleton<GameManager>.Instance.GameMode)
        {
            case GameMode.Story:
                MissionController currentMission = Singleton<GameManager>.Instance.CurrentPhase.MissionController;
                if (currentMission.MissionType != MissionType.Points)
                {
                    if (Singleton<GameManager>.Instance.CurrentPhase.MissionController.MissionCompleted)
                    {
                        playSceneManager.MissionComplete();
                    }
                }
                break;

            case GameMode.Arcade:
                if (Singleton<GameManager>.Instance.MissionManager.CompletedAllMissions)
                {
                    playSceneManager.MissionComplete();
                }
                break;
        }
    }

	public void BorrarChutAnterior ()
	{
	    // Story mode and Arcade Normal always spend a try. OneFail spends one only when no goal
	    // was detected.
	    if (Singleton<GameManager>.Instance.GameMode == GameMode.Story)
	    {
	        playSceneManager.counter.DecrementTry();
	    }
	    else
	    {
	        switch (Singleton<GameManager>.Instance.ArcadeMode)
	        {
	            case ArcadeMode.Normal:
	                playSceneManager.counter.DecrementTry();
	                if (missionHash == Singleton<GameManager>.Instance.MissionManager.Hash)
	                {
	                    Singleton<GameManager>.Instance.MissionManager.RegisterMissionEvent(GameplayEvents.Fail, 0);
	                }
	                else
	                {
	                    missionHash = Singleton<GameManager>.Instance.MissionManager.Hash;
	                }
	                break;
	            case ArcadeMode.OneFail:
	                if (!playSceneManager.goalDetected)
	                {
	                    playSceneManager.counter.DecrementTry();
	                }
	                break;
	        }
	    }
    
        // Raised in every mode, whether or not a goal was scored.
        OnFail();            

        spectacularCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<SpectacularCameraController>();
		spectacularCamera.Stop ();
		
		diana.diana = false;

		playSceneManager.ninoGol.SetBool ("gol", false);
		playSceneManager.ninoPost.SetBool ("post", false);
		playSceneManager.ninoCool.SetBool ("diana", false);

		playSceneManager.postEffect.gameObject.SetActive(false);

		playSceneManager.SuperForceEnabled = false; 

 
		// Destroy time 0 removes any booster left over before ColocarBooster may place a new one.
		Destroy(GameObject.FindGameObjectWithTag ("Booster"),0);
	}

	public void ColocarBalon (){
        // The body is kinematic while it is moved, then all velocities and forces are cleared so
        // nothing from the last kick carries over.
        rigidBodyComp.isKinematic = true;
		// x lies within 14 units of posicion either side and z from posicion.z up to 15 beyond it.
		// For posicion (0,0,10), x is in [-14,14] and z in [10,25].
		float x = UnityEngine.Random.Range(posicion.position.x - 14, posicion.position.x + 14);
		float z = UnityEngine.Random.Range(posicion.position.z, posicion.position.z + 15);
		transform.position = new Vector3 (x,0.11f,z);
		gameObject.transform.LookAt(porteria.transform.position);
		rigidBodyComp.isKinematic = false;

        rigidBodyComp.velocity = Vector3.zero;
        rigidBodyComp.angularVelocity = Vector3.zero;
        constantForceComponent.force = Vector3.zero;
        constantForceComponent.torque = Vector3.zero;
        constantForceComponent.relativeForce = Vector3.zero;
        constantForceComponent.relativeTorque = Vector3.zero;
        // Enabling kicking also stops the respawn countdown in Update.
        kickEnabled = true;
    }

	public void ColocarCamara(){
		Vector3 bola = transform.position;
		// Takes the ball's angle around the world origin in the XZ plane. The camera goes 2.6666
		// units farther out on that ray at height 1.5 and looks at the origin. For a ball at
		// (0,0.11,12) the angle is 90° and the camera sits at (0,1.5,14.6666).
		float angle = Mathf.Atan2 (bola.z, bola.x);                
		float x = bola.x + (2.6666f)*Mathf.Cos (angle) ;
		float z = bola.z + (2.6666f)*Mathf.Sin (angle);
		cam.transform.position = new Vector3(x,1.5f,z);
		cam.transform.LookAt (Vector3.zero, Vector3.up);
	}
	public void ColocarBooster()
	{
        if (Singleton<GameManager>.Instance.CurrentPhase.AllowBoosters)
        {
            // The integer Random.Range excludes its maximum. (1,6) gives 1 to 5, so a booster
            // appears 1 time in 5, and (1,7) then picks one of six prefabs with equal chance.
            int probabilidad = UnityEngine.Random.Range(1, 6);
            if (probabilidad == 1)
            {
                int booster = UnityEngine.Random.Range(1, 7);
                if (booster == 1)
                {
                    Instantiate(superfuerza, new Vector3(UnityEngine.Random.Range(-2.7f, 2.7f), UnityEngine.Random.Range(0.45f, 1.45f), 0.5f), new Quaternion(90f, 0, 0, 90));
                }
                else if (booster == 2)
                {
                    Instantiate(IntentoExtra, new Vector3(UnityEngine.Random.Range(-2.7f, 2.7f), UnityEngine.Random.Range(0.45f, 1.45f), 0.5f), new Quaternion(90f, 0, 0, 90));
                }
                else if (booster == 3)
                {
                    Instantiate(coinsx2, new Vector3(UnityEngine.Random.Range(-2.7f, 2.7f), UnityEngine.Random.Range(0.45f, 1.45f), 0.5f), new Quaternion(90f, 0, 0, 90));
                }
                else if (booster == 4)
                {
                    Instantiate(dobleTap, new Vector3(UnityEngine.Random.Range(-2.7f, 2.7f), UnityEngine.Random.Range(0.45f, 1.45f), 0.5f), new Quaternion(90f, 0, 0, 90));
                }
                else if (booster == 5)
                {
                    Instantiate(tiempoextra, new Vector3(UnityEngine.Random.Range(-2.7f, 2.7f), UnityEngine.Random.Range(0.45f, 1.45f), 0.5f), new Quaternion(90f, 0, 0, 90));
                }
                else if (booster == 6)
                {
					Instantiate(magnet, new Vector3(UnityEngine.Random.Range(-2.7f, 2.7f), UnityEngine.Random.Range(0.45f, 1.45f), 0.5f), new Quaternion(90f, 0, 0, 90));
                }

                // The sound plays whichever booster was spawned.
                Singleton<AudioManager>.Instance.PlaySoundEffect(boosterAparece);
            }
        }
	}

    void OnCollisionEnter(Collision obj)
    {
        // Any contact ends both the curve force and the magnet pull.
        RemoveEffect();
		magnetEnabled = false;
    }
}
