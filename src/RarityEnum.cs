/*
 * Rarity tiers from COMMON to SUPREME. XML names match member names, and the numbers follow
 * declaration order.
 */
using System.Xml.Serialization;

namespace Briletec
{
	public enum RarityEnum
	{
		[XmlEnum("COMMON")]
		COMMON,
		[XmlEnum("RARE")]
		RARE,
		[XmlEnum("EPIC")]
		EPIC,
		[XmlEnum("LEGENDARY")]
		LEGENDARY,
		[XmlEnum("SUPREME")]
		SUPREME
	}
}
