/*
 * Plays its assigned clip through the shared AudioManager whenever anything collides with this
 * object.
 */
using UnityEngine;

public class Manzana : MonoBehaviour {
	public AudioClip sonidoManzana;
	
	void OnCollisionEnter (Collision obj) {
		Singleton<AudioManager>.Instance.PlaySoundEffect (sonidoManzana);
	}
}
