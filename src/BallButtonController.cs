/*
 * A ball-choice button that holds a ball key, an icon and a selected mark. Awake hooks up the
 * clicks of its Button, and each click raises the static OnClick with this controller, so
 * listeners can read ReferencedBallKey.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BallButtonController : MonoBehaviour {
    /// <summary>
    /// Starts with an empty handler, so raising it needs no null check even with no subscribers.
    /// </summary>
    public static event Action<BallButtonController> OnClick = (a) => {};

    [SerializeField] private Button button;
    [SerializeField] private Image iconImage;
    [SerializeField] private GameObject selectedMark;

    private string referencedBallKey;

    public string ReferencedBallKey {
        get {
            return referencedBallKey;
        }
        set {
            referencedBallKey = value;
        }
    }

    public void SetIcon(Sprite icon) {
        iconImage.sprite = icon;
    }

    public void SetInteractable(bool interactable) {
        button.interactable = interactable;
    }

    public void SetSelected(bool selected) {
        selectedMark.SetActive(selected);
    }

    // Instantiated from a prefab, so the button is hooked up here, as PhaseButtonController does.
    private void Awake() {
        // With no serialized Button, nothing is hooked up, and OnClick is raised only by calling
        // OnButtonClick directly.
        if (button != null) {
            button.onClick.AddListener(OnButtonClick);
        }
    }

    public void OnButtonClick() {
        OnClick(this);
    }
}
