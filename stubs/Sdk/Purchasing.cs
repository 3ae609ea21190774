// Stand-in for Unity IAP (UnityEngine.Purchasing): the store initializes with the configured products and answers
// unpaid: every purchase fails and a restore restores nothing, unless a test marked the product paid
// (StandardPurchasingModule.MarkPaid, the test hook; nothing in the game may call it).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
    }

    // the store here never fails to initialize
    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined,
    }

    public enum PurchaseProcessingResult
    {
        Complete,
    }

    public class ProductDefinition
    {
        public string id;
        public ProductType type;
    }

    public class ProductMetadata
    {
        public string localizedTitle;
        public string isoCurrencyCode;
        public decimal localizedPrice;
    }

    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata;
        public string transactionID;
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreExtension
    {
    }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static HashSet<string> paid = new HashSet<string>();

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }

        // Test hook: the store account pays for this product (or no longer does).
        public static void MarkPaid(string productId, bool isPaid = true)
        {
            if (isPaid)
                paid.Add(productId);
            else
                paid.Remove(productId);
        }

        internal static bool IsPaid(string productId)
        {
            return paid.Contains(productId);
        }
    }

    public class ConfigurationBuilder
    {
        public HashSet<ProductDefinition> products = new HashSet<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            // The module argument is ignored: the only store is the in-memory Store that
            // Initialize builds.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition { id = id, type = type });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, builder.products);
            Engine.Report("store: initialized:" + string.Concat(store.products.Select(p => " " + p.definition.id)));
            // The listener is told inside Initialize itself, with the one Store acting as both
            // controller and extension provider, and OnInitializeFailed is never called; Unity IAP
            // initializes asynchronously and can fail.
            listener.OnInitialized(store, store);
        }
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        IStoreListener listener;
        int transactions;

        public Product[] products;

        public Store(IStoreListener listener, IEnumerable<ProductDefinition> definitions)
        {
            this.listener = listener;
            // No store to ask: a product's title is its id and its price is unknown (0).
            products = definitions.Select(d => new Product { definition = d, metadata = new ProductMetadata { localizedTitle = d.id, isoCurrencyCode = string.Empty } }).ToArray();
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.FirstOrDefault(p => p.definition.id == productId);
            if (product == null || !StandardPurchasingModule.IsPaid(product.definition.id))
            {
                PurchaseFailureReason reason = product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined;
                Engine.Report("store: purchase " + product?.definition.id + " failed: " + reason);
                listener.OnPurchaseFailed(product, reason);
                return;
            }
            Deliver(product);
        }

        void Deliver(Product product)
        {
            product.transactionID = "transaction" + ++transactions;
            Engine.Report("store: purchased " + product.definition.id + " (" + product.transactionID + ")");
            // The returned PurchaseProcessingResult is not read, so no purchase is ever kept
            // pending; Unity IAP holds a Pending purchase and delivers it again until it is
            // confirmed.
            listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        // Restores the paid products that are owned for good (not consumables).
        public void RestoreTransactions(Action<bool> callback)
        {
            Product[] owned = products.Where(p => p.definition.type != ProductType.Consumable && StandardPurchasingModule.IsPaid(p.definition.id)).ToArray();
            Engine.Report("store: restore: " + owned.Length + " restored");
            foreach (Product product in owned)
                Deliver(product);
            callback?.Invoke(true);
        }
    }
}
