/*
 * Makes a trigger zone score a corner goal for 90 points on the first ball entry of a shot. The
 * shared goool flag on the goal's GolDetection blocks scoring by other zones once set. The zone
 * sets the localized message, registers mission events, updates the totals and points, shows the
 * floating points and text, and plays the goal sound.
 */
using UnityEngine;

public class GolEscuadra : MonoBehaviour
{
	public GoalEffectController textEsquadra;
	MissionManager mission;
	GolDetection gol;

	void Start()
	{
		mission = GameManager.Instance.MissionManager;
		gol = GameObject.FindGameObjectWithTag("porteria").GetComponent<GolDetection>();
	}

	void OnTriggerEnter(Collider Obj)
	{
		// goool is checked here and set at the end, so the first zone the ball enters claims the
		// goal and later zones ignore it.
		if (Obj.gameObject.tag == "bola" && !gol.goool)
		{
			//Marcar el gol
			textEsquadra.messageText.text = Localization.GetString("GameplayEvent.Goal.Corner");
			// The goal-type event carries 0, and the points go through the separate PointsByGoal
			// event.
			mission.RegisterMissionEvent(GameplayEvents.GoalBordered, 0);
			GameManager.Instance.GamePersistentData.TotalGoals++;
            mission.RegisterMissionEvent(GameplayEvents.PointsByGoal, 90);
			GameManager.Instance.CurrentPoints += 90;
			gol.points.ShowGoalPoints(Obj.transform.position, 90);

			//pinta palabra
			gol.texto.Play(textEsquadra.messageText.text);

			//reaparecer balón
			Invoke("Reaparecer", 0f);
			gol.cercapalos = true;

			AudioManager.Instance.PlaySoundEffect(gol.goalSound);
    
			gol.goool = true;
		}
	}
}
