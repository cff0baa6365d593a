// Stand-in for Unity IAP (UnityEngine.Purchasing): billing is not rebuilt. A local catalog that
// the host fills (StandInStore.AddProduct) gives the products; every purchase answers unpaid
// (PaymentDeclined) unless a test sets StandInStore.Paid. Answers come on the next frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Answers store calls from a catalog keyed by product id and ignores the ConfigurationBuilder,
    /// which Unity reads its products from. Initialization fails only when that catalog is empty.
    /// Buying an unknown or null id gives a made-up unavailable product with price zero, which
    /// fails with ProductUnavailable. Paid is read when the purchase is requested, not when it is
    /// answered. ProcessPurchase's result is dropped, so unlike Unity a Pending purchase is never
    /// delivered again. The enums also hold fewer members than Unity's.
    /// </summary>
    public enum ProductType { Consumable }
    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { NoProductsAvailable }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; this.type = type; }
        public string id { get; }
        public ProductType type { get; }
    }

    public class ProductMetadata
    {
        internal ProductMetadata(decimal localizedPrice, string isoCurrencyCode) { this.localizedPrice = localizedPrice; this.isoCurrencyCode = isoCurrencyCode; }
        public decimal localizedPrice { get; }
        public string isoCurrencyCode { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, ProductMetadata metadata, bool availableToPurchase)
        { this.definition = definition; this.metadata = metadata; this.availableToPurchase = availableToPurchase; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public bool availableToPurchase { get; }
    }

    public class ProductCollection
    {
        readonly Product[] all;
        internal ProductCollection(IEnumerable<Product> products) { all = products.ToArray(); }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; }
    }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    /// <summary>Only passed along by the game; the stand-in's products come from StandInStore.</summary>
    public class ConfigurationBuilder { }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Host.Post(() =>
            {
                var controller = new StandInController(listener);
                if (StandInStore.Count == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(controller, controller);
            });
        }

        class StandInController : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public StandInController(IStoreListener listener) { this.listener = listener; }
            public ProductCollection products => StandInStore.Products();
            public void InitiatePurchase(Product product) => StandInStore.Purchase(product?.definition.id,
                p => listener.ProcessPurchase(new PurchaseEventArgs(p)), listener.OnPurchaseFailed);
        }
    }

    /// <summary>Host- and test-side control of the stand-in store.</summary>
    public static class StandInStore
    {
        static readonly Dictionary<string, Product> catalog = new Dictionary<string, Product>();

        /// <summary>False: every purchase fails with PaymentDeclined. Only a test sets it (and resets it).</summary>
        public static bool Paid { get; set; }

        /// <summary>Registers (or replaces) a consumable product of the catalog.</summary>
        public static void AddProduct(string id, decimal price, string isoCurrencyCode)
        {
            catalog[id] = new Product(new ProductDefinition(id, ProductType.Consumable), new ProductMetadata(price, isoCurrencyCode), true);
        }

        internal static int Count => catalog.Count;
        internal static ProductCollection Products() => new ProductCollection(catalog.Values);

        internal static void Purchase(string id, Action<Product> completed, Action<Product, PurchaseFailureReason> failed)
        {
            Product product = id != null && catalog.TryGetValue(id, out Product known) ? known
                : new Product(new ProductDefinition(id, ProductType.Consumable), new ProductMetadata(0m, null), false);
            bool paid = Paid;
            Debug.Log("[IAP stand-in] purchase of '" + id + "' requested");
            Host.Post(() =>
            {
                var reason = !product.availableToPurchase ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
                if (product.availableToPurchase && paid)
                {
                    Debug.Log("[IAP stand-in] purchase of '" + id + "' completed (" + product.metadata.localizedPrice + " " + product.metadata.isoCurrencyCode + ")");
                    completed?.Invoke(product);
                }
                else
                {
                    Debug.Log("[IAP stand-in] purchase of '" + id + "' failed: " + reason);
                    failed?.Invoke(product, reason);
                }
            });
        }
    }
}
