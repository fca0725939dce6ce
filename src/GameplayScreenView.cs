/*
 * Runs the fishing gameplay screen. On enable it records itself as the home screen, starts the
 * spot's music and ambience, subscribes to the level-flow signals and fires InitSpot, which builds
 * or clears the grid and opens the spot-start panels. After that, StartLevel switches to the
 * in-level bars, StartCatchMode swaps the grid for the catch view and opens the catch popup, and
 * CatchFishResult swaps back unless the catch is retried. Disabling unsubscribes the signals and
 * destroys both prefabs.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class GameplayScreenView : ScreenView
	{
		[Inject]
		private BackButtonSignal backButtonSignal;
		[Inject]
		private InitSpotSignal initSpotSignal;
		[Inject]
		private CloseSpotSignal closeSpotSignal;
		[Inject]
		private StartLevelSignal startLevelSignal;
		[Inject]
		private StartCatchModeSignal startCatchModeSignal;
		[Inject]
		private CatchFishResultSignal catchFishResultSignal;
		[Inject]
		private LevelSummarySignal levelSummarySignal;

		[Inject]
		private EnableClickBlockerSignal enableClickBlockerSignal;

		[Inject]
		private GameplayModel gameplayModel;

		[Inject]
		private EquipmentService equipmentService;
		[Inject]
		private FullscreenPopupCountChangedSignal fullscreenPopupCountChangedSignal;

		/// <summary>
		/// InitPrefabs creates both views together and DisposePrefabs destroys them together.
		/// OnInitSpot treats a null gridView as the cue to build them.
		/// </summary>
		private GridView gridView;
		private CatchModeView catchModeView;

		private void Awake()
		{
			this.viewName = ScreenNameEnum.GameplayScreen.ToString();
		}

		public override void EnableView()
		{
			this.uiModel.CurrentHomeScreen = ScreenNameEnum.GameplayScreen;

			this.StartAmbientSound();
			this.StartBackgroundMusic();

			this.initSpotSignal.Listen(this.OnInitSpot);
			this.startLevelSignal.Listen(this.OnStartLevel);
			this.startCatchModeSignal.Listen(this.OnStartCatchMode);
			this.catchFishResultSignal.Listen(this.OnCatchFishResult);
			this.levelSummarySignal.Listen(this.OnLevelSummary);
			this.fullscreenPopupCountChangedSignal.Listen(this.OnFullscreenPopupCountChanged);

			this.enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false, 0f, false));

			// Fired only after OnInitSpot is registered, so this screen handles its own first spot
			// setup.
			this.initSpotSignal.Fire();
		}

		protected override void DisableView()
		{
			this.StopAmbientSound();

			this.initSpotSignal.Unlisten(this.OnInitSpot);
			this.startLevelSignal.Unlisten(this.OnStartLevel);
			this.startCatchModeSignal.Unlisten(this.OnStartCatchMode);
			this.catchFishResultSignal.Unlisten(this.OnCatchFishResult);
			this.levelSummarySignal.Unlisten(this.OnLevelSummary);
			// OnBackButton is added in OnInitSpot and removed in OnStartLevel. It is also removed
			// here in case the screen closes while the spot-start state is showing.
			this.backButtonSignal.Unlisten(this.OnBackButton);
			this.fullscreenPopupCountChangedSignal.Unlisten(this.OnFullscreenPopupCountChanged);

			this.DisposePrefabs();

			this.enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false, 0f, false));
		}

		private void OnLevelSummary(LevelSummarySignal.Parameter parameter)
		{
			this.enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false, 0f, false));

			LevelSummaryPopupProperties popupProperties = new LevelSummaryPopupProperties(parameter.RetrySpot);
			this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.LevelSummaryPopup, popupProperties));
		}

		/// <summary>
		/// Builds the grid with the balancing column and row counts and the catch view for the
		/// spot's environment. The catch view stays inactive until OnStartCatchMode shows it.
		/// </summary>
		private void InitPrefabs(SpotVO spotVO)
		{
			GameObject gridGo = this.prefabFactory.Create("ui", "GridPrefab");
			this.gridView = gridGo.GetComponent<GridView>();
			this.gridView.InitGrid(spotVO.Definition.EnvironmentCategory, BalancingValues.COLUMNS, BalancingValues.ROWS);

			GameObject catchModeGo = this.prefabFactory.Create("ui", "CatchModePrefab");
			this.catchModeView = catchModeGo.GetComponent<CatchModeView>();
			this.catchModeView.gameObject.SetActive(false);
			this.catchModeView.InitEnvironment(spotVO.Definition.EnvironmentCategory);

		}

		private void DisposePrefabs()
		{
			if (this.gridView != null && this.gridView.gameObject != null)
			{
				Object.Destroy(this.gridView.gameObject);
			}

			if (this.catchModeView != null && this.catchModeView.gameObject != null)
			{
				Object.Destroy(this.catchModeView.gameObject);
			}
		}

		/// <summary>
		/// On later spots the existing grid is cleared rather than rebuilt. The four spot-start
		/// panels replace whatever ActivePanels held, and the back button is only listened for in
		/// this state.
		/// </summary>
		private void OnInitSpot()
		{
			if (this.gridView == null)
			{
				this.InitPrefabs(this.gameplayModel.ActiveSpotVO);
			}
			else
			{
				this.gridView.ClearGrid();
			}

			this.ActivePanels.Clear();
			this.ActivePanels.Add(PanelNameEnum.GameplayStartSpotTopPanel);
			this.ActivePanels.Add(PanelNameEnum.GameplayStartSpotBottomPanel);
			this.ActivePanels.Add(PanelNameEnum.ActivityChestPanel);
			this.ActivePanels.Add(PanelNameEnum.BottomBarPanel);

			this.openPanelsSignal.Fire(this.ActivePanels);

			this.backButtonSignal.Listen(this.OnBackButton);
		}

		/// <summary>
		/// Removing the back listener stops a back press from closing the spot during a level.
		/// ActivePanels now holds only the two in-level bars.
		/// </summary>
		private void OnStartLevel(GeneratedLevel level)
		{
			this.backButtonSignal.Unlisten(this.OnBackButton);

			this.ActivePanels.Clear();
			this.ActivePanels.Add(PanelNameEnum.GameplayTopBar);
			this.ActivePanels.Add(PanelNameEnum.GameplayBottomBar);

			this.openPanelsSignal.Fire(this.ActivePanels);

			this.enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false, 0f, false));
		}

		private void OnStartCatchMode(FishLevelItem fishLevelItem)
		{
			this.gridView.Hide();
			this.catchModeView.Show();
			this.gameplayModel.ResetCatchMode();

			EquipmentSetVO activeEquipmentSet = this.equipmentService.GetEquipmentSetForEnvironment(this.gameplayModel.ActiveSpotVO.Definition.EnvironmentCategory);
			CatchModePopupProperties popupProp = new CatchModePopupProperties(fishLevelItem, activeEquipmentSet, this.gameplayModel.ActiveSpotVO);

			this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.CatchModePopup, popupProp));
		}

		/// <summary>
		/// On a retry nothing changes and the catch view stays. Otherwise the sounds restart, the
		/// grid returns and the panels last stored in ActivePanels open again.
		/// </summary>
		private void OnCatchFishResult(CatchFishResultSignal.CatchFishResultVO catchFishResultVO)
		{
			if (!catchFishResultVO.RetryCatch)
			{
				this.StartBackgroundMusic();
				this.StartAmbientSound();

				this.catchModeView.Hide();
				this.gridView.Show();
				this.openPanelsSignal.Fire(this.ActivePanels);
			}
		}


		private void OnBackButton()
		{
			if (this.uiModel.ActiveFullscreenPopups == 0)
			{
				this.closeSpotSignal.Fire();
			}
		}

		/// <summary>
		/// Ambience plays only while the count is zero. For example, a count of 1 stops it and a
		/// later 0 restarts it.
		/// </summary>
		private void OnFullscreenPopupCountChanged(FullscreenPopupCountChangedSignal.Parameter parameter)
		{
			if (parameter.Count == 0)
			{
				this.StartAmbientSound();
			}
			else
			{
				this.StopAmbientSound();
			}
		}

		private void StartBackgroundMusic()
		{
			this.soundService.PlayMusic(SoundId.GetEnvironmentMusid(this.gameplayModel.ActiveSpotVO.Definition.EnvironmentCategory));
		}

		private void StartAmbientSound()
		{
			this.soundService.PlayAmbient(SoundId.AM_Gameplay);
		}

		private void StopAmbientSound()
		{
			this.soundService.StopAmbient(SoundId.AM_Gameplay);
		}
	}
}
