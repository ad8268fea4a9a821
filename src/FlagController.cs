/*
 * Hides or shows a flag through its Animator as the multi-screen menu changes. It subscribes to
 * OnMenuChange in Awake and unsubscribes in OnDestroy.
 */
using UnityEngine;
using System.Collections;

public class FlagController : MonoBehaviour {
	public MultiscreenMenuSystem multiScreenMenuSystem;
	
	private Animator animator;
	
	private void Awake() {
		animator = GetComponent<Animator>();

		multiScreenMenuSystem.OnMenuChange += OnMenuChange;

		StartCoroutine(CheckCurrentMenu());
	}
	private void OnDestroy() {
		multiScreenMenuSystem.OnMenuChange -= OnMenuChange;
	}
	/// <summary>
	/// Menus 1, 3 and 4 set Hidden; any other number clears it.
	/// </summary>
	private void OnMenuChange(int menuNumber) {
		switch (menuNumber) {
		case 1:
		case 3:
		case 4:
			animator.SetBool("Hidden", true);
			break;
		default:
			animator.SetBool("Hidden", false);
			break;
		}
	}
	
	/// <summary>
	/// Waits for the end of the frame, then jumps straight to "Flag out" if menu 3 is already
	/// current.
	/// </summary>
	private IEnumerator CheckCurrentMenu() {
		yield return new WaitForEndOfFrame();
		
		if (multiScreenMenuSystem.CurrentMenu == 3) {
			animator.Play("Flag out");
		}
	}
}
