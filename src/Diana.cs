/*
 * The target (tag "Diana"). The first ball hit of a shot raises OnTargetHit with the score of the
 * ring hit: 100 in the centre, 75 in the middle ring, 50 in the outer ring (at least the 50 points
 * per shot that MissionManager.MinimumRequiredAttempts counts on). Pelota clears diana on respawn.
 */
using System;
using UnityEngine;

public class Diana : MonoBehaviour
{
    public event Action<int> OnTargetHit = delegate {};

    public bool diana;

    // Radius of the target face, in world units.
    [SerializeField]
    private float radius = 0.5f;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "bola" && !diana)
        {
            diana = true;

            // The target faces the kicker along z, like the goal: measure in its x-y plane.
            Vector3 offset = collision.gameObject.transform.position - transform.position;
            float distance = new Vector2(offset.x, offset.y).magnitude;
            int score = 50;

            if (distance < radius / 3f)
            {
                score = 100;
            }
            else if (distance < radius * 2f / 3f)
            {
                score = 75;
            }

            OnTargetHit(score);
        }
    }
}
