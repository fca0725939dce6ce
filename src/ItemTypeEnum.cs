/*
 * Item categories whose XmlEnum names equal their member names, so XML text stays stable if
 * members are reordered. Numeric values follow declaration order.
 */
namespace Briletec
{
	public enum ItemTypeEnum
	{
		[System.Xml.Serialization.XmlEnum("CURRENCY")]
		CURRENCY,
		[System.Xml.Serialization.XmlEnum("FISH")]
		FISH,
		[System.Xml.Serialization.XmlEnum("EQUIPMENT")]
		EQUIPMENT,
		[System.Xml.Serialization.XmlEnum("BOOSTER")]
		BOOSTER,
		[System.Xml.Serialization.XmlEnum("EQUIPMENT_SET")]
		EQUIPMENT_SET,
		[System.Xml.Serialization.XmlEnum("GACHA_BOX")]
		GACHA_BOX
	}
}
