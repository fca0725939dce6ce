/*
 * Turns the player's level and the current game state into a fresh TimedQuestListVO for one
 * category. GenerateQuest picks the definition row, then a category filler sets the run time and
 * finish reward and adds items through AddDailyChallenge or AddQuest. Both of those drop an item
 * that has nothing to target. The spot, fish, ship and equipment services decide which fish, pools
 * and random rewards are possible at that moment. InitDefinitions must run before GenerateQuest,
 * since the definition lists are null until then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briletec.Definition;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Builds new daily challenge, daily quest and weekly quest lists. The definition row is the
    /// one of the player's level (the last row for higher levels); FINISH_REWARD is the gacha box
    /// of a finished list. It only holds definitions and saves nothing.
    /// </summary>
    public class TimedQuestGenerator
    {
        [Inject] private PlayerService playerService;
        [Inject] private SpotService spotService;
        [Inject] private FishService fishService;
        [Inject] private EquipmentService equipmentService;
        [Inject] private ShipService shipService;

        /// <summary>
        /// These stay null until InitDefinitions runs; GetDefinitionForLevel indexes them by player
        /// level.
        /// </summary>
        private List<DailyChallengeDefinition> dailyChallengeDefinitions;
        private List<DailyQuestDefinition> dailyQuestDefinitions;
        private List<WeeklyQuestDefinition> weeklyQuestDefinitions;
        private readonly Random random = new Random();

        public void InitDefinitions(DailyChallengeDefinitionList dailyChallengeDefinitionList, DailyQuestDefinitionList dailyQuestDefinitionList, WeeklyQuestDefinitionList weeklyQuestDefinitionList)
        {
            dailyChallengeDefinitions = dailyChallengeDefinitionList.DailyChallengeDefinition;
            dailyQuestDefinitions = dailyQuestDefinitionList.DailyQuestDefinition;
            weeklyQuestDefinitions = weeklyQuestDefinitionList.WeeklyQuestDefinition;
        }

        /// <summary>
        /// A category the switch does not handle comes back with only its category set: no items
        /// and no reward.
        /// </summary>
        public TimedQuestListVO GenerateQuest(TimedQuestCategoryEnum timedQuestCategory)
        {
            var timedQuestListVO = new TimedQuestListVO { TimedQuestCategory = timedQuestCategory };
            switch (timedQuestCategory)
            {
                case TimedQuestCategoryEnum.DAILY_CHALLENGE:
                    FillDailyChallenge(timedQuestListVO, GetDefinitionForLevel(dailyChallengeDefinitions));
                    break;
                case TimedQuestCategoryEnum.DAILY_QUEST:
                    FillDailyQuest(timedQuestListVO, GetDefinitionForLevel(dailyQuestDefinitions));
                    break;
                case TimedQuestCategoryEnum.WEEKLY_QUEST:
                    FillWeeklyQuest(timedQuestListVO, GetDefinitionForLevel(weeklyQuestDefinitions));
                    break;
            }
            return timedQuestListVO;
        }

        private T GetDefinitionForLevel<T>(List<T> definitions)
        {
            // The level is used directly as the row index and clamped to the last row. With 10
            // rows, level 3 takes row 3 and level 15 takes row 9. An empty list gives index -1 and
            // throws.
            return definitions[Math.Min(playerService.PlayerLevel, definitions.Count - 1)];
        }

        /// <summary>
        /// One fish of each rarity (common, rare, epic) from the unlocked spots; a rarity with no
        /// such fish yet is left out.
        /// </summary>
        private void FillDailyChallenge(TimedQuestListVO timedQuestListVO, DailyChallengeDefinition definition)
        {
            timedQuestListVO.RunTimeInDays = 1;
            timedQuestListVO.Reward = new ProductItem(ItemTypeEnum.GACHA_BOX, definition.FINISH_REWARD);
            // Each item reward is currency, with its type and catch count taken from the balancing
            // values and its amount from the definition row.
            AddDailyChallenge(timedQuestListVO, RarityEnum.COMMON, TimedQuestBalancingValues.DailyChallangeCountCommon, TimedQuestBalancingValues.DailyChallangeRewardTypeCommon, definition.REWARD_COMMON);
            AddDailyChallenge(timedQuestListVO, RarityEnum.RARE, TimedQuestBalancingValues.DailyChallangeCountRare, TimedQuestBalancingValues.DailyChallangeRewardTypeRare, definition.REWARD_RARE);
            AddDailyChallenge(timedQuestListVO, RarityEnum.EPIC, TimedQuestBalancingValues.DailyChallangeCountEpic, TimedQuestBalancingValues.DailyChallangeRewardTypeEpic, definition.REWARD_EPIC);
        }

        private void AddDailyChallenge(TimedQuestListVO timedQuestListVO, RarityEnum rarity, int count, CurrencyType rewardType, int rewardAmount)
        {
            // Candidates are the unlocked fish ids whose rarity equals this one exactly, unlike
            // the at-least comparison SpotVO uses when counting catches.
            var fishIds = spotService.GetAllUnlockedFishIds().FindAll(fishId => fishService.GetFish(fishId).Rarity == rarity);
            // With no unlocked fish of this rarity the challenge is skipped, so a list can hold
            // fewer than three challenges.
            if (fishIds.Count == 0)
            {
                return;
            }

            // The target is a catch count of one specific fish, picked at random from the
            // candidates.
            timedQuestListVO.AddTimedQuestItemVO(new TimedQuestItemVO
            {
                TimedQuestType = TimedQuestTypeEnum.FISH_COUNT_ID,
                CounterTarget = count,
                CounterSpecificId = fishIds.GetRandomElement(random),
                Reward = new ProductItem(ItemTypeEnum.CURRENCY, (int)rewardType, rewardAmount)
            });
        }

        /// <summary>
        /// One quest type from each daily pool; the ship pool only once ships are enabled, with
        /// equipment catches when the ships can bring equipment. Types without a goal are left out.
        /// </summary>
        private void FillDailyQuest(TimedQuestListVO timedQuestListVO, DailyQuestDefinition definition)
        {
            timedQuestListVO.RunTimeInDays = 1;
            timedQuestListVO.Reward = new ProductItem(ItemTypeEnum.GACHA_BOX, definition.FINISH_REWARD);

            // Each pool contributes at most one item, so a daily list has three or four candidates
            // before AddQuest drops types whose counter is not positive.
            var pools = new List<List<TimedQuestTypeEnum>>
            {
                TimedQuestBalancingValues.DailyPoolCatchfish,
                TimedQuestBalancingValues.DailyPoolConsume,
                TimedQuestBalancingValues.DailyPoolUpgrade
            };
            if (shipService.IsShipFeatureEnabled())
            {
                // The extended ship pool is used once the total equipment catch over all ships is
                // above zero.
                pools.Add(shipService.GetTotalEquipmentCatchForAllShip() > 0 ? TimedQuestBalancingValues.DailyPoolShipExtended : TimedQuestBalancingValues.DailyPoolShip);
            }

            foreach (var pool in pools)
            {
                // The type is drawn without checking its goal; if this row's counter for it is
                // zero, that pool adds nothing and no redraw happens.
                var type = pool.GetRandomElement(random);
                AddQuest(timedQuestListVO, type, TimedQuestBalancingValues.GetDailyQuestCounter(definition, type),
                    TimedQuestBalancingValues.GetDailyQuestRewardItemType(definition, type),
                    TimedQuestBalancingValues.GetDailyQuestRewardItemId(definition, type),
                    TimedQuestBalancingValues.GetDailyQuestRewardAmount(definition, type));
            }
        }

        /// <summary>
        /// Every weekly quest type with a goal; ship quests only once ships are enabled.
        /// </summary>
        private void FillWeeklyQuest(TimedQuestListVO timedQuestListVO, WeeklyQuestDefinition definition)
        {
            timedQuestListVO.RunTimeInDays = 7;
            timedQuestListVO.Reward = new ProductItem(ItemTypeEnum.GACHA_BOX, definition.FINISH_REWARD);

            // Every value of the enum is offered; AddQuest keeps only the types with a positive
            // weekly counter in this row.
            foreach (TimedQuestTypeEnum type in Enum.GetValues(typeof(TimedQuestTypeEnum)))
            {
                // A type counts as a ship quest here if it is in the extended daily ship pool;
                // such types are skipped while ships are disabled.
                if (TimedQuestBalancingValues.DailyPoolShipExtended.Contains(type) && !shipService.IsShipFeatureEnabled())
                {
                    continue;
                }
                AddQuest(timedQuestListVO, type, TimedQuestBalancingValues.GetWeeklyQuestCounter(definition, type),
                    TimedQuestBalancingValues.GetWeeklyQuestRewardItemType(definition, type),
                    TimedQuestBalancingValues.GetWeeklyQuestRewardItemId(definition, type),
                    TimedQuestBalancingValues.GetWeeklyQuestRewardAmount(definition, type));
            }
        }

        private void AddQuest(TimedQuestListVO timedQuestListVO, TimedQuestTypeEnum type, int counterTarget, ItemTypeEnum rewardItemType, int rewardItemId, int rewardAmount)
        {
            // A zero or negative target means the row gives this type no goal, so no item is
            // added.
            if (counterTarget <= 0)
            {
                return;
            }

            // A reward id of 0 is replaced by a random one; for item types other than fish and
            // equipment, the id stays 0.
            timedQuestListVO.AddTimedQuestItemVO(new TimedQuestItemVO
            {
                TimedQuestType = type,
                CounterTarget = counterTarget,
                Reward = new ProductItem(rewardItemType, rewardItemId == 0 ? GetRandomRewardItemId(rewardItemType) : rewardItemId, rewardAmount)
            });
        }

        /// <summary>
        /// A reward id of 0 means a random one: any fish of the definitions, or droppable
        /// equipment of the current spot's environment.
        /// </summary>
        private int GetRandomRewardItemId(ItemTypeEnum itemType)
        {
            switch (itemType)
            {
                case ItemTypeEnum.FISH:
                    return fishService.GetFishList(EnvironmentCategoryEnum.ALL).GetRandomElement(random).ItemId;
                case ItemTypeEnum.EQUIPMENT:
                    // The environment is the one of spotService's current spot; equipment marked
                    // ALL qualifies for every environment, and only droppable equipment is drawn.
                    var environment = spotService.GetCurrentSpot().Definition.EnvironmentCategory;
                    return equipmentService.EquipmentCollection.Values
                        .Where(e => e.Definition.CanDrop && (e.Definition.EnvironmentCategory == environment || e.Definition.EnvironmentCategory == EnvironmentCategoryEnum.ALL))
                        .ToList().GetRandomElement(random).ItemId;
                default:
                    return 0;
            }
        }
    }
}
