using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// The default level: fish of the spot, soft currency, by chance hard currency and an
    /// equipment card, each on its own random cell apart from the start cell. The equipment
    /// set's stats act on the fish (the percentages raised by the cast bonus): better rarities and
    /// sizes, an extra fish, a minimum rarity, the catch of the day and the boss fish.
    /// </summary>
    public class LevelGenerator : AbstractTutorialLevelGenerator, ILevelGenerator
    {
        private const int FishCount = 3;
        private const int ScItemCount = 4;
        private const int ScAmountMin = 3;
        private const int ScAmountMax = 8;
        private const float HcChance = 0.25f;
        private const int HcAmountMax = 2;
        private const float EquipmentChance = 0.25f;
        private const float RevealFishChance = 0.2f;

        /// <summary>
        /// Weights of the size categories D to S before the size bonus.
        /// </summary>
        private static readonly List<int> SizeWeights = new List<int> { 50, 25, 15, 7, 3 };

        [Inject] private EquipmentService equipmentService;
        [Inject] private TimedQuestService timedQuestService;

        public GeneratedLevel GenerateLevel(SpotVO spotVO, Vector2 startPosition, EquipmentSetVO equipmentSetVO, bool spawnBossFishPossible, bool spawnBossFish, CastResult castResult)
        {
            GeneratedLevel result = new GeneratedLevel(BalancingValues.COLUMNS, BalancingValues.ROWS)
            {
                StartPosition = startPosition,
                TeaseStartItems = BalancingValues.GetCastTeaseItems(castResult),
                RevealFleeingFishChance = RevealFishChance,
                RevealIncommingFishChance = RevealFishChance
            };

            var rand = new System.Random();
            EquipmentSetStatsVO stats = equipmentSetVO.GetFullEquipmentSetStats();
            float castBonus = BalancingValues.GetCastStatBonus(castResult);

            var items = new List<ILevelItem>();
            var fishIds = new List<int>();
            if (spawnBossFish || spawnBossFishPossible && Roll(rand, stats.GetEquipmentStatValue(EquipmentStatEnum.BossFishGuaranty) * castBonus))
            {
                fishIds.Add(spotVO.Definition.BossFishId);
            }
            if (Roll(rand, stats.GetEquipmentStatValue(EquipmentStatEnum.CatchOfTheDayGuaranty) * castBonus))
            {
                List<int> catchOfTheDay = timedQuestService.GetDailyChallangeFishIds().FindAll(id => spotVO.Definition.FishInSpot.IdList.Contains(id));
                if (catchOfTheDay.Count > 0)
                {
                    fishIds.Add(catchOfTheDay.GetRandomElement(rand));
                }
            }
            int fishCount = FishCount + (Roll(rand, stats.GetEquipmentStatValue(EquipmentStatEnum.FishTileDistributionBonus) * castBonus) ? 1 : 0);
            AddRolledFishIds(fishIds, fishCount, spotVO, rand,
                stats.GetEquipmentStatValue(EquipmentStatEnum.FishRarityDistributionBonus) * castBonus,
                (RarityEnum) (int) stats.GetEquipmentStatValue(EquipmentStatEnum.MinRarityGuaranty));

            float sizeBonus = stats.GetEquipmentStatValue(EquipmentStatEnum.FishSizeDistributionBonus) * castBonus;
            foreach (int fishId in fishIds)
            {
                items.Add(BuildFishLevelItem(fishId, spotVO.Definition.Id, RollSizeCategory(fishService.GetFish(fishId), rand, sizeBonus)));
            }

            for (int i = 0; i < ScItemCount; i++)
            {
                items.Add(BuildSoftCurrencyLevelItem(rand.Next(ScAmountMin, ScAmountMax + 1)));
            }
            if (rand.NextDouble() < HcChance)
            {
                items.Add(BuildHardCurrencyLevelItem(rand.Next(1, HcAmountMax + 1)));
            }
            if (rand.NextDouble() < EquipmentChance)
            {
                EquipmentItem equipmentItem = BuildEquipmentLevelItem(spotVO, rand);
                if (equipmentItem != null)
                {
                    items.Add(equipmentItem);
                }
            }

            // The start cell is opened when the level starts, so it stays empty.
            List<Vector2> freePositions = result.GetFreePositions();
            freePositions.Remove(startPosition);
            freePositions.Shuffle(rand);
            for (int i = 0; i < items.Count && i < freePositions.Count; i++)
            {
                result.AddLevelItem(freePositions[i], items[i]);
            }

            return result;
        }

        /// <summary>
        /// True with the given chance in percent.
        /// </summary>
        private static bool Roll(System.Random rand, float percent)
        {
            return rand.NextDouble() * 100 < percent;
        }

        /// <summary>
        /// Fills up to fishCount with the spot's fish other than the boss, rolled by the spot's
        /// rarity weights: rarities without such fish get none, the rarity bonus (percent) raises
        /// those above common, and the first rolled fish is at least of the minimum rarity where
        /// the spot has one.
        /// </summary>
        private void AddRolledFishIds(List<int> fishIds, int fishCount, SpotVO spotVO, System.Random rand, float rarityBonus, RarityEnum minRarity)
        {
            List<FishVO> spotFish = fishService.GetFishList(spotVO.Definition.FishInSpot.IdList).FindAll(f => f.Definition.Id != spotVO.Definition.BossFishId);
            List<int> rarityWeights = spotVO.Definition.FishRarityDistribution.IdList
                .Select((weight, rarity) => !spotFish.Any(f => (int) f.Rarity == rarity) ? 0
                    : Mathf.RoundToInt(rarity > 0 ? weight * (1 + rarityBonus / 100f) : weight))
                .ToList();
            if (rarityWeights.Sum() == 0)
            {
                return;
            }

            List<FishVO> raised = spotFish.FindAll(f => f.Rarity >= minRarity);
            for (int i = 0; fishIds.Count < fishCount; i++)
            {
                var rarity = (RarityEnum) RandomHelper.WeightedRandom(rand, rarityWeights);
                List<FishVO> candidates = spotFish.FindAll(f => f.Rarity == rarity);
                if (i == 0 && rarity < minRarity && raised.Count > 0)
                {
                    candidates = raised;
                }
                fishIds.Add(candidates.GetRandomElement(rand).Definition.Id);
            }
        }

        /// <summary>
        /// Sizes above D gain the size bonus in percent; a fish grows no larger than its research
        /// (card) level allows.
        /// </summary>
        private FishSizeCategoryEnum RollSizeCategory(FishVO fishVO, System.Random rand, float sizeBonus)
        {
            int maxSize = (int) fishVO.GetMaxSizeCategory(fishVO.CollectionCard.Level.CurrentLevel);
            List<int> weights = SizeWeights
                .Select((weight, size) => size > maxSize ? 0 : Mathf.RoundToInt(size > 0 ? weight * (1 + sizeBonus / 100f) : weight))
                .ToList();
            return (FishSizeCategoryEnum) RandomHelper.WeightedRandom(rand, weights);
        }

        /// <summary>
        /// One card of a droppable part (no bait) of the spot's environment, its rarity rolled by
        /// the spot's rarity weights as ship catches are; null when no part has that rarity.
        /// </summary>
        private EquipmentItem BuildEquipmentLevelItem(SpotVO spotVO, System.Random rand)
        {
            var rarity = (RarityEnum) RandomHelper.WeightedRandom(rand, spotVO.Definition.FishRarityDistribution.IdList);
            List<EquipmentVO> candidates = equipmentService.EquipmentCollection.Values
                .Where(e => e.Definition.EnvironmentCategory == spotVO.Definition.EnvironmentCategory && e.Definition.CanDrop
                            && e.Definition.EquipmentType != EquipmentTypeEnum.BAIT && e.Definition.Rarity == rarity)
                .ToList();
            if (candidates.Count == 0)
            {
                return null;
            }
            return new EquipmentItem
            {
                EquipmentVO = candidates.GetRandomElement(rand),
                Amount = 1
            };
        }
    }
}
