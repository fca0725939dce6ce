using System;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace Briletec.Definition
{
    ///<summary>
    ///Definition of bonuses equipment has on Envrionemnt Categories and Rarity
    ///</summary>
    [XmlRootAttribute(ElementName = "EquipmentDefinition")]
    public class EquipmentDefinition
    {
        ///<summary>
        ///The Id of the equipment
        ///</summary>
        [XmlElementAttribute(ElementName = "Id")]
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// Enum values are matched by name in the XML; an unknown name makes XmlSerializer throw.
        /// </summary>
        [XmlElementAttribute(ElementName = "EquipmentType")]
        public EquipmentTypeEnum EquipmentType
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "Rarity")]
        public RarityEnum Rarity
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "EnvironmentCategory")]
        public EnvironmentCategoryEnum EnvironmentCategory
        {
            get;
            set;
        }

        ///<summary>
        ///Is the equipment limitless or does it break.
        ///</summary>
        [XmlElementAttribute(ElementName = "IsUnlimited")]
        public bool IsUnlimited
        {
            get;
            set;
        }

        ///<summary>
        ///Ist the equipment upgradeable
        ///</summary>
        [XmlElementAttribute(ElementName = "IsUpgradeable")]
        public bool IsUpgradeable
        {
            get;
            set;
        }

        ///<summary>
        ///Can this equipment drop from games for example gacha
        ///</summary>
        [XmlElementAttribute(ElementName = "CanDrop")]
        public bool CanDrop
        {
            get;
            set;
        }

        ///<summary>
        ///Percentage higher Chance to hit a fish
        ///</summary>
        [XmlElementAttribute(ElementName = "Attack")]
        public float Attack
        {
            get;
            set;
        }

        ///<summary>
        ///Percentage higher Chance to catch a berserked fish
        ///</summary>
        [XmlElementAttribute(ElementName = "Strength")]
        public float Strength
        {
            get;
            set;
        }

        ///<summary>
        ///Percentage higher chance to do an critical hits
        ///</summary>
        [XmlElementAttribute(ElementName = "CritPower")]
        public float CritPower
        {
            get;
            set;
        }

        ///<summary>
        ///Percentage higher chance to catch a better rarity fish
        ///</summary>
        [XmlElementAttribute(ElementName = "FishRarityDistributionBonus")]
        public float FishRarityDistributionBonus
        {
            get;
            set;
        }

        ///<summary>
        ///Chance reduction of a fish in a cast round (in milliseconds)
        ///</summary>
        [XmlElementAttribute(ElementName = "Speed")]
        public float Speed
        {
            get;
            set;
        }

        ///<summary>
        ///Chance in percentage to get the double capture reward for one fish (Critical hit)
        ///</summary>
        [XmlElementAttribute(ElementName = "CritChance")]
        public float CritChance
        {
            get;
            set;
        }

        /// <summary>
        /// Added to the chance of larger fish sizes; see BalancingValues.FISH_*_SIZE_FACTOR for the
        /// per-size multipliers.
        /// </summary>
        [XmlElementAttribute(ElementName = "FishSizeDistributionBonus")]
        public float FishSizeDistributionBonus
        {
            get;
            set;
        }

        ///<summary>
        ///Percentage Chance to hit the fish on the tile anyway if a hit is targeted on a tile.
        ///</summary>
        [XmlElementAttribute(ElementName = "FishTileDistributionBonus")]
        public float FishTileDistributionBonus
        {
            get;
            set;
        }

        ///<summary>
        ///Percentage Chance to jump one rarity level up in fish spawn.
        ///</summary>
        [XmlElementAttribute(ElementName = "MinRarityGuaranty")]
        public float MinRarityGuaranty
        {
            get;
            set;
        }

        ///<summary>
        ///Chance in percentage to guaranty the catch of the day.
        ///</summary>
        [XmlElementAttribute(ElementName = "CatchOfTheDayGuaranty")]
        public float CatchOfTheDayGuaranty
        {
            get;
            set;
        }

        ///<summary>
        ///Percentage Chance to spawn a bossfish.
        ///</summary>
        [XmlElementAttribute(ElementName = "BossFishGuaranty")]
        public float BossFishGuaranty
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Root of the equipment XML file; the Version integer travels with the list.
    /// </summary>
    [XmlRootAttribute(ElementName = "EquipmentDefinitionList")]
    public class EquipmentDefinitionList
    {
        [XmlElementAttribute(ElementName = "Version")]
        public int Version
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "EquipmentDefinition")]
        public List<EquipmentDefinition> EquipmentDefinition
        {
            get;
            set;
        }

    }

}
