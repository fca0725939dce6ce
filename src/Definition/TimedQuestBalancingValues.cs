/*
 * Holds fixed balancing values for timed quests and maps a quest type to the matching column of a
 * daily or weekly definition record. The per-rarity counts and reward currencies are constants,
 * and the pools group daily quest types by activity. Each getter is a switch from quest type to
 * one column of the record. The four daily getters read the target, amount, item id and item type
 * of the same quest, and the four weekly ones do the same for weekly records. A type without a
 * case falls through to 0, or to CURRENCY for item types.
 */
using System.Collections.Generic;

namespace Briletec.Definition
{
public class TimedQuestBalancingValues
{
	/// <summary>
	/// All three counts are 1, so there is one daily challenge per rarity; only epic pays HC.
	/// </summary>
	public static readonly int DailyChallangeCountCommon = 1;
	public static readonly int DailyChallangeCountRare = 1;
	public static readonly int DailyChallangeCountEpic = 1;
	public static readonly CurrencyType DailyChallangeRewardTypeCommon = CurrencyType.SC;
	public static readonly CurrencyType DailyChallangeRewardTypeRare = CurrencyType.SC;
	public static readonly CurrencyType DailyChallangeRewardTypeEpic = CurrencyType.HC;

	/// <summary>
	/// The pools are plain static lists, so every caller shares one instance and any change to one
	/// is seen everywhere. Across all five pools there are eleven distinct types, and each has a
	/// case in every daily getter below.
	/// </summary>
	public static List<TimedQuestTypeEnum> DailyPoolCatchfish = new List<TimedQuestTypeEnum>{
		TimedQuestTypeEnum.FISH_COUNT,
		TimedQuestTypeEnum.SC_COUNT,
		TimedQuestTypeEnum.PERFECT_CAST,
		TimedQuestTypeEnum.PERFECT_RUN,
	};

	public static List<TimedQuestTypeEnum> DailyPoolConsume = new List<TimedQuestTypeEnum>{
		TimedQuestTypeEnum.USE_BAIT,
		TimedQuestTypeEnum.USE_BOOSTER,
	};

	public static List<TimedQuestTypeEnum> DailyPoolUpgrade = new List<TimedQuestTypeEnum>{
		TimedQuestTypeEnum.RESEARCH_FISH,
		TimedQuestTypeEnum.UPGRADE_EQUIPMENT,
	};

	public static List<TimedQuestTypeEnum> DailyPoolShip = new List<TimedQuestTypeEnum>{
		TimedQuestTypeEnum.SEND_SHIP,
		TimedQuestTypeEnum.SHIP_CATCH_FISH,
	};

	/// <summary>
	/// Holds DailyPoolShip's two types plus SHIP_CATCH_EQUIPMENT, the only type found in no other
	/// pool.
	/// </summary>
	public static List<TimedQuestTypeEnum> DailyPoolShipExtended = new List<TimedQuestTypeEnum>{
		TimedQuestTypeEnum.SEND_SHIP,
		TimedQuestTypeEnum.SHIP_CATCH_FISH,
		TimedQuestTypeEnum.SHIP_CATCH_EQUIPMENT,
	};

	/// <summary>
	/// Returns the target count a daily quest of the given type needs, read from the definition's
	/// column of the same name; for example, PERFECT_CAST returns definition.PERFECT_CAST. The four
	/// daily getters share one case list, so a new daily type needs a case in each of them.
	/// </summary>
	public static int GetDailyQuestCounter(DailyQuestDefinition definition, TimedQuestTypeEnum timedQuestTypeEnum)
	{
		switch (timedQuestTypeEnum) {
			case TimedQuestTypeEnum.FISH_COUNT:
				return definition.FISH_COUNT;
			case TimedQuestTypeEnum.SC_COUNT:
				return definition.SC_COUNT;
			case TimedQuestTypeEnum.PERFECT_CAST:
				return definition.PERFECT_CAST;
			case TimedQuestTypeEnum.PERFECT_RUN:
				return definition.PERFECT_RUN;
			case TimedQuestTypeEnum.USE_BAIT:
				return definition.USE_BAIT;
			case TimedQuestTypeEnum.USE_BOOSTER:
				return definition.USE_BOOSTER;
			case TimedQuestTypeEnum.RESEARCH_FISH:
				return definition.RESEARCH_FISH;
			case TimedQuestTypeEnum.UPGRADE_EQUIPMENT:
				return definition.UPGRADE_EQUIPMENT;
			case TimedQuestTypeEnum.SEND_SHIP:
				return definition.SEND_SHIP;
			case TimedQuestTypeEnum.SHIP_CATCH_FISH:
				return definition.SHIP_CATCH_FISH;
			case TimedQuestTypeEnum.SHIP_CATCH_EQUIPMENT:
				return definition.SHIP_CATCH_EQUIPMENT;
		}
		// Types without a daily column, such as COLLECT_XP or CATCH_BOSSFISH, land here, so a
		// target of 0 can mean the type is not a daily one.
		return 0;
	}
	
