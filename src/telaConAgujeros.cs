/*
 * Acts as a net pocket. When the ball enters its trigger, it records a Pocket mission event, plays
 * a sound and respawns the ball one second later.
 */
using UnityEngine;

public class telaConAgujeros : MonoBehaviour
{
	private void Start()
	{
		this.mission = Singleton<GameManager>.Instance.MissionManager;
	}

	private void Reaparecer()
	{
		this.reaparecer.IniciarRespawn();
	}

	private void OnTriggerEnter(Collider Obj)
	{
		if (Obj.gameObject.tag == "bola")
		{
			this.reaparecer = GameObject.FindGameObjectWithTag("bola").GetComponent<Pelota>();
			// The call is made by name, so it must match the Reaparecer method.
			base.Invoke("Reaparecer", 1f);
			this.mission.RegisterMissionEvent(GameplayEvents.Pocket, 0);
			Singleton<AudioManager>.Instance.PlaySoundEffect(this.clothSound);
		}
	}

	private Pelota reaparecer;

	public AudioClip clothSound;

	private MissionManager mission;
}
