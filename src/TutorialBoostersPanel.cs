/*
 * Shows one booster tutorial step. It activates the panel, sets the text from a localized key
 * chosen by the step index, and points the finger helper at that step's target. Show and
 * GetTutorialDescription switch on the same index, so the two must stay in step when steps are
 * added. PassBoosterTutorial only raises OnPasedTutorialPressed, and its listeners decide what
 * follows.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TutorialBoostersPanel : MonoBehaviour
{
    public FingerHelperTUTO fingerHelper;
    public Text tutorialDescription;
    public Camera projectingCamera;
	public Transform boosterTransform;
    public Transform barreraTransform;
	public Transform posBoton;
    public GameObject botonfinal;

	/// <summary>
	/// Starts with an empty handler, so raising it needs no null check even when nothing is
	/// subscribed.
	/// </summary>
	public event Action OnPasedTutorialPressed = () => { };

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
			// Looked up on every step-0 show, overwriting the inspector value, so an active object
			// tagged Booster must exist in the scene.
			boosterTransform = GameObject.FindGameObjectWithTag ("Booster").transform;
		        fingerHelper.SetTargetForSwipe(projectingCamera, boosterTransform);

				fingerHelper.Show (false);
			break;
			case 1:
                         fingerHelper.SetTargetForSwipe(projectingCamera, posBoton.transform);
				fingerHelper.ShowBooster(false);
			break;
		case 2:
			fingerHelper.ShowDoubleSwipe();
			break;
            case 3:
                    barreraTransform = GameObject.FindGameObjectWithTag("barrera").transform;
                  fingerHelper.SetTargetForSwipe(projectingCamera, barreraTransform);

                    fingerHelper.Show(false);
		        break;
                case 4:
                    fingerHelper.SetTargetForSwipe(null, null);
                    fingerHelper.Hide();
                break;
		}
    }

    private string GetTutorialDescription(int tutorialIndex)
    {
        // An index outside 0 to 4 leaves the key as the bare prefix, and Show then leaves the
        // finger helper as it was.
        string tutorialKey = "Tutorial.";

        switch (tutorialIndex)
        {
		case 0:
			tutorialKey = "Tutorial.Booster";
			break;
        case 1:
			tutorialKey = "Tutorial.BoosterUsing";
                break;
		case 2:
			tutorialKey = "Tutorial.DoubleSwipe";
			break;
            case 3:
                 tutorialKey += "SuperForce";
                 break;
                
            case 4:
           {
                tutorialKey += "Luck";
                 break;
            }
                  

        }

        return Localization.GetString(GameManager.Instance.GameLanguage, tutorialKey);
    }

	public void PassBoosterTutorial()
	{
		OnPasedTutorialPressed ();
	}
}
