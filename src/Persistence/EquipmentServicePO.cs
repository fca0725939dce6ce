using System;
using System.Collections.Generic;

namespace Briletec.Persistence
{
    /// <summary>
    /// Saved equipment: every equipment part or consumable, and the unlocked equipment sets.
    /// </summary>
    [Serializable]
    public class EquipmentServicePO : PersistentObject
    {
        public List<EquipmentPO> EquipmentList = new List<EquipmentPO>();
        public List<EquipmentSetPO> EquipmentSetList = new List<EquipmentSetPO>();
    }

    /// <summary>
    /// One equipment: collected cards, card level and the amount owned (consumables).
    /// </summary>
    [Serializable]
    public class EquipmentPO
    {
        public int Id;
        public int Cards;
        public int Level;
        public int Amount;
    }

    /// <summary>
    /// One unlocked set: EnvironmentCategory holds the EnvironmentCategoryEnum value as an int,
    /// BaitId the bait chosen for it.
    /// </summary>
    [Serializable]
    public class EquipmentSetPO
    {
        public int EnvironmentCategory;
        public int BaitId;
    }
}
