/*
 * Static balancing data for the game: feature level gates, costs, timers, grid size, reward box
 * ids and booster settings, plus two small pieces of logic. An account's creation time picks
 * between two energy refill rates. A normalized cast value is sorted into a CastResult by one of
 * three threshold pairs, and that result's integer value then indexes the tease-item and
 * stat-bonus tables. The cast start table is laid out as 6 rows of 5 entries, matching ROWS and
 * COLUMNS. BalancingDefinitions groups one field for each loaded definition list.
 */
using System;
using System.Collections.Generic;

namespace Briletec
{
    /// <summary>
    /// Nothing in this class assigns these fields, so each one stays null until a caller sets it.
    /// </summary>
    public class BalancingDefinitions
    {
        public Definition.EquipmentDefinitionList EquipmentDefinitionList;
        public Definition.FishDefinitionList FishDefinitionList;
        public Definition.GachaBoxDefinitionList GachaBoxDefinitionList;
        public Definition.SpotDefinitionList SpotDefinitionList;
        public Definition.SpotQuestDefinitionList SpotQuestDefinitionList;
        public Definition.PlayerLevelDefinitionList PlayerLevelDefinitionList;
        public Definition.DailyChallengeDefinitionList DailyChallengeDefinitionList;
        public Definition.DailyQuestDefinitionList DailyQuestDefinitionList;
        public Definition.WeeklyQuestDefinitionList WeeklyQuestDefinitionList;
        public Definition.FishCardUpgradeDefinition.FishCardUpgradeDefinitionList FishCardUpgradeDefinitionList;
        public Definition.EquipmentCardUpgradeDefinition.EquipmentCardUpgradeDefinitionList EquipmentCardUpgradeDefinitionList;
        public Definition.EquipmentUpgradeDefinitionList EquipmentUpgradeDefinitionList;
        public Definition.FishUpgradeDefinitionList FishUpgradeDefinitionList;
        public Definition.ShipUpgradeDefinitionList ShipUpgradeDefinitionList;
    }

    /// <summary>
    /// Minimum player levels that unlock features. All members are static, so reading them never
    /// needs an instance.
    /// </summary>
    public class LevelRestrictions
    {
        public LevelRestrictions()
        {}

        public static readonly int MinLevelBaitUse = 4;
        public static readonly int MinLevelActivityChest = 6;
        public static readonly int MinLevelTimedChest = 7;
        public static readonly int MinLevelOfferPanel = 6;
        public static readonly int MinLevelBuyMoreMoves = 8;
        public static readonly int MinLevelHardCast = 10;
        public static readonly int MinLevelVideoBox = 7;
        public static readonly int MinLevelTimedQuests = 8;
        public static readonly int MinLevelRetryCatchNotFree = 9;
        public static readonly int MinLevelForPushNotifications = 5;
        public static readonly int MinLevelShareCatch = 2;
        /// <summary>
        /// The three rating prompt levels rise in order: 10, 15, then 17.
        /// </summary>
        public static readonly int FirstLevelRatingPromt = 10;
        public static readonly int SecondLevelRatingPromt = 15;
        public static readonly int ThirdLevelRatingPromt = 17;
    }

    public class BalancingValues
    {
        public BalancingValues()
        {}

        public static readonly int TURNS_PER_LEVEL = 10;

        public static readonly int RETRY_CATCH_COST_HC = 49;
        public static readonly int EXTRA_TURNS_COST = 9;
        public static readonly int EXTRA_TURNS_COUNT = 5;
        public static readonly int MAX_ENERGY = 5;

        /// <summary>
        /// Both refill rates are written as minutes times 60, which gives 900 and 1800.
        /// </summary>
        private static readonly int ENERGY_REFILL_RATE_SHORT = 15 * 60;
        private static readonly int ENERGY_REFILL_RATE_NORMAL = 30 * 60;
        private static readonly DateTime newUserdDateTime = DateTime.Parse("2017-11-01T00:00:00Z");

        /// <summary>
        /// Accounts created strictly before the fixed cutoff get the shorter rate of 900. A
        /// creation time equal to or later than the cutoff gets 1800.
        /// </summary>
        public static int GetEnergyRefillRate(DateTime accountCreationTime)
        {
            if (accountCreationTime < newUserdDateTime)
                return ENERGY_REFILL_RATE_SHORT;
            return ENERGY_REFILL_RATE_NORMAL;
        }

        public static readonly int START_HC = 0;
        public static readonly int START_SC = 0;

