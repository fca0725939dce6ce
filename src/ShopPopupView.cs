using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	/// <summary>
	/// The shop: free and timed products, tackle boxes, HC packs (the prime-time variants while
	/// that event runs), SC packs and the running offers. Tackle boxes and SC packs open their buy
	/// popups; everything else is bought straight away.
	/// </summary>
	public class ShopPopupView : PopupView
	{
		public Button CloseButton;
		public GameObject FreeList;
		public GameObject TackleBoxList;
		public GameObject HcList;
		public GameObject ScList;
		public GameObject OfferList;

		[Inject] private ShopService shopService;
		[Inject] private ProductService productService;
		[Inject] private TrackingService trackingService;
		[Inject] private BuyProductSignal buyProductSignal;
		[Inject] private BackButtonSignal backButtonSignal;
		[Inject] private TimedShopOffersUpdatedSignal timedShopOffersUpdatedSignal;

		private ShopPopupProperties popupProperties;

		private void Awake()
		{
			viewName = PopupNameEnum.ShopPopup.ToString();
			CloseButton.onClick.AddListener(Close);

			// Used only in fullscreen mode; on the shop screen the screen's panels stay.
			ActivePanels.Clear();
			ActivePanels.Add(PanelNameEnum.TopBarHeaderCurrencyPanel);
			ActivePanels.Add(PanelNameEnum.BottomBarBackPanel);
		}

		public override void EnableView()
		{
			timedShopOffersUpdatedSignal.Listen(FillLists);
			backButtonSignal.Listen(OnBackButton);
			StartUpdateEverySecond();
		}

		protected override void DisableView()
		{
			timedShopOffersUpdatedSignal.Unlisten(FillLists);
			backButtonSignal.Unlisten(OnBackButton);
			StopUpdateEverySecond();
		}

		/// <summary>
		/// Fullscreen is set here, before the controller reads it to show this popup's panels.
		/// </summary>
		public override void SetProperties(IPopupProperties properties)
		{
			popupProperties = (ShopPopupProperties)properties;
			IsFullscreenPopup = popupProperties.IsFullscreen;
			// As the content of the shop screen the popup is not closed by itself.
			CloseOnTapOnBackground = popupProperties.IsFullscreen;
			CloseButton.gameObject.SetActive(popupProperties.IsFullscreen);

			FillLists();

			trackingService.TrackOpenShop(popupProperties.ShopSource.ToString());
		}

		private void FillLists()
		{
			FillList(FreeList, shopService.ShopPackageFreeList, BuyProduct);
			FillList(TackleBoxList, shopService.ShopPackageTackleBoxList, p => openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.BuyShopChestPopup, new BuyShopChestPopupProperties(p))));
			FillList(HcList, shopService.GetShopPackageHcList(), BuyProduct);
			FillList(ScList, shopService.ShopPackageScList, p => openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.BuyShopCurrencyPopup, new BuyShopCurrencyPopupProperties(p))));
			FillList(OfferList, shopService.RunningShopOffers.ConvertAll(o => o.ProductDefinition.ProductId), BuyProduct);
		}

		/// <summary>
		/// Ids without a product definition (prime-time variants that are not registered) are
		/// left out.
		/// </summary>
		private void FillList(GameObject list, List<string> productIds, Action<ProductDefinition> onBuy)
		{
			objectPool.ReturnAllPooledClildren(list);

			foreach (string productId in productIds)
			{
				ProductDefinition productDefinition = productService.GetProductDefinitionById(productId);
				if (productDefinition == null)
				{
					continue;
				}

				GameObject go = objectPool.GetPooledObject("ui", "ShopListItem");
				go.transform.SetParent(list.transform, false);
				go.GetComponent<ShopListItemView>().SetProperties(productDefinition, onBuy);
			}
		}

		private void BuyProduct(ProductDefinition productDefinition)
		{
			buyProductSignal.Fire(productDefinition);
		}

		/// <summary>
		/// Only the timers of free products change by themselves.
		/// </summary>
		protected override void OnUpdateEverySecond()
		{
			foreach (ShopListItemView view in FreeList.GetComponentsInChildren<ShopListItemView>())
			{
				view.RefreshPrice();
			}
		}

		private void OnBackButton()
		{
			if (popupProperties.IsFullscreen)
			{
				Close();
			}
			else
			{
				openScreenSignal.Fire(new OpenScreenSignal.Parameter(uiModel.CurrentHomeScreen));
			}
		}
	}
}
