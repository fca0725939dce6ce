using System;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace Briletec.Definition
{
    ///<summary>
    ///Definition of a daily quest.
    ///</summary>
    [XmlRootAttribute(ElementName = "DailyQuestDefinition")]
    public class DailyQuestDefinition
    {
        ///<summary>
        ///Special reward for daily quest finish
        ///</summary>
        [XmlElementAttribute(ElementName = "FINISH_REWARD")]
        public int FINISH_REWARD
        {
            get;
            set;
        }

        ///<summary>
        ///Amount Fish
        ///</summary>
        [XmlElementAttribute(ElementName = "FISH_COUNT")]
        public int FISH_COUNT
        {
            get;
            set;
        }

        /// <summary>
        /// Reward type; it decides which table a zero item id is drawn from.
        /// </summary>
        [XmlElementAttribute(ElementName = "FISH_COUNT_ITEM_TYPE")]
        public ItemTypeEnum FISH_COUNT_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "FISH_COUNT_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int FISH_COUNT_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "FISH_COUNT_AMOUNT")]
        public int FISH_COUNT_AMOUNT
        {
            get;
            set;
        }

        ///<summary>
        ///Soft Cash
        ///</summary>
        [XmlElementAttribute(ElementName = "SC_COUNT")]
        public int SC_COUNT
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "SC_COUNT_ITEM_TYPE")]
        public ItemTypeEnum SC_COUNT_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "SC_COUNT_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int SC_COUNT_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "SC_COUNT_AMOUNT")]
        public int SC_COUNT_AMOUNT
        {
            get;
            set;
        }

        ///<summary>
        ///Perfect Cast
        ///</summary>
        [XmlElementAttribute(ElementName = "PERFECT_CAST")]
        public int PERFECT_CAST
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "PERFECT_CAST_ITEM_TYPE")]
        public ItemTypeEnum PERFECT_CAST_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "PERFECT_CAST_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int PERFECT_CAST_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "PERFECT_CAST_AMOUNT")]
        public int PERFECT_CAST_AMOUNT
        {
            get;
            set;
        }

        ///<summary>
        ///Perfect Run
        ///</summary>
        [XmlElementAttribute(ElementName = "PERFECT_RUN")]
        public int PERFECT_RUN
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "PERFECT_RUN_ITEM_TYPE")]
        public ItemTypeEnum PERFECT_RUN_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "PERFECT_RUN_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int PERFECT_RUN_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "PERFECT_RUN_AMOUNT")]
        public int PERFECT_RUN_AMOUNT
        {
            get;
            set;
        }

        ///<summary>
        ///Use Bait
        ///</summary>
        [XmlElementAttribute(ElementName = "USE_BAIT")]
        public int USE_BAIT
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "USE_BAIT_ITEM_TYPE")]
        public ItemTypeEnum USE_BAIT_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "USE_BAIT_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int USE_BAIT_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "USE_BAIT_AMOUNT")]
        public int USE_BAIT_AMOUNT
        {
            get;
            set;
        }

        ///<summary>
        ///Use Booster
        ///</summary>
        [XmlElementAttribute(ElementName = "USE_BOOSTER")]
        public int USE_BOOSTER
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "USE_BOOSTER_ITEM_TYPE")]
        public ItemTypeEnum USE_BOOSTER_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "USE_BOOSTER_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int USE_BOOSTER_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "USE_BOOSTER_AMOUNT")]
        public int USE_BOOSTER_AMOUNT
        {
            get;
            set;
        }

        ///<summary>
        ///Research Fish
        ///</summary>
        [XmlElementAttribute(ElementName = "RESEARCH_FISH")]
        public int RESEARCH_FISH
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "RESEARCH_FISH_ITEM_TYPE")]
        public ItemTypeEnum RESEARCH_FISH_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "RESEARCH_FISH_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int RESEARCH_FISH_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "RESEARCH_FISH_AMOUNT")]
        public int RESEARCH_FISH_AMOUNT
        {
            get;
            set;
        }

        ///<summary>
        ///Upgrade Equipment
        ///</summary>
        [XmlElementAttribute(ElementName = "UPGRADE_EQUIPMENT")]
        public int UPGRADE_EQUIPMENT
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "UPGRADE_EQUIPMENT_ITEM_TYPE")]
        public ItemTypeEnum UPGRADE_EQUIPMENT_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "UPGRADE_EQUIPMENT_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int UPGRADE_EQUIPMENT_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "UPGRADE_EQUIPMENT_AMOUNT")]
        public int UPGRADE_EQUIPMENT_AMOUNT
        {
            get;
            set;
        }

        ///<summary>
        ///Send Ship
        ///</summary>
        [XmlElementAttribute(ElementName = "SEND_SHIP")]
        public int SEND_SHIP
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "SEND_SHIP_ITEM_TYPE")]
        public ItemTypeEnum SEND_SHIP_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "SEND_SHIP_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int SEND_SHIP_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "SEND_SHIP_AMOUNT")]
        public int SEND_SHIP_AMOUNT
        {
            get;
            set;
        }

        ///<summary>
        ///Ship Catch Fish
        ///</summary>
        [XmlElementAttribute(ElementName = "SHIP_CATCH_FISH")]
        public int SHIP_CATCH_FISH
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "SHIP_CATCH_FISH_ITEM_TYPE")]
        public ItemTypeEnum SHIP_CATCH_FISH_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "SHIP_CATCH_FISH_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int SHIP_CATCH_FISH_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "SHIP_CATCH_FISH_AMOUNT")]
        public int SHIP_CATCH_FISH_AMOUNT
        {
            get;
            set;
        }

        ///<summary>
        ///Ship Catch Equipment
        ///</summary>
        [XmlElementAttribute(ElementName = "SHIP_CATCH_EQUIPMENT")]
        public int SHIP_CATCH_EQUIPMENT
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "SHIP_CATCH_EQUIPMENT_ITEM_TYPE")]
        public ItemTypeEnum SHIP_CATCH_EQUIPMENT_ITEM_TYPE
        {
            get;
            set;
        }

        ///<summary>
        ///ItemId of the Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "SHIP_CATCH_EQUIPMENT_ITEM_ID")]
        ///<summary>
        ///If 0, a random id is taken: if fish or ship -> definition table, if equipment -> definition table based on environkment
        ///</summary>
        public int SHIP_CATCH_EQUIPMENT_ITEM_ID
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "SHIP_CATCH_EQUIPMENT_AMOUNT")]
        public int SHIP_CATCH_EQUIPMENT_AMOUNT
        {
            get;
            set;
        }

    }

    /// <summary>
    /// Root of the daily quest XML file; each DailyQuestDefinition tag becomes one list entry.
    /// </summary>
    [XmlRootAttribute(ElementName = "DailyQuestDefinitionList")]
    public class DailyQuestDefinitionList
    {
        [XmlElementAttribute(ElementName = "Version")]
        public int Version
        {
            get;
            set;
        }

        [XmlElementAttribute(ElementName = "DailyQuestDefinition")]
        public List<DailyQuestDefinition> DailyQuestDefinition
        {
            get;
            set;
        }

    }

}
