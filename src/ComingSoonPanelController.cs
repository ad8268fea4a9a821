/*
 * Marks an upcoming feature, and Show and Hide only toggle the panel's active state.
 */
using UnityEngine;

public class ComingSoonPanelController : MonoBehaviour
{

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
}