        public static readonly int COLUMNS = 5;
        public static readonly int ROWS = 6;

        public static readonly int DEFAULT_BAIT = 3300;
        public static readonly int START_BAIT = 3301;
        public static readonly int START_BAIT_AMOUNT = 0;

        /// <summary>
        /// These are parallel five-entry tables. Strength grows much faster than sell value or XP,
        /// reaching 6.0 at the last entry against 1.5 for the other two.
        /// </summary>
        public static readonly float[] FISH_SELL_SIZE_FACTOR = { 1.0f, 1.1f, 1.2f, 1.3f, 1.5f };
        public static readonly float[] FISH_XP_SIZE_FACTOR = { 1.0f, 1.1f, 1.2f, 1.3f, 1.5f };
        public static readonly float[] FISH_STRENGTH_SIZE_FACTOR = { 1.0f, 1.5f, 2.25f, 3.5f, 6.0f };

        /// <summary>
        /// The three weights sum to 100.
        /// </summary>
        public static List<int> LEVEL_COMPLETE_BONUSITEM_RARITY = new System.Collections.Generic.List<int>() { 75, 20, 5 };
        public static int LEVEL_COMPLETE_MAX_ITEM_COUNT = 1;

        public static readonly int MAX_SHIPS = 3;
        /// <summary>
        /// 3600 times 4 is 14400 and 3600 times 2 is 7200.
        /// </summary>
        public static readonly int SHIP_SEND_TIME_IN_SECONDS = 3600 * 4;
        public static readonly int FISHGROUND_RECOVERING_TIME_IN_SECONDS = 3600 * 2;
        /// <summary>
        /// 100 divided by 60 is about 1.667 per minute. At this rate, the 240 minutes in
        /// SHIP_SEND_TIME_IN_SECONDS come to 400.
        /// </summary>
        public static readonly float SHIP_SKIP_HC_COST_PER_MINUTE = 100.0f / 60.0f;

        /// <summary>
        /// There are three entries, the same number as MAX_SHIPS.
        /// </summary>
        public static readonly int[] FISHGROUNDS_FOR_SHIP_UNLOCK = { 1, 6, 11 };

        public static readonly int RETENTION_CHEST_LEVEL_LOW = 15;
        public static readonly int RETENTION_CHEST_LEVEL_MID = 25;

        public static readonly int ACTIVITY_CHEST_TARGET = 15;

        public static readonly int ACTIVITY_CHEST_REWARD_BOX_LOW = 9709;
        public static readonly int ACTIVITY_CHEST_REWARD_BOX_MID = 9710;
        public static readonly int ACTIVITY_CHEST_REWARD_BOX_HIGH = 9711;

        /// <summary>
        /// The five steps rise from 0 to 3600, and each stays below the 14400 held in
        /// TIMED_CHEST_WAIT_TIME_MAX.
        /// </summary>
        public static readonly int[] TIMED_CHEST_WAIT_TIMES = { 0, 60, 300, 900, 3600 };
        public static readonly int TIMED_CHEST_WAIT_TIME_MAX = 4 * 3600;

        public static readonly int TIMED_CHEST_REWARD_BOX_LOW = 9712;
        public static readonly int TIMED_CHEST_REWARD_BOX_MID = 9713;
        public static readonly int TIMED_CHEST_REWARD_BOX_HIGH = 9714;

        public static readonly int MARKET_REFRESH_COST_HC = 150;
        public static readonly int MARKET_OFFER_TIME_IN_SECONDS = 4 * 3600;
        public static readonly int MARKET_GACHA_BOX_REWARD_ID = 9000;
        public static readonly int MARKET_SELL_PRICE_HC = 1;

        public static readonly int MARKET_SURPLUS_MAX_OFFERS = 6;

        public static readonly int MARKET_SURPLUS_MAX_PRIO_OFFERS = 3;
        public static readonly int MARKET_SURPLUS_MIN_CARD_COUNT_FOR_PRIO = 10;
        public static readonly float MARKET_SURPLUS_PRIO_LIMIT_FACTOR = 0.33f;

        public static readonly int MARKET_SURPLUS_MIN_LIMIT = 3;
        public static readonly int MARKET_SURPLUS_MAX_LIMIT = 6;

        public static readonly float IMPOSSIBLE_WHEN_HARD_DIFFICULTY = 0.2f;
        public static readonly float IMPOSSIBLE_WHEN_HARD_BOOSTER_REDUCTION = 0.5f;

