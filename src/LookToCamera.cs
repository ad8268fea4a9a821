/*
 * Turns the object every frame so its forward axis points at the main camera.
 */
using UnityEngine;

public class LookToCamera : MonoBehaviour {

	// Update is called once per frame
	void Update () {
		transform.LookAt (Camera.main.transform);
	}

}
