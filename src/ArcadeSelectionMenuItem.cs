/*
 * Drives the arcade setup screen: it builds a paged set of ball buttons and a wrap-around stage
 * picker from the game progress held by GameManager, and slides its panel in and out when the
 * multiscreen menu enters or leaves it. Awake fills both lists and subscribes to the static
 * BallButtonController.OnClick event, which OnDestroy removes. OnEnter rebuilds the ball buttons
 * before the slide-in, so the button states reflect current progress. SelectedBall and
 * SelectedStage expose the current picks, which start at the first ball and the first unlocked
 * stage and then change through button clicks and the left/right methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;
using Extensions.UnityEngine;
using UnityEngine;

public class ArcadeSelectionMenuItem : MonoBehaviour, MultiscreenMenuItem {
  public CanvasGroup arcadeConfigurationGroup;
  public RectTransform slidingPanel;

  private List<BallButtonController> ballButtonList;
  public BallButtonController ballButtonPrefab;
  [SerializeField]
  private Transform ballSelectorHolder;

  private List<Stage> availableStageList;
  [SerializeField]
  private Text stageNameText;
  
  private string selectedBall;
  /// <summary>
  /// Index of the first visible ball button; it moves in steps of 12, so each page shows 12
  /// buttons.
  /// </summary>
  private int ballIndexOffset;
  private string selectedStage;

  /// <summary>
  /// Position in availableStageList; StageToLeft and StageToRight wrap it so it stays in
  /// 0..Count-1.
  /// </summary>
  private int selectedStageIndex;

  public AnimationCurve panelEnteringCurve = new AnimationCurve();
  public AnimationCurve panelExitingCurve = new AnimationCurve();

  public float panelSlidingTime = 1f;

  public string SelectedBall {
    get {
      return selectedBall;
    }
  }

  public string SelectedStage {
    get {
      return selectedStage;
    }
  }
  
  public void Awake() {
    availableStageList = new List<Stage>();
    ballButtonList = new List<BallButtonController>();

    UpdateAvailableBalls();
    UpdateAvailableStages();
    BallButtonController.OnClick += OnBallButtonClick;
  }

  public void OnDestroy() {
    BallButtonController.OnClick -= OnBallButtonClick;
  }

  public void UpdateAvailableBalls() {
    ballButtonList.Clear();
    ballSelectorHolder.DestroyChildren();

    List<string> availableBallList = new List<string>();
    // Added first, so index 0 is always this key and the button list is never empty when the first
    // button is selected below.
    availableBallList.Add("Ball.Can");

    // Find out overall available ball list.
    foreach (Stage stage in Singleton<GameManager>.Instance.GameProgress.GameStageList) {
      List<string> ballList = stage.AvailableBallList;
      foreach (string ball in ballList) {
        if (!availableBallList.Contains(ball)) {
          availableBallList.Add(ball);
        }
      }
    }

    foreach (string ball in availableBallList) {
      BallButtonController button = Instantiate<BallButtonController>(ballButtonPrefab);
      button.transform.SetParent(ballSelectorHolder, false);
      ballButtonList.Add(button);
      
      button.ReferencedBallKey = ball;

      Sprite ballIcon = Singleton<GameManager>.Instance.GetBallIcon(button.ReferencedBallKey);
      if (ballIcon != null) {
        button.SetIcon(ballIcon);
      }

      // Balls that were never used stay listed but cannot be clicked.
      if (!Singleton<GameManager>.Instance.GameProgress.BallWasUsed(ball)) {
        button.SetInteractable(false);
      }
    }
    // Every rebuild returns to the first page and selects the first button, dropping any earlier
    // choice.
    ballIndexOffset = 0;
    ballButtonList[0].SetSelected(true);
    selectedBall = ballButtonList[0].ReferencedBallKey;
    UpdateBallOffsets();
  }

  public void UpdateBallOffsets() {
    for (int i = 0; i < ballButtonList.Count; i++) {
      // Shows the window offset..offset+11; e.g. with 30 buttons and offset 12, buttons 12 to 23
      // are active.
      if (i < ballIndexOffset || i > ballIndexOffset + 11) {
        ballButtonList[i].gameObject.SetActive(false);
      } else {
        ballButtonList[i].gameObject.SetActive(true);
      }
    }
  }

  public void UpdateAvailableStages() {
    availableStageList.Clear();

    foreach (Stage stage in Singleton<GameManager>.Instance.GameProgress.GameStageList) {
      if (!stage.Locked) {
        availableStageList.Add(stage);
      }
    }

    // The first unlocked stage in GameStageList order becomes the selection.
    selectedStage = availableStageList[0].Key;
    selectedStageIndex = 0;

    UpdateSelectedStage();
  }

  public void UpdateSelectedStage() {
    string stageKey = availableStageList[selectedStageIndex].Key;
    selectedStage = stageKey;

    Debug.LogFormat("Selected stage key: {0}", selectedStage);

    string stageName = string.Format("{0}.Name", stageKey);
    stageNameText.text = Localization.GetString(stageName);
  }

  public void OnEnter() {
    UpdateAvailableBalls();
    StartCoroutine(ShowMenu());
  }

  public void OnExit() {
    StartCoroutine(HideMenu());
  }

  public void StageToLeft() {
    int stageCount = availableStageList.Count;

    selectedStageIndex--;
    // Wraps to the last stage: with 3 stages, index 0 becomes -1 and then 2.
    if (selectedStageIndex < 0) {
      selectedStageIndex += stageCount;
    }
    UpdateSelectedStage();
  }

  public void StageToRight() {
    int stageCount = availableStageList.Count;

    // Wraps forward: with 3 stages, index 2 becomes 0.
    selectedStageIndex = (selectedStageIndex + 1) % stageCount;
    UpdateSelectedStage();
  }

  public void BallToLeft() {
    if (ballIndexOffset >= 12) {
      ballIndexOffset -= 12;
    }
    UpdateBallOffsets();
  }

  public void BallToRight() {
    int ballButtonCount = ballButtonList.Count;
    // Moves a page only if the next page holds a button: with 30 buttons the offset goes 0, 12, 24
    // and then stays at 24.
    if (ballIndexOffset + 12 < ballButtonCount) {
      ballIndexOffset += 12;
    }
    UpdateBallOffsets();
  }

  private IEnumerator HideMenu() {
    float normalizedTime = 0f;
    float animTimeInversed = 1f / panelSlidingTime;

    while (normalizedTime < 1f) {
      float interpolatedTime = panelExitingCurve.Evaluate(normalizedTime);

      // The margin goes from 0 toward -2000 as the curve rises toward 1.
      float positionValue = -interpolatedTime * 2000f;
      slidingPanel.SetBottomMargin(positionValue);
      slidingPanel.SetTopMargin(positionValue);
      normalizedTime += Time.deltaTime * animTimeInversed;

      yield return null;
    }
  }

  private IEnumerator ShowMenu() {
    float normalizedTime = 0f;
    float animTimeInversed = 1f / panelSlidingTime;

    while (normalizedTime < 1f) {
      float interpolatedTime = panelEnteringCurve.Evaluate(normalizedTime);

      // Curve 0 gives -2000 and curve 1 gives 0; the margins are set to 0 after the loop so the
      // panel ends exactly in place even when the last frame overshoots.
      float positionValue = (interpolatedTime - 1f) * 2000f;
      slidingPanel.SetBottomMargin(positionValue);
      slidingPanel.SetTopMargin(positionValue);
      normalizedTime += Time.deltaTime * animTimeInversed;

      yield return null;
    }

    slidingPanel.SetBottomMargin(0f);
    slidingPanel.SetTopMargin(0f);
  }

  /// <summary>
  /// Fades source out and target in over half a second of unscaled time, since inverseTotalTime is
  /// 2, so it ignores Time.timeScale; interactivity switches at the start so input goes to the
  /// target at once.
  /// </summary>
  private IEnumerator CrossfadeCanvasGroups(CanvasGroup source, CanvasGroup target) {
    source.interactable = false;
    source.blocksRaycasts = false;
    target.interactable = true;
    target.blocksRaycasts = true;

    float normalizedTime = 0f;
    float inverseTotalTime = 2f;
    while (normalizedTime < 1f) {
      source.alpha = 1f - normalizedTime;
      target.alpha = normalizedTime;
      normalizedTime += Time.unscaledDeltaTime * inverseTotalTime;

      yield return null;
    }
    source.alpha = 0f;
    target.alpha = 1f;
  }

  private void OnBallButtonClick(BallButtonController pressedButton) {
    // Clears every button first so only the pressed one stays highlighted.
    foreach (BallButtonController button in ballButtonList) {
      button.SetSelected(false);
    }
    pressedButton.SetSelected(true);
    selectedBall = pressedButton.ReferencedBallKey;
  }
}
