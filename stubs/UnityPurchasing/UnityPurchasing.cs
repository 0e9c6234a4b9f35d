// Stand-in for Unity IAP's UnityPurchasing and store: a purchase fails unpaid unless StoreTestHook is armed.
using System;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;
using UnityEngine;
using UnityEngine.Purchasing;

namespace UnityEngine.Purchasing
{
    /// <summary>
    /// Initialize builds a store whose every product carries a fixed placeholder price, then posts
    /// success, or a no-products failure, through SdkCallbacks. Each purchase of a listed product
    /// clears the StoreTestHook flag and is paid only if that flag was set. Otherwise the listener
    /// hears PaymentDeclined, or ProductUnavailable for an id not in the collection.
    /// </summary>
    public static class UnityPurchasing
    {
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StandIn.PurchasingStore store = new StandIn.PurchasingStore(listener, builder.Definitions);
            StandIn.SdkCallbacks.Post(() =>
            {
                if (store.products.all.Length == 0) listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                else listener.OnInitialized(store, store);
            });
        }
    }
}

namespace StandIn
{
    internal sealed class PurchasingStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal const string PlaceholderPrice = "$0.99";
        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        internal static bool completeNext;   // armed by StoreTestHook, for the next purchase only
        static int transactions;

        readonly IStoreListener listener;
        readonly ProductCollection collection;

        static PurchasingStore() { Host.Resetting += () => completeNext = false; }

        internal PurchasingStore(IStoreListener listener, List<ProductDefinition> definitions)
        {
            this.listener = listener;
            collection = new ProductCollection(definitions.ConvertAll(Placeholder).ToArray());
        }

        public ProductCollection products { get { return collection; } }

        public void InitiatePurchase(string productId)
        {
            Product product = collection.WithID(productId);
            InitiatePurchase(product ?? Placeholder(new ProductDefinition(productId, productId)));
        }

        static Product Placeholder(ProductDefinition d)
        {
            return new Product(d, new ProductMetadata(PlaceholderPrice));
        }

        public void InitiatePurchase(Product product)
        {
            if (product == null) return;
            bool known = Array.IndexOf(collection.all, product) >= 0;
            bool paid = known && completeNext;
            if (known) completeNext = false;
            SdkCallbacks.Post(() =>
            {
                if (!paid)
                {
                    listener.OnPurchaseFailed(product, known ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable);
                    return;
                }
                product.transactionID = "standin." + (++transactions);
                product.receipt = Receipt(product);
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            });
        }

        public T GetExtension<T>() where T : UnityEngine.Purchasing.Extension.IStoreExtension
        {
            return this is T ? (T)(object)this : default(T);
        }

        public void RestoreTransactions(Action<bool> callback)
        {
            // Restoring always reports success and replays no purchases.
            if (callback != null) SdkCallbacks.Post(() => callback(true));
        }

        // Unity IAP's receipt shape; the empty signature never validates.
        static string Receipt(Product product)
        {
            bool google = Application.platform == RuntimePlatform.Android;
            string payload = string.Empty;
            if (google)
            {
                string json = JsonSerializer.Serialize(new Dictionary<string, object>
                {
                    { "orderId", product.transactionID }, { "packageName", "standin" }, { "productId", product.definition.storeSpecificId },
                    { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() }, { "purchaseState", 0 },
                    { "purchaseToken", product.transactionID }
                }, Plain);
                payload = JsonSerializer.Serialize(new Dictionary<string, string> { { "json", json }, { "signature", string.Empty } }, Plain);
            }
            return JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", google ? "GooglePlay" : "AppleAppStore" }, { "TransactionID", product.transactionID }, { "Payload", payload }
            }, Plain);
        }
    }

}
