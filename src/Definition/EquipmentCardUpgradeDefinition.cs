using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    /// <summary>
    /// Card upgrade costs of equipment; Id is the RarityEnum value of the equipment it applies to.
    /// </summary>
    public class EquipmentCardUpgradeDefinition : ICardUpgradeDefinition
    {
        [XmlElement(ElementName = "Id")]
        public int Id { get; set; }
        [XmlElement(ElementName = "CardCost")]
        public CardCost CardCost { get; set; }
        [XmlElement(ElementName = "ScCost")]
        public ScCost ScCost { get; set; }

        [XmlRoot(ElementName = "EquipmentCardUpgradeDefinitionList")]
        public class EquipmentCardUpgradeDefinitionList
        {
            [XmlElement(ElementName = "EquipmentCardUpgradeDefinition")]
            public List<EquipmentCardUpgradeDefinition> EquipmentCardUpgradeDefinition { get; set; }
        }
    }
}
