// Stand-in for Unity IAP (namespace UnityEngine.Purchasing): the billing service is not rebuilt. The store knows the
// products it was configured with and answers every purchase unpaid, unless a test's own call sets pays; no price
// is invented, a product's price string is what a test set.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable }
    public enum InitializationFailureReason { PurchasingUnavailable }
    public enum PurchaseFailureReason { PaymentDeclined }
    public enum PurchaseProcessingResult { Complete, Pending }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }
    public static class GooglePlay { public const string Name = "GooglePlay"; }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }
    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    // A product's id in each store.
    public class IDs : IEnumerable {
        internal readonly Dictionary<string, string> ids = new Dictionary<string, string>();
        public void Add(string id, params string[] stores) { foreach (string s in stores) ids[s] = id; }
        public IEnumerator GetEnumerator() { return ids.GetEnumerator(); }
    }

    public class ProductDefinition { public string id, storeSpecificId; }
    public class ProductMetadata { public string localizedPriceString; }
    public class Product {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
    }
    public class ProductCollection {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }
    public class PurchaseEventArgs { public Product purchasedProduct; }

    public class ConfigurationBuilder {
        internal readonly ProductCollection products = new ProductCollection();
        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs) {
            string storeId;
            storeIDs.ids.TryGetValue(GooglePlay.Name, out storeId);
            products.all.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId ?? id } });
            return this;
        }
    }

    public static class UnityPurchasing {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            StoreController.current = new StoreController { listener = listener, products = builder.products };
            listener.OnInitialized(StoreController.current, StoreController.current);
        }
    }

    // The store, which is also its own extension provider.
    public class StoreController : IStoreController, IExtensionProvider, IAppleExtensions {
        // The store last initialised, for a test to reach.
        public static StoreController current;
        // Set by a test's own call only: then purchases go through.
        public bool pays;
        internal IStoreListener listener;
        public ProductCollection products { get; internal set; }
        public void InitiatePurchase(Product product) {
            if (pays) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }
        public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }
        // Nothing was ever bought here, so there is nothing to restore.
        public void RestoreTransactions(Action<bool> callback) { callback(true); }
    }
}
