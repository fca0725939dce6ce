/*
 * Runs the world map screen. The panel set is fixed once in Awake. Each enable starts map music
 * and ambience, listens for popup-count changes and the phone back button, builds the map prefab
 * on first use, shows it and checks lessons. Fullscreen popups hide the map and pause ambience,
 * and the phone back button asks to quit when no popup is open.
 */
using UnityEngine;
using Zenject;
using TMPro;

namespace Briletec
{
	public class MapScreenView : ScreenView
	{
		[Inject]
		private SpotService spotService;
		[Inject]
		private PlayerService playerService;
		[Inject]
		private SpecialEventsService specialEventsService;
		[Inject]
		private LessonService lessonService;
		[Inject]
		private FullscreenPopupCountChangedSignal fullscreenPopupCountChangedSignal;
		[Inject]
		private CenterSpotSignal centerSpotSignal;
		[Inject]
		private PhoneBackButtonPressedSignal phoneBackButtonPressedSignal;

		private WorldMapView worldMapView;

		private void Awake()
		{
			this.viewName = ScreenNameEnum.MapScreen.ToString();

			this.ActivePanels.Clear();
			this.ActivePanels.Add(PanelNameEnum.TopBar);
			this.ActivePanels.Add(PanelNameEnum.BottomBarPanel);
			this.ActivePanels.Add(PanelNameEnum.TimedChestPanel);
			this.ActivePanels.Add(PanelNameEnum.OfferPanel);
			this.ActivePanels.Add(PanelNameEnum.EventPanel);
		}

		public override void EnableView()
		{
			this.uiModel.CurrentHomeScreen = ScreenNameEnum.MapScreen;

			this.fullscreenPopupCountChangedSignal.Listen(this.OnFullscreenPopupCountChanged);
			this.phoneBackButtonPressedSignal.Listen(this.OnPhoneBackButtonPressed);

			this.StartBackgroundMusic();
			this.StartAmbientSound();



			// The map prefab is built on the first enable only and reused afterwards, so centering
			// on the current spot happens once, not on every return.
			if (this.worldMapView == null)
			{
				GameObject go = this.prefabFactory.Create("ui", "WorldMapPrefab");
				this.worldMapView = go.GetComponent<WorldMapView>();
				this.worldMapView.Init();
				
				this.centerSpotSignal.Fire(new CenterSpotSignal.Parameter(this.spotService.GetCurrentSpot().Definition.Id, -1));
			}



			this.worldMapView.Show();

			this.lessonService.CheckLessons();

			// The startup event popups open only when the player is exactly level 2, and then
			// again on each map enable while that holds.
			if (this.playerService.PlayerLevel == 2)
			{
				this.specialEventsService.ShowStartupPopups();
			}
			
		}

		protected override void DisableView()
		{
			this.fullscreenPopupCountChangedSignal.Unlisten(this.OnFullscreenPopupCountChanged);
			this.phoneBackButtonPressedSignal.Unlisten(this.OnPhoneBackButtonPressed);

			this.StopAmbientSound();


			// The map is hidden rather than destroyed, so the next EnableView reuses it.
			if (this.worldMapView != null)
			{
				this.worldMapView.Hide();
			}
		}
		
		private void OnPhoneBackButtonPressed()
		{
			if (this.uiModel.AreNoPopupsOpen())
			{
				this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.AlertQuestionPopup, new AlertQuestionPopupProperties(L10N.GetTextId("Common_Attention"), L10N.GetTextId("QuitApplocationPopup_Copy"), this.applicationService.QuitApplication)));
			}
		}

		private void OnFullscreenPopupCountChanged(FullscreenPopupCountChangedSignal.Parameter parameter)
		{
			// The map object is inactive while any fullscreen popup is open. For example, a count
			// of 1 hides it and 0 shows it again.
			this.worldMapView.gameObject.SetActive(parameter.Count == 0);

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
			this.soundService.PlayMusic(SoundId.MU_WorldMap);
		}

		private void StartAmbientSound()
		{
			this.soundService.PlayAmbient(SoundId.AM_WorldMap);
		}

		private void StopAmbientSound()
		{
			this.soundService.StopAmbient(SoundId.AM_WorldMap);
		}
	}
}
