/*
 * Runs the stage and phase selection screen of a multi-screen menu, showing one of three canvas
 * groups at a time: the stage carousel, the phase buttons of the current stage, or one phase's
 * information panel. Each selection updates the GameManager's current stage or phase and then
 * crossfades between groups; a locked stage opens the unlock panel instead. Event handlers are
 * attached in Awake and removed in OnDestroy. Entering and leaving the screen slides the whole
 * panel vertically and toggles the menu buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

using Extensions.UnityEngine;
using GameAnalyticsSDK;

public class StageSelectionMenuItem : MonoBehaviour, MultiscreenMenuItem {

    public CanvasGroup stageSelectionGroup, phaseSelectionGroup, phaseInformationGroup;
    [SerializeField] private Text sceneNameText;
    [SerializeField] public StageSelectorController stageSelector;
    [SerializeField] private PhaseInformationPanelController phaseInformationPanel;
    [SerializeField] private StageUnlockPanelController stageUnlockPanel;

    public RectTransform slidingPanel;
    public RectTransform stageSelectorRect;
    public Text stageNameText;
    public Transform phaseButtonHolder;
    public PhaseButtonController phaseButtonPrefab;
    public AnimationCurve panelEnteringCurve = new AnimationCurve ();
    public AnimationCurve panelExitingCurve = new AnimationCurve ();
    public float panelSlidingTime = 1.5f;

    [SerializeField] private Button[] menuItemButtonList;

    public void Awake() {
        stageSelector.OnStageChanged += OnStageChanged;
        // This event is static, so the subscription is not tied to any single button. It must be
        // removed in OnDestroy, or the event would keep calling this component after it is
        // destroyed.
        PhaseButtonController.OnPhaseButtonClick += OnPhaseButtonClick;

        // Both panels are optional, and their events are attached only when the panels are
        // assigned.
        if (phaseInformationPanel != null) {
            phaseInformationPanel.OnBackButtonPressed += OnBackButtonPressed;
            phaseInformationPanel.OnGoButtonPressed += OnGoButtonPressed;
        }
        if (stageUnlockPanel != null) {
            stageUnlockPanel.OnUnlockStage += OnUnlockStage;
        }
        // Starts the carousel on the stage the GameManager already holds as current.
        stageSelector.GoToStageInstantly(GameManager.Instance.CurrentStage.Key);
    }

    public void OnDestroy() {
        stageSelector.OnStageChanged -= OnStageChanged;
        PhaseButtonController.OnPhaseButtonClick -= OnPhaseButtonClick;
        if (phaseInformationPanel != null) {
            phaseInformationPanel.OnBackButtonPressed -= OnBackButtonPressed;
            phaseInformationPanel.OnGoButtonPressed -= OnGoButtonPressed;
        }
        if (stageUnlockPanel != null) {
            stageUnlockPanel.OnUnlockStage -= OnUnlockStage;
        }
    }

    private void SetButtonsInteractable(bool interactable) {
        foreach (Button button in menuItemButtonList) {
            button.interactable = interactable;
        }
    }

    private void UpdatePhaseInformationPanel(Phase phase) {
        GameManager.Instance.GetStage(phase.StageKey);
        // The chosen phase is made current before the panel is filled, and its mission progress is
        // reset every time the panel opens for it.
        GameManager.Instance.SetCurrentPhase(phase.StageKey, phase.Index);

        // Restart mission progress
        phase.MissionController.ResetProgress();

        phaseInformationPanel.Show();
        phaseInformationPanel.AskForExit = false;
        phaseInformationPanel.UpdatePhaseInformationPanel(phase);
        phaseInformationPanel.Modal = false;
    }

    public void UpdatePhaseSelectionPanel() {
        Stage stage = GameManager.Instance.CurrentStage;
        // Set the scene name
        var stageName = string.Format("{0}.Name", stage.Key);
        sceneNameText.text = Localization.GetString(stageName);

        // The buttons are rebuilt from scratch on every call, one for each phase of the current
        // stage.
        phaseButtonHolder.DestroyChildren();

        foreach (Phase phase in stage.PhaseList) {
            var phaseButtonObject = Instantiate(phaseButtonPrefab);
            // Passing false keeps the prefab's local layout values instead of its world position
            // under the new parent.
            phaseButtonObject.transform.SetParent(phaseButtonHolder, false);
            phaseButtonObject.SetIndex(phase.Index);
            phaseButtonObject.SetStars(phase.AchievedStars);
            phaseButtonObject.SetInteractable(!phase.Locked);

            MissionConstraintType constraint = phase.MissionController.ConstraintType;
            phaseButtonObject.SetConstraint(constraint);

            phaseButtonObject.SetNewIconActive(phase.HasNewContent);

            // Make the next button pulsating
            if (stage.LastUnlockedPhase == phase && phase.TimesCompleted <= 0) {
                phaseButtonObject.Pulsating = true;
            }
            phaseButtonObject.ReferencedPhase = phase;
        }
    }

    public void UpdateStageSelectionPanel() {
        Stage stage = GameManager.Instance.CurrentStage;
        stageSelector.GoToStageInstantly(stage.Key);
        stageSelector.UpdateSelectableStages();
    }

    #region MultiscreenMenuItem implementation

    public void OnEnter() {
        // Update the locked/unlocked situation of all stages when entering the scene
        stageSelector.UpdateSelectableStages();

        // Set the stage caption text
        var stageName = string.Format("{0}.Name", stageSelector.CurrentStage.stageKey);
        stageNameText.text = Localization.GetString(stageName);

        SetButtonsInteractable(true);
        StartCoroutine(ShowMenu());
    }

    public void OnExit() {
        // The buttons are disabled first, so nothing can be pressed during the slide out.
        SetButtonsInteractable(false);
        StartCoroutine(HideMenu());
    }

    #endregion

    #region Animations

    public void ShowPhaseSelectorInstantly() {
        UpdatePhaseSelectionPanel();

        // Sets the three groups directly, with no crossfade, so that only phase selection is
        // visible and takes input.
        stageSelectionGroup.alpha = 0f;
        stageSelectionGroup.interactable = false;
        stageSelectionGroup.blocksRaycasts = false;

        phaseSelectionGroup.alpha = 1f;
        phaseSelectionGroup.interactable = true;
        phaseSelectionGroup.blocksRaycasts = true;

        phaseInformationGroup.alpha = 0f;
        phaseInformationGroup.interactable = false;
        phaseInformationGroup.blocksRaycasts = false;
    }

    public void GoToPhaseSelectionFromInfo() {
        UpdatePhaseSelectionPanel();
        StartCoroutine(CrossfadeCanvasGroups(phaseInformationGroup, phaseSelectionGroup));
    }

    public void GoToPhaseSelectionFromStage() {
        // The carousel's stage becomes current before the lock check, so it stays current even
        // when the unlock panel opens.
        GameManager.Instance.SetCurrentStage(stageSelector.CurrentStage.stageKey);
        

        Stage stage = GameManager.Instance.CurrentStage; 
        if (stage.Locked) {
            stageUnlockPanel.Show();
            stageUnlockPanel.SetStarsText(stage.StarRequirement);
            stageUnlockPanel.SetMoneyText(stage.UnlockCost);
        } else {
            UpdatePhaseSelectionPanel();
            StartCoroutine(CrossfadeCanvasGroups(stageSelectionGroup, phaseSelectionGroup));
        }
    }

    public void GoToStageSelection() {
        UpdateStageSelectionPanel();
        StartCoroutine(CrossfadeCanvasGroups(phaseSelectionGroup, stageSelectionGroup));
    }

    /// <summary>
    /// Margins go from 0 to -2000. At the default 1.5 seconds and 60 frames a second, this takes
    /// about 90 frames.
    /// </summary>
    IEnumerator HideMenu() {
        float normalizedTime = 0.0f;
        float animTimeInversed = 1.0f / panelSlidingTime;
        while (normalizedTime < 1.0f) {
            float interpolatedTime = panelExitingCurve.Evaluate(normalizedTime);
            float positionValue = - interpolatedTime * 2000.0f;
            slidingPanel.SetBottomMargin(positionValue);
            slidingPanel.SetTopMargin(positionValue);
            normalizedTime += Time.deltaTime * animTimeInversed;
            yield return null;
        }
    }

    IEnumerator ShowMenu() {
        float normalizedTime = 0.0f;
        float animTimeInversed = 1.0f / panelSlidingTime;
        while (normalizedTime < 1.0f) {
            float interpolatedTime = panelEnteringCurve.Evaluate(normalizedTime);
            // A curve value of 0 gives -2000 and a value of 1 gives 0. The margins are zeroed
            // after the loop because the last evaluated point is below 1.
            float positionValue = (interpolatedTime - 1.0f) * 2000.0f;
            slidingPanel.SetBottomMargin(positionValue);
            slidingPanel.SetTopMargin(positionValue);
            normalizedTime += Time.deltaTime * animTimeInversed;
            yield return null;
        }
        slidingPanel.SetBottomMargin(0.0f);
        slidingPanel.SetTopMargin(0.0f);
    }

    IEnumerator CrossfadeCanvasGroups(CanvasGroup source, CanvasGroup target) {
        // Input moves to the target at once, so the fading source ignores clicks while it is still
        // visible.
        source.interactable = false;
        source.blocksRaycasts = false;
        target.interactable = true;
        target.blocksRaycasts = true;

        float normalizedTime = 0.0f;
        // A rate of 2 per second makes the fade last half a second; for example, with
        // unscaledDeltaTime 0.1 it takes five frames. Unscaled time keeps the fade running even
        // when the time scale is 0.
        float inverseTotalTime = 2.0f;
        while (normalizedTime < 1.0f) {
            source.alpha = 1.0f - normalizedTime;
            target.alpha = normalizedTime;
            normalizedTime += Time.unscaledDeltaTime * inverseTotalTime;
            yield return null;
        }

        // Snaps to the end values, because the alpha set on the last frame stops short of 1.
        source.alpha = 0f;
        target.alpha = 1f;
    }

    #endregion

    #region Events

    private void OnPhaseButtonClick(Phase referencedPhase) {
        // The phase is set up before the crossfade starts, so the information group fades in
        // already filled.
        UpdatePhaseInformationPanel(referencedPhase);
        StartCoroutine(CrossfadeCanvasGroups(phaseSelectionGroup, phaseInformationGroup));
    }

    private void OnBackButtonPressed() {
        GoToPhaseSelectionFromInfo();
    }

    private void OnGoButtonPressed() {
        // Does nothing if no object carries the GameController tag.
        GameObject gameController = GameObject.FindGameObjectWithTag("GameController");
        if (gameController != null) {
            gameController.GetComponent<MainMenuSceneManager>().LoadPhase();
        }
    }

    public void OnStageChanged(StageSelectorController.StageInfo stage) {
        // The caption comes from the selector's current stage, not from the argument.
        var stageName = string.Format("{0}.Name", stageSelector.CurrentStage.stageKey);
        stageNameText.text = Localization.GetString(stageName);
    }

    public void OnUnlockStage() {
        Stage stage = GameManager.Instance.CurrentStage;
        if (stage != null) {
            // Marks the stage as bought, subtracts its cost from the saved money, reports the cost
            // to three analytics services and refreshes the carousel.
            stage.Purchased = true;
            GameManager.Instance.GamePersistentData.Money -= stage.UnlockCost;
            FacebookManager.Instance.LogSoftPurchase(stage.Key, stage.UnlockCost);
            GameManager.Instance.GoogleAnalyticsInstance.LogEvent("In-game purchase", "Stage unlock", stage.Key, stage.UnlockCost);
            GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, "Bills", stage.UnlockCost, stage.Key, "Stage unlock");
            UpdateStageSelectionPanel();
            stageSelector.UpdateSelectableStages();
        }
    }

    #endregion
}
