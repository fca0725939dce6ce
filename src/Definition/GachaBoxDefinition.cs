using System.Xml.Serialization;
using System.Collections.Generic;
namespace Briletec.Definition
{
    ///<summary>
    ///Defines Pools of reward conditions.
    ///</summary>
    [XmlRootAttribute(ElementName = "AmountDistribution")]
    public class AmountDistribution
    {
        ///<summary>
        ///IdList: random chances to get one of the three declared amounts
        ///</summary>
        [XmlElementAttribute(ElementName = "IdList")]
        public List<int> IdList
        {
            get;
            set;
        }

    }

    ///<summary>
    ///Defines Pools of reward conditions.
    ///</summary>
    [XmlRootAttribute(ElementName = "BoosterTypeDistribution")]
    public class BoosterTypeDistribution
    {
        ///<summary>
        ///IdList: random chances to get each of the three booster types
        ///</summary>
        [XmlElementAttribute(ElementName = "IdList")]
        public List<int> IdList
        {
            get;
            set;
        }

    }

    ///<summary>
    ///Defines the pool of rewards
    ///</summary>
    [XmlRootAttribute(ElementName = "BoxItem")]
    public class BoxItem
    {
        ///<summary>
        ///Spawn Chance in 1/1000
        ///</summary>
        [XmlElementAttribute(ElementName = "SpawnChance")]
        public int SpawnChance
        {
            get;
            set;
        }

        ///<summary>
        ///Equipment, Bait or Booster
        ///</summary>
        [XmlElementAttribute(ElementName = "ItemType")]
        public ItemTypeEnum ItemType
        {
            // Decides which distributions and ids apply to this item.
            get;
            set;
        }

        ///<summary>
        ///If set, the amount is taken by the percentage chance of the distribution
        ///</summary>
        [XmlElementAttribute(ElementName = "AmountDistribution")]
        public AmountDistribution AmountDistribution
        {
            get;
            set;
        }

        ///<summary>
        ///If set, the amount is taken by the percentage chance of the distribution
        ///</summary>
        [XmlElementAttribute(ElementName = "BoosterTypeDistribution")]
        public BoosterTypeDistribution BoosterTypeDistribution
        {
            get;
            set;
        }

        ///<summary>
        ///The Amount if no distribution is set and amount min != max, the amount is rolled inbetween.
        ///</summary>
        [XmlElementAttribute(ElementName = "AmountMin")]
        public int AmountMin
        {
            get;
            set;
        }

        ///<summary>
        ///The Amount if no distribution is set and amount min != max, the amount is rolled inbetween.
        ///</summary>
        [XmlElementAttribute(ElementName = "AmountMax")]
        public int AmountMax
        {
            get;
            set;
        }

        /// <summary>
        /// Refill is read as a plain bool; when absent it defaults to false.
        /// </summary>
        [XmlElementAttribute(ElementName = "Refill")]
        public bool Refill
        {
            get;
            set;
        }

        ///<summary>
        ///If set, the rarity is taken by the percentage chance of the distribution
        ///</summary>
        [XmlElementAttribute(ElementName = "RarityDistribution")]
        public RarityDistribution RarityDistribution
        {
            get;
            set;
        }

        /// <summary>
        /// Like the other distributions, this is null unless present in the XML.
        /// </summary>
        [XmlElementAttribute(ElementName = "EquipmentTypeDistribution")]
        public EquipmentTypeDistribution EquipmentTypeDistribution
        {
            get;
            set;
        }

        ///<summary>
        ///If set, the environment type is taken by the percentage chance of the distribution
        ///</summary>
        [XmlElementAttribute(ElementName = "EnvironmentTypeDistribution")]
        public EnvironmentTypeDistribution EnvironmentTypeDistribution
        {
            get;
            set;
        }

        ///<summary>
        ///A fixed ItemId if a distribution is not set
        ///</summary>
        [XmlElementAttribute(ElementName = "ItemId")]
        public int ItemId
        {
            get;
            set;
        }


    }

    ///<summary>
    ///Definition of a gachaBox
    ///</summary>
    [XmlRootAttribute(ElementName = "GachaBoxDefinition")]
    public class GachaBoxDefinition
    {
        ///<summary>
        ///Unique id of the box
        ///</summary>
        [XmlElementAttribute(ElementName = "Id")]
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// IconId is kept as a string, so a missing element stays null rather than empty.
        /// </summary>
        [XmlElementAttribute(ElementName = "IconId")]
        public string IconId
        {
            get;
            set;
        }

        ///<summary>
        ///If set, the reward is limited to the environment type of current area.
        ///</summary>
        [XmlElementAttribute(ElementName = "LimitEnvironmentType")]
        public bool LimitEnvironmentType
        {
            get;
            set;
        }

        ///<summary>
        ///The Reward Pool of the GachaBox
        ///</summary>
        [XmlElementAttribute(ElementName = "BoxItem")]
        public List<BoxItem> BoxItem
        {
            get;
            set;
        }

    }

    ///<summary>
    ///Defines Pools of reward conditions.
    ///</summary>
    [XmlRootAttribute(ElementName = "RarityDistribution")]
    public class RarityDistribution
    {
        ///<summary>
        ///IdList: random chances to get one of the rarity==1 sets rarity 1, rarity==2 sets rarity 2 etc
        ///</summary>
        [XmlElementAttribute(ElementName = "IdList")]
        public List<int> IdList
        {
            get;
            set;
        }

    }

    ///<summary>
    ///Defines Pools of reward conditions.
    ///</summary>
    [XmlRootAttribute(ElementName = "EquipmentTypeDistribution")]
    public class EquipmentTypeDistribution
    {
        [XmlElementAttribute(ElementName = "IdList")]
        public List<int> IdList
        {
            get;
            set;
        }

    }

}
