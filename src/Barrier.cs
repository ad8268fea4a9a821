/*
 * Controls an obstacle that normally blocks the ball and sends it to respawn, but shatters when a
 * power shot hits it. On every shot gesture, its colliders become triggers if super force is on,
 * or solid otherwise. That setting decides whether a ball hit arrives as a collision or as a
 * trigger. Awake needs scene objects tagged ManagerEscena and Shoot gesture listener to exist.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class Barrier : MonoBehaviour 
{
    public AudioClip barrierSound;
    public AudioClip barrierExplosion;

    public ParticleSystem particleSystemPrefab;
    private PlaySceneManager playSceneManager;
    private ShootGestureListener shootGestureListener;
    private Collider[] colliderList;

    private bool failDetected;

    public void Reset()
    {
        // Rearms the barrier so the next ball hit starts a respawn again.
        failDetected = false;
    }

    private void Awake()
    {
        playSceneManager = GameObject.FindGameObjectWithTag("ManagerEscena").GetComponent<PlaySceneManager>();
        shootGestureListener = GameObject.FindGameObjectWithTag("Shoot gesture listener").GetComponent<ShootGestureListener>();
        shootGestureListener.OnShotGesture += OnShootGestureDetected;
        colliderList = GetComponents<Collider>();
    }

    private void OnShootGestureDetected(ShootInfo shootInfo)
    {
        // The mode set here stays until the next shot, so it covers the whole flight of this ball.
        if (playSceneManager.SuperForceEnabled)
        {
            foreach(Collider c in colliderList)
            {
                c.isTrigger = true;
            }
        }
        else
        {
            foreach (Collider c in colliderList)
            {
                c.isTrigger = false;
            }
        }
    }

    private void OnDestroy()
    {
        if (shootGestureListener != null)
        {
            shootGestureListener.OnShotGesture -= OnShootGestureDetected;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        // Only the first hit counts until Reset. Later hits play no sound and start no respawn.
        if(collision.gameObject.tag == "bola" && !failDetected)
        {
            failDetected = true;
            Singleton<AudioManager>.Instance.PlaySoundEffect(barrierSound);

            Pelota pelota = collision.gameObject.GetComponent<Pelota>();
            if (pelota != null)
            {
                pelota.IniciarRespawn();
            }
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if(playSceneManager != null && 
            playSceneManager.SuperForceEnabled &&
            collider.gameObject.tag == "bola")
        {
            Singleton<AudioManager>.Instance.PlaySoundEffect(barrierExplosion);
            ParticleSystem particleSystemInstance = Instantiate(particleSystemPrefab);
            particleSystemInstance.transform.position = transform.position;
            // The barrier is deactivated rather than destroyed, so its shot-gesture subscription
            // stays in place.
            gameObject.SetActive(false);
        }
    }
}
