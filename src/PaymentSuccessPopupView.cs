using TMPro;
using UnityEngine.UI;

namespace Briletec
{
	/// <summary>
	/// Shows what a purchase or a reward granted: the product with its payout, or the single item.
	/// </summary>
	public class PaymentSuccessPopupView : PopupView
	{
		public Button OkButton;
		public Image ItemImage;
		public TextMeshProUGUI NameText;
		public TextMeshProUGUI AmountText;

		private void Awake()
		{
			viewName = PopupNameEnum.PaymentSuccessPopup.ToString();
			OkButton.onClick.AddListener(Close);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			PaymentSuccessPopupProperties popupProperties = (PaymentSuccessPopupProperties)properties;
			ProductDefinition productDefinition = popupProperties.ProductDefinition;
			ProductItem productItem = productDefinition != null ? productDefinition.Payout.Item : popupProperties.ProductItem;

			if (productDefinition != null)
			{
				ItemImage.sprite = iconFactory.CreateProductIcon(productDefinition);
				NameText.text = stringFactory.GetProductName(productDefinition.ProductId);
			}
			else
			{
				ItemImage.sprite = iconFactory.CreateItemIcon(productItem);
				NameText.text = stringFactory.GetItemName(productItem);
			}

			// A refill has no amount of its own.
			AmountText.text = productItem.Refill ? null : L10N.FormatNumber(productItem.Amount);
		}
	}
}
