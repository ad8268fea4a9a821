using System;
using UnityEngine;

// What the phase and arcade information panels share: the back and go buttons and their look over
// the game or in the menu.
public abstract class InformationPanelController : MonoBehaviour {
    public event Action OnBackButtonPressed = () => {};
    public event Action OnGoButtonPressed = () => {};

    // The back button shows "back" in the menu and "exit" over the game.
    [SerializeField] private GameObject backIcon;
    [SerializeField] private GameObject exitIcon;
    // Backdrop that blocks the game behind the panel.
    [SerializeField] private GameObject modalBackground;

    public bool Modal {
        set {
            modalBackground.SetActive(value);
        }
    }

    public bool AskForExit {
        set {
            backIcon.SetActive(!value);
            exitIcon.SetActive(value);
        }
    }

    public virtual void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    #region Button methods

    public void OnBackButton() {
        OnBackButtonPressed();
    }

    public void OnGoButton() {
        OnGoButtonPressed();
    }

    #endregion
}
