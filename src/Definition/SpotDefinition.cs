using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    /// <summary>
    /// One fishing spot: its environment, its fish, its fishgrounds and when its boss fish shows.
    /// </summary>
    public class SpotDefinition
    {
        [XmlElement(ElementName = "Id")]
        public int Id { get; set; }
        [XmlElement(ElementName = "EnvironmentCategory")]
        public EnvironmentCategoryEnum EnvironmentCategory { get; set; }
        [XmlElement(ElementName = "FishInSpot")]
        public FishInSpot FishInSpot { get; set; }
        [XmlElement(ElementName = "FishRarityDistribution")]
        public FishRarityDistribution FishRarityDistribution { get; set; }
        /// <summary>
        /// May be absent: the spot then has no fishgrounds.
        /// </summary>
        [XmlElement(ElementName = "Fishgrounds")]
        public Fishgrounds Fishgrounds { get; set; }
        [XmlElement(ElementName = "BossFishId")]
        public int BossFishId { get; set; }
        [XmlElement(ElementName = "BossFishIntervalMin")]
        public int BossFishIntervalMin { get; set; }
        [XmlElement(ElementName = "BossFishIntervalMax")]
        public int BossFishIntervalMax { get; set; }
        [XmlElement(ElementName = "BossFishSpawnUncaught")]
        public int BossFishSpawnUncaught { get; set; }
        /// <summary>
        /// Percentage of the spot's quests that must be done before the boss fish can spawn.
        /// </summary>
        [XmlElement(ElementName = "QuestProgressForBossFish")]
        public int QuestProgressForBossFish { get; set; }
        /// <summary>
        /// Gacha box shown on the map for this spot; 0 means none.
        /// </summary>
        [XmlElement(ElementName = "BoxBeforeUnlock")]
        public int BoxBeforeUnlock { get; set; }
    }

    /// <summary>
    /// IdList: the fish ids of the spot.
    /// </summary>
    public class FishInSpot
    {
        [XmlElement(ElementName = "IdList")]
        public List<int> IdList { get; set; }
    }

    /// <summary>
    /// IdList: weights indexed by RarityEnum.
    /// </summary>
    public class FishRarityDistribution
    {
        [XmlElement(ElementName = "IdList")]
        public List<int> IdList { get; set; }
    }

    /// <summary>
    /// IdList: one entry per fishground; 1 starts FREE, anything else LOCKED.
    /// </summary>
    public class Fishgrounds
    {
        [XmlElement(ElementName = "IdList")]
        public List<int> IdList { get; set; }
    }

    [XmlRoot(ElementName = "SpotDefinitionList")]
    public class SpotDefinitionList
    {
        [XmlElement(ElementName = "SpotDefinition")]
        public List<SpotDefinition> SpotDefinition { get; set; }
    }
}
