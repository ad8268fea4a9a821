/*
 * Fills one shop button for a virtual money pack with its icon, name, real price and number of
 * bills.
 */
using UnityEngine;
using UnityEngine.UI;

public class VirtualMoneyBuyButtonController : MonoBehaviour {
    [SerializeField] private Image iconImage;
    [SerializeField] private Text itemNameText;
    // Price in real money.
    [SerializeField] private Text realQuantityText;
    // Bills the pack gives.
    [SerializeField] private Text virtualQuantityText;

    public void SetIcon(Sprite icon) {
        iconImage.sprite = icon;
    }

    public void SetItemName(string itemName) {
        itemNameText.text = itemName;
    }

    public void SetRealQuantity(float realQuantity) {
        // Shows two decimals, e.g. 0.99 or 1.50, in the current culture, so the separator may be a
        // comma.
        realQuantityText.text = realQuantity.ToString("0.00");
    }

    public void SetVirtualQuantity(float virtualQuantity) {
        // Rounds to a whole number, e.g. 2500.6 shows 2501.
        virtualQuantityText.text = virtualQuantity.ToString("0");
    }
}
