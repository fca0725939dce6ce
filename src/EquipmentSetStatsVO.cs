using System.Collections.Generic;
using System.Linq;

namespace Briletec
{
    /// <summary>
    /// Summed stats of a group of equipment.
    /// </summary>
    public class EquipmentSetStatsVO : IEquipmentStats
    {
        private readonly List<EquipmentVO> equipmentList;

        public EquipmentSetStatsVO(IEnumerable<EquipmentVO> equipmentList)
        {
            this.equipmentList = equipmentList.ToList();
        }

        public float GetEquipmentStatValue(EquipmentStatEnum equipmentStat)
        {
            return equipmentList.Sum(equipmentVO => equipmentVO.GetEquipmentStatValue(equipmentStat));
        }

        /// <summary>
        /// Mean of the three fight stats, on the same scale as each of them (the catch fight
        /// compares all four with the fish's FFF).
        /// </summary>
        public float GetEquipmentPowerLevel()
        {
            return (GetEquipmentStatValue(EquipmentStatEnum.Attack)
                    + GetEquipmentStatValue(EquipmentStatEnum.Strength)
                    + GetEquipmentStatValue(EquipmentStatEnum.Speed)) / 3f;
        }
    }
}
