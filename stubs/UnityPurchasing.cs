// Stand-in for Unity IAP (UnityEngine.Purchasing): Initialize answers OnInitialized on a later frame with
// the products added, priced and described from StoreCatalog.json (the store's data). Every purchase
// answers unpaid: OnPurchaseFailed(product, PaymentDeclined) on a later frame. Apple's restore answers false.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public class ProductDefinition
    {
        /// <summary>
        /// storeSpecificId always equals id here; Unity lets a product carry other ids per store.
        /// </summary>
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        public ProductMetadata(string priceString, string description) { localizedPriceString = priceString; localizedDescription = description; }
        public string localizedPriceString { get; }
        public string localizedDescription { get; }
    }

    public class Product
    {
        public Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase => metadata != null;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        public PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        /// <summary>
        /// The modules are ignored; Unity picks its stores from them.
        /// </summary>
        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var catalog = JsonSerializer.Deserialize<Dictionary<string, Dictionary<string, string>>>(
                File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "StoreCatalog.json")));
            var store = new Store(listener);
            foreach (var definition in builder.products)
                store.products.all.Add(new Product(definition, catalog.TryGetValue(definition.id, out var entry)
                    ? new ProductMetadata(entry["price"], entry["description"]) : null));
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public Store(IStoreListener listener) { this.listener = listener; }
            public ProductCollection products { get; } = new ProductCollection();
            public void InitiatePurchase(Product product) => Engine.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
            /// <summary>
            /// The callback runs at once, inside this call, while Unity's answers only after asking
            /// Apple's store.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback(false);
        }
    }
}
