/*
 * Offers four purchasable packages for one booster type, along with its name, description and
 * current count. SetProperties requests the currency overlay, subscribes to product grants and
 * rebuilds the package rows from the pool. A successful grant of any booster item plays the
 * purchase sound and closes the popup. Closing always fires PauseCatchFightSignal with false. The
 * grant subscription is released in DisableView.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class BuyBoosterPopupProperties : IPopupProperties
    {
        public readonly BoosterType	BoosterType;						

		public BuyBoosterPopupProperties(BoosterType boosterType)
		{
			BoosterType = boosterType;
		}
    }

    public class BuyBoosterPopupView : PopupView
    {
		[Inject] private BoosterService boosterService;
		[Inject] private ProductService productService;
		[Inject] private ProductGrantedSignal productGrantedSignal;
		[Inject] private PauseCatchFightSignal pauseCatchFightSignal;

        public Button CloseButton;
        public Image BoosterImage;
        public TextMeshProUGUI TitleText;
        public TextMeshProUGUI BoosterDescriptionText;
        public TextMeshProUGUI InventoryAmountText;
        public GameObject BuyButtonList;
        
        private BuyBoosterPopupProperties popupProperties;
        
        private void Awake()
        {
            viewName = PopupNameEnum.BuyBoosterPopup.ToString();
            CloseButton.onClick.AddListener(Close);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.CurrencyOverlay));

			popupProperties = (BuyBoosterPopupProperties)properties;

			productGrantedSignal.Listen(OnProductGranted);
				
			BoosterType boosterType = popupProperties.BoosterType;

			BoosterImage.sprite = iconFactory.CreateBoosterIcon(boosterType);
			TitleText.text = stringFactory.GetBoosterName(boosterType);
			BoosterDescriptionText.text = stringFactory.GetBoosterDescription(boosterType);
			// The count is read only once, here. Unlike the bait popup, it is not refreshed,
			// because a booster grant closes the popup instead.
			InventoryAmountText.text = L10N.GetTextId("Common_Amount", boosterService.GetBoosterCount(boosterType));

			// The enum name is lowercased for the id, so a member named Foo yields the prefix base
			// + ".foo." and ids ending 1 to 4.
			var packagePrefix = ProductIds.LOCAL_PACKAGE_BOOSTER_ID + "." + popupProperties.BoosterType.ToString().ToLower() + ".";
			var productDefinitionList = new System.Collections.Generic.List<ProductDefinition>() {
				productService.GetProductDefinitionById (packagePrefix + "1"),
				productService.GetProductDefinitionById (packagePrefix + "2"),
				productService.GetProductDefinitionById (packagePrefix + "3"),
				productService.GetProductDefinitionById (packagePrefix + "4")
			};

			// Returning earlier rows first keeps a reopened popup from stacking rows.
			objectPool.ReturnAllPooledClildren (BuyButtonList);
			foreach (var productDefinition in productDefinitionList) {
				GameObject gameObject = objectPool.GetPooledObject ("ui", "BuyBoosterListItem");
				gameObject.transform.SetParent (BuyButtonList.transform, false);
				BuyBoosterListItemView view = gameObject.GetComponent<BuyBoosterListItemView> ();
				view.SetProperties (productDefinition);
			}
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
				// Any booster grant matches, not only the booster type shown here.
				if (item!=null && item.ItemType == ItemTypeEnum.BOOSTER) {
					soundService.PlaySfx (SoundId.UI_Purchase);
					Close();
				}
			}
		}

		public override void Close()
		{
			base.Close();
			// Sent after the base close on every path, including the close button and a completed
			// purchase.
			pauseCatchFightSignal.Fire (new PauseCatchFightSignal.Parameter (false));
		}
    }
}
