/*
 * Groups the quest items of one timed category with a list-level status, a list reward and a run
 * length, and derives progress totals for display. The list moves from OPEN to REWARD_PENDING once
 * none of its items is still OPEN. Collecting that reward is done by TimedQuestService. The
 * category name doubles as the timer id, so each category has one refresh timer.
 */
using System;
using Briletec.Persistence;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Briletec
{
	public class TimedQuestListVO
	{
		public TimedQuestCategoryEnum TimedQuestCategory;
		public QuestStatusEnum QuestStatus;
		public ProductItem Reward;
		/// <summary>
		/// Read by TimedQuestService when the list is started, to size its refresh timer.
		/// </summary>
		public int RunTimeInDays;

		public readonly List<TimedQuestItemVO> QuestList = new List<TimedQuestItemVO>();

		/// <summary>
		/// Enum name used as the TimerService key; for example, category DAILY_QUEST gives the
		/// timer id "DAILY_QUEST".
		/// </summary>
		public string TimerId => TimedQuestCategory.ToString();



		public void AddTimedQuestItemVO(TimedQuestItemVO itemVO)
		{
			// Stamps the list's category on the item, because item POs do not carry it.
			// TimedQuestService uses it to find the owning list when the item changes.
			itemVO.TimedQuestCategory = TimedQuestCategory;
			QuestList.Add(itemVO);
		}

		/// <summary>
		/// Returns true only on the single step from OPEN to REWARD_PENDING. Later calls see a
		/// non-OPEN status and return false, so callers react once. A list with no items also
		/// completes on the first call.
		/// </summary>
		public bool CheckCompletion()
		{
			if (QuestStatus == QuestStatusEnum.OPEN) {
				int openCount = QuestList.Count(q => q.QuestStatus == QuestStatusEnum.OPEN);
				if (openCount == 0) {
					QuestStatus = QuestStatusEnum.REWARD_PENDING;
					return true;
				}
			}
			return false;
		}

		public bool IsComplete()
		{
			// A pending list reward already counts as complete, before it has been collected.
			return QuestStatus == QuestStatusEnum.COMPLETE || QuestStatus == QuestStatusEnum.REWARD_PENDING;
		}

		public int GetTotalQuestCount()
		{
			return QuestList.Count;
		}
		public int GetPendingQuestCount()
		{
			return QuestList.Count(q => q.QuestStatus == QuestStatusEnum.REWARD_PENDING);
		}

		public int GetCompleteQuestCount()
		{
			// Counts REWARD_PENDING and COMPLETE items alike.
			return QuestList.Count(q => q.QuestStatus != QuestStatusEnum.OPEN);
		}

		public int GetSumCounterTarget()
		{
			int result = 0;
			QuestList.ForEach(q => result += q.CounterTarget);
			return result;
		}

		public int GetSumCounter()
		{
			int result = 0;
			QuestList.ForEach(q => result += q.Counter);
			return result;
		}

		public string GetSumCounterText()
		{
			return L10N.GetTextId("Common_CounterWithMax", new object[] { GetSumCounter(), GetSumCounterTarget() });
		}

		public string GetQuestCountText()
		{
			return L10N.GetTextId("Common_CounterWithMax", new object[] { GetCompleteQuestCount(), GetTotalQuestCount() });
		}

		public TimedQuestListPO GetPO()
		{
			TimedQuestListPO po = new TimedQuestListPO {
				Category = (int) TimedQuestCategory,
				Status = (int) QuestStatus,
				Reward = Reward.GetPO(),
			};

			foreach (TimedQuestItemVO timedQuestItemVO in QuestList) {
				po.QuestList.Add(timedQuestItemVO.GetPO());
			}

			return po;
		}

		public void FillFromPO(TimedQuestListPO po)
		{
			// The category must be set before the items are re-added below, because
			// AddTimedQuestItemVO copies it onto each item.
			TimedQuestCategory = (TimedQuestCategoryEnum) po.Category;
			QuestStatus = (QuestStatusEnum) po.Status;
			Reward = new ProductItem().FillFromPO(po.Reward);
			// Cleared first, so filling an existing instance replaces its items instead of
			// appending to them.
			QuestList.Clear();
			foreach (TimedQuestItemPO timedQuestItemPO in po.QuestList) {
				AddTimedQuestItemVO(new TimedQuestItemVO().FillFromPO(timedQuestItemPO));
			}
		}
	}
}
