/*
 * Does the tutorial camera move after a shot. The shot handler animates only while the Tuto start
 * flag is set. Animate finds the ball by tag and runs one coroutine that eases toward
 * positionTarget plus the offset and another that turns toward the ball, both driven by unscaled
 * time until done or until Stop clears running.
 */
using System.Collections;
using UnityEngine;

public class SpectacularCameraTuto : MonoBehaviour
{
    public ShootGestureListener shootGestureListener;

    public Transform positionTarget;
    public Vector3 positionOffset;

    public Transform lookAtTarget;

    public Tuto start;

    public float movingDuration = 1f;
    public float lookingDuration = 2.5f;
    public float movementIntensity = 0.05f;
    public float rotationIntensity = 0.05f;

    bool running;

    /// <summary>
    /// There is no guard against re-entry, so each call adds another pair of coroutines, and these
    /// all drive the same transform while they overlap.
    /// </summary>
    public void Animate()
    {
        SetTarget();

        running = true;

        StartCoroutine(DoMoving());
        StartCoroutine(DoLooking());
    }

    public void Stop()
    {
        running = false;
    }

    public void SetTarget()
    {
        // Expects an object tagged "bola" to exist when called.
        lookAtTarget = GameObject.FindGameObjectWithTag("bola").transform;
    }

    void Awake()
    {
        if (shootGestureListener != null)
        {
            shootGestureListener.OnShotGesture += OnShotGesture;
        }
    }

    void OnDestroy()
    {
        if (shootGestureListener != null)
        {
            shootGestureListener.OnShotGesture -= OnShotGesture;
        }
    }

    void OnShotGesture(ShootInfo shootInfo)
    {
        // Shots taken while the tutorial start flag is false leave the camera where it is.
        if (start.start)
        {
            Animate();
        }
    }

    IEnumerator DoMoving()
    {
        float normalizedTime = 0f;
        float animTimeInversed = 1f / movingDuration;
        
        while (normalizedTime < 1f && running)
        {
			float instantIntensity = ((4-4*normalizedTime) * normalizedTime); // http://www.wolframalpha.com/input/?i=4*x*(1-x)

			// positionTarget must be assigned; there is no fallback here.
			transform.position = Vector3.Lerp(transform.position, positionTarget.position + positionOffset, movementIntensity*instantIntensity);

			normalizedTime += Time.unscaledDeltaTime * animTimeInversed;
			yield return null;
		}
	}
	
	IEnumerator DoLooking()
	{
		float normalizedTime = 0f;
		float animTimeInversed = 1f / lookingDuration;
		
		while (normalizedTime < 1f && running)
		{
			// The same 4x(1-x) bell weighting as the main camera, 0 at both ends and 1 at the
			// midpoint.
			float instantIntensity = ((4-4*normalizedTime) * normalizedTime); // http://www.wolframalpha.com/input/?i=4*x*(1-x)
			
			Vector3 lookDirection = lookAtTarget.position - transform.position;
			
			Quaternion targetOrientation = Quaternion.LookRotation(lookDirection, Vector3.up);
			
			// There is no yaw limit here, so the camera can turn fully toward the ball.
			transform.rotation = Quaternion.Slerp(transform.rotation, targetOrientation, rotationIntensity*instantIntensity);

			normalizedTime += Time.unscaledDeltaTime * animTimeInversed;
			yield return null;
		}
	}
}
