using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    /// <summary>
    /// What a fish is worth at one card level; the list index is the card level.
    /// </summary>
    public class FishUpgradeDefinition
    {
        [XmlElement(ElementName = "MaxSizeCategory")]
        public FishSizeCategoryEnum MaxSizeCategory { get; set; }
        [XmlElement(ElementName = "ScFactor")]
        public float ScFactor { get; set; }
        [XmlElement(ElementName = "XpFactor")]
        public float XpFactor { get; set; }
    }

    [XmlRoot(ElementName = "FishUpgradeDefinitionList")]
    public class FishUpgradeDefinitionList
    {
        [XmlElement(ElementName = "FishUpgradeDefinition")]
        public List<FishUpgradeDefinition> FishUpgradeDefinition { get; set; }
    }
}
