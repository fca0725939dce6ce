using System;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace Briletec.Definition
{
    /// <summary>
    /// XML-mapped reward set for completing a daily challenge.
    /// </summary>
    [XmlRootAttribute(ElementName = "DailyChallengeDefinition")]
    public class DailyChallengeDefinition
    {
        /// <summary>
        /// Element names must match the XML tags exactly; renaming a tag without updating the
        /// attribute leaves the value at 0.
        /// </summary>
        [XmlElementAttribute(ElementName = "FINISH_REWARD")]
        public int FINISH_REWARD
        {
            get;
            set;
        }

        ///<summary>
        ///Common Fish Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "REWARD_COMMON")]
        ///<summary>
        ///Amount of rewarded Common Fish Cards.
        ///</summary>
        public int REWARD_COMMON
        {
            get;
            set;
        }

        ///<summary>
        ///Rare Fish Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "REWARD_RARE")]
        ///<summary>
        ///Amount of rewarded Rare Fish Cards.
        ///</summary>
        public int REWARD_RARE
        {
            get;
            set;
        }

        ///<summary>
        ///Epic Fish Reward
        ///</summary>
        [XmlElementAttribute(ElementName = "REWARD_EPIC")]
        ///<summary>
        ///Amount of rewarded Epic Fish Cards.
        ///</summary>
        public int REWARD_EPIC
        {
            get;
            set;
        }


    }

    /// <summary>
    /// Root of the daily challenge XML file. Version is read as a plain int.
    /// </summary>
    [XmlRootAttribute(ElementName = "DailyChallengeDefinitionList")]
    public class DailyChallengeDefinitionList
    {
        [XmlElementAttribute(ElementName = "Version")]
        public int Version
        {
            get;
            set;
        }

        /// <summary>
        /// A list property named like the element maps each repeated DailyChallengeDefinition tag
        /// to one entry.
        /// </summary>
        [XmlElementAttribute(ElementName = "DailyChallengeDefinition")]
        public List<DailyChallengeDefinition> DailyChallengeDefinition
        {
            get;
            set;
        }

    }

}
