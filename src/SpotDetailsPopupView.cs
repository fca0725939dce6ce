/*
 * Popup with three tabs for one spot (quests, fish list and ranking), plus a boss fish layer and a
 * go-fishing button. SetProperties has to run before any tab is shown, because the Show methods
 * read popupProperties. It fills the tab counters, lays out the popup for fullscreen or embedded
 * use, and finally selects the quest tab. Fullscreen mode also decides the panel, whether the
 * go-fishing button is visible, and what back does.
 */
using Zenject;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Briletec
{
	public class SpotDetailsPopupView : PopupView
	{
		public Image Island1;
		public Image Island2;
		public TabNavigation TabNavigation;
		public Button FishListButton;
		public Button QuestButton;
		public Button RankingButton;
		public TextMeshProUGUI QuestListButtonText;
		public TextMeshProUGUI FishListButtonText;
		public SpotQuestNotificationBadgeWidget SpotQuestNotificationBadgeWidget;

		public SpotQuestListView SpotQuestListView;
		public SpotFishListView SpotFishListView;
		public SpotRankingLayerView SpotRankingLayerView;

		public BossfishLayerView BossFishLayer;
		public Button GoFishingButton;

		[Inject]
		private BackButtonSignal backButtonSignal;

		[Inject]
		private GoToSpotSignal goToSpotSignal;

		[Inject]
		private QuestService questService;

		private SpotDetailsPopupProperties popupProperties;

		void Awake()
		{
			viewName = PopupNameEnum.SpotDetailsPopup.ToString();

			TabNavigation.Init(true);
			TabNavigation.TabButtonPressed += OnTabButtonPressed;

			// The go-fishing listener is attached once here, not in SetProperties, so it is added
			// only once.
			GoFishingButton.onClick.AddListener (OnGoToSpotButton);
		}

		void OnTabButtonPressed(Button button)
		{
			if (button == FishListButton) {
				ShowFishList ();
			} else if (button == QuestButton) {
				ShowQuestList ();
			} else if (button == RankingButton) {
				ShowSpotRanking ();
			}
		}

		public override void SetProperties(IPopupProperties properties)
		{
			// The explicit cast throws InvalidCastException if the popup is opened with another
			// properties type.
			popupProperties = (SpotDetailsPopupProperties)properties;

			SpotVO spotVO = popupProperties.SpotVO;

			SpotQuestNotificationBadgeWidget.SpotId = spotVO.Definition.Id;

			// Both island images get the same sprite, whose key ends in the environment enum name,
			// for example FOREST.
			Island1.sprite = iconFactory.CreateGenericIcon ("Illustration_island_" + spotVO.Definition.EnvironmentCategory);
			Island2.sprite = iconFactory.CreateGenericIcon ("Illustration_island_" + spotVO.Definition.EnvironmentCategory);
			QuestListVO questListVO = questService.GetQuestListForSpot (spotVO);
			// The quest tab counter shows completed and total quests. The fish tab counter shows
			// distinct fish caught against distinct fish in the spot.
			QuestListButtonText.text = L10N.GetTextId("Common_CounterWithMax", questListVO.GetCompletedQuestCount(), questListVO.GetTotalQuestCount());
			FishListButtonText.text = L10N.GetTextId ("Common_CounterWithMax", spotVO.DifferentFishCaught, spotVO.DifferentFishInSpot);

			ActivePanels.Clear ();
			// The go-fishing button appears only in embedded mode. In fullscreen mode the popup
			// can only be closed.
			GoFishingButton.gameObject.SetActive (!popupProperties.IsFullscreen);
			RectTransform questListRT = SpotQuestListView.GetComponent<RectTransform> ();
			RectTransform fishListRT = SpotFishListView.GetComponent<RectTransform>();
			RectTransform rankingRT = SpotRankingLayerView.GetComponent<RectTransform>();
			if (popupProperties.IsFullscreen) {
				ActivePanels.Add (PanelNameEnum.BottomBarBackPanel);
					
				// Change quest content to fullscreen mode
				questListRT.offsetMin = new Vector2 (questListRT.offsetMin.x, 0);
				// The bottom offset of all three layers is 0 here. In the branch below it is 150
				// units, which keeps the bottom strip clear.
				fishListRT.offsetMin = new Vector2 (fishListRT.offsetMin.x, 0);
				rankingRT.offsetMin = new Vector2 (rankingRT.offsetMin.x, 0);
			} else {
				ActivePanels.Add (PanelNameEnum.BottomBarPanel);

				// Change quest content to no fullscreen mode
				questListRT.offsetMin = new Vector2 (questListRT.offsetMin.x, 150.0f);
				fishListRT.offsetMin = new Vector2 (fishListRT.offsetMin.x, 150);
				rankingRT.offsetMin = new Vector2 (rankingRT.offsetMin.x, 150);
			}

			BossFishLayer.SetProperties (spotVO);

			TabNavigation.EnableSwipe ();
			// Selects the quest tab last, after the layout and properties are in place, so the
			// quest list opens with this spot's data.
			TabNavigation.SelectTabButton (QuestButton);

			// Paired with Unlisten in DisableView, so back is handled only while the popup is
			// enabled.
			backButtonSignal.Listen(OnBackButton);
		}

		override protected void DisableView ()
		{
			TabNavigation.DisableSwipe ();

			backButtonSignal.Unlisten(OnBackButton);
		}

		/// <summary>
		/// Also hides the boss fish layer. The quest and fish tabs turn it back on, but the ranking
		/// tab leaves it hidden.
		/// </summary>
		private void HideAllLayer()
		{
			BossFishLayer.gameObject.SetActive (false);
			SpotQuestListView.gameObject.SetActive (false);
			SpotFishListView.gameObject.SetActive (false);
			SpotRankingLayerView.gameObject.SetActive (false);

		}

		private void ShowQuestList()
		{
			HideAllLayer ();
			SpotQuestListView.gameObject.SetActive (true);
			BossFishLayer.gameObject.SetActive (true);
			uiModel.FullscreenDialogHeader = L10N.GetTextId ("SpotDetailsPopup_Header_SpotQuests");
			// Fetches the quest list again on every visit to the tab instead of reusing the one
			// from SetProperties, so the list reflects the latest quest state.
			QuestListVO questListVO = questService.GetQuestListForSpot (popupProperties.SpotVO);
			SpotQuestListView.SetProperties (questListVO);
		}

		private void ShowFishList()
		{
			HideAllLayer ();
			SpotFishListView.gameObject.SetActive (true);
			BossFishLayer.gameObject.SetActive (true);
			uiModel.FullscreenDialogHeader = L10N.GetTextId ("SpotDetailsPopup_Header_Fishlist");
			SpotFishListView.SetProperties (popupProperties.SpotVO);
		}

		private void ShowSpotRanking()
		{
			HideAllLayer ();
			SpotRankingLayerView.gameObject.SetActive (true);
			SpotRankingLayerView.SetProperties (popupProperties.SpotVO);
			uiModel.FullscreenDialogHeader = L10N.GetTextId ("SpotDetailsPopup_Header_Ranking");
		}

		private void OnGoToSpotButton()
		{
			// Closes first. GoToSpotSignal is fired only in embedded mode, where the button is
			// visible.
			Close ();
			if (!popupProperties.IsFullscreen) {
				goToSpotSignal.Fire (popupProperties.SpotVO);
			}
		}

		private void OnBackButton()
		{
			// In fullscreen, back only closes the popup. Embedded, it opens the home screen
			// instead.
			if (popupProperties.IsFullscreen) {
				Close ();
			} else {
				openScreenSignal.Fire (new OpenScreenSignal.Parameter(uiModel.CurrentHomeScreen));
			}
		}

	}
}
