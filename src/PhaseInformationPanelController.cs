/*
 * Fills the phase information panel from a Phase. It shows the localized stage name, the phase
 * number, the mission description, the constraint value with its matching icon, and the points
 * needed for each star tier. The tier points are formatted with the localized Mission.Points
 * string.
 */
using UnityEngine;
using UnityEngine.UI;

public class PhaseInformationPanelController : InformationPanelController {
    [SerializeField] private Text stageNameText;
    [SerializeField] private Text phaseNumberText;
    [SerializeField] private Text missionText;
    [SerializeField] private Text constraintText;
    // One icon per MissionConstraintType (None, Attempts, Time), in that order.
    [SerializeField] private GameObject[] constraintIconList;
    // Points needed for one, two and three stars.
    [SerializeField] private Text[] tierTextList;

    public void UpdatePhaseInformationPanel(Phase phase) {
        MissionController missionController = phase.MissionController;

        stageNameText.text = Localization.GetString(string.Format("{0}.Name", phase.StageKey));
        phaseNumberText.text = phase.Index.ToString();
        missionText.text = missionController.GetDescription(false);

        MissionConstraintType constraint = missionController.ConstraintType;
        // With no constraint the text is left empty instead of showing a value.
        constraintText.text = constraint == MissionConstraintType.None ? string.Empty : missionController.ConstraintValue.ToString();
        for (int i = 0; i < constraintIconList.Length; i++) {
            // Icon i is shown only when i equals the constraint's value. For example, Time (2)
            // shows the third icon.
            constraintIconList[i].SetActive(i == (int)constraint);
        }

        MissionTierSet tierSet = missionController.TierSet;
        int[] tierList = { tierSet.FirstTier, tierSet.SecondTier, tierSet.ThirdTier };
        string pointsFormat = Localization.GetString("Mission.Points");
        // Both bounds are checked, so fewer than three tier texts fills only those present.
        for (int i = 0; i < tierTextList.Length && i < tierList.Length; i++) {
            tierTextList[i].text = string.Format(pointsFormat, tierList[i]);
        }
    }
}
