/*
 * A trigger zone that scores a goal near the post for 30 points. It follows the same flow as the
 * other goal zones: it claims the goal through the goal's goool flag, then updates the missions,
 * the persistent total, the current points, the floating score, the message text and the sound.
 */
using UnityEngine;

public class GolPaloBajo : MonoBehaviour
{
	public GoalEffectController textAjustadoAlPalo;
	MissionManager mission;
	GolDetection gol;
	
	void Start()
	{
		mission = GameManager.Instance.MissionManager;
		gol = GameObject.FindGameObjectWithTag("porteria").GetComponent<GolDetection>();
	}
	
	void OnTriggerEnter(Collider Obj)
	{
		// Scores only while no other zone has claimed this shot's goal.
		if (Obj.gameObject.tag == "bola" && !gol.goool)
		{
			//Marcar el gol
			textAjustadoAlPalo.messageText.text = Localization.GetString("GameplayEvent.Goal.Sideways");
			// Counts as a normal goal for missions, unlike the 90-point corner zone.
			mission.RegisterMissionEvent(GameplayEvents.GoalNormal, 0);
			GameManager.Instance.GamePersistentData.TotalGoals++;
            mission.RegisterMissionEvent(GameplayEvents.PointsByGoal, 30);
			GameManager.Instance.CurrentPoints += 30;
			gol.points.ShowGoalPoints(Obj.transform.position, 30);

			//pinta palabra
			gol.texto.Play(textAjustadoAlPalo.messageText.text);

			//reaparecer balón
			Invoke("Reaparecer", 0f);
			gol.cercapalos = true;

			AudioManager.Instance.PlaySoundEffect(gol.goalSound);

			// Set last so the other zones reject the same shot.
			gol.goool = true;
		}
	}
}
