/*
 * Switches the background Animator's "Dark" bool on menu changes: it is on for menu 1 and off for
 * every other menu, through the handler subscribed in Awake.
 */
using UnityEngine;

public class BackgroundController : MonoBehaviour {

    public MultiscreenMenuSystem multiScreenMenuSystem;

    private Animator animator;

    void Awake() {
        animator = GetComponent<Animator>();
        multiScreenMenuSystem.OnMenuChange += OnMenuChange;
    }

    void OnMenuChange(int menuNumber) {
        switch (menuNumber) {
            case 1:
                animator.SetBool("Dark", true);
                break;
            default:
                animator.SetBool("Dark", false);
                break;
        }
    }

}
