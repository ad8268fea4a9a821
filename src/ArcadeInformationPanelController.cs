using System;
using UnityEngine;
using UnityEngine.UI;

public class ArcadeInformationPanelController : MonoBehaviour {
    public event Action OnBackButtonPressed = () => {};
    public event Action OnGoButtonPressed = () => {};

    // One text per arcade mission.
    [SerializeField] private Text[] missionTextList;

    // The back button shows "back" or "exit"; the backdrop blocks the game behind the panel.
    [SerializeField] private GameObject backIcon;
    [SerializeField] private GameObject exitIcon;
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

    public void Show() {
        gameObject.SetActive(true);

        MissionManager missionManager = Singleton<GameManager>.Instance.MissionManager;
        for (int i = 0; i < missionTextList.Length; i++) {
            Mission mission = missionManager[i];
            missionTextList[i].text = mission != null ? mission.GetDescription().ToUpperInvariant() : string.Empty;
        }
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
