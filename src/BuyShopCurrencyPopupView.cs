/*
 * Shows a currency pack product with its first listed price, icon, name and payout amount. When
 * the cost button is pressed, it fires a buy request and then closes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using TMPro;
using Zenject;

namespace Briletec
{
    public class BuyShopCurrencyPopupProperties : IPopupProperties
    {
		public readonly ProductDefinition	ProductDefinition;

		public BuyShopCurrencyPopupProperties(ProductDefinition productDefinition)
		{
			this.ProductDefinition = productDefinition;
        }
    }

    public class BuyShopCurrencyPopupView : PopupView
    {
		[Inject] private BuyProductSignal buyProductSignal;

        public Image ContentImage;
        public TextMeshProUGUI NameText;
        public TextMeshProUGUI DesctriptionText;
        public Button CloseButton;
        public CostLabelButton BuyCostLabelButton;

        private BuyShopCurrencyPopupProperties popupProperties;

        private void Awake()
        {
            viewName = PopupNameEnum.BuyShopCurrencyPopup.ToString();
            CloseButton.onClick.AddListener(Close);
            BuyCostLabelButton.onClick.AddListener(OnBuyButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
			popupProperties = (BuyShopCurrencyPopupProperties)properties;
			ProductDefinition productDefinition = popupProperties.ProductDefinition;
			// Only the first price entry is used. With no entries, FirstOrDefault yields a default
			// key and value.
			var price = productDefinition.Price.Currency.FirstOrDefault();
			BuyCostLabelButton.SetCost(price.Value, price.Key, L10N.GetTextId("Common_Buy"));
			
			ContentImage.sprite = iconFactory.CreateItemIcon(productDefinition.Payout.Item);
			NameText.text = stringFactory.GetProductName(productDefinition.ProductId);
			// The description slot shows the formatted payout amount rather than prose.
			DesctriptionText.text = L10N.FormatNumber(productDefinition.Payout.Item.Amount);
		}

		private void OnBuyButton()
		{
			buyProductSignal.Fire(popupProperties.ProductDefinition);
			// Closes right after firing, so the popup does not wait for the grant result.
			Close();
		}
    }
}
