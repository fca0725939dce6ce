// Stand-in for Unity IAP's receipt validation (UnityEngine.Purchasing.Security): accepts only receipts the stand-in store issued.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.MiniJSON;

namespace UnityEngine.Purchasing.Security
{
    public interface IPurchaseReceipt
    {
        string productID { get; }
        DateTime purchaseDate { get; }
        string transactionID { get; }
    }

    public class GooglePlayReceipt : IPurchaseReceipt
    {
        public GooglePlayReceipt(string productID, string transactionID, DateTime purchaseDate)
        {
            this.productID = productID;
            this.transactionID = transactionID;
            this.purchaseDate = purchaseDate;
        }

        public string productID { get; }
        public string transactionID { get; }
        public DateTime purchaseDate { get; }
    }

    public class IAPSecurityException : Exception
    {
        public IAPSecurityException(string message) : base(message)
        {
        }
    }

    // The generated key classes; the stand-in holds no key.
    public class GooglePlayTangle
    {
        public static byte[] Data()
        {
            return Array.Empty<byte>();
        }
    }

    public class AppleTangle
    {
        public static byte[] Data()
        {
            return Array.Empty<byte>();
        }
    }

    public class CrossPlatformValidator
    {
        private readonly string appBundleId;

        /// <summary>
        /// Both key arguments are ignored here, unlike Unity IAP, which uses them to check each
        /// receipt's signature.
        /// </summary>
        public CrossPlatformValidator(byte[] googlePublicKey, byte[] appleRootCert, string appBundleId)
        {
            this.appBundleId = appBundleId;
        }

        public IPurchaseReceipt[] Validate(string unityIAPReceipt)
        {
            string transactionId, productId, packageName;
            DateTime purchaseDate;
            try
            {
                var wrapper = (Dictionary<string, object>) Json.Deserialize(unityIAPReceipt);
                transactionId = (string) wrapper["TransactionID"];
                var payload = (Dictionary<string, object>) Json.Deserialize((string) wrapper["Payload"]);
                var purchase = (Dictionary<string, object>) Json.Deserialize((string) payload["json"]);
                productId = (string) purchase["productId"];
                packageName = (string) purchase["packageName"];
                purchaseDate = DateTimeOffset.FromUnixTimeMilliseconds(Convert.ToInt64(purchase["purchaseTime"])).UtcDateTime;
            }
            catch (Exception e)
            {
                throw new IAPSecurityException("Invalid receipt data: " + e.Message);
            }
            if (transactionId == null || !StandInStore.IssuedTransactions.TryGetValue(transactionId, out var issuedProductId) || issuedProductId != productId)
            {
                throw new IAPSecurityException("Receipt not issued by the store: " + transactionId);
            }
            if (packageName != appBundleId)
            {
                throw new IAPSecurityException("Receipt for another app: " + packageName);
            }
            return new IPurchaseReceipt[] { new GooglePlayReceipt(productId, transactionId, purchaseDate) };
        }
    }
}
