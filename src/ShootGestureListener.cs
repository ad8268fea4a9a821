/*
 * Turns a one-finger swipe that begins near a set screen spot into a ShootInfo and raises
 * OnShotGesture. Update follows touch 0 through its phases. It records each moved position and
 * drags a trail object along the finger. On release, SendDetectedShoot measures the swipe length
 * and casts the release point onto the goal and ground planes to get the aim. It takes the curve
 * from the middle recorded point and adds the camera's horizontal right vector.
 */
using Extensions.System.Colections;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShootGestureListener : MonoBehaviour {
	public Camera projectingCamera;
	public Vector3 goalNormal = Vector3.back;
	public Vector3 groundNormal = Vector3.up;
	public GameObject trailObject;
	/// <summary>
	/// gestureOrigin and gestureRadius are in viewport fractions, and x and y are scaled
	/// separately, so the start zone is a circle in viewport space but an ellipse in pixels on a
	/// non-square screen.
	/// </summary>
	public Vector2 gestureOrigin = new Vector2(0.5f, 0.125f);
	public float gestureRadius = 0.2f;
	public float minDistance = 0.2f;
	public float maxTime = 0.5f;
	public Transform goalPosition;
	public Transform groundPosition;
	TrailRenderer trailRenderer;

	Vector2 mouseStart;
	Vector2 touchStart;

	public Vector2 posFinal;

	float gestureTime;
	bool mouseIsTracked;
	bool touchIsTracked;
	readonly float rad2DegFactor = 180 / Mathf.PI;

	List<Vector2> mousePoints = new List<Vector2>();
	List<Vector2> touchPoints = new List<Vector2>();

	/// <summary>
	/// Starts with an empty handler, so Invoke works even with no subscribers.
	/// </summary>
	public event Action<ShootInfo> OnShotGesture = (a)=>{};

	void Awake()
	{
		trailRenderer = trailObject.GetComponent<TrailRenderer>();
		if (trailRenderer == null)
		{
			Debug.LogError("¡No se ha encontrado el componente TrailRenderer!");
		}

	}

	void Update()
	{
		if (Input.touchCount > 0)
		{
			var touch = Input.GetTouch(0);

			switch (touch.phase)
			{
				case TouchPhase.Began:
					if (!touchIsTracked)
					{
						touchStart = touch.position;

						// Only touches that begin inside the zone start tracking. With the
						// defaults, that is within 0.2 of the point halfway across and one eighth
						// up the screen.
						if ((ScreenToViewport(touchStart) - gestureOrigin).magnitude < gestureRadius)
						{
							gestureTime = 0f;
							touchIsTracked = true;

							touchPoints.Clear();
							trailObject.transform.position = GetProjectedPosition(touch.position);
							trailRenderer.Clear();
						}
					}
					break;
				case TouchPhase.Moved:
					if (touchIsTracked)
					{
						touchPoints.Add(touch.position);
						gestureTime += Time.deltaTime;

						// Time accumulates only on frames where the finger moved. Once a swipe
						// runs past maxTime it stops being tracked, so Ended sends no shot.
						if (gestureTime > maxTime)
						{
							touchIsTracked = false;
						}
						trailObject.transform.position = GetProjectedPosition(touch.position);
					}
					break;
				case TouchPhase.Ended:
					if (touchIsTracked)
					{
						SendDetectedShoot(touchStart, touchPoints.MiddleItem(), touch.position);
						touchIsTracked = false;
					}
					break;
				case TouchPhase.Canceled:
					// A cancelled touch drops tracking without firing a shot.
					touchIsTracked = false;
					break;
				default:
					break;
			}
		}
	}

	Vector3 GetProjectedPosition(Vector3 screenPosition)
	{
		// A depth of 1 places the trail one world unit in front of the camera.
		return projectingCamera.ScreenToWorldPoint(new Vector3(screenPosition.x, screenPosition.y, 1f));
	}

	Vector2 ScreenToViewport(Vector2 screenPosition)
	{
		return new Vector2(screenPosition.x / Screen.width, screenPosition.y / Screen.height);
	}

	void SendDetectedShoot(Vector2 startPosition, Vector2 middlePosition, Vector2 endPosition)
	{
		posFinal = endPosition;

		// Pixels divided by dots per inch gives inches. With minDistance 0.2, a swipe shorter than
		// a fifth of an inch produces no shot.
		Vector2 swipeInches = (endPosition - startPosition) / Screen.dpi;

		if(swipeInches.magnitude < minDistance)
        {
			return;
        }
    
        ShootInfo shootInfo = new ShootInfo();

		Ray ray = projectingCamera.ScreenPointToRay(new Vector3(endPosition.x, endPosition.y));
		Plane planeGoal = new Plane(goalNormal, goalPosition.position);
		Plane planeGround = new Plane(groundNormal, groundPosition.position);
		float distanceGoal;
		if (planeGoal.Raycast(ray, out distanceGoal))
		{
			Vector3 goalPosition = ray.GetPoint(distanceGoal);

			shootInfo.TargetPosition = goalPosition;
			shootInfo.Force = (goalPosition - projectingCamera.transform.position).normalized;
		}

		float distanceGround;
		// If the ray meets the ground before the goal plane, the ground point replaces the goal
		// aim, so a low swipe targets the turf in front.
		if (planeGround.Raycast(ray, out distanceGround) && distanceGround < distanceGoal)
		{
			Vector3 groundPosition = ray.GetPoint(distanceGround);

			shootInfo.TargetPosition = groundPosition;
			shootInfo.Force = (groundPosition - projectingCamera.transform.position).normalized;
		}


		Vector2 initialDirection = endPosition - startPosition;
		Vector2 curvadDirection = middlePosition - startPosition;

		float angleA = Mathf.Atan2(initialDirection.y, initialDirection.x) * rad2DegFactor;
		float angleB = Mathf.Atan2(curvadDirection.y, curvadDirection.x) * rad2DegFactor;

		// DeltaAngle gives the signed gap in -180..180. For example, start (0,0), end (0,100) and
		// middle (20,50) give angleA 90 and angleB about 68.2, so Curve is about -21.8. A middle
		// point left of the straight line gives a positive value.
		float curveAngle = Mathf.DeltaAngle(angleA, angleB);

		shootInfo.Curve = curveAngle;

        // Converts the camera yaw from degrees to radians.
        float cameraYRotation = projectingCamera.transform.rotation.eulerAngles.y / rad2DegFactor;

        // (cos θ, 0, -sin θ) is the world X axis rotated by the camera yaw, that is, the camera's
        // right direction on the horizontal plane.
        Vector3 perpendicularPalo = new Vector3(
            Mathf.Cos(cameraYRotation), 0f, -Mathf.Sin(cameraYRotation)
        );

		shootInfo.PerpendicularForce = perpendicularPalo;


		OnShotGesture.Invoke(shootInfo);
	}
}

/// <summary>
/// Carries the aim direction, aim point, sideways axis and signed curve angle of one detected shot
/// to the event subscribers.
/// </summary>
public class ShootInfo
{
	public Vector3 Force { get; set; }
	public Vector3 PerpendicularForce { get; set; }
    public Vector3 TargetPosition { get; set; }
	public float Curve { get; set; }
}
