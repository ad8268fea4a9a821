/*
 * Buys the money packs of the buy-money panel from the store. Each Buy method starts the purchase
 * of one consumable product; the pack's money (the virtual quantity the panel shows for it) is
 * added and saved only when the store reports a paid purchase.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;

public class IAPManager : MonoBehaviour, IStoreListener
{
    // Product ids in the order of BuyMoneyPanelController.BuyButtonPressed (0 to 4), which is also
    // the order of its moneyInterchangeInfo.
    private static readonly string[] productIds = { "cajafuerte", "maletin", "monton", "paquete", "cartera" };

    [SerializeField]
    private BuyMoneyPanelController buyMoneyPanel;

    private IStoreController storeController;

    private void Awake()
    {
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string productId in productIds)
        {
            builder.AddProduct(productId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public void BuyCajaFuerte()
    {
        Buy(0);
    }

    public void BuyMaletin()
    {
        Buy(1);
    }

    public void BuyMonton()
    {
        Buy(2);
    }

    public void BuyPaquete()
    {
        Buy(3);
    }

    public void BuyCartera()
    {
        Buy(4);
    }

    private void Buy(int index)
    {
        if (storeController == null)
        {
            Debug.Log("The store is not ready, " + productIds[index] + " not bought");
            return;
        }
        storeController.InitiatePurchase(productIds[index]);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        int index = Array.IndexOf(productIds, e.purchasedProduct.definition.id);
        if (index < 0 || buyMoneyPanel == null || index >= buyMoneyPanel.moneyInterchangeInfo.Length)
        {
            Debug.LogError("No money pack for product " + e.purchasedProduct.definition.id);
            return PurchaseProcessingResult.Complete;
        }

        int amount = Mathf.RoundToInt(buyMoneyPanel.moneyInterchangeInfo[index].virtualMoney);
        GameManager gm = Singleton<GameManager>.Instance;
        gm.GamePersistentData.Money += amount;
        gm.SaveData();
        Debug.Log("Bought " + productIds[index] + ": " + amount + " money");
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase of " + product.definition.id + " failed: " + failureReason);
    }
}
