/*
 * Trigger at a goal corner: when an object tagged "bola" enters, it plays the localized
 * corner-goal message on textEsquadra.
 */
using UnityEngine;

public class Escuadras : MonoBehaviour
{
    public GoalEffectController textEsquadra;
    void Start()
    {

    }

    private void OnTriggerEnter(Collider Obj)
    {
        if(Obj.gameObject.tag == "bola")
        {
            textEsquadra.Play(Localization.GetString("GameplayEvent.Goal.Corner"));
        }
    }

}
