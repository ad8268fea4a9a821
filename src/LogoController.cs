/*
 * Switches a logo's Animator between states as the multi-screen menu changes. On start it jumps to
 * "Escudo-Hidden" if menu 3 is already current.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LogoController : MonoBehaviour
{
    public MultiscreenMenuSystem multiScreenMenuSystem;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();

        multiScreenMenuSystem.OnMenuChange += OnMenuChange;

        StartCoroutine(CheckCurrentMenu());
    }
    /// <summary>
    /// Menus 1, 3 and 4 set Desaparecer, menu 2 sets Copa, and any other number clears both. Menu 2
    /// leaves Desaparecer unchanged, so going from menu 1 to menu 2 leaves both true.
    /// </summary>
    private void OnMenuChange(int menuNumber)
    {
        switch (menuNumber)
        {
            case 1:
                animator.SetBool("Desaparecer",true);
                break;
            case 2:
                animator.SetBool("Copa", true);
                break;
            case 3:
            case 4:
                animator.SetBool("Desaparecer", true);
                break;
            default:
                animator.SetBool("Copa", false);
                animator.SetBool("Desaparecer", false);
                break;
        }
    }

    private IEnumerator CheckCurrentMenu()
    {
        // Waits until the end of the frame before reading CurrentMenu.
        yield return new WaitForEndOfFrame();

        if (multiScreenMenuSystem.CurrentMenu == 3)
        {
            animator.Play("Escudo-Hidden");
        }
    }
}
