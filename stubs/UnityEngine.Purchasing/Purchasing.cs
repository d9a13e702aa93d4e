// Stand-in for Unity IAP (UnityEngine.Purchasing): a local store that acts as Google Play for an unpaid
// user. Initialize answers OnInitialized with the catalogue the ConfigurationBuilder was given (every product
// available, priced, with no receipt); every purchase ends in OnPurchaseFailed(PaymentDeclined); restoring
// finds nothing. Only a test's own call to StandardPurchasingModule.TestGrantNext(productId) makes the next
// purchase of that product go through ProcessPurchase, with a receipt signed by this store (see Security.cs).
// The store outlives the app within the process, as the user's store account does: a product so bought that
// is not consumable keeps its receipt, which Initialize lists again on the app's next start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete }

    public enum PurchaseFailureReason { PaymentDeclined, UserCancelled, SignatureInvalid }

    // The local store always initialises, so it never reports a reason (nor calls the game's OnInitializeFailed).
    public enum InitializationFailureReason { }

    public static class AppleAppStore { public const string Name = "AppleAppStore"; }

    public static class GooglePlay { public const string Name = "GooglePlay"; }

    // Store-specific product ids, keyed by store name.
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        private readonly Dictionary<string, string> byStore = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores) byStore[store] = id;
        }

        internal string For(string store)
        {
            string id;
            return byStore.TryGetValue(store, out id) ? id : null;
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return byStore.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        private static readonly StandardPurchasingModule instance = new StandardPurchasingModule();
        internal static readonly List<string> TestGrants = new List<string>();

        public static StandardPurchasingModule Instance() { return instance; }

        // Test hook: the next purchase of this product (catalogue id) is paid and granted.
        // Only tests call it; nothing in the game, the host, a setting or a file does.
        public static void TestGrantNext(string productId)
        {
            TestGrants.Add(productId);
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> Products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            Products.Add(new ProductDefinition(id, (storeIDs == null ? null : storeIDs.For(GooglePlay.Name)) ?? id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        internal readonly ProductType type;
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        internal ProductMetadata(string price) { localizedPriceString = price; }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get { return true; } }
        public string receipt { get; internal set; }
        public bool hasReceipt { get { return !string.IsNullOrEmpty(receipt); } }

        internal Product(ProductDefinition definition, ProductMetadata metadata)
        {
            this.definition = definition;
            this.metadata = metadata;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] all) { this.all = all; }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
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

    public static class UnityPurchasing
    {
        // Every product is listed at one price: the local store has no price list of its own.
        internal const string Price = "$0.99";

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            List<Product> products = new List<Product>();
            foreach (ProductDefinition d in builder.Products)
                products.Add(new Product(d, new ProductMetadata(Price)) { receipt = LocalStore.Owned.GetValueOrDefault(d.storeSpecificId) });
            LocalStore store = new LocalStore(listener, new ProductCollection(products.ToArray()));
            listener.OnInitialized(store, store);
        }
    }

    internal class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        // The store's signing key: receipts it issues carry an HMAC with it, and GooglePlayTangle hands it to the validator.
        internal static readonly byte[] Key = RandomNumberGenerator.GetBytes(32);
        // Receipts of the products the account owns (bought, not consumable), by store-specific id.
        internal static readonly Dictionary<string, string> Owned = new Dictionary<string, string>();

        private readonly IStoreListener listener;

        public ProductCollection products { get; private set; }

        internal LocalStore(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(Product product)
        {
            if (!StandardPurchasingModule.TestGrants.Remove(product.definition.id))
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            product.receipt = MakeReceipt(product.definition.storeSpecificId);
            if (product.definition.type != ProductType.Consumable) Owned[product.definition.storeSpecificId] = product.receipt;
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public T GetExtension<T>() where T : IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        // Owned products are already listed with their receipts at Initialize, so a restore just succeeds.
        public void RestoreTransactions(Action<bool> callback)
        {
            if (callback != null) callback(true);
        }

        internal static string Sign(byte[] key, string productId)
        {
            return Convert.ToBase64String(HMACSHA256.HashData(key, Encoding.UTF8.GetBytes(productId)));
        }

        private static string MakeReceipt(string storeProductId)
        {
            return JsonConvert.SerializeObject(new Receipt { ProductId = storeProductId, Signature = Sign(Key, storeProductId) });
        }

        internal class Receipt
        {
            public string ProductId, Signature;
        }
    }
}
