/*
 * Shows a one-time like button only while the player is logged in through FacebookManager and has
 * never clicked it before. Clicking grants 200 money, opens the page, and records a PlayerPrefs
 * flag so the button stays hidden from then on.
 */
using UnityEngine;

public class LikeButtonController : MonoBehaviour {
    /// <summary>
    /// The button starts hidden. The login and logout handlers then toggle it, and the current
    /// login state is checked right away so an existing session shows it immediately.
    /// </summary>
    void Awake () {
		gameObject.SetActive (false);
		Singleton<FacebookManager>.Instance.OnLoginSuccess += OnLoginSuccess;
		Singleton<FacebookManager>.Instance.OnLogoutSuccess += OnLogoutSuccess;
		if (Singleton<FacebookManager>.Instance.LoggedIn) {
			OnLoginSuccess ();
		}
	}
	void Start () {
        if (Singleton<FacebookManager>.Instance.LoggedIn)
        {
            OnLoginSuccess();
        }
	}
	void OnDestroy () {
		var facebookManager = Singleton<FacebookManager> .Instance;
		if (facebookManager != null) {
			facebookManager.OnLoginSuccess -= OnLoginSuccess;
			facebookManager.OnLogoutSuccess -= OnLogoutSuccess;

		}
	}
	public void OnClick () {
		int bonusAmount = 200;
		Singleton<GameManager>.Instance.GamePersistentData.Money += bonusAmount;
		Application.OpenURL ("https://www.facebook.com/example-game-page/");
		// Only the presence of this key matters, since OnLoginSuccess checks HasKey rather than
		// the stored value.
		PlayerPrefs.SetInt ("LikedInFacebook", 1);
		gameObject.SetActive (false);
	}
	void OnLoginSuccess () {
		if (!PlayerPrefs.HasKey("LikedInFacebook")) {
			gameObject.SetActive(true);
		}
	}
	void OnLogoutSuccess () {
		gameObject.SetActive (false);
	}
}
