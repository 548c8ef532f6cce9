// Stand-in for Unity IAP (UnityEngine.Purchasing) with a billing store that answers unpaid: it
// knows no prices and declines every purchase.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum InitializationFailureReason { PurchasingUnavailable }

    public class ProductDefinition
    {
        public string id;
    }

    public class ProductMetadata
    {
        public string localizedPriceString;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;

        public Product(string id, string price)
        {
            definition = new ProductDefinition { id = id };
            metadata = new ProductMetadata { localizedPriceString = price };
        }
    }

    public class ProductCollection
    {
        List<Product> all;

        public ProductCollection(IEnumerable<Product> products) { all = products.ToList(); }

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;

        public PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal List<string> ids = new List<string>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            ids.Add(id);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized runs before Initialize returns, with null extensions, whereas Unity
            // IAP reports initialization later and passes an extension provider. As a result, a
            // listener's controller is set while Initialize is still running.
            listener.OnInitialized(new UnpaidStore(listener, builder.ids), null);
        }

        class UnpaidStore : IStoreController
        {
            IStoreListener listener;

            public UnpaidStore(IStoreListener listener, IEnumerable<string> ids)
            {
                this.listener = listener;
                products = new ProductCollection(ids.Select(id => new Product(id, "")));
            }

            public ProductCollection products { get; }

            public void InitiatePurchase(string productId)
            {
                Engine.Print("[store] purchase of " + productId + " declined: payment not made");
                // The failure is reported inside InitiatePurchase, whereas Unity IAP answers only
                // after the store's payment flow.
                listener.OnPurchaseFailed(products.WithID(productId), PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
