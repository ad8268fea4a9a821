/*
 * The pause panel of a game. It shows the mission objectives with their marks and colours, the
 * stars reached and a priced skip button per objective. Its buttons only raise events for the
 * scene to handle. A skip button is enabled only while GameManager's saved money covers that
 * objective's cost. This check runs again on Show, on each new cost and after a skip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Extensions.System.SequentialArray;

public class PausePanelController : MonoBehaviour {
    public enum PausePanelShowMode {
        PausingGame,
        StartingMission
    }

    public event Action OnContinuePressed = () => {};
    public event Action OnResetPressed = () => {};
    public event Action OnExitPressed = () => {};
    public event Action<int> OnObjectiveSkipped = (a) => {};

    public Text[] missionTextList;
    // Price of skipping an objective: set to the skipped mission's cost before OnObjectiveSkipped.
    public int skipCoste;

    // Continue resumes a paused game; start (same event) begins a match after reading the objectives.
    [SerializeField] private GameObject continueButton;
    [SerializeField] private GameObject startButton;

    [SerializeField] private Image[] starImageList;
    [SerializeField] private Sprite litStarSprite;
    [SerializeField] private Sprite unlitStarSprite;

    // Per mission, same index as missionTextList.
    [SerializeField] private GameObject[] completedMarkList;
    [SerializeField] private Button[] skipButtonList;
    [SerializeField] private Text[] skipCostTextList;

    /// <summary>
    /// Holds the cost for each objective index and grows in SetMissionSkipCost. Indices past its
    /// end fall back to skipCoste.
    /// </summary>
    private int[] skipCostList = new int[0];

    public void Show(PausePanelShowMode mode) {
        gameObject.SetActive(true);

        bool starting = mode == PausePanelShowMode.StartingMission;
        continueButton.SetActive(!starting);
        startButton.SetActive(starting);

        UpdateSkipButtons();
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void SetMissionText(int index, string text) {
        if (missionTextList.IndexInRange(index)) {
            // Upper-cases with the invariant culture, so the device's language does not change the
            // letters.
            missionTextList[index].text = text.ToUpperInvariant();
        }
    }

    public void SetMissionColor(int index, bool completed) {
        if (missionTextList.IndexInRange(index)) {
            // A completed objective is pale yellow (RGB 1, 1, 0.5); the others are white.
            missionTextList[index].color = completed ? new Color(1, 1, 0.5f) : Color.white;
        }
    }

    public void SetMissionCompleted(int index, bool completed) {
        if (completedMarkList.IndexInRange(index)) {
            completedMarkList[index].SetActive(completed);
        }
        // A completed objective can no longer be skipped.
        if (skipButtonList.IndexInRange(index)) {
            skipButtonList[index].gameObject.SetActive(!completed);
        }
    }

    public void SetMissionSkipCost(int index, int cost) {
        if (index < 0) {
            return;
        }
        if (index >= skipCostList.Length) {
            // Setting index 3 on an empty list gives four slots. Slots 0 to 2 hold 0 until they
            // are set.
            Array.Resize(ref skipCostList, index + 1);
        }
        skipCostList[index] = cost;

        if (skipCostTextList.IndexInRange(index)) {
            skipCostTextList[index].text = cost.ToString();
        }
        UpdateSkipButtons();
    }

    public void SetStars(int stars) {
        for (int i = 0; i < starImageList.Length; i++) {
            // With stars = 2 and three images, images 0 and 1 are lit and image 2 is unlit. A
            // negative value leaves every image unlit.
            starImageList[i].sprite = (i < stars) ? litStarSprite : unlitStarSprite;
        }
    }

    #region Button methods

    public void OnContinueButton() {
        OnContinuePressed();
    }

    public void OnResetButton() {
        OnResetPressed();
    }

    public void OnExitButton() {
        OnExitPressed();
    }

    public void OnSkipButton(int index) {
        int cost = GetSkipCost(index);
        // Nothing is skipped without the money to pay for it.
        if (Singleton<GameManager>.Instance.GamePersistentData.Money < cost) {
            return;
        }
        skipCoste = cost;
        OnObjectiveSkipped(index);
        // Handlers of OnObjectiveSkipped may change the money, so every button is checked again.
        UpdateSkipButtons();
    }

    #endregion

    private int GetSkipCost(int index) {
        // An index in range uses its stored cost, even an unset 0. Other indices use skipCoste.
        return skipCostList.IndexInRange(index) ? skipCostList[index] : skipCoste;
    }

    private void UpdateSkipButtons() {
        int money = Singleton<GameManager>.Instance.GamePersistentData.Money;
        for (int i = 0; i < skipButtonList.Length; i++) {
            skipButtonList[i].interactable = money >= GetSkipCost(i);
        }
    }
}
