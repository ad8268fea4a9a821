/*
 * Switches the social login button between its login and logout looks and shows the player's
 * profile picture. It listens to the FacebookManager's login, logout and user-data events. While
 * alive, it polls every 1.5 seconds and requests user data again when the player is logged in, so
 * the picture is refreshed from the manager's current user.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class FacebookButtonController : MonoBehaviour
{
    public Image loginImage;
    public Image logoutImage;
    public Image pictureBox;
    public RawImage pictureTexture;
    private bool alive = true;

    private void Awake()
    {
        Singleton<FacebookManager>.Instance.OnLoginSuccess += OnLoginSuccess;
        Singleton<FacebookManager>.Instance.OnLogoutSuccess += OnLogoutSuccess;
        Singleton<FacebookManager>.Instance.OnRequestUserDataSuccess += OnRequestUserDataReceived;
        StartCoroutine(CheckProfileImage());
    }

    private void Start()
    {
        // A login that happened before this object existed raised no event here, so the logged-in
        // state is applied by hand.
        if (Singleton<FacebookManager>.Instance.LoggedIn)
        {
            OnLoginSuccess();
        }
    }

    private IEnumerator CheckProfileImage()
    {
        while (alive)
        {
            yield return new WaitForSeconds(1.5f);
            if (Singleton<FacebookManager>.Instance.LoggedIn)
            {
                Singleton<FacebookManager>.Instance.RequestUserData();
            }
        }
    }

    private void OnDestroy()
    {
        FacebookManager fm = Singleton<FacebookManager>.Instance;

        if(fm != null)
        {
            fm.OnLoginSuccess -= OnLoginSuccess;
            fm.OnLogoutSuccess -= OnLogoutSuccess;
            fm.OnRequestUserDataSuccess -= OnRequestUserDataReceived;
        }

        // Ends the polling loop at its next check.
        alive = false;
    }

    private void OnLoginSuccess()
    {
        loginImage.gameObject.SetActive(false);
        logoutImage.gameObject.SetActive(true);
        pictureBox.gameObject.SetActive(true);
        Singleton<FacebookManager>.Instance.RequestUserData();
    }

    private void OnLogoutSuccess()
    {
        loginImage.gameObject.SetActive(true);
        logoutImage.gameObject.SetActive(false);
        pictureBox.gameObject.SetActive(false);
    }

    private void OnRequestUserDataReceived()
    {
        // The texture is read from the manager's current user each time the data arrives.
        pictureTexture.texture = Singleton<FacebookManager>.Instance.CurrentUser.ProfilePicture;
    }
}
