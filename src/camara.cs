/*
 * On Start, shifts this object by the position of the object tagged bola.
 */
using UnityEngine;

public class camara : MonoBehaviour
{
    Transform posbola;

    void Start()
    {
        posbola = GameObject.FindGameObjectWithTag("bola").transform;
        transform.Translate(posbola.transform.position);
    }
}
