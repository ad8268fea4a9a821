/*
 * The goal (tag "porteria") of the Tuto and Calle scenes. Its zones (GolEscuadra, GolPaloBajo,
 * GolRozandoLarguero) claim a goal by setting goool; when the ball enters the goal and no zone
 * claimed it, this scores a normal goal the zones' way (10 points). Either way the ball respawns.
 */
using System.Collections;
using UnityEngine;

public class GolDetection : MonoBehaviour
{
	public bool goool;
	public bool cercapalos;
	public AudioClip goalSound;
	public TextPopupCanvasController points;
	public GoalEffectController texto;

	private GameObject bola;

	void Update()
	{
		// LataTutorial clears goool when it respawns; Pelota does not, so follow its respawn here.
		if (bola == null)
		{
			bola = GameObject.FindGameObjectWithTag("bola");

			if (bola != null)
			{
				Pelota pelota = bola.GetComponent<Pelota>();

				if (pelota != null)
				{
					pelota.OnRespawnTimeEnded += OnBallRespawn;
				}
			}
		}
	}

	void OnTriggerEnter(Collider Obj)
	{
		if (Obj.gameObject.tag == "bola")
		{
			StartCoroutine(GolNormal(Obj.gameObject));
		}
	}

	IEnumerator GolNormal(GameObject balon)
	{
		// One physics step later, so a zone entered in the same step claims the goal first.
		yield return new WaitForFixedUpdate();

		if (!goool)
		{
			MissionManager mission = GameManager.Instance.MissionManager;

			mission.RegisterMissionEvent(GameplayEvents.GoalNormal, 0);
			GameManager.Instance.GamePersistentData.TotalGoals++;
			mission.RegisterMissionEvent(GameplayEvents.PointsByGoal, 10);
			GameManager.Instance.CurrentPoints += 10;
			points.ShowGoalPoints(balon.transform.position, 10);

			texto.Play(Localization.GetString("GameplayEvent.Goal.Normal"));

			AudioManager.Instance.PlaySoundEffect(goalSound);

			goool = true;
		}

		Reaparecer(balon);
	}

	void Reaparecer(GameObject balon)
	{
		Pelota pelota = balon.GetComponent<Pelota>();

		if (pelota != null)
		{
			pelota.IniciarRespawn();
		}

		LataTutorial lata = balon.GetComponent<LataTutorial>();

		if (lata != null)
		{
			lata.IniciarRespawn();
		}
	}

	void OnBallRespawn()
	{
		goool = false;
	}
}
