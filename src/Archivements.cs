using System;
using UnityEngine;

// A scene object worth an achievement: the first ball hit raises OnArchivementTaken with its type.
public class Archivements : MonoBehaviour
{
    public static event Action<ArchivementsTypes> OnArchivementTaken = delegate {};

    [SerializeField]
    private ArchivementsTypes type;

    private bool taken;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "bola" && !taken)
        {
            taken = true;
            Archivements.OnArchivementTaken(type);
        }
    }
}
