/*
 * Turns game events into progress on timed quest items. Signal handlers registered in Initialize,
 * and public On methods called from other code, pick the matching items from TimedQuestService.
 * Every increment goes through AddToCounter, which drops it while the player is below the timed
 * quest level. A successful catch is matched per quest type against the fish's rarity, size, id
 * and record flag on daily and weekly items, and then advances at most one daily challenge item.
 * Completing a spot quest, a daily challenge list or a daily quest list is itself counted as
 * progress.
 */
using System.Collections.Generic;
using Briletec.Persistence;
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class TimedQuestObserverService : IInitializable
	{
		[Inject]
		private PlayerService playerService;
		[Inject]
		private TimedQuestService timedQuestService;
		[Inject]
		private CatchFishResultSignal catchFishResultSignal;
		[Inject]
		private UseBoosterSignal useBoosterSignal;
		[Inject]
		private UpgradeEquipmentCardResultSignal upgradeEquipmentCardResultSignal;
		[Inject]
		private UpgradeFishCardResultSignal upgradeFishCardResultSignal;
		[Inject]
		private SpotQuestUpdatedSignal spotQuestUpdatedSignal;

		/// <summary>
		/// Subscribes the five signal handlers. Events raised before Zenject calls this are not
		/// counted.
		/// </summary>
		public void Initialize()
		{
			catchFishResultSignal.Listen(OnCatchFishResult);
			useBoosterSignal.Listen(OnUseBooster);
			upgradeEquipmentCardResultSignal.Listen(OnUpgradeEquipmentCardResult);
			upgradeFishCardResultSignal.Listen(OnUpgradeFishCardResult);
			spotQuestUpdatedSignal.Listen(OnSpotQuestUpdated);

		}

		/// <summary>
		/// Credits every item of the given type in any category. TimedQuestService.AddToCounter
		/// ignores items that are not OPEN, so finished items are left as they are.
		/// </summary>
		private void CountForQuestType(TimedQuestTypeEnum timedQuestTypeEnum, int amount)
		{
			List<TimedQuestItemVO> questList = timedQuestService.GetAllTimedQuestItemVO(timedQuestTypeEnum);
			foreach (TimedQuestItemVO timedQuestItemVO in questList) {
				AddToCounter(timedQuestItemVO, amount);
			}
		}

		/// <summary>
		/// Level gate shared by every counting path. Below LevelRestrictions.MinLevelTimedQuests
		/// the increment is dropped, not kept for later.
		/// </summary>
		public void AddToCounter(TimedQuestItemVO timedQuestItemVO, int value)
		{
			if (!playerService.IsAtLeastLevel(LevelRestrictions.MinLevelTimedQuests)) {
				return;
			}
			timedQuestService.AddToCounter(timedQuestItemVO, value);
		}

		private void OnCatchFishResult(CatchFishResultSignal.CatchFishResultVO catchFishResultVO)
		{
			// A failed catch never counts toward any quest.
			if (!catchFishResultVO.Success) {
				return;
			}

			FishLevelItem fishLevelItem = catchFishResultVO.FishLevelItem;
			FishVO fishVO = fishLevelItem.FishVO;

			List<TimedQuestItemVO> questList = new List<TimedQuestItemVO>();
			// Only daily and weekly lists are scanned here. Daily challenge items are handled
			// separately by CountDailyChallange.
			questList.AddRange(timedQuestService.GetTimedQuestList(TimedQuestCategoryEnum.DAILY_QUEST).QuestList);
			questList.AddRange(timedQuestService.GetTimedQuestList(TimedQuestCategoryEnum.WEEKLY_QUEST).QuestList);
			foreach (TimedQuestItemVO timedQuestItemVO in questList) {
				switch (timedQuestItemVO.TimedQuestType) {
					case TimedQuestTypeEnum.FISH_COUNT:
						AddToCounter(timedQuestItemVO, 1);
						break;
					case TimedQuestTypeEnum.FISH_COUNT_RARITY:
						// Here CounterSpecificId is a minimum rarity. For example, an id of 2
						// counts fish whose rarity value is 2 or higher.
						if ((int)fishVO.Rarity >= timedQuestItemVO.CounterSpecificId) {
							AddToCounter(timedQuestItemVO, 1);
						}

						break;
					case TimedQuestTypeEnum.FISH_COUNT_SIZE:
						// Same minimum-threshold rule, applied to the enum value of the caught
						// size.
						if ((int) fishLevelItem.Size >= timedQuestItemVO.CounterSpecificId) {
							AddToCounter(timedQuestItemVO, 1);
						}

						break;
					case TimedQuestTypeEnum.CATCH_BOSSFISH:
						if (fishVO.Rarity == RarityEnum.SUPREME) {
							AddToCounter(timedQuestItemVO, 1);
						}

						break;
					case TimedQuestTypeEnum.CATCH_RECORD:
						// Needs CatchCounter above 1 as well as a record flag, so a record
						// reported while the counter is still 1 does not count.
						if (fishVO.CatchCounter > 1 && fishLevelItem.IsRecord) {
							AddToCounter(timedQuestItemVO, 1);
						}

						break;
					case TimedQuestTypeEnum.FISH_COUNT_ID:
						if (fishVO.ItemId == timedQuestItemVO.CounterSpecificId) {
							AddToCounter(timedQuestItemVO, 1);
						}

						break;
					// Spot quest completion is credited through OnSpotQuestUpdated, not by
					// catches.
					case TimedQuestTypeEnum.COMPLETE_SPOT_QUEST: break;
					default: break;
				}
			}

			// Runs for every successful catch, after the daily and weekly items.
			CountDailyChallange(fishVO);
		}

		private void CountDailyChallange(FishVO fishVO)
		{
			TimedQuestListVO timedQuestListVO = timedQuestService.GetTimedQuestList(TimedQuestCategoryEnum.DAILY_CHALLENGE);
			foreach (TimedQuestItemVO timedQuestItemVO in timedQuestListVO.QuestList) {
				// Unlike the loop above, only OPEN items are considered, and the method returns at
				// the first match. One catch therefore advances at most one challenge item, even
				// if several share the fish id.
				if (timedQuestItemVO.TimedQuestType == TimedQuestTypeEnum.FISH_COUNT_ID &&
					timedQuestItemVO.QuestStatus == QuestStatusEnum.OPEN &&
					fishVO.ItemId == timedQuestItemVO.CounterSpecificId) {
					AddToCounter(timedQuestItemVO, 1);
					return;
				}
			}
		}


		private void OnUseBooster(UseBoosterSignal.Parameter parameter)
		{
			CountForQuestType(TimedQuestTypeEnum.USE_BOOSTER, 1);
		}

		private void OnUpgradeEquipmentCardResult(UpgradeEquipmentCardResultSignal.Parameter parameter)
		{
			if (parameter.Success) {
				CountForQuestType(TimedQuestTypeEnum.UPGRADE_EQUIPMENT, 1);
			}
		}

		private void OnUpgradeFishCardResult(UpgradeFishCardResultSignal.Parameter parameter)
		{
			if (parameter.Success) {
				CountForQuestType(TimedQuestTypeEnum.RESEARCH_FISH, 1);
			}
		}

		private void OnSpotQuestUpdated(QuestVO questVO)
		{
			// Only an update that reports REWARD_PENDING counts; other spot quest updates are
			// ignored.
			if (questVO.QuestStatus == QuestStatusEnum.REWARD_PENDING) {
				OnCompleteSpotQuest();
			}
		}


		public void OnCollectSc(int amount)
		{
			// The amount is added as given, so one call can move a counter many steps. The service
			// then caps the counter at its target.
			CountForQuestType(TimedQuestTypeEnum.SC_COUNT, amount);
		}

		public void OnPerfectCast()
		{
			CountForQuestType(TimedQuestTypeEnum.PERFECT_CAST, 1);
		}

		public void OnPerfectRun()
		{
			CountForQuestType(TimedQuestTypeEnum.PERFECT_RUN, 1);
		}

		public void OnShipSend()
		{
			CountForQuestType(TimedQuestTypeEnum.SEND_SHIP, 1);
		}

		public void OnShipCollect(ShipRewardVO shipRewardVO)
		{
			// Scans items of all categories and adds the ship's equipment or fish count. A zero
			// count still reaches AddToCounter, which fires an update and saves for open items.
			List<TimedQuestItemVO> questList = timedQuestService.GetAllTimedQuestItemVO();
			foreach (TimedQuestItemVO timedQuestItemVO in questList) {
				switch (timedQuestItemVO.TimedQuestType) {
					case TimedQuestTypeEnum.SHIP_CATCH_EQUIPMENT:
						AddToCounter(timedQuestItemVO, shipRewardVO.EquipmentCount);
						break;
					case TimedQuestTypeEnum.SHIP_CATCH_FISH:
						AddToCounter(timedQuestItemVO, shipRewardVO.FishCount);
						break;
				}
			}
		}

		public void OnUseBait()
		{
			CountForQuestType(TimedQuestTypeEnum.USE_BAIT, 1);
		}

		public void OnCollectXP(int amount)
		{
			CountForQuestType(TimedQuestTypeEnum.COLLECT_XP, amount);
		}

		private void OnCompleteSpotQuest()
		{
			CountForQuestType(TimedQuestTypeEnum.COMPLETE_SPOT_QUEST, 1);
		}

		/// <summary>
		/// Called by TimedQuestService when a daily challenge list first becomes REWARD_PENDING.
		/// This advances quests of type COMPLETE_DAILY_CHALLENGE.
		/// </summary>
		public void OnCompleteDailyChallange()
		{
			CountForQuestType(TimedQuestTypeEnum.COMPLETE_DAILY_CHALLENGE, 1);
		}

		/// <summary>
		/// Called by TimedQuestService when a daily quest list first becomes REWARD_PENDING.
		/// </summary>
		public void OnCompleteDailyQuest()
		{
			CountForQuestType(TimedQuestTypeEnum.COMPLETE_DAILY_QUEST, 1);
		}
	}
}
