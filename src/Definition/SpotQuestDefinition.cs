using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    /// <summary>
    /// The quests of one spot; Id is the spot id.
    /// </summary>
    public class SpotQuestDefinition
    {
        [XmlElement(ElementName = "Id")]
        public int Id { get; set; }
        [XmlElement(ElementName = "QuestItem")]
        public List<QuestItem> QuestItem { get; set; }
    }

    /// <summary>
    /// One spot quest. QuestId is the save key inside its spot. The condition fields that apply
    /// depend on QuestType; Counter is the target.
    /// </summary>
    public class QuestItem
    {
        [XmlElement(ElementName = "QuestId")]
        public int QuestId { get; set; }
        [XmlElement(ElementName = "QuestType")]
        public QuestTypeEnum QuestType { get; set; }
        [XmlElement(ElementName = "Counter")]
        public int Counter { get; set; }
        [XmlElement(ElementName = "ConditionId")]
        public int ConditionId { get; set; }
        [XmlElement(ElementName = "ConditionRarity")]
        public RarityEnum ConditionRarity { get; set; }
        [XmlElement(ElementName = "ConditionSize")]
        public FishSizeCategoryEnum ConditionSize { get; set; }
        /// <summary>
        /// Above 0: the box opened as the reward.
        /// </summary>
        [XmlElement(ElementName = "RewardGachaBox")]
        public int RewardGachaBox { get; set; }
        /// <summary>
        /// Without a box reward, 0 or more unlocks that fishground of the spot; -1 means none.
        /// </summary>
        [XmlElement(ElementName = "RewardUnlockFishGround")]
        public int RewardUnlockFishGround { get; set; }
    }

    [XmlRoot(ElementName = "SpotQuestDefinitionList")]
    public class SpotQuestDefinitionList
    {
        [XmlElement(ElementName = "SpotQuestDefinition")]
        public List<SpotQuestDefinition> SpotQuestDefinition { get; set; }
    }
}