	/// <summary>
	/// Returns the reward quantity for the daily quest type, from its _AMOUNT column.
	/// </summary>
	public static int GetDailyQuestRewardAmount(DailyQuestDefinition definition, TimedQuestTypeEnum timedQuestTypeEnum)
	{
		switch (timedQuestTypeEnum) {
			case TimedQuestTypeEnum.FISH_COUNT:
				return definition.FISH_COUNT_AMOUNT;
			case TimedQuestTypeEnum.SC_COUNT:
				return definition.SC_COUNT_AMOUNT;
			case TimedQuestTypeEnum.PERFECT_CAST:
				return definition.PERFECT_CAST_AMOUNT;
			case TimedQuestTypeEnum.PERFECT_RUN:
				return definition.PERFECT_RUN_AMOUNT;
			case TimedQuestTypeEnum.USE_BAIT:
				return definition.USE_BAIT_AMOUNT;
			case TimedQuestTypeEnum.USE_BOOSTER:
				return definition.USE_BOOSTER_AMOUNT;
			case TimedQuestTypeEnum.RESEARCH_FISH:
				return definition.RESEARCH_FISH_AMOUNT;
			case TimedQuestTypeEnum.UPGRADE_EQUIPMENT:
				return definition.UPGRADE_EQUIPMENT_AMOUNT;
			case TimedQuestTypeEnum.SEND_SHIP:
				return definition.SEND_SHIP_AMOUNT;
			case TimedQuestTypeEnum.SHIP_CATCH_FISH:
				return definition.SHIP_CATCH_FISH_AMOUNT;
			case TimedQuestTypeEnum.SHIP_CATCH_EQUIPMENT:
				return definition.SHIP_CATCH_EQUIPMENT_AMOUNT;
		}
		// Unlisted types give a reward of 0.
		return 0;
	}

	/// <summary>
	/// Reads the _ITEM_ID column. Daily columns end in _ITEM_ID and _ITEM_TYPE, while weekly ones
	/// end in _ID and _TYPE, so the two switch sets name different properties.
	/// </summary>
	public static int GetDailyQuestRewardItemId(DailyQuestDefinition definition, TimedQuestTypeEnum timedQuestTypeEnum)
	{
		switch (timedQuestTypeEnum) {
			case TimedQuestTypeEnum.FISH_COUNT:
				return definition.FISH_COUNT_ITEM_ID;
			case TimedQuestTypeEnum.SC_COUNT:
				return definition.SC_COUNT_ITEM_ID;
			case TimedQuestTypeEnum.PERFECT_CAST:
				return definition.PERFECT_CAST_ITEM_ID;
			case TimedQuestTypeEnum.PERFECT_RUN:
				return definition.PERFECT_RUN_ITEM_ID;
			case TimedQuestTypeEnum.USE_BAIT:
				return definition.USE_BAIT_ITEM_ID;
			case TimedQuestTypeEnum.USE_BOOSTER:
				return definition.USE_BOOSTER_ITEM_ID;
			case TimedQuestTypeEnum.RESEARCH_FISH:
				return definition.RESEARCH_FISH_ITEM_ID;
			case TimedQuestTypeEnum.UPGRADE_EQUIPMENT:
				return definition.UPGRADE_EQUIPMENT_ITEM_ID;
			case TimedQuestTypeEnum.SEND_SHIP:
				return definition.SEND_SHIP_ITEM_ID;
			case TimedQuestTypeEnum.SHIP_CATCH_FISH:
				return definition.SHIP_CATCH_FISH_ITEM_ID;
			case TimedQuestTypeEnum.SHIP_CATCH_EQUIPMENT:
				return definition.SHIP_CATCH_EQUIPMENT_ITEM_ID;
		}
		// Returns 0 for types without a daily column, as the other daily getters do.
		return 0;
	}
	

