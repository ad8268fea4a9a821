/*
 * Drives the basic swipe tutorial. Show activates the panel, sets the localized text for the step
 * and sets up the finger helper for it. Steps 0 and 1 show the helper with no target and differ
 * only in the flag passed to Show. Step 2 aims it at squadTransform through projectingCamera, and
 * step 3 or any other index clears the target and hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialPanelController : MonoBehaviour
{
    public FingerHelperController fingerHelper;
    public Text tutorialDescription;
    public Camera projectingCamera;
    public Transform squadTransform;
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void Show(int tutorialIndex)
    {
        gameObject.SetActive(true);

        tutorialDescription.text = GetTutorialDescription(tutorialIndex);

        switch (tutorialIndex)
        {
            case 0:
                fingerHelper.SetTargetForSwipe(null, null);
                fingerHelper.Show(false);
                break;
            case 1:
                fingerHelper.SetTargetForSwipe(null, null);
                fingerHelper.Show(true);
                break;
            case 2:
             fingerHelper.SetTargetForSwipe(projectingCamera, squadTransform);
                fingerHelper.Show(false);
                break;
            case 3:
                fingerHelper.SetTargetForSwipe(null, null);
                fingerHelper.Hide();
                break;
            default:
                fingerHelper.SetTargetForSwipe(null, null);
                fingerHelper.Hide();
                break;
        }
    }

    private string GetTutorialDescription(int tutorialIndex)
    {
        string tutorialKey = "Tutorial.";

        switch (tutorialIndex)
        {
            case 0:
                tutorialKey += "StraightSwipe";
                break;
            case 1:
                tutorialKey += "CurveSwipe";
                break;
          
            case 2:
                tutorialKey += "Aiming";
                break;
            case 3:
                tutorialKey += "End";
                break;
            // Any index other than 0 to 3, negative ones included, falls back to the Luck text
            // while Show hides the finger helper.
            default:
                tutorialKey += "Luck";
                break;
        }

        return Localization.GetString(GameManager.Instance.GameLanguage, tutorialKey);
    }
}
