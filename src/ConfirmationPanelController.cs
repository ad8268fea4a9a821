/*
 * A yes/no panel shown and hidden by toggling its GameObject. Its buttons raise OnYesPressed or
 * OnNoPressed, whose empty default handlers keep raising safe from null.
 */
using System;
using UnityEngine;

public class ConfirmationPanelController : MonoBehaviour {
    public event Action OnYesPressed = () => {};
    public event Action OnNoPressed = () => {};

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    #region Button methods

    public void OnYesButton() {
        OnYesPressed();
    }

    public void OnNoButton() {
        OnNoPressed();
    }

    #endregion
}
