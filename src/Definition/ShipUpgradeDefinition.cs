using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    /// <summary>
    /// One ship level, shared by all ships; the list index is the level and 0 is locked.
    /// </summary>
    public class ShipUpgradeDefinition
    {
        [XmlElement(ElementName = "MinPlayerLevel")]
        public int MinPlayerLevel { get; set; }
        [XmlElement(ElementName = "ScCost")]
        public int ScCost { get; set; }
        [XmlElement(ElementName = "FishPerHour")]
        public int FishPerHour { get; set; }
        [XmlElement(ElementName = "EquipmentPerHour")]
        public int EquipmentPerHour { get; set; }
    }

    [XmlRoot(ElementName = "ShipUpgradeDefinitionList")]
    public class ShipUpgradeDefinitionList
    {
        [XmlElement(ElementName = "ShipUpgradeDefinition")]
        public List<ShipUpgradeDefinition> ShipUpgradeDefinition { get; set; }
    }
}
