using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    /// <summary>
    /// Card upgrade costs of fish; Id is the RarityEnum value of the fish it applies to.
    /// </summary>
    public class FishCardUpgradeDefinition : ICardUpgradeDefinition
    {
        [XmlElement(ElementName = "Id")]
        public int Id { get; set; }
        [XmlElement(ElementName = "CardCost")]
        public CardCost CardCost { get; set; }
        [XmlElement(ElementName = "ScCost")]
        public ScCost ScCost { get; set; }

        [XmlRoot(ElementName = "FishCardUpgradeDefinitionList")]
        public class FishCardUpgradeDefinitionList
        {
            [XmlElement(ElementName = "FishCardUpgradeDefinition")]
            public List<FishCardUpgradeDefinition> FishCardUpgradeDefinition { get; set; }
        }
    }
}
