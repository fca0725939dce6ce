/*
 * Classes mapped by XmlSerializer onto a localization file: a LocalizationDefinition root holds a
 * Version element and repeated LocalizationSet elements, each with a Language and a TextIds
 * element of TextId entries whose Key and Value are attributes.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Briletec.Definition
{
    [XmlRootAttribute(ElementName = "TextId")]
    public class TextId
    {
        public TextId()
        {
        }

        //<TextId Key="StandardFish3Name" Value="Coral Cucumber" />
        [XmlAttribute(AttributeName = "Key")]
        public string Key { get; set; }

        [XmlAttribute(AttributeName = "Value")]
        public string Value { get; set; }
    }

    [XmlRootAttribute(ElementName = "TextIds")]
    public class TextIds
    {
        public TextIds()
        {
        }

        /// <summary>
        /// XmlElement on the list makes each entry a repeated TextId child of TextIds rather than
        /// an item inside a wrapper element.
        /// </summary>
        [XmlElement(ElementName = "TextId")]
        public List<TextId> TextId { get; set; }
    }

    [XmlRootAttribute(ElementName = "LocalizationSet")]
    public class LocalizationSet
    {
        public LocalizationSet()
        {
        }

        [XmlElement(ElementName = "Language")]
        public string Language { get; set; }

        [XmlElement(ElementName = "TextIds")]
        public TextIds TextIds { get; set; }
    }

    [XmlRootAttribute(ElementName = "LocalizationDefinition")]
    public class LocalizationDefinition
    {
        public LocalizationDefinition()
        {
        }

        [XmlElement(ElementName = "Version")]
        public string Version { get; set; }

        /// <summary>
        /// Each set appears as a repeated LocalizationSet element directly under the root.
        /// </summary>
        [XmlElement(ElementName = "LocalizationSet")]
        public List<LocalizationSet> LocalizationSet { get; set; }
    }
}
