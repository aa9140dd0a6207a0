// Stand-in for Unity IAP's UnityPurchasing, ConfigurationBuilder and StandardPurchasingModule
// (UnityEngine.Purchasing): a local store that answers unpaid. Initialize hands the configured
// products to OnInitialized at once (before it returns), none with a receipt, each priced "$0.99".
// A purchase ends at once in OnPurchaseFailed(PaymentDeclined), unless a test's own call to
// MarkBoughtForTest has marked that product bought: then the product gets a receipt and
// ProcessPurchase runs. Restoring finds nothing. Marks and receipts are cleared at EngineLoop.Reset.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        internal const string Price = "$0.99";

        static readonly HashSet<string> bought = new HashSet<string>();
        static readonly HashSet<string> receipts = new HashSet<string>();

        static UnityPurchasing()
        {
            EngineLoop.Resetting += Reset;
        }

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            LocalStore store = new LocalStore(listener, builder.products);
            listener.OnInitialized(store, store);
        }

        /// For tests only: from now until EngineLoop.Reset, purchases of this product are paid.
        public static void MarkBoughtForTest(string productId) { bought.Add(productId); }

        internal static bool HasReceipt(string productId) { return receipts.Contains(productId); }

        internal static bool Pay(string productId)
        {
            if (!bought.Contains(productId)) return false;
            receipts.Add(productId);
            return true;
        }

        static void Reset()
        {
            bought.Clear();
            receipts.Clear();
        }
    }

    /// The controller and extensions that Initialize hands to the listener.
    internal class LocalStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        readonly IStoreListener listener;

        internal LocalStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            Product[] all = new Product[definitions.Count];
            for (int i = 0; i < all.Length; i++) all[i] = new Product(definitions[i], new ProductMetadata(UnityPurchasing.Price));
            products = new ProductCollection(all);
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(string productId) { InitiatePurchase(products.WithID(productId)); }

        public void InitiatePurchase(Product product)
        {
            if (product == null)
            {
                Debug.LogError("InitiatePurchase: unknown product");
                return;
            }
            if (UnityPurchasing.Pay(product.definition.id)) listener.ProcessPurchase(new PurchaseEventArgs(product));
            else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
        }

        public T GetExtension<T>() { return this is T extension ? extension : default(T); }

        public void RestoreTransactions(System.Action<bool> callback)
        {
            if (callback != null) callback(true);
        }
    }
}
