/*
 * Shows the localized straight-swipe hint and the finger helper on Awake, then deactivates itself
 * as soon as any touch is detected.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialBasics:MonoBehaviour{
	public FingerHelperController fingerHelper;
	public Text tutorialDescription;

	public void Hide(){
		gameObject.SetActive(false);
	}

	public void Show(){
		gameObject.SetActive(true);
		tutorialDescription.text = Localization.GetString("Tutorial.StraightSwipe");
		fingerHelper.Show(false);
	}

	public void Awake(){
		Show();
	}

	// Update is called once per frame
	void Update () {
		if(Input.touchCount>0){
			Hide();
		}
	}
}
