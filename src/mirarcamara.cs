/*
 * Every frame, turns plano so its forward axis points at camara's position.
 */
using UnityEngine;

public class mirarcamara : MonoBehaviour
{
    public GameObject plano;
    public GameObject camara;

    void Update()
    {
        plano.transform.LookAt(camara.transform.position);
    }
}
