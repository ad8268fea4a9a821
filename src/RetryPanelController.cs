/*
 * Offers a failed player a retry paid with money or with a video, and raises the choice as an
 * event. The money button is enabled only while saved money covers moneyAmount. If the player does
 * nothing, the panel hides itself five seconds after Show and raises OnDissapear5seconds.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RetryPanelController : MonoBehaviour {
    public event Action OnRetryByMoneyRequested = () => {};
    public event Action OnRetryByVideoRequested = () => {};
    public event Action OnDissapear5seconds = () => {};

    // Price of resuming the phase.
    [SerializeField] private int moneyAmount = 100;
    [SerializeField] private Text moneyAmountText;
    [SerializeField] private Button moneyButton;

    public int MoneyAmount {
        get {
            return moneyAmount;
        }
    }

    public void Show() {
        gameObject.SetActive(true);

        moneyAmountText.text = moneyAmount.ToString();
        moneyButton.interactable = Singleton<GameManager>.Instance.GamePersistentData.Money >= moneyAmount;

        // Restarts the countdown, so showing the panel again before it ends gives a full five
        // seconds.
        StopAllCoroutines();
        StartCoroutine(DissapearAfterTimeout());
    }

    public void Hide() {
        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    #region Button methods

    public void OnMoneyButton() {
        if (Singleton<GameManager>.Instance.GamePersistentData.Money < moneyAmount) {
            return;
        }
        // Stops the countdown so the panel cannot time out after the player has chosen.
        StopAllCoroutines();
        OnRetryByMoneyRequested();
    }

    public void OnVideoButton() {
        StopAllCoroutines();
        OnRetryByVideoRequested();
    }

    #endregion

    // The game runs at normal time scale while the losing panel is up (PlaySceneManager.MissionFailed).
    private IEnumerator DissapearAfterTimeout() {
        yield return new WaitForSeconds(5f);
        gameObject.SetActive(false);
        OnDissapear5seconds();
    }
}
