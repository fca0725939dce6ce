/*
 * Tracks quest progress for each spot and moves each quest from OPEN to REWARD_PENDING to
 * COMPLETE. InitDefinitions must run first: it builds SpotQuestMap from the definitions and
 * subscribes to spot updates, and every lookup and update reads that map. Progress is recomputed
 * from a SpotVO's counters when the spot updates, and also when a quest list or completion rate is
 * requested for that spot. When a quest reaches its Counter, the service fires the completion
 * popup and a quest-updated signal and persists the model. GetPO and FillFromPO save and restore
 * only quest statuses, keyed by spot id and quest id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zenject;
using UnityEngine;

using Briletec.Persistence;
using Briletec.Definition;

namespace Briletec {
	public class QuestService : PersistentModel<QuestServicePO> {
		public readonly Dictionary <int, QuestListVO> SpotQuestMap = new Dictionary<int, QuestListVO>();

		[Inject] OpenPopupSignal openPopupSignal;
		[Inject] SpotUpdatedSignal spotUpdatedSignal;
		[Inject] SpotQuestUpdatedSignal spotQuestUpdatedSignal;

		public void InitDefinitions (SpotQuestDefinitionList spotQuestDefinitionList)
		{
			foreach(SpotQuestDefinition spotQuestDefinition in spotQuestDefinitionList.SpotQuestDefinition) {

				List<QuestVO> questList = spotQuestDefinition
					.QuestItem
					.Select(questItem => new QuestVO()
						                          {
							Definiton=questItem,
							SpotId=spotQuestDefinition.Id
						})
					.ToList();

				QuestListVO questListVO = new QuestListVO (spotQuestDefinition.Id, questList);
		
				// Uses indexer assignment, so a spot id that appears twice in the definitions
				// keeps only the later list instead of throwing.
				SpotQuestMap [questListVO.SpotId] = questListVO;
			}
			
			spotUpdatedSignal.Listen(OnSpotUpdated);
		}
		
		private void OnSpotUpdated(SpotVO spotVO) {	
			UpdateSpotQuests(spotVO);
		}

		public QuestListVO GetQuestListForSpot(int spotId) {
			QuestListVO questListVO;
			// Leaves null when the spot has no quest definitions, so callers get null rather than
			// an exception.
			SpotQuestMap.TryGetValue (spotId, out questListVO);
			return questListVO;
		}

		public QuestListVO GetQuestListForSpot(SpotVO spotVO) {
			UpdateSpotQuests (spotVO);
			return GetQuestListForSpot (spotVO.Definition.Id);
		}

		public float GetCompleteionRateForSpot(SpotVO spotVO) {
			UpdateSpotQuests (spotVO);
			var questListVO = GetQuestListForSpot (spotVO.Definition.Id);
			return questListVO.GetCompleteionRate ();
		}

		/// <summary>
		/// Precondition: the spot's definition id must already be a key in SpotQuestMap.
		/// </summary>
		public void UpdateSpotQuests(SpotVO spotVO) {
			var questListVO = GetQuestListForSpot (spotVO.Definition.Id);
			
			foreach(var quest in questListVO.QuestList) {
				// Only OPEN quests are recounted, so pending and completed quests keep the count
				// they had reached.
				if (quest.QuestStatus != QuestStatusEnum.OPEN) continue;
				
				var questDef = quest.Definiton;
				
				switch(questDef.QuestType) {
				case QuestTypeEnum.FISH_COUNT:
					quest.Count = spotVO.FishCaughtCount();
					break;
				case QuestTypeEnum.FISH_COUNT_ID:
					quest.Count = spotVO.FishCaughtCount(questDef.ConditionId);
					break;
				case QuestTypeEnum.FISH_COUNT_RARITY:
					quest.Count = spotVO.FishCaughtCount(questDef.ConditionRarity);
					break;
				case QuestTypeEnum.FISH_COUNT_SIZE:
					quest.Count = spotVO.FishCaughtCount(questDef.ConditionSize);
					break;
				case QuestTypeEnum.FISH_COUNT_ID_SIZE:
					// This is a yes/no condition: Count becomes 1 when the size record meets the
					// threshold. For example, a record of 42 against ConditionSize 40 gives 1, and
					// 38 gives 0.
					quest.Count = spotVO.FishSizeRecord(questDef.ConditionId) >= questDef.ConditionSize ? 1 : 0;
					break;
				case QuestTypeEnum.ALL_FISH_IN_SPOT:
					quest.Count = spotVO.AllFishInSpotCaught ? 1 : 0;
					break;
				case QuestTypeEnum.SC_COUNT:
					quest.Count = spotVO.ScCollected;
					break;
				case QuestTypeEnum.SHIP_SEND_COUNT:
					quest.Count = spotVO.ShipSentCount;
					break;
				case QuestTypeEnum.SHIP_CATCH_FISH:
					quest.Count = spotVO.ShipFishCount;
					break;
				}
	
				// A quest type not handled above keeps its previous Count. Reaching the Counter,
				// for example Count 10 against Counter 10, makes the quest pending.
				if (quest.Count >= quest.Definiton.Counter) {
					SetQuestRewardPending(quest);
				} 
			}
		}

		private void SetQuestRewardPending(QuestVO questVO) {
			// Repeated calls are ignored, so the popup and the signal fire once per quest.
			if (questVO.QuestStatus != QuestStatusEnum.OPEN)
				return;

			questVO.QuestStatus = QuestStatusEnum.REWARD_PENDING;

			var popUpProperties = new QuestCompletePopupProperties (questVO);
			openPopupSignal.Fire (
				new OpenPopupSignal.Parameter(PopupNameEnum.QuestCompletePopup, popUpProperties));

			spotQuestUpdatedSignal.Fire(questVO);

			PersistModel ();
		}

		public void CloseQuest(QuestVO questVO) {
			// Only a pending quest can be closed; OPEN or COMPLETE quests are left unchanged.
			if (questVO.QuestStatus == QuestStatusEnum.REWARD_PENDING) {
				questVO.QuestStatus = QuestStatusEnum.COMPLETE;
				spotQuestUpdatedSignal.Fire(questVO);

				PersistModel ();
			}
		}

		/// <summary>
		/// Counts OPEN quests across all spots; pending and completed quests are not included.
		/// </summary>
		public int GetOpenSpotQuestsInGame() {
			int notifierCount = 0;
			
			foreach (var pair in SpotQuestMap) {
				List <QuestVO> quests = pair.Value.QuestList;
				foreach (var quest in quests) {	
					if (quest.IsQuestOpen()) {
						notifierCount++;
					}
				}
			}
			return notifierCount;
		}

		public override QuestServicePO GetPO()
		{
			QuestServicePO questServicePO = new QuestServicePO();

			foreach (var pair in SpotQuestMap) {
				int spotId = pair.Key;

				List <QuestVO> quests = pair.Value.QuestList;
				int questCount = 0;

				List <QuestPO> questPOList = new List<QuestPO>();
				foreach (var quest in quests) {	
					// Only non-OPEN quests are stored, so a quest missing from the save keeps its
					// initial status on load. Count is not saved; it is recomputed from the spot.
					if (quest.QuestStatus != QuestStatusEnum.OPEN) {
						questPOList.Add(quest.GetPO());
						questCount++;
					}
				}

				// Spots with no stored quest are left out of the PO entirely.
				if (questCount > 0) {
					questServicePO.SpotQuests.Add(spotId, questPOList);
				}
			}
		
			return questServicePO;
		}

		public override void FillFromPO(QuestServicePO po) {
			if (po.SpotQuests == null) {
				return;
			}

			foreach(var pair in po.SpotQuests) {
				var spotId = pair.Key;
				var questPOList = pair.Value;

				QuestListVO questLisVO = GetQuestListForSpot(spotId);
				// Saved spot ids or quest ids that are no longer in the definitions are skipped.
				if (questLisVO == null) {
					continue;
				}

				foreach(var questPO in questPOList) {
					QuestVO questVO = questLisVO.GetQuest(questPO.Id);
					if (questVO != null) {
						questVO.FillFromPO(questPO);
					}
				}
			}
		}

	}

	/// <summary>
	/// One quest instance: its definition, the spot that owns it, its lifecycle status and its
	/// current progress count.
	/// </summary>
	public class QuestVO {

		public QuestItem Definiton;
		public int SpotId;

		public QuestStatusEnum QuestStatus;

		public int Count;

		public bool IsQuestOpen() {
			return (QuestStatus == QuestStatusEnum.OPEN);
		}

		public void FillFromPO(QuestPO po) {
			// Restores only the status, by casting the saved integer back to the enum.
			QuestStatus = (QuestStatusEnum)po.Status;
		}

		public QuestPO GetPO() {
			QuestPO po = new QuestPO() {
				Id=Definiton.QuestId,
				Status=(int)QuestStatus
			};

			return po;
		}
	}
	
	public class QuestListVO {
		public readonly int SpotId;
		
		public readonly List <QuestVO> QuestList;

		public QuestListVO(int spotId, List <QuestVO> questList) {
			SpotId = spotId;
			QuestList = questList;
		}
		
		public float GetCompleteionRate() {
			// Every non-OPEN quest counts as done, including REWARD_PENDING. For example, 2
			// non-open quests out of 5 give 0.4.
			return (float)GetCompletedQuestCount() / (float)GetTotalQuestCount();
		}
		
		public int GetTotalQuestCount() {
			return QuestList.Count;
		}
		
		public int GetCompletedQuestCount() {
			return QuestList.Count(quest => quest.QuestStatus != QuestStatusEnum.OPEN);
		}


		public int GetPendingQuestRewardCount() {
			return QuestList.Count(quest => quest.QuestStatus == QuestStatusEnum.REWARD_PENDING);
		}

		public QuestVO GetQuest(int questId) {
			return QuestList.Find(q => q.Definiton.QuestId == questId);
		}
	}
}
