using System;
using System.Collections.Generic;
using Briletec.Definition;

namespace Briletec
{
    /// <summary>
    /// Runtime state of one fish (one per FishDefinition, owned by FishService): its collection
    /// card, catch statistics and value formulas. Values grow with the card level through the fish
    /// upgrade table, whose row index is the card level.
    /// </summary>
    public class FishVO : IItem
    {
        public readonly FishDefinition Definition;
        public readonly CollectionCardVO CollectionCard;
        private readonly List<FishUpgradeDefinition> upgradeDefinitions;

        public int CatchCounter;
        public float RecordSize;
        public FishSizeCategoryEnum RecordSizeCategory;

        public FishVO(FishDefinition definition, CollectionCardVO collectionCard, List<FishUpgradeDefinition> upgradeDefinitions)
        {
            Definition = definition;
            CollectionCard = collectionCard;
            this.upgradeDefinitions = upgradeDefinitions;
        }

        public ItemTypeEnum ItemType => ItemTypeEnum.FISH;

        public int ItemId => Definition.Id;

        public RarityEnum Rarity => Definition.Rarity;

        public float GetScValue(FishSizeCategoryEnum fishSizeCategory)
        {
            return GetScValue(fishSizeCategory, CollectionCard.Level.CurrentLevel);
        }

        public float GetXpGain(FishSizeCategoryEnum fishSizeCategory)
        {
            return GetXpGain(fishSizeCategory, CollectionCard.Level.CurrentLevel);
        }

        /// <summary>
        /// Largest size this fish can have at the given card level.
        /// </summary>
        public FishSizeCategoryEnum GetMaxSizeCategory(int cardLevel)
        {
            return upgradeDefinitions[cardLevel].MaxSizeCategory;
        }

        /// <summary>
        /// Mean value over the sizes possible at the card level (D up to its max size).
        /// </summary>
        public float GetAvarageScValue(int cardLevel)
        {
            return GetAverage(cardLevel, GetScValue);
        }

        public float GetAvarageXpGain(int cardLevel)
        {
            return GetAverage(cardLevel, GetXpGain);
        }

        private float GetAverage(int cardLevel, Func<FishSizeCategoryEnum, int, float> getValue)
        {
            float sum = 0;
            int maxSize = (int)GetMaxSizeCategory(cardLevel);
            for (int size = 0; size <= maxSize; size++)
            {
                sum += getValue((FishSizeCategoryEnum)size, cardLevel);
            }
            return sum / (maxSize + 1);
        }

        private float GetScValue(FishSizeCategoryEnum fishSizeCategory, int cardLevel)
        {
            return Definition.BaseScGain * BalancingValues.FISH_SELL_SIZE_FACTOR[(int)fishSizeCategory] * upgradeDefinitions[cardLevel].ScFactor;
        }

        private float GetXpGain(FishSizeCategoryEnum fishSizeCategory, int cardLevel)
        {
            return Definition.BaseXpGain * BalancingValues.FISH_XP_SIZE_FACTOR[(int)fishSizeCategory] * upgradeDefinitions[cardLevel].XpFactor;
        }
    }
}
