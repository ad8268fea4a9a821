/*
 * Lets the player page through stages one at a time. SelectStage shows only the chosen stage's
 * view and raises OnStageChanged. The next and previous buttons stop at the ends of the list. Each
 * locked mark follows GameManager's Stage.Locked for that key.
 */
using System;
using UnityEngine;

public class StageSelectorController : MonoBehaviour {
    [Serializable]
    public class StageInfo {
        public string stageKey;
        // Shown while this stage is the selected one.
        public GameObject stageView;
        // Shown while the stage is locked.
        public GameObject lockedMark;
    }

    public event Action<StageInfo> OnStageChanged = (a) => {};

    [SerializeField] private StageInfo[] stageInfoList;

    /// <summary>
    /// Starts at 0 without setting any view, so views keep their scene state until SelectStage
    /// runs.
    /// </summary>
    private int currentIndex;

    public StageInfo CurrentStage {
        get {
            return stageInfoList[currentIndex];
        }
    }

    /// <summary>
    /// A key that is not in the list leaves the selection and views as they are and raises nothing.
    /// </summary>
    public void GoToStageInstantly(string stageKey) {
        for (int i = 0; i < stageInfoList.Length; i++) {
            if (stageInfoList[i].stageKey == stageKey) {
                SelectStage(i);
                return;
            }
        }
    }

    public void UpdateSelectableStages() {
        foreach (StageInfo stageInfo in stageInfoList) {
            Stage stage = Singleton<GameManager>.Instance.GetStage(stageInfo.stageKey);
            // A key that GameManager does not know hides the mark.
            stageInfo.lockedMark.SetActive(stage != null && stage.Locked);
        }
    }

    #region Button methods

    public void OnNextButton() {
        if (currentIndex + 1 < stageInfoList.Length) {
            SelectStage(currentIndex + 1);
        }
    }

    public void OnPreviousButton() {
        if (currentIndex > 0) {
            SelectStage(currentIndex - 1);
        }
    }

    #endregion

    private void SelectStage(int index) {
        currentIndex = index;
        for (int i = 0; i < stageInfoList.Length; i++) {
            stageInfoList[i].stageView.SetActive(i == index);
        }
        OnStageChanged(stageInfoList[index]);
    }
}
