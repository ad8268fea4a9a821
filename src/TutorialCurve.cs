/*
 * Shows the curve-swipe hint with the finger helper as soon as the object wakes, and hides the
 * panel on the first frame that reports any touch.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialCurve : MonoBehaviour
{
    public FingerHelperController fingerHelper;
    public Text tutorialDescription;
  
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    public void Show()
    {
        gameObject.SetActive(true);

        tutorialDescription.text = Localization.GetString("Tutorial.CurveSwipe");

        fingerHelper.Show(true);
    }
    public void Awake()
    {
        Show();
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            Hide();
        }
    }
}
