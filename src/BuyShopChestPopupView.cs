/*
 * Shows a gacha chest product with its price, icon, card count range and the guaranteed minimum
 * per rarity. SetProperties builds the summary from the chest item id and fills a pooled list with
 * one row for each rarity that has a guarantee. Buying fires the buy request and closes at once,
 * without waiting for the grant. DisableView returns the pooled rows.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Zenject;

namespace Briletec
{
    public class BuyShopChestPopupProperties : IPopupProperties
    {
		public readonly ProductDefinition	ProductDefinition;

		public BuyShopChestPopupProperties(ProductDefinition productDefinition)
		{
			this.ProductDefinition = productDefinition;
        }
    }

    public class BuyShopChestPopupView : PopupView
    {
		[Inject] private GachaBoxService gachaBoxService;
		[Inject] private BuyProductSignal buyProductSignal;

        public Image BoxImage;
        public TextMeshProUGUI NameText;
        public TextMeshProUGUI ContainsItemsText;
        public Button CloseButton;
        public CostLabelButton BuyCostLabelButton;
        public GameObject ItemList;

        private BuyShopChestPopupProperties popupProperties;

        private void Awake()
        {
            viewName = PopupNameEnum.BuyShopChestPopup.ToString();
            CloseButton.onClick.AddListener(Close);
            BuyCostLabelButton.onClick.AddListener(OnBuyButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
			popupProperties = (BuyShopChestPopupProperties)properties;
			ProductDefinition productDefinition = popupProperties.ProductDefinition;
			BuyCostLabelButton.SetCost(productDefinition.Price.Currency[CurrencyType.HC], CurrencyType.HC, L10N.GetTextId("Common_Buy"));
			
			BoxImage.sprite = iconFactory.CreateItemIcon(productDefinition.Payout.Item);
			NameText.text = stringFactory.GetProductName(productDefinition.ProductId);

			GachaBoxSummaryVO summary = gachaBoxService.GetGachaBoxSummary(productDefinition.Payout.Item.ItemId);
			// MinCards and MaxCards fill the two slots of the localized range text.
			ContainsItemsText.text = L10N.GetTextId("BuyShopChestPopup_ContainsItems", summary.MinCards, summary.MaxCards);
			objectPool.ReturnAllPooledClildren(ItemList);

			// Index 0 of MinRarity is never shown, and each later index is cast to RarityEnum. For
			// MinRarity [0, 2, 0, 1] this adds a row for rarity 1 with count 2 and a row for
			// rarity 3 with count 1.
			for (int i = 1; i < summary.MinRarity.Count; i++) {
				var minRarity = summary.MinRarity [i];
				if (minRarity > 0) {
					GameObject gameObject = objectPool.GetPooledObject ("ui", "GaranteedContenttListItem");
					gameObject.transform.SetParent (ItemList.transform, false);
					GaranteedContenttListItemView view = gameObject.GetComponent<GaranteedContenttListItemView> ();
					view.SetProperties ((RarityEnum)i, minRarity);
				}
			}
        }

		protected override void DisableView()
		{
			// Rows go back to the pool here, as well as at the start of SetProperties.
			objectPool.ReturnAllPooledClildren(ItemList);
		}

		private void OnBuyButton()
		{
			buyProductSignal.Fire(popupProperties.ProductDefinition);
			Close();
		}
	}
}
