/*
 * Animates a menu screen by sliding a control panel vertically and its buttons horizontally in
 * timed groups. OnEnter enables the listed buttons and runs ShowMenu, which brings the panel in
 * first and then starts one ShowButton coroutine per button, waiting buttonSequenceDelay after
 * each group of buttonMultiplicity buttons. OnExit disables the buttons before HideMenu, which
 * reverses the order: the buttons slide out group by group, and then the panel slides away.
 */
using System.Collections;

using UnityEngine;
using UnityEngine.UI;
using Extensions.UnityEngine;

public class ButtonSlidingMenuItem : MonoBehaviour, MultiscreenMenuItem {
  public RectTransform controlPanel;
  public RectTransform[] buttonList;
  [SerializeField]
  private GameObject[] interactableList;

  public AnimationCurve panelEnteringCurve = new AnimationCurve();
  public AnimationCurve buttonEnteringCurve = new AnimationCurve();

  public AnimationCurve panelExitingCurve = new AnimationCurve();
  public AnimationCurve buttonExitingCurve = new AnimationCurve();

  public float panelSlidingTime = 1f;
  /// <summary>
  /// Number of buttons started together before each sequence delay.
  /// </summary>
  public int buttonMultiplicity = 1;
  public float buttonAnimationTime = 0.5f;
  public float buttonSequenceDelay = 0.25f;

  public void OnEnter() {
    SetButtonInteractable(true);
    StartCoroutine(ShowMenu());
  }

  private void SetButtonInteractable(bool interactable) {
    // Entries without a Button component are skipped.
    foreach (GameObject go in interactableList) {
      Button button = go.GetComponent<Button>();
      if (button != null) {
        // Using the drag-and-drop method of adding clicks, makes Unity assume there might exist two different casts to Selectable, which messes things up a little bit for Unity. We just need to cast it ourselves to make things work properly.
        (button as Selectable).interactable = interactable;
      }
    }
  }

  public void OnExit() {
    SetButtonInteractable(false);
    StartCoroutine(HideMenu());
  }

  public IEnumerator HideButton(RectTransform button) {
    float normalizedTime = 0f;
    float animTimeInversed = 1f / buttonAnimationTime;

    while (normalizedTime < 1f) {
      float interpolatedTime = buttonExitingCurve.Evaluate(normalizedTime);

      float positionValue = -interpolatedTime * 1600f;
      button.anchoredPosition = new Vector2(positionValue, 0f);
      normalizedTime += Time.deltaTime * animTimeInversed;

      yield return null;
    }

    // Parks the button at x=1200, the same place ShowMenu starts buttons from.
    button.anchoredPosition = new Vector2(1200f, 0f);
  }

  public IEnumerator HideMenu() {
    // Integer division: with 5 buttons and a multiplicity of 2, only buttons 0 to 3 are animated
    // out.
    for (int i = 0; i < buttonList.Length / buttonMultiplicity; i++) {
      for (int j = 0; j < buttonMultiplicity; j++) {
        RectTransform button = buttonList[i * buttonMultiplicity + j];

        // Not awaited, so the panel starts leaving one sequence delay after the last group starts,
        // while those buttons may still be moving.
        StartCoroutine(HideButton(button));
      }
      yield return new WaitForSeconds(buttonSequenceDelay);
    }

    float normalizedTime = 0f;
    float animTimeInversed = 1f / panelSlidingTime;
    while (normalizedTime < 1f) {
      float interpolatedTime = panelExitingCurve.Evaluate(normalizedTime);

      float positionValue = -interpolatedTime * 1000f;
      controlPanel.SetBottomMargin(positionValue);
      controlPanel.SetTopMargin(positionValue);
      normalizedTime += Time.deltaTime * animTimeInversed;

      yield return null;
    }
  }

  public IEnumerator ShowButton(RectTransform button) {
    float normalizedTime = 0f;
    float animTimeInversed = 1f / buttonAnimationTime;

    while (normalizedTime < 1f) {
      float interpolatedTime = buttonEnteringCurve.Evaluate(normalizedTime);

      // Curve 0 puts the button at x=-1200 and curve 1 at 0; the position is snapped to zero after
      // the loop.
      float positionValue = (interpolatedTime - 1f) * 1200f;
      button.anchoredPosition = new Vector2(positionValue, 0f);
      normalizedTime += Time.deltaTime * animTimeInversed;

      yield return null;
    }

    button.anchoredPosition = Vector2.zero;
  }

  public IEnumerator ShowMenu() {
    foreach (RectTransform button in buttonList) {
      // Buttons are parked off-screen before the panel appears so they are not seen in their final
      // place.
      button.anchoredPosition = new Vector2(1200f, 0f);
    }

    float normalizedTime = 0f;
    float animTimeInversed = 1f / panelSlidingTime;

    while (normalizedTime < 1f) {
      float interpolatedTime = panelEnteringCurve.Evaluate(normalizedTime);

      float positionValue = (interpolatedTime - 1f) * 1000f;
      controlPanel.SetBottomMargin(positionValue);
      controlPanel.SetTopMargin(positionValue);
      normalizedTime += Time.deltaTime * animTimeInversed;

      yield return null;
    }

    controlPanel.SetBottomMargin(0f);
    controlPanel.SetTopMargin(0f);

    int bm = buttonMultiplicity;

    // bm counts down within each group; e.g. 5 buttons with a multiplicity of 2 wait after the 2nd
    // and 4th, and the 5th starts with no wait after it.
    foreach (RectTransform button in buttonList) {
      StartCoroutine(ShowButton(button));      
      bm--;
      if (bm > 0) {
        continue;
      }
      yield return new WaitForSeconds(buttonSequenceDelay);
      bm = buttonMultiplicity;
    }
  }

}
