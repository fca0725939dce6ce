/*
 * Holds one entry of a timed quest list: its kind, status, a progress counter with its target, an
 * extra id whose meaning depends on the kind, and a reward. It converts to and from its
 * persistence object. The category is not written to the PO; the owning list stamps it again when
 * the item is added on load.
 */
using System;
using Briletec.Persistence;
using UnityEngine;

namespace Briletec
{
	public class TimedQuestItemVO : ObservableVO<TimedQuestItemVO>
	{
		public TimedQuestCategoryEnum TimedQuestCategory;
		public TimedQuestTypeEnum TimedQuestType;
		public QuestStatusEnum QuestStatus;
		public int CounterTarget;
		public int Counter;
		/// <summary>
		/// Read by the observer as a minimum rarity, a minimum size or a fish item id, depending on
		/// TimedQuestType. It is saved as CounterId.
		/// </summary>
		public int CounterSpecificId;
		public ProductItem Reward;

		public string GetCounterTextString()
		{
			// Passes Counter and then CounterTarget as the two arguments of the shared
			// counter-with-max text.
			return L10N.GetTextId("Common_CounterWithMax", new object[] { Counter, CounterTarget });
		}

		public TimedQuestItemPO GetPO()
		{
			TimedQuestItemPO po = new TimedQuestItemPO {
				Type = (int)TimedQuestType,
				Status = (int)QuestStatus,
				CounterTarget = CounterTarget,
				Counter = Counter,
				CounterId = CounterSpecificId,
				Reward = Reward.GetPO()
			};
			return po;
		}

		public TimedQuestItemVO FillFromPO(TimedQuestItemPO po)
		{
			TimedQuestType = (TimedQuestTypeEnum)po.Type;
			QuestStatus = (QuestStatusEnum)po.Status;
			CounterTarget = po.CounterTarget;
			Counter = po.Counter;
			CounterSpecificId = po.CounterId;
			// Builds a new ProductItem from the saved reward data rather than keeping the PO
			// object.
			Reward = new ProductItem().FillFromPO(po.Reward);
			return this;
		}
	}


}
