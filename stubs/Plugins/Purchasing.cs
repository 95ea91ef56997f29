// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: the store holds the products the
// game configures and answers every purchase unpaid. Only a test's own call (Approve) pays for one.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController
    {
        ProductCollection products { get; }

        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);

        void OnInitializeFailed(InitializationFailureReason error);

        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);

        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id, type = type } });
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; internal set; }
        public string storeSpecificId { get; internal set; }
        public ProductType type { get; internal set; }
    }

    public class ProductMetadata
    {
        /// <summary>
        /// No price is fetched, so the price text stays empty.
        /// </summary>
        public string localizedPriceString { get; internal set; } = "";
    }

    public class Product
    {
        public ProductDefinition definition { get; internal set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// Every product counts as purchasable here, whatever a real store holds.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all;

        internal ProductCollection(List<Product> all) { this.all = all; }

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }

        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        static Store store;

        sealed class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            public IStoreListener listener;

            public ProductCollection products { get; set; }

            /// <summary>
            /// Every purchase fails at once with PaymentDeclined here; Unity IAP instead opens the
            /// store's payment flow and answers later.
            /// </summary>
            public void InitiatePurchase(Product product) { listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined); }

            public T GetExtension<T>() where T : IStoreExtension { return (T)(object)this; }

            /// <summary>
            /// Reports success without restoring any purchase.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // OnInitialized comes at once, inside Initialize, with every configured product; in
            // Unity IAP initialization completes later, after the store answers.
            store = new Store { listener = listener, products = new ProductCollection(builder.products) };
            listener.OnInitialized(store, store);
        }

        /// <summary>For a test's own call only: the store takes payment for the product and hands it to the game.</summary>
        public static PurchaseProcessingResult Approve(string productId)
        {
            Product product = store.products.WithID(productId);
            product.hasReceipt = true;
            return store.listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        /// <summary>Forgets every receipt, as a fresh install would.</summary>
        internal static void Reset()
        {
            if (store != null)
                foreach (Product p in store.products.all)
                    p.hasReceipt = false;
        }
    }
}
