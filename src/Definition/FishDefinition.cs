using System;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace Briletec.Definition
{
    ///<summary>
    ///Definition of a fish on a fishing ground
    ///</summary>
    [XmlRootAttribute(ElementName = "FishDefinition")]
    public class FishDefinition
    {
        ///<summary>
        ///Identifier of the Fish
        ///</summary>
        [XmlElementAttribute(ElementName = "Id")]
        public int Id
        {
            get;
            set;
        }

        ///<summary>
        ///In which environment Category the fish lives.
        ///</summary>
        [XmlElementAttribute(ElementName = "EnvironmentCategory")]
        public EnvironmentCategoryEnum EnvironmentCategory
        {
            get;
            set;
        }

        ///<summary>
        ///The Rarity of the fish influences the chance to appear during the game.
        ///</summary>
        [XmlElementAttribute(ElementName = "Rarity")]
        public RarityEnum Rarity
        {
            get;
            set;
        }

        ///<summary>
        ///The Minimum size of the fish in the current environment.
        ///</summary>
        [XmlElementAttribute(ElementName = "MinSize")]
        public int MinSize
        {
            // MinSize and MaxSize are not checked against each other here, so the data must keep
            // MinSize at most MaxSize.
            get;
            set;
        }

        ///<summary>
        ///The Maximum size of the fish in the current environment.
        ///</summary>
        [XmlElementAttribute(ElementName = "MaxSize")]
        public int MaxSize
        {
            get;
            set;
        }

        ///<summary>
        ///The base chance to catch a berserked fish
        ///</summary>
        [XmlElementAttribute(ElementName = "BaseStrength")]
        public float BaseStrength
        {
            // A float chance. BalancingValues.FISH_STRENGTH_SIZE_FACTOR multiplies strength up to
            // 6 times for the largest size.
            get;
            set;
        }

        ///<summary>
        ///The base amount of soft cash the fish gives.
        ///</summary>
        [XmlElementAttribute(ElementName = "BaseScGain")]
        public float BaseScGain
        {
            // Base value before the size multiplier; the largest size step gives 1.5 times this.
            get;
            set;
        }

        ///<summary>
        ///The base amount of XP the fish gives (not including fish level factors).
        ///</summary>
        [XmlElementAttribute(ElementName = "BaseXpGain")]
        public float BaseXpGain
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Root of the fish XML file; each FishDefinition tag becomes one list entry.
    /// </summary>
    [XmlRootAttribute(ElementName = "FishDefinitionList")]
    public class FishDefinitionList
    {
        [XmlElementAttribute(ElementName = "Version")]
        public int Version
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "FishDefinition")]
        public List<FishDefinition> FishDefinition
        {
            get;
            set;
        }

    }

}
