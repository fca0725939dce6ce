using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	/// <summary>
	/// Offers a full energy refill for HC and one energy for a video. Once either is granted the
	/// popup closes and, when a cast was waiting for energy, the cast starts.
	/// </summary>
	public class RefillEnergyPopupView : PopupView
	{
		public Button CloseButton;
		public CostLabelButton RefillButton;
		public Button VideoButton;

		[Inject] private ProductService productService;
		[Inject] private BuyProductSignal buyProductSignal;
		[Inject] private ProductGrantedSignal productGrantedSignal;
		[Inject] private StartCastMiniGameSignal startCastMiniGameSignal;

		private RefillEnergyPopupProperties popupProperties;

		private void Awake()
		{
			viewName = PopupNameEnum.RefillEnergyPopup.ToString();
			CloseButton.onClick.AddListener(Close);
			RefillButton.onClick.AddListener(() => buyProductSignal.Fire(productService.GetProductDefinitionById(ProductIds.LOCAL_PACKAGE_ENERGY_REFILL)));
			VideoButton.onClick.AddListener(() => buyProductSignal.Fire(productService.GetProductDefinitionById(ProductIds.LOCAL_PACKACGE_VIDEO_ENERGY)));
		}

		public override void EnableView()
		{
			productGrantedSignal.Listen(OnProductGranted);
		}

		protected override void DisableView()
		{
			productGrantedSignal.Unlisten(OnProductGranted);
		}

		public override void SetProperties(IPopupProperties properties)
		{
			popupProperties = (RefillEnergyPopupProperties)properties;

			RefillButton.SetCost(productService.GetProductDefinitionById(ProductIds.LOCAL_PACKAGE_ENERGY_REFILL), L10N.GetTextId("Common_Buy"));
			VideoButton.interactable = productService.IsProductAvailable(ProductIds.LOCAL_PACKACGE_VIDEO_ENERGY);
		}

		/// <summary>
		/// A refused purchase grants nothing, so the popup stays open (the out of currency popup
		/// comes on top).
		/// </summary>
		private void OnProductGranted(ProductGrantedSignal.Parameter parameter)
		{
			if (!parameter.Success)
			{
				return;
			}

			string productId = parameter.ProductDefinition.ProductId;
			if (productId == ProductIds.LOCAL_PACKAGE_ENERGY_REFILL || productId == ProductIds.LOCAL_PACKACGE_VIDEO_ENERGY)
			{
				Close();
				if (popupProperties.StartCastAfterRefill)
				{
					startCastMiniGameSignal.Fire();
				}
			}
		}
	}
}
