/*
 * Shows a goal banner: Play writes the message text and fires the Show trigger on the Animator
 * that Awake cached.
 */
using UnityEngine;
using UnityEngine.UI;

using DG.Tweening;

public class GoalEffectController : MonoBehaviour {
	public Text messageText;

	private Animator animator;

	public void Play(string message) {
		messageText.text = message;
		animator.SetTrigger("Show");
	}
	
	private void Awake() {
		animator = GetComponent<Animator>();
		
		if (animator == null) {
			Debug.LogWarning("¡No se ha encontrado el componente Animator en GoalEffectController!");
		}
	}
}
