/*
 * A drone flying from side to side over the goal (story missions with the Drone requirement).
 * The first ball hit of a shot counts as PlaySceneManager counts a target hit: it registers
 * DroneHit and the mission's drone points, adds them to the current points, shows them and sends
 * the ball to respawn. DroneHasBeenHit tells PlaySceneManager that the shot was not a fail.
 */
using UnityEngine;

public class Drone : MonoBehaviour
{
    [SerializeField]
    private float range = 2.5f;

    [SerializeField]
    private float speed = 1.0f;

    private Vector3 startPosition;
    private float elapsed;
    private PlaySceneManager playSceneManager;

    private void Start()
    {
        startPosition = transform.position;
        playSceneManager = GameObject.FindGameObjectWithTag("ManagerEscena").GetComponent<PlaySceneManager>();
    }

    private void Update()
    {
        elapsed += Time.deltaTime;

        float x = startPosition.x + range * Mathf.Sin(elapsed * speed);
        transform.position = new Vector3(x, startPosition.y, startPosition.z);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "bola" && !playSceneManager.DroneHasBeenHit)
        {
            playSceneManager.DroneHasBeenHit = true;
            playSceneManager.goalDetected = true;
            playSceneManager.postDetected = true;
            playSceneManager.targetDetected = true;

            GameManager gm = Singleton<GameManager>.Instance;
            MissionController missionController = gm.CurrentPhase.MissionController;
            int points = missionController.DronePoints;

            missionController.RegisterGameplayEvent(GameplayEvents.DroneHit);
            missionController.RegisterGameplayPoints(points);
            gm.CurrentPoints = gm.CurrentPoints + points;

            Vector3 ballPosition = collision.gameObject.transform.position;
            playSceneManager.textPopupCanvas.TemporaryCancelWrongMove();
            playSceneManager.textPopupCanvas.ShowTargetPoints(ballPosition, points);

            Pelota pelota = collision.gameObject.GetComponent<Pelota>();
            if (pelota != null)
            {
                pelota.IniciarRespawn();
            }
        }
    }
}
