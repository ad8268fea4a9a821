/*
 * Destroys a particle effect's object once it has no live particles. The check waits at least half
 * a second so that a system which has not emitted yet, and so has zero particles, is not removed
 * at once.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class ParticleSystemAutoDestroyer : MonoBehaviour
{
	ParticleSystem particleSystemComponent;
	
	bool readyToDestroy;
	bool alreadyDestroyed;

	void Awake()
	{
		particleSystemComponent = GetComponent<ParticleSystem>();
		readyToDestroy = false;
		alreadyDestroyed = false;
		StartCoroutine(MinimumTime(0.5F));
	}
	
	void Update()
	{
		// Destroy takes effect at the end of the frame, so the alreadyDestroyed flag stops
		// repeated Destroy calls.
		if (readyToDestroy && particleSystemComponent.particleCount <= 0 && !alreadyDestroyed)
		{
			Destroy(gameObject);
			alreadyDestroyed = true;
		}	
	}
	
	IEnumerator MinimumTime(float time)
	{
		yield return new WaitForSeconds(time);
		readyToDestroy = true;
	}

}
