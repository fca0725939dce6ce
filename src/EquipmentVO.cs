/*
 * Turns an equipment definition's stat fields into values per stat enum. Parts that are not
 * upgradeable, such as consumables, return the definition value as it is. Upgradeable parts
 * multiply it by the StatFactor of the upgrade table row for a card level. The current-level
 * overload passes the card's CurrentLevel, and the other overload lets callers ask about another
 * level, as the stat list does for the next upgrade. Amount is a plain field that EquipmentService
 * changes and saves.
 */
using System.Collections.Generic;
using Briletec.Definition;

namespace Briletec
{
    /// <summary>
    /// Runtime state of one equipment part or consumable (one per EquipmentDefinition, owned by
    /// EquipmentService): its collection card and the amount owned.
    /// </summary>
    public class EquipmentVO : IItem, IEquipmentStats
    {
        public readonly EquipmentDefinition Definition;
        public readonly CollectionCardVO CollectionCard;
        /// <summary>
        /// The same list object is handed to every EquipmentVO by EquipmentService.InitDefinitions;
        /// only the reference is stored.
        /// </summary>
        private readonly List<EquipmentUpgradeDefinition> upgradeDefinitions;

        public int Amount;

        public EquipmentVO(EquipmentDefinition definition, CollectionCardVO collectionCard, List<EquipmentUpgradeDefinition> upgradeDefinitions)
        {
            Definition = definition;
            CollectionCard = collectionCard;
            this.upgradeDefinitions = upgradeDefinitions;
        }

        public ItemTypeEnum ItemType => ItemTypeEnum.EQUIPMENT;

        public int ItemId => Definition.Id;

        public RarityEnum Rarity => Definition.Rarity;

        /// <summary>
        /// Consumables give their definition values; upgradeable parts give them times the factor
        /// of their card level (the upgrade table's row index is the card level).
        /// </summary>
        public float GetEquipmentStatValue(EquipmentStatEnum equipmentStat)
        {
            return GetEquipmentStatValue(equipmentStat, CollectionCard.Level.CurrentLevel);
        }

        /// <summary>
        /// For upgradeable parts cardLevel must be a valid row index, or the list indexer throws.
        /// Example: Attack 5 with a StatFactor of 1.5 in row 2 gives 7.5 at card level 2.
        /// </summary>
        public float GetEquipmentStatValue(EquipmentStatEnum equipmentStat, int cardLevel)
        {
            float value = GetDefinitionValue(equipmentStat);
            if (!Definition.IsUpgradeable)
            {
                return value;
            }
            return value * upgradeDefinitions[cardLevel].StatFactor;
        }

        private float GetDefinitionValue(EquipmentStatEnum equipmentStat)
        {
            switch (equipmentStat)
            {
                case EquipmentStatEnum.Attack:
                    return Definition.Attack;
                case EquipmentStatEnum.Strength:
                    return Definition.Strength;
                case EquipmentStatEnum.Speed:
                    return Definition.Speed;
                case EquipmentStatEnum.CritChance:
                    return Definition.CritChance;
                case EquipmentStatEnum.CritPower:
                    return Definition.CritPower;
                case EquipmentStatEnum.FishRarityDistributionBonus:
                    return Definition.FishRarityDistributionBonus;
                case EquipmentStatEnum.FishSizeDistributionBonus:
                    return Definition.FishSizeDistributionBonus;
                case EquipmentStatEnum.FishTileDistributionBonus:
                    return Definition.FishTileDistributionBonus;
                case EquipmentStatEnum.MinRarityGuaranty:
                    return Definition.MinRarityGuaranty;
                case EquipmentStatEnum.CatchOfTheDayGuaranty:
                    return Definition.CatchOfTheDayGuaranty;
                // Any enum value without its own case, BossFishGuaranty among them, reads
                // BossFishGuaranty.
                default:
                    return Definition.BossFishGuaranty;
            }
        }
    }
}
