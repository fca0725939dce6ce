using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    /// <summary>
    /// Stat factor of an equipment part at one card level; the list index is the card level.
    /// </summary>
    public class EquipmentUpgradeDefinition
    {
        [XmlElement(ElementName = "StatFactor")]
        public float StatFactor { get; set; }
    }

    [XmlRoot(ElementName = "EquipmentUpgradeDefinitionList")]
    public class EquipmentUpgradeDefinitionList
    {
        [XmlElement(ElementName = "EquipmentUpgradeDefinition")]
        public List<EquipmentUpgradeDefinition> EquipmentUpgradeDefinition { get; set; }
    }
}
