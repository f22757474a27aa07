// Stand-in for Unity IAP (UnityEngine.Purchasing, .Security): a billing service with no store behind it. It
// initializes with the configured products (Unity's fake-store metadata) on the next frame, and every purchase
// is declined (OnPurchaseFailed with PaymentDeclined); nothing is restored and no receipt validates.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IPurchasingModule { }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
        public ProductDefinition(string id, string storeSpecificId, ProductType type) { this.id = id; this.storeSpecificId = storeSpecificId; this.type = type; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }
        public string localizedTitle { get; private set; }
        public string localizedDescription { get; private set; }
        public string isoCurrencyCode { get; private set; }
        public decimal localizedPrice { get; private set; }
        public ProductMetadata(string priceString, string title, string description, string currencyCode, decimal localizedPrice)
        { localizedPriceString = priceString; localizedTitle = title; localizedDescription = description; isoCurrencyCode = currencyCode; this.localizedPrice = localizedPrice; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }
        /// <summary>
        /// These are fixed to no transaction and no receipt. In Unity IAP a bought product carries
        /// them, but in this stub no purchase ever succeeds.
        /// </summary>
        public string transactionID { get { return null; } }
        public bool hasReceipt { get { return false; } }
        public string receipt { get { return null; } }
        internal Product(ProductDefinition definition, ProductMetadata metadata) { this.definition = definition; this.metadata = metadata; availableToPurchase = true; }
    }

    public class ProductCollection
    {
        readonly List<Product> products;
        internal ProductCollection(List<Product> products) { this.products = products; }
        public Product[] all { get { return products.ToArray(); } }
        public Product WithID(string id) { return products.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
    }

    public class ConfigurationBuilder
    {
        readonly HashSet<ProductDefinition> defs = new HashSet<ProductDefinition>();
        readonly List<ProductDefinition> order = new List<ProductDefinition>();
        ConfigurationBuilder() { }

        public HashSet<ProductDefinition> products { get { return defs; } }
        internal List<ProductDefinition> Ordered { get { return order; } }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) { return AddProduct(id, type, null); }
        public ConfigurationBuilder AddProduct(string id, ProductType type, object storeIDs)
        {
            if (order.Exists(d => d.id == id)) return this;
            var def = new ProductDefinition(id, id, type);
            defs.Add(def);
            order.Add(def);
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Answers the listener on the next frame with a controller holding the configured products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var list = new List<Product>();
            foreach (var d in builder.Ordered)
                list.Add(new Product(d, new ProductMetadata("$0.01", "Fake title for " + d.id, "Fake description", "USD", 0.01m)));
            var store = new NoStore(listener, new ProductCollection(list));
            var go = new GameObject("[UnityPurchasing]");
            Object.DontDestroyOnLoad(go);
            go.AddComponent<NextFrame>().action = () => listener.OnInitialized(store, store);
        }

        sealed class NextFrame : MonoBehaviour
        {
            public System.Action action;
            void Update()
            {
                var a = action;
                action = null;
                Destroy(gameObject);
                if (a != null) a();
            }
        }

        // The store: every purchase is declined; Apple restore finds nothing.
        sealed class NoStore : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; private set; }
            public NoStore(IStoreListener listener, ProductCollection products) { this.listener = listener; this.products = products; }

            public void InitiatePurchase(Product product)
            {
                if (product == null) return;
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
            public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }
            /// <summary>
            /// This does nothing here. In Unity IAP it finishes a purchase left Pending by
            /// ProcessPurchase, but this store never calls ProcessPurchase.
            /// </summary>
            public void ConfirmPendingPurchase(Product product) { }
            public T GetExtension<T>() where T : IStoreExtension { return this is T ? (T)(object)this : default(T); }
            public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(true); }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }

    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    // Holds no key: accepts no receipt.
    public class CrossPlatformValidator
    {
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId) { }
        public IPurchaseReceipt[] Validate(string unityIAPReceipt) { throw new IAPSecurityException("No receipt can be validated: no store keys"); }
    }

    public static class GooglePlayTangle { public static byte[] Data() { return new byte[0]; } }
    public static class AppleTangle { public static byte[] Data() { return new byte[0]; } }
}
