/*
 * Shows the ball the player gets. Show activates the panel, sets the icon GameManager returns for
 * the key and the localized text under "<key>.Name". Both the close button and Hide only
 * deactivate the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BallPanelController : MonoBehaviour {
    [SerializeField] private Image ballIconImage;
    [SerializeField] private Text ballNameText;

    // Shows the ball the player gets for the first time.
    public void Show(string ballKey) {
        gameObject.SetActive(true);

        ballIconImage.sprite = Singleton<GameManager>.Instance.GetBallIcon(ballKey);
        ballNameText.text = Localization.GetString(string.Format("{0}.Name", ballKey));
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void OnCloseButton() {
        Hide();
    }
}
