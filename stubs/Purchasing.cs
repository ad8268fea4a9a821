// Stand-in for Unity IAP (UnityEngine.Purchasing), the store behind IAPManager. The store answers
// unpaid: every purchase of a configured product is reported to the listener's OnPurchaseFailed
// with PurchaseFailureReason.PaymentDeclined, and nothing is charged or granted.
// UnityPurchasing.TestPaymentsSucceed is set by tests only (never by the game, the example or the
// stand-ins): while it is true, a purchase is paid and handed to the listener's ProcessPurchase.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Imitates Unity IAP in reduced form: the real ProductType also has NonConsumable and
    /// Subscription, and every store call here is settled inside the call, where Unity IAP answers
    /// later.
    /// </summary>
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
        }

        public ProductDefinition definition { get; private set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        /// <summary>
        /// The module argument is ignored here, while in Unity IAP it supplies the store that the
        /// builder configures.
        /// </summary>
        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Set by tests only: makes the store take payment.
        public static bool TestPaymentsSucceed { get; set; }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("Store: initialized with " + builder.products.Count + " products");
            // Unity IAP initialises asynchronously and may call OnInitializeFailed; here
            // OnInitialized always runs before Initialize returns.
            listener.OnInitialized(new StoreController(listener, builder.products), new ExtensionProvider());
        }

        private class ExtensionProvider : IExtensionProvider
        {
        }

        private class StoreController : IStoreController
        {
            private readonly IStoreListener listener;
            private readonly List<Product> products = new List<Product>();

            public StoreController(IStoreListener listener, List<ProductDefinition> definitions)
            {
                this.listener = listener;
                foreach (ProductDefinition definition in definitions)
                {
                    products.Add(new Product(definition));
                }
            }

            public void InitiatePurchase(string productId)
            {
                Product product = products.Find(p => p.definition.id == productId);
                if (product == null)
                {
                    Debug.Log("Store: unknown product " + productId);
                    listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
                }
                else if (!TestPaymentsSucceed)
                {
                    Debug.Log("Store: payment for " + productId + " declined");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                }
                else
                {
                    Debug.Log("Store: payment for " + productId + " taken");
                    PurchaseProcessingResult result = listener.ProcessPurchase(new PurchaseEventArgs(product));
                    Debug.Log("Store: purchase of " + productId + " " + result);
                }
            }
        }
    }
}
