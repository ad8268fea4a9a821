/*
 * Fills the currency-pack buttons from inspector data on Awake and forwards buy presses to the IAP
 * manager. Each PurchasingInfo entry fills the button at the same array index, and
 * BuyButtonPressed maps that index to a fixed purchase call. Closing always goes through Hide,
 * which deactivates the panel and then raises OnPanelClosed.
 */
using System;
using UnityEngine;
using Extensions.System.SequentialArray;

public class BuyMoneyPanelController : MonoBehaviour
{
    [Serializable]
    public class PurchasingInfo
    {
        public string itemName;
        public Sprite icon;
        public float virtualMoney;
        public float realMoney;
    }
    public PurchasingInfo[] moneyInterchangeInfo;
    public VirtualMoneyBuyButtonController[] buyButtonList;
    public IAPManager iapManager;
    public event Action OnPanelClosed = () => { };
    public void Hide()
    {
        gameObject.SetActive(false);
        OnPanelClosed();
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void BackPressed()
    {
        Hide();
    }

    public void BuyButtonPressed(int referencingPurchasingInfo)
    {

        // An index outside 0 to 4 does nothing, so a button wired with a wrong index starts no
        // purchase.
        switch (referencingPurchasingInfo)
        {
            case 0:
                iapManager.BuyCajaFuerte();
                break;
            case 1:
			iapManager.BuyMaletin();
                break;
            case 2:
			iapManager.BuyMonton();
                break;
            case 3:
			iapManager.BuyPaquete();
                break;
            case 4:
			iapManager.BuyCartera();
                break;
          
               
        }
    }

    void Awake()
    {
        // Fill all button infos
        for (int i = 0; i < moneyInterchangeInfo.Length; i++)
        {
            // Entries with no matching button are skipped, and buttons past the entry count keep
            // their own values.
            if (buyButtonList.IndexInRange(i))
            {
                string itemNameKey = moneyInterchangeInfo[i].itemName;
                // itemName holds a localization key that is translated only here in Awake, so the
                // labels keep the language that was active then.
                string localizedItemName = Localization.GetString(GameManager.Instance.GameLanguage, itemNameKey);

                buyButtonList[i].SetItemName(localizedItemName);
                buyButtonList[i].SetIcon(moneyInterchangeInfo[i].icon);
                buyButtonList[i].SetVirtualQuantity(moneyInterchangeInfo[i].virtualMoney);
                buyButtonList[i].SetRealQuantity(moneyInterchangeInfo[i].realMoney);
            }
        }
    }
}
