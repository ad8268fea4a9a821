/*
 * Moves this object a fraction of the way toward an assigned transform every frame, so it trails
 * the target smoothly.
 */
using UnityEngine;

public class FollowerScript : MonoBehaviour 
{
    private Transform followingTransform;
    public float followingIntensity = 10.0f;

    public Transform FollowingTransform
    {
        get
        {
            return followingTransform;
        }

        set
        {
            followingTransform = value;
        }
    }

	// Update is called once per frame
	private void Update () 
    {
        if (followingTransform != null)
        {
            // With intensity 10 at 60 fps, each frame covers about 16% of the remaining gap. Lerp
            // clamps the fraction at 1.
            transform.position = Vector3.Lerp(transform.position, followingTransform.position, followingIntensity * Time.deltaTime);
        }
	}
}
