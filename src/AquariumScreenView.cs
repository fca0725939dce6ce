/*
 * Shows the fish collection for one environment (tropical, forest or arctic) as two lists: caught
 * fish, whose collection card is unlocked, and missing fish. The only route from this code into
 * FillCardList is the TabNavigation event handled by OnTabButtonPressed, so each tab change
 * rebuilds both lists. EnableView picks the starting tab from the lesson state or the spot's
 * environment. Cards and content images are borrowed from the shared objectPool and handed back in
 * ClearList before every refill. LateUpdate then keeps the scroll content sized to the card
 * container.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using TMPro;

namespace Briletec
{
	public class AquariumScreenView : ScreenView
	{
		public TabNavigation TabNavigation;
		public Button TropicalButton;
		public Button ForestButton;
		public Button ArcticButton;
		public RectTransform ContentContainer;
		public RectTransform CardContainer;
		public TextMeshProUGUI HeaderHaveText;
		public TextMeshProUGUI HeaderMissingText;
		public GameObject HaveList;
		public GameObject HaveListContentImage;
		public GameObject MissingList;
		public GameObject MissingListContentImage;


		[Inject]
		private BackButtonSignal backButtonSignal;

		[Inject]
		private FishService fishService;

		[Inject]
		private SpotService spotService;

		[Inject]
		private GameplayModel gameplayModel;

		[Inject]
		private LessonService lessonService;


		void Awake()
		{
			viewName = ScreenNameEnum.AquariumScreen.ToString();

			TabNavigation.Init(true);
			// The handler is attached once in Awake. It must be in place before EnableView selects
			// a tab, because it is what turns a selected tab into filled lists.
			TabNavigation.TabButtonPressed += OnTabButtonPressed;

			// Base class panels are dropped so that the bottom bar is the only panel shown with
			// this screen.
			ActivePanels.Clear ();
			ActivePanels.Add (PanelNameEnum.BottomBarPanel);
		}

		public override void EnableView()
		{
			uiModel.FullscreenDialogHeader = L10N.GetTextId ("AquariumScreen_Header");
			backButtonSignal.Listen(OnBackButton);
			lessonService.CheckLessons ();
			// While a lesson runs, the screen always opens on the tropical tab and swipe is never
			// enabled, so the player stays on that tab.
			if (lessonService.IsLessonActive ()) {
				SelectEnvironment (EnvironmentCategoryEnum.TROPICAL);
			} else {
				TabNavigation.EnableSwipe ();
				// The active spot's environment wins. Only when no spot is active does the current
				// spot from SpotService decide the tab.
				SelectEnvironment (gameplayModel.ActiveSpotVO != null ? gameplayModel.ActiveSpotVO.Definition.EnvironmentCategory : spotService.GetCurrentSpot ().Definition.EnvironmentCategory);
			}
		}

		/// <summary>
		/// Undoes what EnableView set up: swipe and the back button listener.
		/// </summary>
		override protected void DisableView ()
		{
			TabNavigation.DisableSwipe ();
			backButtonSignal.Unlisten(OnBackButton);
		}

		private void SetCurrentSelection(EnvironmentCategoryEnum environmentCategory)
		{
			FillCardList (environmentCategory);
		}

		/// <summary>
		/// Rebuilds both lists for one environment. Pooled objects are returned first so that cards
		/// from the previous tab do not pile up. For every fish it adds a card and a content image
		/// in the same order, which keeps each card list parallel to its image list.
		/// </summary>
		private void FillCardList(EnvironmentCategoryEnum environmentCategory)
		{
			ClearList ();

			List<FishVO> havingFishList = fishService.GetFishList (environmentCategory);
			// FindAll keeps the unlocked fish. OrderBy sorts them by rarity in ascending order,
			// and because it is stable, fish of equal rarity keep the order the service returned.
			havingFishList = havingFishList.FindAll (f => f.CollectionCard.IsUnlocked).OrderBy (f => f.Definition.Rarity).ToList();
			foreach (FishVO fishVO in havingFishList) {
				GameObject havingCard = objectPool.GetPooledObject("ui", "FishCardHave");
				havingCard.transform.SetParent(HaveList.transform, false);

				// Only the caught cards are renamed with the fish id. Missing cards keep whatever
				// name the pooled object had.
				havingCard.name = "FishCardHave_" + fishVO.Definition.Id;
				FishCardHaveView havingCardView = havingCard.GetComponent<FishCardHaveView> ();
				havingCardView.SetProperties (fishVO);

				AddFishCardContentImage (fishVO, HaveListContentImage, true);
			}

			List<FishVO> missingFishList = fishService.GetFishList (environmentCategory);
			// Takes a fresh list from the service and keeps the complement of the caught filter,
			// so each fish lands in exactly one of the two lists.
			missingFishList = missingFishList.FindAll (f => !f.CollectionCard.IsUnlocked).OrderBy (f => f.Definition.Rarity).ToList();
			foreach (FishVO fishVO in missingFishList) {
				GameObject missingCard = objectPool.GetPooledObject("ui", "FishCardMissing");
				missingCard.transform.SetParent(MissingList.transform, false);

				FishCardMissingView missingCardView = missingCard.GetComponent<FishCardMissingView> ();
				missingCardView.SetProperties (fishVO);

				AddFishCardContentImage (fishVO, MissingListContentImage, false);
			}
				
			// Resets the scroll position again after the new cards are parented.
			ContentContainer.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;

			// The total counts both lists. For example, 3 caught and 5 missing give a total of 8,
			// and the headers receive 3 with 8 and 5 with 8.
			int totalSpotFishCount = havingFishList.Count + missingFishList.Count;
			HeaderHaveText.text = stringFactory.GetFishEnvironmentName(environmentCategory) + " " + L10N.GetTextId("Common_CounterWithMax", havingFishList.Count, totalSpotFishCount);
			HeaderMissingText.text = L10N.GetTextId ("AquariumScreen_HeaderMissingText") + " " + L10N.GetTextId("Common_CounterWithMax", missingFishList.Count, totalSpotFishCount);
		}

		/// <summary>
		/// Runs after every Update in the frame and copies the card container's size onto the
		/// scroll content, so the scrollable area follows the cards as they are added or removed.
		/// </summary>
		void LateUpdate()
		{
			ContentContainer.sizeDelta = CardContainer.sizeDelta;
		}

		/// <summary>
		/// The content image is drawn in its own colours for known fish and tinted black for
		/// unknown ones.
		/// </summary>
		private void AddFishCardContentImage(FishVO fishVO, GameObject parent, bool isKnown)
		{
			GameObject card = objectPool.GetPooledObject ("ui", "FishCardContentImage");
			card.transform.SetParent (parent.transform, false);

			FishCardContentImageView view = card.GetComponent<FishCardContentImageView> ();
			view.SetProperties (fishVO, isKnown);
		}

		/// <summary>
		/// Empties all four containers back into the pool and moves the content back to the top.
		/// </summary>
		private void ClearList()
		{
			objectPool.ReturnAllPooledClildren(HaveList);
			objectPool.ReturnAllPooledClildren(HaveListContentImage);
			objectPool.ReturnAllPooledClildren(MissingList);
			objectPool.ReturnAllPooledClildren(MissingListContentImage);

			ContentContainer.GetComponent<RectTransform> ().anchoredPosition = Vector2.zero;
		}

		private void SelectEnvironment(EnvironmentCategoryEnum environmentCategoryEnum)
		{
			// A category other than these three selects no tab, so the lists stay as they were.
			switch(environmentCategoryEnum) {
			case EnvironmentCategoryEnum.TROPICAL:
				TabNavigation.SelectTabButton (TropicalButton);
				break;
			case EnvironmentCategoryEnum.FOREST:
				TabNavigation.SelectTabButton (ForestButton);
				break;
			case EnvironmentCategoryEnum.ARCTIC:
				TabNavigation.SelectTabButton (ArcticButton);
				break;
			}
		}

		void OnTabButtonPressed(Button button)
		{
			// Buttons are compared by reference against the three serialized tab buttons. A button
			// that matches none of them does nothing.
			if (button == TropicalButton) {
				SetCurrentSelection(EnvironmentCategoryEnum.TROPICAL);
			} else if (button == ForestButton) {
				SetCurrentSelection(EnvironmentCategoryEnum.FOREST);
			} else if (button == ArcticButton) {
				SetCurrentSelection(EnvironmentCategoryEnum.ARCTIC);
			}
		}

		private void OnBackButton()
		{
			// Back always leads to the home screen stored in uiModel.
			openScreenSignal.Fire (new OpenScreenSignal.Parameter(uiModel.CurrentHomeScreen));
		}

	}
}
