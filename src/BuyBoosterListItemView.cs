/*
 * A single purchase row. SetProperties shows the item amount, the hard-currency price and an
 * optional discount badge, and the cost button fires a buy request for the stored product
 * definition.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	public class BuyBoosterListItemView : UIView
	{
		[Inject] private BuyProductSignal buyProductSignal;

		public TextMeshProUGUI	BuyAmountText;
		public GameObject		Badge;
		public TextMeshProUGUI	BadgeText;
		public CostLabelButton	CostLabelButton;

		private ProductDefinition productDefinition;

		private void Awake()
		{
			CostLabelButton.onClick.AddListener (OnBuyButton);
		}

		public void SetProperties(ProductDefinition productDefinition)
		{
			this.productDefinition = productDefinition;
			BuyAmountText.text = L10N.FormatNumber(productDefinition.Payout.Item.Amount);
			CostLabelButton.SetCost(productDefinition.Price.Currency[CurrencyType.HC], CurrencyType.HC, L10N.GetTextId("BuyBoosterPopup_Button_Buy"));
			// The badge appears only for a positive discount; its text is still set while it is
			// hidden.
			Badge.gameObject.SetActive (productDefinition.MetaData.Discount>0);
			BadgeText.text = L10N.GetTextId("Common_PlusPercentValue", productDefinition.MetaData.Discount);
		}

		private void OnBuyButton()
		{
			buyProductSignal.Fire (productDefinition);
		}
	}
}
