/*
 * A panel for buying a locked stage. It shows the stars needed and the price, and the unlock
 * button is enabled only while saved money covers that price. Unlocking raises OnUnlockStage, then
 * saves GameManager's data and hides the panel.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class StageUnlockPanelController : MonoBehaviour {
    public event Action OnUnlockStage = () => {};

    [SerializeField] private Text starsText;
    [SerializeField] private Text moneyText;
    [SerializeField] private Button unlockButton;

    private int unlockCost;

    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    public void SetStarsText(int stars) {
        starsText.text = stars.ToString();
    }

    public void SetMoneyText(int money) {
        // Also stores the price that OnUnlockButton checks.
        unlockCost = money;
        moneyText.text = money.ToString();
        unlockButton.interactable = Singleton<GameManager>.Instance.GamePersistentData.Money >= unlockCost;
    }

    #region Button methods

    public void OnUnlockButton() {
        // No unlock without the money to pay for it.
        if (Singleton<GameManager>.Instance.GamePersistentData.Money < unlockCost) {
            return;
        }
        OnUnlockStage();
        // Runs after the event's handlers, so the save includes their changes.
        Singleton<GameManager>.Instance.SaveData();
        Hide();
    }

    public void OnCloseButton() {
        Hide();
    }

    #endregion
}
