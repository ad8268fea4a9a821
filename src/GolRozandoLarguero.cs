/*
 * A trigger zone that scores a goal grazing the crossbar for 60 points. It uses the same
 * claim-once flow on the goal's goool flag as the other goal zones, then updates the missions, the
 * points, the floating score, the message and the sound.
 */
using UnityEngine;

public class GolRozandoLarguero : MonoBehaviour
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
		// The ball tag and the unset goool flag together ensure one scoring zone per shot.
		if (Obj.gameObject.tag == "bola" && !gol.goool)
		{
			//Marcar el gol
			textAjustadoAlPalo.messageText.text = Localization.GetString("GameplayEvent.Goal.Upper");
			mission.RegisterMissionEvent(GameplayEvents.GoalNormal, 0);
            GameManager.Instance.GamePersistentData.TotalGoals++;
            // 60 points sits between the 30-point post zone and the 90-point corner zone.
            mission.RegisterMissionEvent(GameplayEvents.PointsByGoal, 60);
			GameManager.Instance.CurrentPoints += 60;
			gol.points.ShowGoalPoints(Obj.transform.position, 60);

			//pinta palabra
			gol.texto.Play(textAjustadoAlPalo.messageText.text);

			//reaparecer balón
			Invoke("Reaparecer", 0f);
			gol.cercapalos = true;
			AudioManager.Instance.PlaySoundEffect(gol.goalSound);

			gol.goool = true;
		}
	}
}
