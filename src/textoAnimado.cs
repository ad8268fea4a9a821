/*
 * Scales a text object along pulseCurve for one short pulse whenever the R key is pressed.
 */
using System.Collections;
using UnityEngine;

public class textoAnimado : MonoBehaviour
{
	private IEnumerator Pulse()
	{
		float normalizedTime = 0f;
		// At a rate of 2, normalizedTime reaches 1 after 0.5 unscaled seconds, so the pulse also
		// runs while the game is paused.
		float inverseTotalTime = 2f;
		while (normalizedTime < 1f)
		{
			float scaleFactor = this.pulseCurve.Evaluate(normalizedTime);
			this.elTextoQueSeMueve.transform.localScale = Vector3.one * scaleFactor;
			normalizedTime += Time.unscaledDeltaTime * inverseTotalTime;
			yield return null;
		}
		this.elTextoQueSeMueve.transform.localScale = Vector3.one;
		yield break;
	}

	private void Update()
	{
		// GetKeyDown is true only on the frame the key goes down, so one Pulse starts per press.
		if (Input.GetKeyDown(KeyCode.R))
		{
			base.StartCoroutine("Pulse");
		}
	}

	public float tiempoCambio;

	public GameObject elTextoQueSeMueve;

	public float posOriginal;

	public float posMovido;

	public float tiempoEspera;

	public AnimationCurve pulseCurve;
}
