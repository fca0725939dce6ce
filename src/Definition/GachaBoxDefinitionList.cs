/*
 * Maps the gacha box XML: the root element holds repeated GachaBoxDefinition elements read into
 * one list, and EnvironmentTypeDistribution reads its weights the same way.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    [XmlRoot(ElementName = "GachaBoxDefinitionList")]
    public class GachaBoxDefinitionList
    {
        /// <summary>
        /// The elements sit directly under the root, with no wrapper element.
        /// </summary>
        [XmlElement(ElementName = "GachaBoxDefinition")]
        public List<GachaBoxDefinition> GachaBoxDefinition { get; set; }
    }

    /// <summary>
    /// IdList: weights indexed by EnvironmentCategoryEnum.
    /// </summary>
    public class EnvironmentTypeDistribution
    {
        [XmlElement(ElementName = "IdList")]
        public List<int> IdList { get; set; }
    }
}
