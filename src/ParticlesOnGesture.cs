/*
 * Plays the assigned particle system each time the ShootGestureListener raises OnShotGesture. The
 * listener is looked up once in Start by its tag.
 */
using UnityEngine;

public class ParticlesOnGesture : MonoBehaviour {

    public ParticleSystem particleSystemComponent;

    private ShootGestureListener shootGestureListener;

    void Start()
    {
        // This lookup needs exactly one object tagged "Shoot gesture listener" in the scene,
        // carrying a ShootGestureListener component, by the time Start runs.
        shootGestureListener = GameObject.FindGameObjectWithTag("Shoot gesture listener").GetComponent<ShootGestureListener>();

        shootGestureListener.OnShotGesture += OnShotGesture;
    }

    private void OnShotGesture(ShootInfo shootInfo)
    {
        particleSystemComponent.Play();
    }
}
