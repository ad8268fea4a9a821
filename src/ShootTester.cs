/*
 * Subscribes to the shot gesture event with a handler that does nothing with the shot data.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShootTester : MonoBehaviour
{
	public ShootGestureListener shootGestureListener;
	public Text text;

	void Awake()
	{
		shootGestureListener.OnShotGesture += ShowShootData;
	}

	void ShowShootData(ShootInfo shootInfo)
	{
	}
}
