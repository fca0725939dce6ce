/*
 * Owns the timed quest lists, at most one per category, and saves them together with the time
 * until which quests count as displayed. CheckTimedQuests starts a newly generated list for any
 * category that has no list or whose refresh timer is gone. Each timer runs until a fixed hour of
 * the day, and when any timer finishes the same check runs again. Counter changes and reward
 * collection update statuses, fire the item, list or service update signals, and save. When an
 * item update completes its whole list, the observer is told so that this completion can feed
 * other quests, and the completion is tracked.
 */
using System;
using Briletec.Persistence;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class TimedQuestService : PersistentModel<TimedQuestServicePO>
	{
		/// <summary>
		/// Keyed by category. A list is replaced whenever its category is restarted or loaded.
		/// </summary>
		public readonly Dictionary<TimedQuestCategoryEnum, TimedQuestListVO> TimedQuests =
			new Dictionary<TimedQuestCategoryEnum, TimedQuestListVO>();

		[Inject]
		private TimedQuestServiceUpdatedSignal timedQuestServiceUpdatedSignal;
		[Inject]
		private TimedQuestItemUpdatedSignal timedQuestItemUpdatedSignal;
		[Inject]
		private TimedQuestListUpdatedSignal timedQuestListUpdatedSignal;
		[Inject]
		private TimerService timerService;
		[Inject]
		private TimerFinishedSignal timerFinishedSignal;
		[Inject]
		private ProductService productService;
		[Inject]
		private TrackingService trackingService;
		[Inject]
		private TimedQuestGenerator timedQuestGenerator;
		[Inject]
		private TimedQuestObserverService timedQuestObserverService;

		/// <summary>
		/// DateTime.ToBinary value of the moment the displayed flag expires. The default 0 decodes
		/// to DateTime.MinValue, so it reads as not displayed.
		/// </summary>
		private long watchedUntilTimestamp;

		public void InitDefinitions()
		{
			// Both listeners depend on this call. Without it, finished timers never regenerate
			// lists and item updates never complete their lists.
			timerFinishedSignal.Listen(OnTimerFinished);
			timedQuestItemUpdatedSignal.Listen(OnTimedQuestItemUpdated);
		}

		public List<TimedQuestItemVO> GetAllTimedQuestItemVO()
		{
			List<TimedQuestItemVO> result = new List<TimedQuestItemVO>();
			foreach (TimedQuestListVO timedQuestListVO in TimedQuests.Values) {
				result.AddRange(timedQuestListVO.QuestList);
			}
			return result;
		}


		/// <summary>
		/// Filters across all categories, so a type used in several lists returns items from each
		/// of them.
		/// </summary>
		public List<TimedQuestItemVO> GetAllTimedQuestItemVO(TimedQuestTypeEnum timedQuestTypeEnum)
		{
			List<TimedQuestItemVO> result= GetAllTimedQuestItemVO();
			return result.FindAll(q => q.TimedQuestType == timedQuestTypeEnum).ToList();
		}


		public bool IsTimedQuestComplete(TimedQuestCategoryEnum timedQuestCategoryEnum)
		{
			TimedQuestListVO timedQuestListVO = GetTimedQuestList(timedQuestCategoryEnum);
			return timedQuestListVO != null && timedQuestListVO.IsComplete();
		}

		public bool IsTimedQuestCompleteAndRewardsCollected(TimedQuestCategoryEnum timedQuestCategoryEnum)
		{
			TimedQuestListVO timedQuestListVO = GetTimedQuestList(timedQuestCategoryEnum);
			// Needs the list reward collected (COMPLETE, not just REWARD_PENDING) and every item
			// reward collected too. A missing list gives false.
			if (timedQuestListVO == null || timedQuestListVO.QuestStatus != QuestStatusEnum.COMPLETE) {
				return false;
			}
			foreach (TimedQuestItemVO timedQuestItemVO in timedQuestListVO.QuestList) {
				if (timedQuestItemVO.QuestStatus != QuestStatusEnum.COMPLETE) {
					return false;
				}
			}
			return true;
		}


		#region Event Listener

		private void OnTimedQuestItemUpdated(TimedQuestItemVO timedQuestItemVO)
		{
			// Uses the category stamped on the item when it was added to its list.
			TimedQuestListVO timedQuestListVO =
				GetTimedQuestList(timedQuestItemVO.TimedQuestCategory);
			if (timedQuestListVO != null) {
				// CheckCompletion is true only on the first transition, so the follow-up below
				// runs once per list.
				bool completed = timedQuestListVO.CheckCompletion();
				if (completed) {
					switch (timedQuestListVO.TimedQuestCategory) {
						case TimedQuestCategoryEnum.DAILY_CHALLENGE:
							// These calls count list completion toward COMPLETE_DAILY_CHALLENGE or
							// COMPLETE_DAILY_QUEST items. They go back through AddToCounter and
							// its item update signal.
							timedQuestObserverService.OnCompleteDailyChallange();
							break;
						case TimedQuestCategoryEnum.DAILY_QUEST:
							timedQuestObserverService.OnCompleteDailyQuest();
							break;
						case TimedQuestCategoryEnum.WEEKLY_QUEST: break;
						default: break;
					}

					timedQuestListUpdatedSignal.Fire(timedQuestListVO);
					trackingService.TrackTimedQuestComplete(timedQuestListVO.TimedQuestCategory);
				}
			}
		}

		private void OnTimerFinished(TimerVO timerVO)
		{
			// Any finished timer checks all three categories, not only the one that ended. Lists
			// whose timers are still running are left alone.
			CheckTimedQuests();
		}

		#endregion

		#region Controls
		public TimedQuestListVO GetTimedQuestList(TimedQuestCategoryEnum timedQuestCategoryEnum)
		{
			TimedQuests.TryGetValue(timedQuestCategoryEnum, out TimedQuestListVO timedQuestListVO);
			return timedQuestListVO;
		}

		public void CheckTimedQuests()
		{
			CheckTimedQuestList(TimedQuestCategoryEnum.DAILY_CHALLENGE);
			CheckTimedQuestList(TimedQuestCategoryEnum.DAILY_QUEST);
			CheckTimedQuestList(TimedQuestCategoryEnum.WEEKLY_QUEST);
		}

		public void CheckTimedQuestList(TimedQuestCategoryEnum timedQuestCategoryEnum)
		{
			TimedQuestListVO timedQuestListVO = GetTimedQuestList(timedQuestCategoryEnum);
			// A missing list or a missing timer both mean the category needs a fresh list. An
			// existing list with a running timer is kept, even when complete.
			if (timedQuestListVO == null) {
				StartTimedQuestList(timedQuestGenerator.GenerateQuest(timedQuestCategoryEnum));
			} else {
				TimerVO timerVO = timerService.GetTimer(timedQuestListVO.TimerId);
				if (timerVO == null) {
					StartTimedQuestList(timedQuestGenerator.GenerateQuest(timedQuestCategoryEnum));
				}
			}
		}

		private void StartTimedQuestList(TimedQuestListVO timedQuestListVO)
		{
			// Replaces any previous list of this category; its items are not carried over.
			TimedQuests[timedQuestListVO.TimedQuestCategory] = timedQuestListVO;
			int secondsUntilRefresh = GetSecondsUntilRefresh(timedQuestListVO.RunTimeInDays);
			// TimerService stores timers by name, so this overwrites any timer left with the same
			// category id.
			timerService.AddTimer(timedQuestListVO.TimerId, secondsUntilRefresh);
			timedQuestListUpdatedSignal.Fire(timedQuestListVO);
			PersistModel();
		}


		/// <summary>
		/// Counts the seconds until 03:00 local time on the day the list expires. Subtracting three
		/// hours picks that day. At 10:00 with one day, 10:00 tomorrow minus 3h is 07:00 tomorrow,
		/// so the refresh is 03:00 tomorrow, 17 hours away. At 01:00, 01:00 tomorrow minus 3h is
		/// 22:00 today, so the refresh is 03:00 today, 2 hours away. The extra second moves a call
		/// in the last second before 03:00 to the next day.
		/// </summary>
		private int GetSecondsUntilRefresh(int runTimeInDays)
		{
			DateTime expiryTime = DateTime.Now
				.AddDays(runTimeInDays)
				.AddHours(-3)
				.AddSeconds(1);

			DateTime refreshTime = new DateTime(
				expiryTime.Year,
				expiryTime.Month,
				expiryTime.Day,
				3,
				0,
				0);

			return (int)((refreshTime - DateTime.Now).TotalSeconds);
		}

		public void DisplayedQuests()
		{
			if (!HasDisplayedQuestsToday()) {
				int secondsTillExpiry = GetSecondsUntilRefresh(1);
				// Keeps the flag until the next 03:00 refresh, so a displayed day runs from 03:00
				// to 03:00.
				watchedUntilTimestamp = DateTime.Now.AddSeconds(secondsTillExpiry).ToBinary();
				timedQuestServiceUpdatedSignal.Fire();
				PersistModel();
			}
		}

		public bool HasDisplayedQuestsToday()
		{
			return DateTime.FromBinary(watchedUntilTimestamp) > DateTime.Now;
		}

		public void CollectReward(TimedQuestItemVO timedQuestItemVO)
		{
			// Only REWARD_PENDING items pay out. Later calls find COMPLETE and do nothing, so the
			// reward is granted once.
			if (timedQuestItemVO.QuestStatus == QuestStatusEnum.REWARD_PENDING) {
				timedQuestItemVO.QuestStatus = QuestStatusEnum.COMPLETE;
				productService.GrantProductItem(timedQuestItemVO.Reward, true);
				timedQuestItemUpdatedSignal.Fire(timedQuestItemVO);
				PersistModel();
			}
		}

		public void CollectReward(TimedQuestListVO timedQuestListVO)
		{
			// Same once-only guard for the list reward, which CheckCompletion makes pending.
			if (timedQuestListVO.QuestStatus == QuestStatusEnum.REWARD_PENDING) {
				timedQuestListVO.QuestStatus = QuestStatusEnum.COMPLETE;
				productService.GrantProductItem(timedQuestListVO.Reward, true);
				timedQuestListUpdatedSignal.Fire(timedQuestListVO);
				PersistModel();
			}
		}

		public void AddToCounter(TimedQuestItemVO timedQuestItemVO, int value)
		{
			// Items that are not OPEN ignore further progress.
			if (timedQuestItemVO.QuestStatus == QuestStatusEnum.OPEN) {
				timedQuestItemVO.Counter += value;
				// Overshoot is clamped. For example, counter 8 of 10 plus 5 becomes 10, and the
				// item turns REWARD_PENDING. The update signal fires even when the item does not
				// complete.
				if (timedQuestItemVO.Counter >= timedQuestItemVO.CounterTarget) {
					timedQuestItemVO.QuestStatus = QuestStatusEnum.REWARD_PENDING;
					timedQuestItemVO.Counter = timedQuestItemVO.CounterTarget;
				}
				timedQuestItemUpdatedSignal.Fire(timedQuestItemVO);
				PersistModel();
			}
		}

		public List<int> GetDailyChallangeFishIds()
		{
			List<int> result = new List<int>();
			TimedQuestListVO timedQuestListVO = GetTimedQuestList(TimedQuestCategoryEnum.DAILY_CHALLENGE);
			// Needs a started daily challenge list. It returns each item's CounterSpecificId,
			// which is the fish id the observer matches.
			foreach (TimedQuestItemVO timedQuestItemVO in timedQuestListVO.QuestList) {
				result.Add(timedQuestItemVO.CounterSpecificId);
			}
			return result;
		}
		#endregion

		/// <summary>
		/// Saves the display timestamp and every list. The refresh timers are saved by
		/// TimerService.
		/// </summary>
		public override TimedQuestServicePO GetPO()
		{
			TimedQuestServicePO po = new TimedQuestServicePO {
				WatchedUntilTimestamp = watchedUntilTimestamp
			};
			foreach (TimedQuestListVO timedQuestListVO in TimedQuests.Values) {
				po.TimedQuestLists.Add(timedQuestListVO.GetPO());
			}
			return po;
		}

		public override void FillFromPO(TimedQuestServicePO po)
		{
			watchedUntilTimestamp = po.WatchedUntilTimestamp;
			// Adds or overwrites lists by category without clearing the dictionary, so a category
			// absent from the PO keeps any list already held.
			foreach (TimedQuestListPO timedQuestListPO in po.TimedQuestLists) {
				TimedQuestListVO timedQuestListVO = new TimedQuestListVO();
				timedQuestListVO.FillFromPO(timedQuestListPO);
				TimedQuests[timedQuestListVO.TimedQuestCategory] = timedQuestListVO;
			}
		}
	}
}
