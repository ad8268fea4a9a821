/*
 * Spins the object about its local Z axis at rotationsPerSecond full turns per second, wrapping
 * the angle into 0..360.
 */
using UnityEngine;

public class AutoRotateZ : MonoBehaviour
{
	public float rotationsPerSecond = 1f;

	float currentAngle = 0;

	void Update()
	{
		currentAngle += Time.deltaTime * rotationsPerSecond * 360;
		currentAngle %= 360;
		transform.localRotation = Quaternion.AngleAxis(currentAngle, Vector3.back);	
	}
}
