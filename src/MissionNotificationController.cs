/*
 * Holds a mission notification's caption Text and sets its string, and does nothing when no Text
 * is assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionNotificationController : MonoBehaviour {

	public AudioClip showingClip;

	[SerializeField] private Text panelCaptionText;

	#region Public Methods

	public void SetCaption(string text) {
		if (panelCaptionText != null) {
			panelCaptionText.text = text;
		}
	}

	#endregion
}
