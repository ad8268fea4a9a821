using UnityEngine;

// The goal posts of the Tuto scene: a ball hitting them shows texto, which LataTutorial hides on respawn.
public class Palos : MonoBehaviour
{
	public GameObject texto;

	void OnCollisionEnter(Collision obj)
	{
		if (obj.gameObject.tag == "bola")
		{
			texto.SetActive(true);
		}
	}
}