	/// <summary>
	/// Reads the reward item type from the _ITEM_TYPE column.
	/// </summary>
	public static ItemTypeEnum GetDailyQuestRewardItemType(DailyQuestDefinition definition, TimedQuestTypeEnum timedQuestTypeEnum)
	{
		switch (timedQuestTypeEnum) {
			case TimedQuestTypeEnum.FISH_COUNT:
				return definition.FISH_COUNT_ITEM_TYPE;
			case TimedQuestTypeEnum.SC_COUNT:
				return definition.SC_COUNT_ITEM_TYPE;
			case TimedQuestTypeEnum.PERFECT_CAST:
				return definition.PERFECT_CAST_ITEM_TYPE;
			case TimedQuestTypeEnum.PERFECT_RUN:
				return definition.PERFECT_RUN_ITEM_TYPE;
			case TimedQuestTypeEnum.USE_BAIT:
				return definition.USE_BAIT_ITEM_TYPE;
			case TimedQuestTypeEnum.USE_BOOSTER:
				return definition.USE_BOOSTER_ITEM_TYPE;
			case TimedQuestTypeEnum.RESEARCH_FISH:
				return definition.RESEARCH_FISH_ITEM_TYPE;
			case TimedQuestTypeEnum.UPGRADE_EQUIPMENT:
				return definition.UPGRADE_EQUIPMENT_ITEM_TYPE;
			case TimedQuestTypeEnum.SEND_SHIP:
				return definition.SEND_SHIP_ITEM_TYPE;
			case TimedQuestTypeEnum.SHIP_CATCH_FISH:
				return definition.SHIP_CATCH_FISH_ITEM_TYPE;
			case TimedQuestTypeEnum.SHIP_CATCH_EQUIPMENT:
				return definition.SHIP_CATCH_EQUIPMENT_ITEM_TYPE;
		}
		// Unlisted types fall back to CURRENCY, so together with amount 0 and id 0 they read as an
		// empty currency reward.
		return ItemTypeEnum.CURRENCY;
	}

	/// <summary>
	/// Weekly counterpart of GetDailyQuestCounter, covering ten types. Only FISH_COUNT,
	/// RESEARCH_FISH, UPGRADE_EQUIPMENT and SEND_SHIP appear in both kinds; the other six, such as
	/// COMPLETE_DAILY_QUEST, have columns only in WeeklyQuestDefinition.
	/// </summary>
	public static int GetWeeklyQuestCounter(WeeklyQuestDefinition definition, TimedQuestTypeEnum timedQuestTypeEnum)
	{
		switch (timedQuestTypeEnum) {
			case TimedQuestTypeEnum.FISH_COUNT:
				return definition.FISH_COUNT;
			case TimedQuestTypeEnum.RESEARCH_FISH:
				return definition.RESEARCH_FISH;
			case TimedQuestTypeEnum.UPGRADE_EQUIPMENT:
				return definition.UPGRADE_EQUIPMENT;
			case TimedQuestTypeEnum.SEND_SHIP:
				return definition.SEND_SHIP;
			case TimedQuestTypeEnum.COMPLETE_DAILY_CHALLENGE:
				return definition.COMPLETE_DAILY_CHALLENGE;
			case TimedQuestTypeEnum.COMPLETE_DAILY_QUEST:
				return definition.COMPLETE_DAILY_QUEST;
			case TimedQuestTypeEnum.CATCH_BOSSFISH:
				return definition.CATCH_BOSSFISH;
			case TimedQuestTypeEnum.COMPLETE_SPOT_QUEST:
				return definition.COMPLETE_SPOT_QUEST;
			case TimedQuestTypeEnum.CATCH_RECORD:
				return definition.CATCH_RECORD;
			case TimedQuestTypeEnum.COLLECT_XP:
				return definition.COLLECT_XP;
		}
		// Daily-only types such as SC_COUNT or USE_BAIT return 0 here.
		return 0;
	}
	
