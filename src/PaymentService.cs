/*
 * Wraps Unity IAP for consumable products. Initialize registers each product id, and Unity IAP
 * then calls OnInitialized, which stores the store controller and raises
 * OnPaymentServiceInitialized. BuyProduct shows a click blocker and starts a purchase.
 * ProcessPurchase checks the receipt locally and forwards Google Play receipt data to PlayFab and
 * GameAnalytics. It then hides the blocker and, if the check passed, raises OnReceiveValidReceipts
 * and marks the user as paying. Purchases are returned as Pending, so whoever grants them must
 * call ConfirmPendingPurchase. OnPurchaseFailed hides the blocker and shows a localized alert.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.MiniJSON;
using UnityEngine.Purchasing.Security;
using Zenject;
using Debug = UnityEngine.Debug;

namespace Briletec
{
	public class PaymentService : IStoreListener
	{
		/// <summary>
		/// Null until OnInitialized runs; while it is null, BuyProduct and ConfirmPendingPurchase
		/// do nothing and GetProductById returns null.
		/// </summary>
		private IStoreController storeController;
		[Inject] private PlayFabService playFabService;
		[Inject] private ShopService shopService;
		[Inject] private EnableClickBlockerSignal enableClickBlockerSignal;
		[Inject] private OpenPopupSignal openPopupSignal;

		/// <summary>
		/// Both events start with an empty handler, so they can be raised without a null check even
		/// when nobody subscribed.
		/// </summary>
		public event Action<List<IPurchaseReceipt>> OnReceiveValidReceipts = receipts => {};

		public event Action OnPaymentServiceInitialized = () => {};

		public void Initialize(List<string> packageList)
		{
			Debug.Log("PaymentService initialize");
			var module = StandardPurchasingModule.Instance();
			var builder = ConfigurationBuilder.Instance(module);
			foreach (var productId in packageList)
			{
				// Every id is registered as consumable, so the store allows the same product to be
				// bought again.
				builder.AddProduct(productId, ProductType.Consumable);
			}

			UnityPurchasing.Initialize(this, builder);
		}

		public void OnInitialized(IStoreController storeController, IExtensionProvider extensions)
		{
			Debug.Log("PaymentService initialize success");
			this.storeController = storeController;
			OnPaymentServiceInitialized();
		}

		public void OnInitializeFailed(InitializationFailureReason error)
		{
			Debug.Log("PaymentService initialize failed: " + error);
		}

		public void BuyProduct(string productId)
		{
			if (storeController != null)
			{
				// Blocks input while the store dialog is open; ProcessPurchase or OnPurchaseFailed
				// turns the blocker off again.
				enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(true, 0.5f, true));
				storeController.InitiatePurchase(GetProductById(productId));
			}
		}

		public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs eventArgs)
		{
			bool receiptValid = true;
			List<IPurchaseReceipt> receipts = new List<IPurchaseReceipt>();

			try
			{
				// CrossPlatformValidator throws IAPSecurityException for a receipt that fails
				// validation; that jumps past the PlayFab and GameAnalytics calls and sets
				// receiptValid to false.
				var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

				var result = validator.Validate(eventArgs.purchasedProduct.receipt);
				foreach (var receipt in result)
				{
					receipts.Add(receipt);
				}

				VerifyReceiptWithPlayFab(eventArgs.purchasedProduct);
				VerifyReceiptWithGameAnalytics(eventArgs.purchasedProduct);
			}
			catch (IAPSecurityException)
			{
				// Purchase receipt is invalid ! Possible attempt of hacking !
				receiptValid = false;
			}

			// The blocker is hidden whether validation passed or not, before any listener runs.
			enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false, 0f, false));
			if (receiptValid)
			{
				OnReceiveValidReceipts(receipts);
				MarkPayUser(eventArgs.purchasedProduct);
			}

			// Pending keeps the transaction open with the store until ConfirmPendingPurchase is
			// called for this product.
			return PurchaseProcessingResult.Pending;
		}

		private void MarkPayUser(Product product)
		{
			shopService.MarkUserAsPayUser();
		}

		private void VerifyReceiptWithPlayFab(Product product)
		{
			VerifyGoogleReceiptWithPlayFab(product);
		}

		private void VerifyGoogleReceiptWithPlayFab(Product product)
		{
			try
			{
				if (product == null)
					return;

				// A Unity IAP receipt is a JSON wrapper whose Payload string holds a second JSON
				// document with the json and signature fields. Any cast, missing-key or parse
				// error lands in the catch and skips the PlayFab call.
				var wrapper = (Dictionary<string, object>) Json.Deserialize(product.receipt);
				string payload = (string) wrapper["Payload"]; // For Google to json.

				var gpDetails = (Dictionary<string, object>) Json.Deserialize(payload);
				gpDetails.TryGetValue("json", out var json);
				gpDetails.TryGetValue("signature", out var signature);

				// In cent (1 unit is 100 cent)
				var price = (uint) Math.Round(decimal.Multiply(product.metadata.localizedPrice, 100));
				playFabService.ValidateGooglePlayPurchase(json as string, signature as string, product.metadata.isoCurrencyCode, price);
			}
			catch (Exception)
			{
			}
		}

		private void VerifyiOSReceiptWithPlayFab(Product product)
		{
		}

		private void VerifyReceiptWithGameAnalytics(Product product)
		{
			VerifyGoogleReceiptWithGameAnalytics(product);
		}

		private void VerifyGoogleReceiptWithGameAnalytics(Product product)
		{
			try
			{
				if (product == null)
					return;

				var wrapper = (Dictionary<string, object>) Json.Deserialize(product.receipt);
				var payload = (string) wrapper["Payload"]; // For Google to json.

				var gpDetails = (Dictionary<string, object>) Json.Deserialize(payload);
				gpDetails.TryGetValue("json", out var json);
				gpDetails.TryGetValue("signature", out var signature);

				// In cent (1 unit is 100 cent)
				var price = Mathf.RoundToInt((float) product.metadata.localizedPrice * 100f);
				GameAnalyticsSDK.GameAnalytics.NewBusinessEventGooglePlay(product.metadata.isoCurrencyCode, price, "Package", product.definition.id, "Default", (string) json, (string) signature);
			}
			catch (Exception)
			{
			}
		}

		private void VerifyiOSReceiptWithGameAnalytics(Product product)
		{
		}

		public void OnPurchaseFailed(Product product, PurchaseFailureReason error)
		{
			enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false, 0f, false));

			// Example: error DuplicateTransaction looks up
			// Error_PurchaseFailureReason_DuplicateTransaction; if no localized text exists, the
			// untranslated message built below is shown.
			string messageId = "Error_PurchaseFailureReason_" + error;
			string message = "PurchaseFailed - PurchaseFailureReason: " + error;
			if (L10N.HasTextId(messageId))
				message = L10N.GetTextId(messageId);

			AlertPopupProperties properties = new AlertPopupProperties(L10N.GetTextId("Common_Error"), message, null, null);
			openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.AlertPopup, properties));
		}

		public Product GetProductById(string productId)
		{
			if (storeController == null || storeController.products == null)
				return null;

			return storeController.products.WithID(productId);
		}

		public void ConfirmPendingPurchase(Product product)
		{
			if (storeController != null)
			{
				storeController.ConfirmPendingPurchase(product);
			}
		}
	}

	/// <summary>
	/// Implements IPurchaseReceipt from a product id alone. The purchase date is the current time
	/// on every read, and there is no transaction id.
	/// </summary>
	public class DummyReceipt : IPurchaseReceipt
	{
		private readonly string productId;

		public DummyReceipt(string id)
		{
			productId = id;
		}

		public string productID => productId;

		public DateTime purchaseDate => DateTime.Now;

		public string transactionID => string.Empty;
	}
}
