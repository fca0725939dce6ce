using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	/// <summary>
	/// Tackle box page: the rod, reel and line of one environment's set, each opening its type
	/// popup, plus the ways to the consumables page and to the equipment help.
	/// </summary>
	public class TackleBoxScreenView : ScreenView
	{
		public Button TropicalButton;
		public Button ForestButton;
		public Button ArcticButton;
		public Button RodButton;
		public Button ReelButton;
		public Button LineButton;
		public Button ConsumablesButton;
		public Button HelpButton;

		[Inject]
		private BackButtonSignal backButtonSignal;
		[Inject]
		private SpotService spotService;
		[Inject]
		private GameplayModel gameplayModel;

		private EnvironmentCategoryEnum environmentCategory;

		private void Awake()
		{
			this.viewName = ScreenNameEnum.TackleBoxScreen.ToString();

			this.TropicalButton.onClick.AddListener(() => this.SelectEnvironment(EnvironmentCategoryEnum.TROPICAL));
			this.ForestButton.onClick.AddListener(() => this.SelectEnvironment(EnvironmentCategoryEnum.FOREST));
			this.ArcticButton.onClick.AddListener(() => this.SelectEnvironment(EnvironmentCategoryEnum.ARCTIC));
			this.RodButton.onClick.AddListener(() => this.OpenEquipmentType(EquipmentTypeEnum.ROD));
			this.ReelButton.onClick.AddListener(() => this.OpenEquipmentType(EquipmentTypeEnum.REEL));
			this.LineButton.onClick.AddListener(() => this.OpenEquipmentType(EquipmentTypeEnum.LINE));
			this.ConsumablesButton.onClick.AddListener(() => this.openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.TackleBoxConsumablesScreen)));
			this.HelpButton.onClick.AddListener(() => this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.EquipmentHelpPopup)));

			this.ActivePanels.Clear();
			this.ActivePanels.Add(PanelNameEnum.TopBarHeaderCurrencyPanel);
			this.ActivePanels.Add(PanelNameEnum.BottomBarPanel);
		}

		public override void EnableView()
		{
			// Opens on the environment of the spot being played, else of the furthest spot, which
			// is the set the lessons point at.
			this.SelectEnvironment(this.gameplayModel.ActiveSpotVO != null ? this.gameplayModel.ActiveSpotVO.Definition.EnvironmentCategory : this.spotService.GetCurrentSpot().Definition.EnvironmentCategory);

			this.uiModel.FullscreenDialogHeader = L10N.GetTextId("TackleBoxScreen_Header");
			this.backButtonSignal.Listen(this.OnBackButton);
		}

		protected override void DisableView()
		{
			this.backButtonSignal.Unlisten(this.OnBackButton);
		}

		/// <summary>
		/// The selected environment's button is made non-interactable, as a selected tab.
		/// </summary>
		private void SelectEnvironment(EnvironmentCategoryEnum environment)
		{
			this.environmentCategory = environment;
			this.TropicalButton.interactable = environment != EnvironmentCategoryEnum.TROPICAL;
			this.ForestButton.interactable = environment != EnvironmentCategoryEnum.FOREST;
			this.ArcticButton.interactable = environment != EnvironmentCategoryEnum.ARCTIC;
		}

		private void OpenEquipmentType(EquipmentTypeEnum equipmentType)
		{
			this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.EquipmentTypeInfoPopup, new EquipmentTypeInfoPopupProperties(equipmentType, this.environmentCategory)));
		}

		private void OnBackButton()
		{
			// Back is left to an open fullscreen popup, such as the shop opened from a type popup.
			if (this.uiModel.ActiveFullscreenPopups == 0)
			{
				this.openScreenSignal.Fire(new OpenScreenSignal.Parameter(this.uiModel.CurrentHomeScreen));
			}
		}
	}
}