	/// <summary>
	/// Reads the reward amount from the weekly _AMOUNT column, keyed by the same ten types as the
	/// weekly counter.
	/// </summary>
	public static int GetWeeklyQuestRewardAmount(WeeklyQuestDefinition definition, TimedQuestTypeEnum timedQuestTypeEnum)
	{
		switch (timedQuestTypeEnum) {
			case TimedQuestTypeEnum.FISH_COUNT:
				return definition.FISH_COUNT_AMOUNT;
			case TimedQuestTypeEnum.RESEARCH_FISH:
				return definition.RESEARCH_FISH_AMOUNT;
			case TimedQuestTypeEnum.UPGRADE_EQUIPMENT:
				return definition.UPGRADE_EQUIPMENT_AMOUNT;
			case TimedQuestTypeEnum.SEND_SHIP:
				return definition.SEND_SHIP_AMOUNT;
			case TimedQuestTypeEnum.COMPLETE_DAILY_CHALLENGE:
				return definition.COMPLETE_DAILY_CHALLENGE_AMOUNT;
			case TimedQuestTypeEnum.COMPLETE_DAILY_QUEST:
				return definition.COMPLETE_DAILY_QUEST_AMOUNT;
			case TimedQuestTypeEnum.CATCH_BOSSFISH:
				return definition.CATCH_BOSSFISH_AMOUNT;
			case TimedQuestTypeEnum.COMPLETE_SPOT_QUEST:
				return definition.COMPLETE_SPOT_QUEST_AMOUNT;
			case TimedQuestTypeEnum.CATCH_RECORD:
				return definition.CATCH_RECORD_AMOUNT;
			case TimedQuestTypeEnum.COLLECT_XP:
				return definition.COLLECT_XP_AMOUNT;
		}
		return 0;
	}

	/// <summary>
	/// Reads the _ID columns. It uses the same case list and 0 fallback as the other weekly
	/// getters, so a new weekly type needs a case in all four.
	/// </summary>
	public static int GetWeeklyQuestRewardItemId(WeeklyQuestDefinition definition, TimedQuestTypeEnum timedQuestTypeEnum)
	{
		switch (timedQuestTypeEnum) {
			case TimedQuestTypeEnum.FISH_COUNT:
				return definition.FISH_COUNT_ID;
			case TimedQuestTypeEnum.RESEARCH_FISH:
				return definition.RESEARCH_FISH_ID;
			case TimedQuestTypeEnum.UPGRADE_EQUIPMENT:
				return definition.UPGRADE_EQUIPMENT_ID;
			case TimedQuestTypeEnum.SEND_SHIP:
				return definition.SEND_SHIP_ID;
			case TimedQuestTypeEnum.COMPLETE_DAILY_CHALLENGE:
				return definition.COMPLETE_DAILY_CHALLENGE_ID;
			case TimedQuestTypeEnum.COMPLETE_DAILY_QUEST:
				return definition.COMPLETE_DAILY_QUEST_ID;
			case TimedQuestTypeEnum.CATCH_BOSSFISH:
				return definition.CATCH_BOSSFISH_ID;
			case TimedQuestTypeEnum.COMPLETE_SPOT_QUEST:
				return definition.COMPLETE_SPOT_QUEST_ID;
			case TimedQuestTypeEnum.CATCH_RECORD:
				return definition.CATCH_RECORD_ID;
			case TimedQuestTypeEnum.COLLECT_XP:
				return definition.COLLECT_XP_ID;
		}
		return 0;
	}

	/// <summary>
	/// Reads the _TYPE columns of WeeklyQuestDefinition.
	/// </summary>
	public static ItemTypeEnum GetWeeklyQuestRewardItemType(WeeklyQuestDefinition definition, TimedQuestTypeEnum timedQuestTypeEnum)
	{
		switch (timedQuestTypeEnum) {
			case TimedQuestTypeEnum.FISH_COUNT:
				return definition.FISH_COUNT_TYPE;
			case TimedQuestTypeEnum.RESEARCH_FISH:
				return definition.RESEARCH_FISH_TYPE;
			case TimedQuestTypeEnum.UPGRADE_EQUIPMENT:
				return definition.UPGRADE_EQUIPMENT_TYPE;
			case TimedQuestTypeEnum.SEND_SHIP:
				return definition.SEND_SHIP_TYPE;
			case TimedQuestTypeEnum.COMPLETE_DAILY_CHALLENGE:
				return definition.COMPLETE_DAILY_CHALLENGE_TYPE;
			case TimedQuestTypeEnum.COMPLETE_DAILY_QUEST:
				return definition.COMPLETE_DAILY_QUEST_TYPE;
			case TimedQuestTypeEnum.CATCH_BOSSFISH:
				return definition.CATCH_BOSSFISH_TYPE;
			case TimedQuestTypeEnum.COMPLETE_SPOT_QUEST:
				return definition.COMPLETE_SPOT_QUEST_TYPE;
			case TimedQuestTypeEnum.CATCH_RECORD:
				return definition.CATCH_RECORD_TYPE;
			case TimedQuestTypeEnum.COLLECT_XP:
				return definition.COLLECT_XP_TYPE;
		}
		// Uses the same CURRENCY fallback as the daily item type lookup.
		return ItemTypeEnum.CURRENCY;
	}
}
}
