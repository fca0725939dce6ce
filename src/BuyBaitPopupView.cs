/*
 * Presents one bait item with its owned amount and four purchasable packages. SetProperties asks
 * for the currency overlay, subscribes to product grants, fills the texts and icon from the
 * equipment entry, and rebuilds the package list from the object pool. Each package row fires its
 * own buy request. When a grant for this bait succeeds, the amount label is re-read and a purchase
 * sound plays. The grant subscription is removed again in DisableView.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class BuyBaitPopupProperties : IPopupProperties
    {
        public readonly int	BaitId;						

		public BuyBaitPopupProperties(int baitId)
		{
			BaitId = baitId;
		}
    }

    public class BuyBaitPopupView : PopupView
    {
		[Inject] private EquipmentService equipmentService;
		[Inject] private ProductService productService;
		[Inject] private ProductGrantedSignal productGrantedSignal;

        public Button CloseButton;
        public Image ItemImage;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI DescriptionText;
        public TextMeshProUGUI InventoryAmountText;
        public GameObject BuyButtonList;

        private BuyBaitPopupProperties popupProperties;
        
        private void Awake()
        {
            viewName = PopupNameEnum.BuyBaitPopup.ToString();
            CloseButton.onClick.AddListener(Close);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.CurrencyOverlay));

			popupProperties = (BuyBaitPopupProperties)properties;

			// Paired with the Unlisten in DisableView.
			productGrantedSignal.Listen(OnProductGranted);

			var bait = equipmentService.GetEquipment(popupProperties.BaitId);
			ItemImage.sprite = iconFactory.CreateItemIcon(bait);

			TitleText.text = stringFactory.GetItemName(bait);
			DescriptionText.text = stringFactory.GetEquipmentDescription(bait);

			RefreshAmount ();

			// Package ids are the bait package constant, the bait id and a tier suffix. Bait id 7
			// gives the prefix base + ".7." and ids ending in 1 to 4.
			var packagePrefix = ProductIds.LOCAL_PACKAGE_BAIT_ID + "." + popupProperties.BaitId + ".";
			var productDefinitionList = new System.Collections.Generic.List<ProductDefinition>() {
				productService.GetProductDefinitionById (packagePrefix + "1"),
				productService.GetProductDefinitionById (packagePrefix + "2"),
				productService.GetProductDefinitionById (packagePrefix + "3"),
				productService.GetProductDefinitionById (packagePrefix + "4")
			};

			// Rows from an earlier showing go back to the pool first, so reopening the popup does
			// not stack rows.
			objectPool.ReturnAllPooledClildren (BuyButtonList);
			foreach (var productDefinition in productDefinitionList) {
				GameObject gameObject = objectPool.GetPooledObject ("ui", "BuyBoosterListItem");
				gameObject.transform.SetParent (BuyButtonList.transform, false);
				BuyBoosterListItemView view = gameObject.GetComponent<BuyBoosterListItemView> ();
				view.SetProperties (productDefinition);
			}
		}

		private void RefreshAmount()
		{
			EquipmentVO bait = equipmentService.GetEquipment(popupProperties.BaitId);
			InventoryAmountText.text = L10N.GetTextId("Common_Amount", L10N.FormatNumber(bait.Amount));
		}

		protected override void DisableView()
		{
			productGrantedSignal.Unlisten(OnProductGranted);
		}

		private void OnProductGranted(ProductGrantedSignal.Parameter parameter)
		{
			if (parameter.Success)
			{
				var item = parameter.ProductDefinition.Payout.Item;
				// Grants for other items, or grants with no item payout, are ignored.
				if (item!=null && item.ItemId == popupProperties.BaitId) {
					RefreshAmount ();
					soundService.PlaySfx (SoundId.UI_Purchase);
				}
			}
		}
    }
}
