/*
 * Scales a text object along pulseCurve for one short pulse whenever the R key is held.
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
		// GetKey is true on every frame the key is held, so a new Pulse starts on each of those
		// frames.
		if (Input.GetKey(KeyCode.R))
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
