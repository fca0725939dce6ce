using System.Collections.Generic;
using System.Linq;

namespace Briletec
{
    /// <summary>
    /// The equipment loadout of one environment: its rods, reels and lines, and the chosen
    /// consumable per consumable type (the bait).
    /// </summary>
    public class EquipmentSetVO : IItem
    {
        public readonly EnvironmentCategoryEnum EnvironmentCategory;
        public readonly List<EquipmentVO> Parts;
        public readonly Dictionary<EquipmentTypeEnum, EquipmentVO> Consumables = new Dictionary<EquipmentTypeEnum, EquipmentVO>();
        public bool IsUnlocked;

        public EquipmentSetVO(EnvironmentCategoryEnum environmentCategory, List<EquipmentVO> parts)
        {
            EnvironmentCategory = environmentCategory;
            Parts = parts;
        }

        public ItemTypeEnum ItemType => ItemTypeEnum.EQUIPMENT_SET;

        public int ItemId => (int)EnvironmentCategory;

        /// <summary>
        /// A whole set counts as epic, as its grant sound does.
        /// </summary>
        public RarityEnum Rarity => RarityEnum.EPIC;

        public EquipmentVO GetConsumableVO(EquipmentTypeEnum equipmentType)
        {
            return Consumables[equipmentType];
        }

        public List<EquipmentVO> GetEquipmentPartsForTypeStats(EquipmentTypeEnum equipmentType)
        {
            return Parts.FindAll(equipmentVO => equipmentVO.Definition.EquipmentType == equipmentType);
        }

        public IEquipmentStats GetEquipmentTypeStats(EquipmentTypeEnum equipmentType)
        {
            return new EquipmentSetStatsVO(GetEquipmentPartsForTypeStats(equipmentType));
        }

        public EquipmentSetStatsVO GetEquipmentSetStats()
        {
            return new EquipmentSetStatsVO(Parts);
        }

        /// <summary>
        /// The parts plus the chosen consumables, as used in the catch fight.
        /// </summary>
        public EquipmentSetStatsVO GetFullEquipmentSetStats()
        {
            return new EquipmentSetStatsVO(Parts.Concat(Consumables.Values));
        }
    }
}
