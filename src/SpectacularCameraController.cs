/*
 * Moves and turns its camera toward the ball after each shot gesture. Animate looks up the ball by
 * tag and starts two coroutines. One eases the position toward positionTarget plus the offset. The
 * other turns toward the ball within a yaw limit around 180 degrees. The moved flag lets only one
 * run start until Stop. Stop also clears running, which ends both loops on their next frame.
 */
using System.Collections;
using UnityEngine;

public class SpectacularCameraController : MonoBehaviour
{
    public ShootGestureListener shootGestureListener;

    public Transform positionTarget;
    public Vector3 positionOffset;

    public Transform lookAtTarget;

    public sceneManager start;

    public float movingDuration = 1f;
    public float lookingDuration = 2.5f;
    public float movementIntensity = 0.05f;
    public float rotationIntensity = 0.05f;
    public float rotationLimit = 90f;

    bool running;
    /// <summary>
    /// Set by Animate and MirarAlGordo and cleared only by Stop. It blocks repeated shots from
    /// restarting the animation.
    /// </summary>
    bool moved = false;

    public void Animate()
    {
        if (!moved)
        {
            SetTarget();

            moved = true;

            running = true;

            StartCoroutine(DoMoving());
            StartCoroutine(DoLooking());
        }

    }

    public void Stop()
    {
        moved = false;
        running = false;
    }

    public void SetTarget()
    {
        // The ball is found by its "bola" tag. If none is found, the previous lookAtTarget is
        // kept.
        GameObject ball = GameObject.FindGameObjectWithTag("bola");

        if (ball != null)
        {
            lookAtTarget = ball.transform;
        }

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
        Animate();
    }

    IEnumerator DoMoving()
    {
        // With no positionTarget, the camera eases toward the world origin plus the offset.
        Vector3 target = Vector3.zero;

        if (positionTarget != null)
        {
            target = positionTarget.position;
        }

        float normalizedTime = 0f;
        float animTimeInversed = 1f / movingDuration;

        while (normalizedTime < 1f && running)
        {
            // 4x(1-x) is 0 at the start and end and peaks at 1 halfway; at x = 0.25 it is 0.75.
            // Each frame therefore moves at most movementIntensity of the remaining distance, so
            // the result depends on frame rate.
            float instantIntensity = ((4 - 4 * normalizedTime) * normalizedTime); // http://www.wolframalpha.com/input/?i=4*x*(1-x)

            transform.position = Vector3.Lerp(transform.position, target + positionOffset, movementIntensity * instantIntensity);

            // Unscaled time keeps the animation running at its set duration even when the time
            // scale is slowed or zero.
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
            float instantIntensity = ((4 - 4 * normalizedTime) * normalizedTime); // http://www.wolframalpha.com/input/?i=4*x*(1-x)

            Vector3 lookDirection = lookAtTarget.position - transform.position;

            Quaternion targetOrientation = Quaternion.LookRotation(lookDirection, Vector3.up);

            // Measures how far the yaw is from 180. With rotationLimit 90, a yaw of 135 gives 45
            // and a multiplier of 0.5. Past the limit the multiplier turns negative, and Slerp,
            // which clamps t, then leaves the rotation unchanged.
            float currentYAngle = Mathf.Abs(transform.rotation.eulerAngles.y - 180);
            float limitMultiplier = 1 - currentYAngle / rotationLimit;

            transform.rotation = Quaternion.Slerp(transform.rotation, targetOrientation, rotationIntensity * instantIntensity * limitMultiplier);

			normalizedTime += Time.unscaledDeltaTime * animTimeInversed;
			yield return null;
		}
	}	
    
    /// <summary>
    /// Starts only the turning coroutine toward the current lookAtTarget, without looking up the
    /// ball again. It sets moved, so shots cannot trigger Animate until Stop.
    /// </summary>
    public void MirarAlGordo()
    {
        moved = true;
        running = true;
        StartCoroutine(DoLooking());
    }

}
