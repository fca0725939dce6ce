using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    /// <summary>
    /// IdList: cards needed for each card level; entry 0 is level 0, the last entry the max level.
    /// </summary>
    public class CardCost
    {
        [XmlElement(ElementName = "IdList")]
        public List<int> IdList { get; set; }
    }

    /// <summary>
    /// IdList: soft currency price of each card level, indexed like CardCost.
    /// </summary>
    public class ScCost
    {
        [XmlElement(ElementName = "IdList")]
        public List<int> IdList { get; set; }
    }
}
