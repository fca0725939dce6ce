// Stand-in for Unity IAP's store (UnityEngine.Purchasing): a local store that answers unpaid unless a test sets it to pay.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UnityEngine.Purchasing
{
    public static class StandInStore
    {
        // Test hook: nothing in the game or host sets it; Engine.Reset clears it.
        public static bool PayNextPurchases;
        // Transaction id -> product id of every receipt this store issued.
        public static readonly Dictionary<string, string> IssuedTransactions = new Dictionary<string, string>();
        public static readonly List<string> ConfirmedTransactions = new List<string>();

        static StandInStore()
        {
            Engine.Resetting += () =>
            {
                PayNextPurchases = false;
                IssuedTransactions.Clear();
                ConfirmedTransactions.Clear();
            };
        }

        internal static void Issue(Product product)
        {
            var transactionId = "GPA." + Guid.NewGuid().ToString("N");
            var purchase = JsonConvert.SerializeObject(new Dictionary<string, object>
            {
                { "orderId", transactionId },
                { "packageName", Application.identifier },
                { "productId", product.definition.id },
                { "purchaseTime", DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() },
                { "purchaseState", 0 },
                { "purchaseToken", Guid.NewGuid().ToString("N") }
            });
            var payload = JsonConvert.SerializeObject(new Dictionary<string, string> { { "json", purchase }, { "signature", "" } });
            IssuedTransactions[transactionId] = product.definition.id;
            product.transactionID = transactionId;
            product.receipt = JsonConvert.SerializeObject(new Dictionary<string, string>
            {
                { "Store", "GooglePlay" }, { "TransactionID", transactionId }, { "Payload", payload }
            });
        }
    }

    public class StandardPurchasingModule
    {
        private StandardPurchasingModule()
        {
        }

        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        private ConfigurationBuilder()
        {
        }

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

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
            if (builder.products.Count == 0)
            {
                listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
                return;
            }
            var products = new ProductCollection();
            foreach (var definition in builder.products)
            {
                // The stand-in store has one test price for every product.
                products.Add(new Product(definition, new ProductMetadata("$0.01", "USD", 0.01m)));
            }
            listener.OnInitialized(new StandInStoreController(listener, products), new StandInExtensionProvider());
        }
    }

    internal class StandInExtensionProvider : IExtensionProvider
    {
    }

    internal class StandInStoreController : IStoreController
    {
        private readonly IStoreListener listener;

        public StandInStoreController(IStoreListener listener, ProductCollection products)
        {
            this.listener = listener;
            this.products = products;
        }

        public ProductCollection products { get; }

        public void InitiatePurchase(Product product)
        {
            if (product == null || products.WithID(product.definition.id) != product)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
                return;
            }
            if (!StandInStore.PayNextPurchases)
            {
                Debug.Log("Store stand-in: purchase of " + product.definition.id + " not paid");
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            StandInStore.Issue(product);
            // ProcessPurchase runs before InitiatePurchase returns, unlike Unity IAP, where it is
            // called later, once the store reports the purchase.
            if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Complete)
            {
                ConfirmPendingPurchase(product);
            }
        }

        public void ConfirmPendingPurchase(Product product)
        {
            if (product?.transactionID != null && !StandInStore.ConfirmedTransactions.Contains(product.transactionID))
            {
                StandInStore.ConfirmedTransactions.Add(product.transactionID);
            }
        }
    }
}
