/*
 * Shown after a lost catch fight. It stops music, plays the lose sound, and shows the darkened
 * fish with its rarity styling and the failure reason. It then offers either a plain continue or a
 * retry purchase, depending on gameplayModel.CanRetryThisCatch. A successful grant of the retry
 * product closes the popup and fires CatchFishSignal with a third argument of true. Continuing
 * fires the signal without it. Each path reports the retry choice to tracking. Background taps are
 * turned off, so one of the buttons must be used.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class CatchFailedPopupProperties : IPopupProperties
    {
        public FishLevelItem		FishLevelItem;						
		public CatchFightResult		CatchFightResult;						

		public CatchFailedPopupProperties(FishLevelItem fishLevelItem, CatchFightResult catchFightResult)
		{
			FishLevelItem = fishLevelItem;
			CatchFightResult = catchFightResult;
		}
    }

    public class CatchFailedPopupView : PopupView
    {
		[Inject] private PlayerService playerService;
		[Inject] private ProductService productService;
		[Inject] private BuyProductSignal buyProductSignal;
		[Inject] private CatchFishSignal catchFishSignal;
		[Inject] private GameplayModel gameplayModel;
		[Inject] private ProductGrantedSignal productGrantedSignal;
		[Inject] private TrackingService trackingService;

        public Image FishNameBachgroundImage;
		public TextMeshProUGUI FishNameText;
        public TextMeshProUGUI ReasonText;
		public Image RarityStarsImage;
        public Image FishImage;
		public Button ContinueButton;
		public Button NoRetryButton;
		public CostLabelButton RetryCostLabelButton;

        private CatchFailedPopupProperties popupProperties;
		private ProductDefinition productToBuy;

        
        private void Awake()
        {
			CloseOnTapOnBackground = false;
            viewName = PopupNameEnum.CatchFailedPopup.ToString();
			ContinueButton.onClick.AddListener(OnContinueButton);
			NoRetryButton.onClick.AddListener(OnContinueButton);
			RetryCostLabelButton.onClick.AddListener(OnRetryButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
			soundService.StopAllMusic ();
			soundService.PlaySfx (SoundId.GP_Lose);

			productGrantedSignal.Listen(OnProductGranted);

			popupProperties = (CatchFailedPopupProperties)properties;
			FishVO fish = popupProperties.FishLevelItem.FishVO;
			// The reason key is built from the enum name, so a result named X reads
			// CatchFightResult_X.
			ReasonText.text = L10N.GetTextId("CatchFightResult_" + popupProperties.CatchFightResult);

			FishNameText.text = stringFactory.GetItemName(fish, false);
			FishNameText.color = RarityColor.GetTextColorDark( fish.Rarity);

			FishNameBachgroundImage.color = RarityColor.GetBackgroundColor(fish.Rarity);

			FishImage.sprite = iconFactory.CreateItemIcon(fish);
			FishImage.color = Color.black;
			// The black silhouette fades to half alpha over one second, after a half-second delay.
			FishImage.DOFade (0.5f, 1f).SetDelay (0.5f);

			RarityStarsImage.sprite = iconFactory.CreateRarityStarsRound(fish.Rarity);

			// Init buttons
			productToBuy = productService.GetProductDefinitionById(playerService.IsAtLeastLevel(LevelRestrictions.MinLevelRetryCatchNotFree) ? ProductIds.LOCAL_PACKACGE_HC_RETRY_CATCH : ProductIds.LOCAL_PACKACGE_HC_RETRY_CATCH_FREE);
			UpdateButtons ();

			// The currency overlay is requested only when a retry is offered.
			if (gameplayModel.CanRetryThisCatch())
			{
				openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.CurrencyOverlay));
			}
		}

		protected override void DisableView()
		{
			productGrantedSignal.Unlisten(OnProductGranted);
		}

		private void UpdateButtons()
		{
			// Continue and the retry pair are mutually exclusive. When no retry is allowed only
			// Continue shows; otherwise No and Retry show.
			ContinueButton.gameObject.SetActive (!gameplayModel.CanRetryThisCatch());
			NoRetryButton.gameObject.SetActive (gameplayModel.CanRetryThisCatch());
			RetryCostLabelButton.gameObject.SetActive (gameplayModel.CanRetryThisCatch());
			RetryCostLabelButton.SetCost(productToBuy, L10N.GetTextId("CatchFailedPopup_Button_Retry"));
			// The retry button is disabled when the product service reports the package
			// unavailable.
			RetryCostLabelButton.interactable = productService.IsProductAvailable (productToBuy);
		}
			
		private void OnProductGranted(ProductGrantedSignal.Parameter parameter)
		{
			if (parameter.Success && parameter.ProductDefinition.ProductId==productToBuy.ProductId)
			{
				soundService.PlaySfx(SoundId.UI_Purchase);
				Close ();
				catchFishSignal.Fire (new CatchFishSignal.Parameter(popupProperties.FishLevelItem, false, true));
				trackingService.TrackRetryFish (true);
			}
			else
			{
				// Failed grants, and grants of other products, only refresh the buttons.
				UpdateButtons ();
			}
		}

		private void OnContinueButton()
		{
			Close();
			catchFishSignal.Fire (new CatchFishSignal.Parameter(popupProperties.FishLevelItem, false));
			trackingService.TrackRetryFish (false);
		}

		private void OnRetryButton()
		{
			// Only requests the purchase; the result arrives through OnProductGranted.
			buyProductSignal.Fire (productToBuy);
		}

    }
}
