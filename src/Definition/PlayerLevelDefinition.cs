using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    /// <summary>
    /// One player level; the list index is the level, so row 0 needs XpForLevel 0.
    /// </summary>
    public class PlayerLevelDefinition
    {
        [XmlElement(ElementName = "XpForLevel")]
        public int XpForLevel { get; set; }
        [XmlElement(ElementName = "RewardGachaBox")]
        public int RewardGachaBox { get; set; }
    }

    [XmlRoot(ElementName = "PlayerLevelDefinitionList")]
    public class PlayerLevelDefinitionList
    {
        [XmlElement(ElementName = "PlayerLevelDefinition")]
        public List<PlayerLevelDefinition> PlayerLevelDefinition { get; set; }
    }
}
