/*
 * Drives the tutorial ball. It turns swipe gestures from ShootGestureListener into forces and a
 * lasting curve, then after a delay resets the ball and camera for the next attempt. A shot is
 * applied only while both chutar and the Tuto component's start flag are true. Resetting runs
 * through RespawnDespuesDe5Seg or IniciarRespawn, then RespawnDelay, then Respawn, with
 * funcionaporfavor letting only one delayed Respawn be queued per shot. Respawn places the ball
 * according to the "mision" PlayerPrefs value, and from mission 3 on it can move the wall and show
 * the booster hint.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LataTutorial : MonoBehaviour
{
    public ShootGestureListener lanzador;
    private Rigidbody rb;
    private ConstantForce efecto;
    private GolDetection gol;

    public float fuerza;
    public float fuerzaY;
    public float fuerzaRot;
    private Transform posicion;

    private GameObject cam;
    private Transform posCam;
    private Transform porteria;

    public float factor;
    private bool inAir;
    private float inAirTime;

    public AudioClip ballSound;
    public AudioClip ballColl;
    private Vector3 posBarrera;

    private int mision;

    public Tuto start;
    public Text exp;
    public Text coins;
    private MissionManager mission;
    private Mission actual;
    private Palos palo;
    public SpectacularCameraTuto stopcam;

    public GoalEffectController texto;

    public int tutobooster;

    /// <summary>
    /// Allows a shot. It is cleared after a normal shot and set again by every branch of Respawn.
    /// </summary>
    public bool chutar = true;

    /// <summary>
    /// Set when a shot used the double-swipe booster. Respawn reads it to bring back the
    /// double-swipe button after a missed goal.
    /// </summary>
    public bool boosterutilizado;
    /// <summary>
    /// Gate for queuing a delayed Respawn. Chutar sets it, and whichever of RespawnDespuesDe5Seg or
    /// IniciarRespawn runs first clears it, so a second request made before the next shot does
    /// nothing.
    /// </summary>
    public bool funcionaporfavor = true;

    // Use this for initialization
    void Start()
    {
        // The object tagged ManagerEscena must carry both ShootGestureListener and Tuto, because
        // each gesture calls Chutar.
        lanzador = GameObject.FindGameObjectWithTag("ManagerEscena").GetComponent<ShootGestureListener>();
        lanzador.OnShotGesture += Chutar;
        gol = GameObject.FindGameObjectWithTag("porteria").GetComponent<GolDetection>();
        rb = GetComponent<Rigidbody>();
        efecto = GetComponent<ConstantForce>();
        porteria = GameObject.FindGameObjectWithTag("porteria").GetComponent<Transform>();
        texto = GameObject.FindGameObjectWithTag("GOL").GetComponent<GoalEffectController>();
        cam = GameObject.FindGameObjectWithTag("MainCamera");
        posicion = GameObject.FindGameObjectWithTag("posBola").GetComponent<Transform>();
        palo = GameObject.FindGameObjectWithTag("palos").GetComponentInChildren<Palos>();
        start = GameObject.FindGameObjectWithTag("ManagerEscena").GetComponent<Tuto>();
    }

    /// <summary>
    /// While inAir stays true, this moves the ball sideways once per physics step by effectDir *
    /// curveStrength * velocity.y * factor. The push therefore follows the vertical speed and
    /// reverses as the ball falls. For example, effectDir (1,0,0), curveStrength 2, velocity.y 3
    /// and factor 0.01 move the ball 0.06 units per step.
    /// </summary>
    public IEnumerator ApplyEffect(Vector3 effectDir, float curveStrength)
    {
        Rigidbody rb = GetComponent<Rigidbody>();
        if (rb != null)
        {
            while (inAir == true)
            {
                inAirTime += Time.deltaTime;
                Vector3 effect = effectDir * curveStrength * rb.velocity.y * factor;
                rb.transform.position += effect;
                UnityEngine.Debug.Log(rb.velocity.y);
                yield return new WaitForFixedUpdate();
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Lerps the relative force towards zero
        efecto.relativeForce = Vector3.Lerp(efecto.relativeForce, Vector3.zero, 0.75f * Time.deltaTime);
    }

    /// <summary>
    /// Applies the swipe force scaled by fuerza and a constant upward force fuerzaY, then sets the
    /// ConstantForce so the ball keeps curving. Update fades only relativeForce, so this force
    /// stays until RemoveEffect or Respawn zeroes it.
    /// </summary>
    private void Chutar(ShootInfo obj)
    {
        if (chutar && start.start)
        {
            rb.AddForce(obj.Force * fuerza);
            rb.AddForce(Vector3.up * fuerzaY);
            // The impulse points opposite to the later constant force. With PerpendicularForce
            // (1,0,0) and Curve 1, the impulse is (-0.1,0,0) and the constant force is (0.2,0,0).
            rb.AddForce(obj.PerpendicularForce * obj.Curve * -0.1f, ForceMode.Impulse);
            UnityEngine.Debug.Log(obj.PerpendicularForce);
            UnityEngine.Debug.Log(obj.Curve);
            float factor = 0.2f;
            Vector3 torque = obj.PerpendicularForce * obj.Curve * factor; efecto.force = torque;
            Singleton<AudioManager>.Instance.PlaySoundEffect(ballSound);

            // With the double-swipe booster on, the booster is used up, chutar stays true so a
            // second swipe can shoot, and the gesture radius widens to 100. Otherwise shooting
            // stays locked until Respawn and the radius is set to 0.2.
            if (start.doubleSwipeEnabled)
            {
                start.doubleSwipeEnabled = false;
                lanzador.gestureRadius = 100;
                boosterutilizado = true;
            }
            else
            {
                chutar = false;
                lanzador.gestureRadius = 0.2f;
            }
            // Re-arms the gate so this shot queues one Respawn three seconds later. A second
            // booster shot re-arms it and queues another.
            funcionaporfavor = true;
            RespawnDespuesDe5Seg();
        }
    }

    public void RespawnDespuesDe5Seg()
    {
        if (funcionaporfavor)
        {
            StartCoroutine(RespawnDelay(3f));
            funcionaporfavor = false;
        }
    }

    public void RemoveEffect()
    {
        efecto.force = Vector3.zero;
    }
    IEnumerator RespawnDelay(float segundos)
    {
        yield return new WaitForSeconds(segundos);
        Respawn();
    }
    /// <summary>
    /// A faster 0.5 second route to Respawn that shares the same gate, so whichever route runs
    /// first after a shot is the one that happens.
    /// </summary>
    public void IniciarRespawn()
    {
        if (funcionaporfavor)// SOLO SE EJECUTA UNA VEZ
        {
            StartCoroutine(RespawnDelay(.5f));
            funcionaporfavor = false;
        }

    }
    /// <summary>
    /// Stops the camera effect, clears the goal texts and resets the goal flag, then places the
    /// ball by mission. Mission 0 puts it 5 units past posBola, and mission 3 or higher puts it 10
    /// units past.
    /// </summary>
    public void Respawn()
    {
        stopcam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<SpectacularCameraTuto>();
        stopcam.Stop();
        texto.messageText.text = " ";
        palo.texto.SetActive(false);
        // Read before it is cleared, so the booster branch below can tell whether the last shot
        // scored.
        bool golMarcado = gol.goool;
        gol.goool = false;

            mision = PlayerPrefs.GetInt("mision");
            if (mision == 0)
            {
                gol.goool = false;
                // The body is kinematic while it is teleported. Afterwards its velocities and
                // every ConstantForce component are zeroed, so no spin or curve carries into the
                // next shot.
                rb.isKinematic = true;
                transform.position = new Vector3(posicion.position.x, 0.02f, posicion.position.z + 5);
                gameObject.transform.LookAt(porteria.transform.position);
                rb.isKinematic = false;
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
                efecto.force = Vector3.zero;
                efecto.torque = Vector3.zero;
                efecto.relativeForce = Vector3.zero;
                efecto.relativeTorque = Vector3.zero;
                chutar = true;
                posCam = GameObject.FindGameObjectWithTag("bola").transform;
                // Puts the camera over the ball at height 1.5, facing the goal.
                cam.transform.position = new Vector3(posCam.transform.position.x, 1.5f, posCam.transform.position.z);
                cam.transform.LookAt(porteria.transform.position);
            }
            else if (mision >= 3)
            {
                rb.isKinematic = true;
                transform.position = new Vector3(posicion.position.x, 0.02f, posicion.position.z + 10);
                gameObject.transform.LookAt(porteria.transform.position);
                rb.isKinematic = false;
                rb.velocity = Vector3.zero;
                rb.angularVelocity = Vector3.zero;
                efecto.force = Vector3.zero;
                efecto.torque = Vector3.zero;
                efecto.relativeForce = Vector3.zero;
                efecto.relativeTorque = Vector3.zero;
                chutar = true;
                posCam = GameObject.FindGameObjectWithTag("bola").transform;
                cam.transform.position = new Vector3(posCam.transform.position.x, 1.5f, posCam.transform.position.z);
                cam.transform.LookAt(porteria.transform.position);

                // If a booster button is already showing, or the double-swipe booster was used and
                // missed, or super force is on while the wall is active, the hint is shown and the
                // wall is moved. The wall takes the ball-minus-goal offset on the ground plane and
                // the camera's rotation, then is moved 10 units forward and turned.
                if (start.boostermenu.doubleSwipeButton.gameObject.activeInHierarchy || start.boostermenu.superForceButton.gameObject.activeInHierarchy)
                {
                    start.fingerbooster.Show(1);
                    start.barrera = GameObject.FindGameObjectWithTag("barrera");
                    posBarrera = posCam.transform.position - porteria.transform.position;
                    start.barrera.transform.position = new Vector3(posBarrera.x, 0f, posBarrera.z);
                    start.barrera.transform.rotation = posCam.transform.rotation;
                    GameObject.FindGameObjectWithTag("barrera").transform.Translate(new Vector3(0, 0, 10));
                    GameObject.FindGameObjectWithTag("barrera").transform.Rotate(new Vector3(-90, 180, 0));
                }
                else if(boosterutilizado && !golMarcado)
                {
                    start.boostermenu.doubleSwipeButton.gameObject.SetActive(true);

                    start.fingerbooster.Show(1);
                    start.barrera = GameObject.FindGameObjectWithTag("barrera");
                    posBarrera = posCam.transform.position - porteria.transform.position;
                    start.barrera.transform.position = new Vector3(posBarrera.x, 0f, posBarrera.z);
                    start.barrera.transform.rotation = posCam.transform.rotation;
                    GameObject.FindGameObjectWithTag("barrera").transform.Translate(new Vector3(0, 0, 10));
                    GameObject.FindGameObjectWithTag("barrera").transform.Rotate(new Vector3(-90, 180, 0));
                }
                else if (start.superForceEnabled && start.barrera.activeInHierarchy)
                {
                    start.boostermenu.superForceButton.gameObject.SetActive(true);

                    start.fingerbooster.Show(1);
                    start.barrera = GameObject.FindGameObjectWithTag("barrera");
                    posBarrera = posCam.transform.position - porteria.transform.position;
                    start.barrera.transform.position = new Vector3(posBarrera.x, 0f, posBarrera.z);
                    start.barrera.transform.rotation = posCam.transform.rotation;
                    GameObject.FindGameObjectWithTag("barrera").transform.Translate(new Vector3(0, 0, 10));
                    GameObject.FindGameObjectWithTag("barrera").transform.Rotate(new Vector3(-90, 180, 0));
                }
                gol.goool = false;
            }
        else
        {
            gol.goool = false;
            rb.isKinematic = true;
            // Any other value, including 1 and 2, places the ball at random: x within 15 units
            // either side of posBola and z from posBola up to 15 units beyond it.
            transform.position = new Vector3(Random.Range(posicion.position.x - 15, posicion.position.x + 15), 0.02f, Random.Range(posicion.position.z, posicion.position.z + 15));
            gameObject.transform.LookAt(porteria.transform.position);
            rb.isKinematic = false;
            rb.velocity = Vector3.zero;
            rb.angularVelocity = Vector3.zero;
            efecto.force = Vector3.zero;
            efecto.torque = Vector3.zero;
            efecto.relativeForce = Vector3.zero;
            efecto.relativeTorque = Vector3.zero;
            chutar = true;
            posCam = GameObject.FindGameObjectWithTag("bola").transform;
            cam.transform.position = new Vector3(posCam.transform.position.x, 1.5f, posCam.transform.position.z);
            cam.transform.LookAt(porteria.transform.position);
        }
    }
}
