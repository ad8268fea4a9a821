/*
 * Switches which canvas is active so that each menu screen's MultiscreenMenuItem can animate in
 * and out. ShowMenu waits delayTime, calls OnExit on the current screen, and waits transitionTime
 * for its exit animation. It then raises OnMenuChange, activates the target and calls its OnEnter.
 * ShowMenuInstantly swaps the canvas with no callbacks and no event.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class MultiscreenMenuSystem : MonoBehaviour {
  public Canvas[] menuItemList;
  private int currentMenu;
  public int CurrentMenu {
    get {
      return currentMenu;
    }
  }
  
  public float delayTime = 0.25f;
  public float transitionTime = 1f;

  public event Action<int> OnMenuChange = (a) => {
  };

  private void Awake() {
    // currentMenu defaults to 0, so on startup the first canvas is shown and entered.
    MakeCanvasActive(currentMenu);
    Transform menuTransform = menuItemList[currentMenu].transform;
    MultiscreenMenuItem menuItem = menuTransform.GetComponent<MultiscreenMenuItem>();
    if (menuItem != null) {
      menuItem.OnEnter();
    }
  }

  /// <summary>
  /// Displays the selected menu.
  /// </summary>
  /// <param name="menuNumber">Menu number (index in menuItemList).</param>
  public void ShowMenu(int menuNumber) {
    // Requests for the current screen are ignored; currentMenu changes only at the end of the
    // transition.
    if (menuNumber != currentMenu) {
      StartCoroutine(TransitionToMenu(menuNumber));
    }
  }

  /// <summary>
  /// Displays the selected menu instantly.
  /// </summary>
  /// <param name="menuNumber">Menu number (index in menuItemList).</param>
  public void ShowMenuInstantly(int menuNumber) {
    currentMenu = menuNumber;
    MakeCanvasActive(menuNumber);
  }

  private IEnumerator TransitionToMenu(int menuNumber) {
    yield return new WaitForSeconds(delayTime);
    Transform sourceCanvas = menuItemList[currentMenu].transform;
    Transform targetCanvas = menuItemList[menuNumber].transform;

    MultiscreenMenuItem sourceItem = sourceCanvas.GetComponent<MultiscreenMenuItem>();
    if (sourceItem != null) {
      sourceItem.OnExit();
    }

    yield return new WaitForSeconds(transitionTime);

    // Raised before currentMenu is updated, so handlers that read CurrentMenu still see the old
    // index.
    OnMenuChange(menuNumber);

    currentMenu = menuNumber;
    MakeCanvasActive(menuNumber);

    MultiscreenMenuItem targetItem = targetCanvas.GetComponent<MultiscreenMenuItem>();
    if (targetItem != null) {
      targetItem.OnEnter();      
    }
  }

  private void MakeCanvasActive(int canvasNumber) {
    for (int i = 0; i < menuItemList.Length; i++) {
      // Deactivating all canvases first leaves only the requested one on.
      menuItemList[i].gameObject.SetActive(false);
    }
    menuItemList[canvasNumber].gameObject.SetActive(true);
  }

  private void MakeCanvasActive(int canvasNumber1, int canvasNumber2) {
    for (int i = 0; i < menuItemList.Length; i++) {
      menuItemList[i].gameObject.SetActive(false);
    }
    menuItemList[canvasNumber1].gameObject.SetActive(true);
    menuItemList[canvasNumber2].gameObject.SetActive(true);
  }
}