        /// <summary>
        /// Looking up a booster type that is not listed here with the indexer throws
        /// KeyNotFoundException. The four keys are exactly the four types split between
        /// GRID_BOOSTER and FIGHT_BOOSTER.
        /// </summary>
        public static readonly Dictionary<BoosterType, int> BOOSTER_COST = new Dictionary<BoosterType, int>()
        {
            { BoosterType.SONAR, 150 },
            { BoosterType.DYNAMITE, 250 },
            { BoosterType.SUPERPULL, 200 },
            { BoosterType.SLOWMO, 120 },
        };

        public static readonly int BAIT_ID_BOSSFISH = 3311;
        public static readonly int BAIT_ID_COTD = 3307;

        /// <summary>
        /// Sixteen ids, running in ascending order from 100 to 115.
        /// </summary>
        public static int[] SpotOrder = new int[] { 100, 101, 102, 103, 104, 105, 106, 107, 108, 109, 110, 111, 112, 113, 114, 115 };

        // BOOSTER
        public static readonly int BOOSTER_BUY_COUNT = 5;
        public static readonly int BOOSTER_START_COUNT = 0;
        public static readonly float BOOSTER_SUPER_PULL_STAMINA_REDUCTION = 0.6f;
        public static readonly float BOOSTER_SUPER_PULL_LINE_LENGTH = 0.6f;
        public static readonly int BOOSTER_SLOWMO_HIT_COUNT = 9999;

        public static List<BoosterType> GRID_BOOSTER = new List<BoosterType> { BoosterType.SONAR, BoosterType.DYNAMITE };
        public static List<BoosterType> FIGHT_BOOSTER = new List<BoosterType> { BoosterType.SUPERPULL, BoosterType.SLOWMO };

        // CAST
        public static readonly int[,] CastStartFields =
        {
            {0,0,0,0,0},
            {1,1,1,1,1},
            {1,2,2,2,1},
            {1,2,2,2,1},
            {1,1,1,1,1},
            {0,0,0,0,0}
        };

        // RETRY CATCH FIGHT START STAMINA (0.75f = 75%)
        public static readonly float RetryStartStaminaFactor = 0.75f;

        // Results
        public static readonly float CAST_THROW_TIME = 1.0f;
        /// <summary>
        /// Both tables have three entries and are indexed by a CastResult's integer value. Only
        /// results whose value is 0, 1 or 2 can be looked up; any other value throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static readonly int[] CastTeaseItems = { 1, 2, 3 };
        public static readonly float[] CastStatBonus = { 1f, 1.05f, 1.1f };

        /// <summary>
        /// Under the normal thresholds, 0.9 and above is PERFECT, values from 0.75 up to just under
        /// 0.9 are GOOD, and anything lower is OK.
        /// </summary>
        public static CastResult GetCastResultNormal(float value)
        {
            return GetCastResult(value, 0.9f, 0.75f);
        }

        /// <summary>
        /// With the easier thresholds of 0.7 and 0.4, a value of 0.8 is PERFECT here but only GOOD
        /// under GetCastResultNormal.
        /// </summary>
        public static CastResult GetCastResultEasy(float value)
        {
            return GetCastResult(value, 0.7f, 0.4f);
        }

        /// <summary>
        /// Tutorial thresholds are 0.5 and 0.1, so only values below 0.1 come out as OK.
        /// </summary>
        public static CastResult GetCastResultTutorial(float value)
        {
            return GetCastResult(value, 0.5f, 0.1f);
        }

        /// <summary>
        /// The result starts as OK and is raised when a limit is met. PERFECT must be checked
        /// first, because when limitPerfect is above limitGood, as with all three callers, any
        /// value reaching limitPerfect also reaches limitGood. NaN fails both comparisons and stays
        /// OK.
        /// </summary>
        private static CastResult GetCastResult(float value, float limitPerfect, float limitGood)
        {
            CastResult castResult = CastResult.OK;
            if (value >= limitPerfect)
            {
                castResult = CastResult.PERFECT;
            }
            else if (value >= limitGood)
            {
                castResult = CastResult.GOOD;
            }
            return castResult;
        }

        public static int GetCastTeaseItems(CastResult castResult)
        {
            return CastTeaseItems[(int)castResult];
        }

        public static float GetCastStatBonus(CastResult castResult)
        {
            return CastStatBonus[(int)castResult];
        }
    }
}
