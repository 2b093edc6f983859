// Stand-in for Unity IAP (UnityEngine.Purchasing). It answers unpaid: initialisation succeeds with the
// configured products listed but not owned, every purchase fails with PaymentDeclined, no product has
// a receipt and a restore finds nothing. Only a test's own call to StandInStore.MarkBoughtForTest marks
// a product bought; nothing in the stand-ins or the game calls it.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable
    }

    public enum InitializationFailureReason
    {
    }

    public enum PurchaseFailureReason
    {
        ProductUnavailable,
        PaymentDeclined
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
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
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        public static StandardPurchasingModule Instance()
        {
            return instance;
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> definitions = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; }
        public ProductType type { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition, bool availableToPurchase)
        {
            this.definition = definition;
            this.availableToPurchase = availableToPurchase;
        }

        public ProductDefinition definition { get; }
        public bool availableToPurchase { get; }

        public bool hasReceipt
        {
            get { return StandInStore.IsBought(definition.id); }
        }
    }

    public class ProductCollection
    {
        private readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

        internal ProductCollection(IEnumerable<ProductDefinition> definitions)
        {
            foreach (var definition in definitions)
            {
                byId[definition.id] = new Product(definition, true);
            }
            all = new List<Product>(byId.Values).ToArray();
        }

        public Product[] all { get; }

        public Product WithID(string id)
        {
            Product product;
            return id != null && byId.TryGetValue(id, out product) ? product : null;
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; }
    }

    public static class UnityPurchasing
    {
        /// <summary>Succeeds at once: the listener gets a controller listing the configured products.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new StandInStore(listener, new ProductCollection(builder.definitions));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store behind the controller: it declines every payment unless a test marked the product bought.</summary>
    public class StandInStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        private static readonly HashSet<string> boughtForTest = new HashSet<string>();
        private readonly IStoreListener listener;

        internal StandInStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        /// <summary>
        /// For tests only: the product gets a receipt and its next purchase succeeds (a consumable's mark is
        /// used up by that purchase). Nothing in the stand-ins or the game calls this.
        /// </summary>
        public static void MarkBoughtForTest(string productId)
        {
            boughtForTest.Add(productId);
        }

        /// <summary>For tests only: forgets every mark.</summary>
        public static void ClearBoughtForTest()
        {
            boughtForTest.Clear();
        }

        internal static bool IsBought(string productId)
        {
            return boughtForTest.Contains(productId);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (product == null || !product.availableToPurchase)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }

            if (!IsBought(product.definition.id))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }

            listener.ProcessPurchase(new PurchaseEventArgs(product));
            if (product.definition.type == ProductType.Consumable)
            {
                boughtForTest.Remove(product.definition.id);
            }
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T extension ? extension : default(T);
        }

        /// <summary>Replays the bought non-consumables: none, unless a test marked one.</summary>
        public void RestoreTransactions(Action<bool> callback)
        {
            foreach (var product in products.all)
            {
                if (product.definition.type != ProductType.Consumable && product.hasReceipt)
                {
                    listener.ProcessPurchase(new PurchaseEventArgs(product));
                }
            }

            callback?.Invoke(true);
        }
    }
}
