/*
 * Drives the profile popup. Awake wires the buttons, SetProperties picks the starting tab, and
 * ShowTab switches the three panels and fills the chosen one from PlayerService,
 * AchievementService or the leaderboard widget. While enabled, the view listens for back presses,
 * achievement updates and display-name results, and refreshes the open content in response.
 * DisableView removes the same three listeners. Closing, by button or back key, opens the current
 * home screen instead.
 */
using PlayFab;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	/// <summary>
	/// The player's profile inside the popup screen, with three tabs: the profile (name, level,
	/// name change, Google Play), the achievements with their rewards, and the global ranking.
	/// </summary>
	public class PlayerProfilePopupView : PopupView
	{
		public Button CloseButton;
		public Button ProfileButton;
		public Button AchievementsButton;
		public Button RankingButton;
		public GameObject ProfileTab;
		public GameObject AchievementsTab;
		public GameObject RankingTab;

		public TextMeshProUGUI NameText;
		public TextMeshProUGUI LevelText;
		public Button ChangeNameButton;
		public GooglePlayConnectButton GooglePlayConnectButton;

		public TextMeshProUGUI AchievementCountText;
		public GameObject AchievementList;
		public GooglePlayAchievementButton GooglePlayAchievementButton;

		public LeaderBoardListWidget LeaderBoardListWidget;
		public GooglePlayLeaderboardButton GooglePlayLeaderboardButton;

		[Inject] private PlayerService playerService;
		[Inject] private PlayFabService playFabService;
		[Inject] private PlayFabLeaderboardService playFabLeaderboardService;
		[Inject] private SaveGameModel saveGameModel;
		[Inject] private AchievementService achievementService;
		[Inject] private AchievementUpdatedSignal achievementUpdatedSignal;
		[Inject] private BackButtonSignal backButtonSignal;

		private void Awake()
		{
			viewName = PopupNameEnum.PlayerProfilePopup.ToString();
			// The popup is the only content of the popup screen, so closing it must leave that
			// screen as well; a plain close would leave an empty screen.
			CloseOnTapOnBackground = false;
			// Only the currency header and the bottom bar stay visible over the popup; anything
			// already in the list is cleared first.
			ActivePanels.Clear();
			ActivePanels.Add(PanelNameEnum.TopBarHeaderCurrencyPanel);
			ActivePanels.Add(PanelNameEnum.BottomBarPanel);

			// The close button does exactly what the back key does.
			CloseButton.onClick.AddListener(OnBackButton);
			ProfileButton.onClick.AddListener(() => ShowTab(PlayerProfilePopupProperties.StartScreenEnum.Profile));
			AchievementsButton.onClick.AddListener(() => ShowTab(PlayerProfilePopupProperties.StartScreenEnum.Achivements));
			RankingButton.onClick.AddListener(() => ShowTab(PlayerProfilePopupProperties.StartScreenEnum.Ranking));
			// Name change happens in a popup of its own. When PlayFab reports the result,
			// OnUpdateDisplayNameResult refreshes the shown name.
			ChangeNameButton.onClick.AddListener(() => openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.ChangeNamePopup)));
		}

		public override void EnableView()
		{
			// Each subscription here has a matching removal in DisableView, so keep the two lists
			// in step when adding one.
			backButtonSignal.Listen(OnBackButton);
			achievementUpdatedSignal.Listen(OnAchievementUpdated);
			playFabService.UpdateDisplayNameResult += OnUpdateDisplayNameResult;
		}

		protected override void DisableView()
		{
			backButtonSignal.Unlisten(OnBackButton);
			achievementUpdatedSignal.Unlisten(OnAchievementUpdated);
			playFabService.UpdateDisplayNameResult -= OnUpdateDisplayNameResult;
		}

		public override void SetProperties(IPopupProperties properties)
		{
			ShowTab(((PlayerProfilePopupProperties)properties).StartScreen);
		}

		/// <summary>
		/// The selected tab's button is made non-interactable, as a selected tab.
		/// </summary>
		private void ShowTab(PlayerProfilePopupProperties.StartScreenEnum tab)
		{
			// For example, with tab = Ranking, the Profile and Achievements buttons become
			// interactable, Ranking does not, and only RankingTab is active.
			ProfileButton.interactable = tab != PlayerProfilePopupProperties.StartScreenEnum.Profile;
			AchievementsButton.interactable = tab != PlayerProfilePopupProperties.StartScreenEnum.Achivements;
			RankingButton.interactable = tab != PlayerProfilePopupProperties.StartScreenEnum.Ranking;
			ProfileTab.SetActive(tab == PlayerProfilePopupProperties.StartScreenEnum.Profile);
			AchievementsTab.SetActive(tab == PlayerProfilePopupProperties.StartScreenEnum.Achivements);
			RankingTab.SetActive(tab == PlayerProfilePopupProperties.StartScreenEnum.Ranking);
			// The header text id is built from the enum member's name, such as
			// PlayerProfilePopup_Header_Ranking, so renaming a member changes the key that is
			// looked up.
			uiModel.FullscreenDialogHeader = L10N.GetTextId("PlayerProfilePopup_Header_" + tab);

			// Content is rebuilt every time a tab is shown, not just on the first visit.
			switch (tab)
			{
				case PlayerProfilePopupProperties.StartScreenEnum.Profile:
					RefreshProfile();
					break;
				case PlayerProfilePopupProperties.StartScreenEnum.Achivements:
					FillAchievementList();
					break;
				case PlayerProfilePopupProperties.StartScreenEnum.Ranking:
					ShowRanking();
					break;
			}
		}

		private void RefreshProfile()
		{
			// The name comes from the active save game's DisplayName, passed through
			// PlayFabService.GetPlayerName.
			NameText.text = playFabService.GetPlayerName(saveGameModel.ActiveSaveGame.DisplayName);
			LevelText.text = L10N.FormatNumber(playerService.PlayerLevel);
		}

		private void OnUpdateDisplayNameResult(PlayFabErrorCode playFabErrorCode, string displayName)
		{
			// The error code and the returned name are ignored; the view re-reads the save game
			// whatever the outcome.
			RefreshProfile();
		}

		/// <summary>
		/// Hidden achievements (precondition not done) are left out.
		/// </summary>
		private void FillAchievementList()
		{
			AchievementCountText.text = L10N.GetTextId("Common_CounterWithMax", achievementService.CompletedAchievementCount, achievementService.TotalAchievementCount);

			// Items from the previous fill go back to the pool before new ones are taken, so
			// refilling does not stack duplicates.
			objectPool.ReturnAllPooledClildren(AchievementList);
			foreach (AchievementVO achievementVO in achievementService.AchievementList.Values)
			{
				if (!achievementService.IsVisible(achievementVO))
				{
					continue;
				}

				GameObject go = objectPool.GetPooledObject("ui", "AchievementListItem");
				go.transform.SetParent(AchievementList.transform, false);
				go.GetComponent<AchievementListItemView>().SetProperties(achievementVO);
			}
		}

		private void OnAchievementUpdated(AchievementVO achievementVO)
		{
			// The list rebuilds only while the achievements tab is showing. Otherwise ShowTab
			// refills it when that tab is opened.
			if (AchievementsTab.activeSelf)
			{
				FillAchievementList();
			}
		}

		/// <summary>
		/// A player still under a guest name is asked once a session to choose a name, since the
		/// ranking shows it to everyone.
		/// </summary>
		private void ShowRanking()
		{
			LeaderBoardListWidget.SetProperties(LeaderboardId.GlobalRanking, "PlayerProfilePopup_RankingListItem", "RankingListItemPoints");
			GooglePlayLeaderboardButton.LeaderboardId = LeaderboardId.GlobalRanking;

			// All three conditions must hold: no prompt yet this session, logged in to PlayFab,
			// and an empty PlayFab display name. The flag lives on PlayFabLeaderboardService, not
			// on this view, so reopening the popup does not reset it.
			if (!playFabLeaderboardService.AskedForNameChangeThisSession && playFabService.IsLoggedIn && string.IsNullOrEmpty(playFabService.AccountInfo.TitleInfo.DisplayName))
			{
				// The flag is set before the prompt is fired, so reopening this tab in the same
				// session will not ask again.
				playFabLeaderboardService.AskedForNameChangeThisSession = true;
				openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.ChangeNameAskPopup, new ChangeNameAskPopupProperties(null, null)));
			}
		}

		private void OnBackButton()
		{
			// uiModel.CurrentHomeScreen decides where the player lands.
			openScreenSignal.Fire(new OpenScreenSignal.Parameter(uiModel.CurrentHomeScreen));
		}
	}
}
