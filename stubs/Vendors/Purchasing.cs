// Stand-in for Unity IAP (a billing service, not rebuilt). Initialize reports the configured
// products; every purchase answers unpaid through OnPurchaseFailed. Only a test's own call
// (StandInStore.ApproveNextPurchase) makes one purchase go through. Not the vendor's code.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        /// <summary>
        /// Always true in this stub; in Unity IAP it is false for a product the store did not
        /// report as available.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection
    {
        internal readonly List<Product> _products = new List<Product>();
        public Product WithID(string id) => _products.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider { }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> _products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            _products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener);
            store.products._products.AddRange(builder._products.Select(d => new Product(d)));
            // The listener hears OnInitialized before Initialize returns in this stub, while Unity
            // IAP calls it later, once the store has answered.
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store the stand-in hands the game: it answers every purchase unpaid.</summary>
    public class StandInStore : IStoreController, IExtensionProvider
    {
        private static int _approved;
        private readonly IStoreListener _listener;

        internal StandInStore(IStoreListener listener) { _listener = listener; }

        /// <summary>For a test's own call only: the next purchase goes through as paid.</summary>
        public static void ApproveNextPurchase() => _approved++;

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product)
        {
            if (_approved > 0)
            {
                _approved--;
                // What ProcessPurchase returns is ignored here; Unity IAP keeps a purchase
                // answered Pending open until it is confirmed.
                _listener.ProcessPurchase(new PurchaseEventArgs(product));
                return;
            }
            _listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
    }
}
