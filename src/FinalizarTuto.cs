/*
 * Sets the tutorial's golBordes flag when the ball enters during mission 2.
 */
using UnityEngine;

public class FinalizarTuto : MonoBehaviour
{
	public Tuto tuto;

	private void OnTriggerEnter(Collider Obj)
	{
		if(tuto.mision == 2 && Obj.gameObject.tag == "bola")
		{
			tuto.golBordes = true;
		}
	}
}
