/*
 * Every frame, in story mode and points-based missions only, writes a zero-padded value from the
 * mission into this object's Text.
 */
using UnityEngine;
using UnityEngine.UI;
using Extensions.UnityEngine;
using Extensions.System.Numeric;

public class VisitorLCDController : MonoBehaviour {

	private Text text;

	void Start() {
		// Unity calls Start before Update, which needs this cached Text.
		text = GetComponent<Text>();
	}

	void Update() {
		switch (GameManager.Instance.GameMode) {
			case GameMode.Story:
				var mission = GameManager.Instance.CurrentPhase.MissionController;
				switch (mission.MissionType) {
					case MissionType.Points:
					case MissionType.PointsTarget:
					case MissionType.PointsGoal:
						// "{0:00}" pads to at least two digits, so 7 shows as "07".
						text.text = string.Format("{0:00}", mission.CurrentValue.GetDigits(0, 2));
						break;
					default:
						break;
				}
				break;
			case GameMode.Arcade:
				break;
			default:
				break;
		}
	}
}
