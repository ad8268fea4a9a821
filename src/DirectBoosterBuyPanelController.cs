/*
 * Sells a single booster at a fixed price and records the purchase in the game's persistent data.
 * Show activates the panel and fills in the price and the player's money once, so these labels are
 * not refreshed while it stays open. BuyBooster takes an integer index that it casts to
 * BoosterTypes. It checks the money, sets the matching booster flag, charges, saves through
 * GameManager and raises OnClose. OnCloseButton raises the same event without buying anything.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class DirectBoosterBuyPanelController : MonoBehaviour {
    /// <summary>
    /// Starts with an empty handler, so it can be raised even when nothing has subscribed.
    /// </summary>
    public event Action OnClose = () => {};

    // Price in bills of any booster.
    [SerializeField] private int boosterPrice = 100;
    [SerializeField] private Text priceText;
    [SerializeField] private Text moneyText;

    public void Show() {
        gameObject.SetActive(true);

        priceText.text = boosterPrice.ToString();
        moneyText.text = Singleton<GameManager>.Instance.GamePersistentData.Money.ToString();
    }

    public void Hide() {
        gameObject.SetActive(false);
    }

    #region Button methods

    /// <summary>
    /// Buys one booster (index of BoosterTypes). Nothing is bought without enough money or when the
    /// booster is already held.
    /// </summary>
    public void BuyBooster(int boosterType) {
        GameManager gm = Singleton<GameManager>.Instance;
        var persistentData = gm.GamePersistentData;
        // The check comes before the switch, so an unaffordable booster leaves every flag
        // unchanged. Money exactly equal to the price (100 with a price of 100) is enough.
        if (persistentData.Money < boosterPrice) {
            return;
        }

        var boosterStatus = persistentData.BoosterStatus;
        bool alreadyActive;
        // Each case saves the old flag before setting it. Setting a flag that is already true
        // changes nothing, so the later check only decides whether to charge. ExtraTime maps to
        // the 15 flag and ExtraTry to the 1 flag.
        switch ((BoosterTypes)boosterType) {
            case BoosterTypes.DoubleMoney:
                alreadyActive = boosterStatus.DoubleMoneyActive;
                boosterStatus.DoubleMoneyActive = true;
                break;
            case BoosterTypes.DoubleSwipe:
                alreadyActive = boosterStatus.DoubleSwipeActive;
                boosterStatus.DoubleSwipeActive = true;
                break;
            case BoosterTypes.SuperForce:
                alreadyActive = boosterStatus.SuperForceActive;
                boosterStatus.SuperForceActive = true;
                break;
            case BoosterTypes.ExtraTime:
                alreadyActive = boosterStatus.ExtraTime15Active;
                boosterStatus.ExtraTime15Active = true;
                break;
            case BoosterTypes.ExtraTry:
                alreadyActive = boosterStatus.ExtraTry1Active;
                boosterStatus.ExtraTry1Active = true;
                break;
            case BoosterTypes.ExtraTime25:
                alreadyActive = boosterStatus.ExtraTime25Active;
                boosterStatus.ExtraTime25Active = true;
                break;
            case BoosterTypes.ExtraTry3:
                alreadyActive = boosterStatus.ExtraTry3Active;
                boosterStatus.ExtraTry3Active = true;
                break;
            case BoosterTypes.Magnet:
                alreadyActive = boosterStatus.MagnetActive;
                boosterStatus.MagnetActive = true;
                break;
            // An index outside the listed booster types buys nothing and charges nothing.
            default:
                return;
        }
        if (alreadyActive) {
            return;
        }

        // Money is deducted only when a flag was newly set. SaveData then stores both the flag and
        // the lower total before the panel reports closing.
        persistentData.Money -= boosterPrice;
        gm.SaveData();
        OnClose();
    }

    public void OnCloseButton() {
        OnClose();
    }

    #endregion
}
