using System;
using System.Linq;
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	/// <summary>
	/// One shop product: icon, name, amount, price and a buy button that hands the product to
	/// the action the shop gave.
	/// </summary>
	public class ShopListItemView : UIView
	{
		public Image IconImage;
		public TextMeshProUGUI NameText;
		public TextMeshProUGUI AmountText;
		public Image CurrencyImage;
		public TextMeshProUGUI PriceText;
		public Button BuyButton;

		[Inject] private ProductService productService;
		[Inject] private PaymentService paymentService;
		[Inject] private TimerService timerService;

		private ProductDefinition productDefinition;
		private Action<ProductDefinition> onBuy;

		private void Awake()
		{
			BuyButton.onClick.AddListener(() => onBuy(productDefinition));
		}

		public void SetProperties(ProductDefinition productDefinition, Action<ProductDefinition> onBuy)
		{
			this.productDefinition = productDefinition;
			this.onBuy = onBuy;

			IconImage.sprite = iconFactory.CreateProductIcon(productDefinition);
			NameText.text = stringFactory.GetProductName(productDefinition.ProductId);
			// Only currency packs show an amount; boxes and offers are told by their name.
			AmountText.text = productDefinition.Payout.Item.ItemType == ItemTypeEnum.CURRENCY ? L10N.FormatNumber(productDefinition.Payout.Item.Amount) : null;

			RefreshPrice();
		}

		/// <summary>
		/// A running product timer shows the time left; otherwise the store price, the currency
		/// price or free.
		/// </summary>
		public void RefreshPrice()
		{
			ProductPrice price = productDefinition.Price;
			bool isAvailable = productService.IsProductAvailable(productDefinition);
			BuyButton.interactable = isAvailable;
			CurrencyImage.gameObject.SetActive(false);

			if (price.Time > 0 && timerService.HasTimer(productDefinition.ProductId))
			{
				PriceText.text = timerService.GetTimer(productDefinition.ProductId).GetTimeLeftStringCompact();
			}
			else if (price.RealMoneyPackage != null)
			{
				var product = paymentService.GetProductById(price.RealMoneyPackage);
				PriceText.text = product == null ? null : product.metadata.localizedPriceString;
			}
			else if (price.Currency.Count > 0)
			{
				var cost = price.Currency.First();
				CurrencyImage.sprite = iconFactory.CreateCurrencyIcon(cost.Key);
				CurrencyImage.gameObject.SetActive(true);
				PriceText.text = L10N.FormatNumber(cost.Value);
			}
			else
			{
				PriceText.text = L10N.GetTextId("Common_Free");
			}
		}
	}
}
