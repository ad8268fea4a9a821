/*
 * When the ball enters this trigger after a booster was used, saves tutorial stage 4 and reloads
 * the tutorial one second later.
 */
using UnityEngine;

public class TutoBoosters : MonoBehaviour {

	public Tuto boosterTuto;
	LataTutorial balon;

	private void OnTriggerEnter(Collider obj)
	{
		balon = GameObject.FindGameObjectWithTag("bola").GetComponent<LataTutorial>();
		if(obj.gameObject.tag == "bola"&& balon.boosterutilizado)
		{
			PlayerPrefs.SetInt("mision", 4);
			Invoke("SiguienteTuto", 1f);
		}
	}

	void SiguienteTuto()
	{
		boosterTuto.PasarMisionTuto();
	}


}
