/*
 * Lets keys drive two Animators. While G or N is held, the kid's gol flag is set or cleared; L and
 * K do the same for loose.
 */
using UnityEngine;
using DG.Tweening;

public class GoalKidController : MonoBehaviour
{
    public GameObject pruebakid;
    public Animator pruebaloose;
    Animator animacion;
    void Start()
    {
        animacion = pruebakid.GetComponent<Animator>();
        
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.G))
        {
            animacion.SetBool("gol", true);
        }

        // Checked after G, so holding both keys leaves gol false for that frame.
        if (Input.GetKey(KeyCode.N))
        {
            animacion.SetBool("gol", false);
        }
        if (Input.GetKey(KeyCode.L))
        {
            pruebaloose.SetBool("loose", true);
        }

        if (Input.GetKey(KeyCode.K))
        {
            pruebaloose.SetBool("loose", false);
        }

    }
}
