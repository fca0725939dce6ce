/*
 * Describes the weekly quest data as XmlSerializer reads it: a root holding a version number and a
 * list of quest records. Each record carries a FINISH_REWARD value and, for ten quest types, a
 * target count together with the reward's item type, id and amount. TimedQuestBalancingValues
 * picks one of these columns per quest type through its weekly switch getters. Element names equal
 * the property names, and an element missing from the file leaves its property at the default: 0
 * for ints and the enum's zero value for item types.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    /// <summary>
    /// When a record is read inside the list, its tag comes from the XmlElement on the list
    /// property; this XmlRoot applies only when a single record is the document root.
    /// </summary>
    [XmlRoot(ElementName = "WeeklyQuestDefinition")]
    public class WeeklyQuestDefinition
    {
        /// <summary>
        /// No getter in TimedQuestBalancingValues reads this value.
        /// </summary>
        [XmlElement(ElementName = "FINISH_REWARD")]
        public int FINISH_REWARD { get; set; }
        /// <summary>
        /// Each quest type has four columns in this order: target count, reward item type, reward
        /// item id and reward amount. For example, FISH_COUNT 50 with FISH_COUNT_AMOUNT 100 gives a
        /// target of 50 and a reward quantity of 100.
        /// </summary>
        [XmlElement(ElementName = "COMPLETE_DAILY_CHALLENGE")]
        public int COMPLETE_DAILY_CHALLENGE { get; set; }
        /// <summary>
        /// Enum columns are parsed from the member name written in the element, so text that names
        /// no ItemTypeEnum member makes deserialization throw.
        /// </summary>
        [XmlElement(ElementName = "COMPLETE_DAILY_CHALLENGE_TYPE")]
        public ItemTypeEnum COMPLETE_DAILY_CHALLENGE_TYPE { get; set; }
        [XmlElement(ElementName = "COMPLETE_DAILY_CHALLENGE_ID")]
        public int COMPLETE_DAILY_CHALLENGE_ID { get; set; }
        [XmlElement(ElementName = "COMPLETE_DAILY_CHALLENGE_AMOUNT")]
        public int COMPLETE_DAILY_CHALLENGE_AMOUNT { get; set; }
        [XmlElement(ElementName = "COMPLETE_DAILY_QUEST")]
        public int COMPLETE_DAILY_QUEST { get; set; }
        [XmlElement(ElementName = "COMPLETE_DAILY_QUEST_TYPE")]
        public ItemTypeEnum COMPLETE_DAILY_QUEST_TYPE { get; set; }
        [XmlElement(ElementName = "COMPLETE_DAILY_QUEST_ID")]
        public int COMPLETE_DAILY_QUEST_ID { get; set; }
        [XmlElement(ElementName = "COMPLETE_DAILY_QUEST_AMOUNT")]
        public int COMPLETE_DAILY_QUEST_AMOUNT { get; set; }
        [XmlElement(ElementName = "FISH_COUNT")]
        public int FISH_COUNT { get; set; }
        [XmlElement(ElementName = "FISH_COUNT_TYPE")]
        public ItemTypeEnum FISH_COUNT_TYPE { get; set; }
        [XmlElement(ElementName = "FISH_COUNT_ID")]
        public int FISH_COUNT_ID { get; set; }
        [XmlElement(ElementName = "FISH_COUNT_AMOUNT")]
        public int FISH_COUNT_AMOUNT { get; set; }
        [XmlElement(ElementName = "COLLECT_XP")]
        public int COLLECT_XP { get; set; }
        [XmlElement(ElementName = "COLLECT_XP_TYPE")]
        public ItemTypeEnum COLLECT_XP_TYPE { get; set; }
        [XmlElement(ElementName = "COLLECT_XP_ID")]
        public int COLLECT_XP_ID { get; set; }
        [XmlElement(ElementName = "COLLECT_XP_AMOUNT")]
        public int COLLECT_XP_AMOUNT { get; set; }
        [XmlElement(ElementName = "CATCH_RECORD")]
        public int CATCH_RECORD { get; set; }
        [XmlElement(ElementName = "CATCH_RECORD_TYPE")]
        public ItemTypeEnum CATCH_RECORD_TYPE { get; set; }
        [XmlElement(ElementName = "CATCH_RECORD_ID")]
        public int CATCH_RECORD_ID { get; set; }
        [XmlElement(ElementName = "CATCH_RECORD_AMOUNT")]
        public int CATCH_RECORD_AMOUNT { get; set; }
        [XmlElement(ElementName = "CATCH_BOSSFISH")]
        public int CATCH_BOSSFISH { get; set; }
        [XmlElement(ElementName = "CATCH_BOSSFISH_TYPE")]
        public ItemTypeEnum CATCH_BOSSFISH_TYPE { get; set; }
        [XmlElement(ElementName = "CATCH_BOSSFISH_ID")]
        public int CATCH_BOSSFISH_ID { get; set; }
        [XmlElement(ElementName = "CATCH_BOSSFISH_AMOUNT")]
        public int CATCH_BOSSFISH_AMOUNT { get; set; }
        [XmlElement(ElementName = "COMPLETE_SPOT_QUEST")]
        public int COMPLETE_SPOT_QUEST { get; set; }
        [XmlElement(ElementName = "COMPLETE_SPOT_QUEST_TYPE")]
        public ItemTypeEnum COMPLETE_SPOT_QUEST_TYPE { get; set; }
        [XmlElement(ElementName = "COMPLETE_SPOT_QUEST_ID")]
        public int COMPLETE_SPOT_QUEST_ID { get; set; }
        [XmlElement(ElementName = "COMPLETE_SPOT_QUEST_AMOUNT")]
        public int COMPLETE_SPOT_QUEST_AMOUNT { get; set; }
        [XmlElement(ElementName = "RESEARCH_FISH")]
        public int RESEARCH_FISH { get; set; }
        [XmlElement(ElementName = "RESEARCH_FISH_TYPE")]
        public ItemTypeEnum RESEARCH_FISH_TYPE { get; set; }
        [XmlElement(ElementName = "RESEARCH_FISH_ID")]
        public int RESEARCH_FISH_ID { get; set; }
        [XmlElement(ElementName = "RESEARCH_FISH_AMOUNT")]
        public int RESEARCH_FISH_AMOUNT { get; set; }
        [XmlElement(ElementName = "UPGRADE_EQUIPMENT")]
        public int UPGRADE_EQUIPMENT { get; set; }
        [XmlElement(ElementName = "UPGRADE_EQUIPMENT_TYPE")]
        public ItemTypeEnum UPGRADE_EQUIPMENT_TYPE { get; set; }
        [XmlElement(ElementName = "UPGRADE_EQUIPMENT_ID")]
        public int UPGRADE_EQUIPMENT_ID { get; set; }
        [XmlElement(ElementName = "UPGRADE_EQUIPMENT_AMOUNT")]
        public int UPGRADE_EQUIPMENT_AMOUNT { get; set; }
        [XmlElement(ElementName = "SEND_SHIP")]
        public int SEND_SHIP { get; set; }
        [XmlElement(ElementName = "SEND_SHIP_TYPE")]
        public ItemTypeEnum SEND_SHIP_TYPE { get; set; }
        [XmlElement(ElementName = "SEND_SHIP_ID")]
        public int SEND_SHIP_ID { get; set; }
        [XmlElement(ElementName = "SEND_SHIP_AMOUNT")]
        public int SEND_SHIP_AMOUNT { get; set; }
    }

    /// <summary>
    /// Records appear as repeated WeeklyQuestDefinition elements directly under this root, with no
    /// wrapper element, because XmlElement on a list flattens it.
    /// </summary>
    [XmlRoot(ElementName = "WeeklyQuestDefinitionList")]
    public class WeeklyQuestDefinitionList
    {
        /// <summary>
        /// Version is read like any other int; nothing in these classes compares it.
        /// </summary>
        [XmlElement(ElementName = "Version")]
        public int Version { get; set; }
        /// <summary>
        /// The list keeps the records in file order.
        /// </summary>
        [XmlElement(ElementName = "WeeklyQuestDefinition")]
        public List<WeeklyQuestDefinition> WeeklyQuestDefinition { get; set; }
    }
}
