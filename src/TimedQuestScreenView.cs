/*
 * Lays out one pooled TimedQuestListView under QuestLists for each category that TimedQuestService
 * returns a list for. Any item or list update signal clears them and lays them all out again.
 * While the view is enabled, a once-a-second tick refreshes the list views' timers, and the back
 * button opens the current home screen. The listeners and the tick started in EnableView are
 * stopped only in DisableView, so the two must stay paired.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	/// <summary>
	/// Timed quest page: the daily challenge, the daily quests and the weekly quests, each a pooled
	/// list with its items, rebuilt whenever an item or a list changes.
	/// </summary>
	public class TimedQuestScreenView : ScreenView
	{
		public GameObject QuestLists;

		[Inject]
		private BackButtonSignal backButtonSignal;
		[Inject]
		private TimedQuestService timedQuestService;
		[Inject]
		private TimedQuestItemUpdatedSignal timedQuestItemUpdatedSignal;
		[Inject]
		private TimedQuestListUpdatedSignal timedQuestListUpdatedSignal;

		/// <summary>
		/// Stacking order of the lists. A category without a list is skipped.
		/// </summary>
		private static readonly TimedQuestCategoryEnum[] Categories =
		{
			TimedQuestCategoryEnum.DAILY_CHALLENGE,
			TimedQuestCategoryEnum.DAILY_QUEST,
			TimedQuestCategoryEnum.WEEKLY_QUEST
		};

		private void Awake()
		{
			this.viewName = ScreenNameEnum.TimedQuestScreen.ToString();

			// Cleared first so that only these two panels are listed, even if the list already
			// held entries.
			this.ActivePanels.Clear();
			this.ActivePanels.Add(PanelNameEnum.TopBarHeaderCurrencyPanel);
			this.ActivePanels.Add(PanelNameEnum.BottomBarPanel);
		}

		public override void EnableView()
		{
			this.FillLists();

			this.timedQuestItemUpdatedSignal.Listen(this.OnTimedQuestItemUpdated);
			this.timedQuestListUpdatedSignal.Listen(this.OnTimedQuestListUpdated);
			this.backButtonSignal.Listen(this.OnBackButton);
			this.StartUpdateEverySecond();

			this.uiModel.FullscreenDialogHeader = L10N.GetTextId("TimedQuestScreen_Header");

			// Marks today's quests as seen.
			this.timedQuestService.DisplayedQuests();
		}

		protected override void DisableView()
		{
			this.timedQuestItemUpdatedSignal.Unlisten(this.OnTimedQuestItemUpdated);
			this.timedQuestListUpdatedSignal.Unlisten(this.OnTimedQuestListUpdated);
			this.backButtonSignal.Unlisten(this.OnBackButton);
			this.StopUpdateEverySecond();
		}

		private void FillLists()
		{
			// Every pooled child goes back first, so repeated updates rebuild the page instead of
			// stacking duplicate lists.
			this.objectPool.ReturnAllPooledClildren(this.QuestLists);

			foreach (TimedQuestCategoryEnum category in Categories)
			{
				TimedQuestListVO timedQuestListVO = this.timedQuestService.GetTimedQuestList(category);
				if (timedQuestListVO == null)
				{
					continue;
				}

				GameObject go = this.objectPool.GetPooledObject("ui", "TimedQuestList");
				// false keeps the pooled object's local position, rotation and scale rather than
				// its world placement.
				go.transform.SetParent(this.QuestLists.transform, false);
				go.GetComponent<TimedQuestListView>().SetProperties(timedQuestListVO);
			}
		}

		/// <summary>
		/// The payload is unused; any change rebuilds every list.
		/// </summary>
		private void OnTimedQuestItemUpdated(TimedQuestItemVO timedQuestItemVO)
		{
			this.FillLists();
		}

		private void OnTimedQuestListUpdated(TimedQuestListVO timedQuestListVO)
		{
			this.FillLists();
		}

		protected override void OnUpdateEverySecond()
		{
			// Fetched on each tick, since FillLists may have replaced the children.
			foreach (TimedQuestListView view in this.QuestLists.GetComponentsInChildren<TimedQuestListView>())
			{
				view.RefreshTimer();
			}
		}

		private void OnBackButton()
		{
			this.openScreenSignal.Fire(new OpenScreenSignal.Parameter(this.uiModel.CurrentHomeScreen));
		}
	}
}
