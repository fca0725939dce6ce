/*
 * Quest kinds read from XML, each XmlEnum name equal to its member name, with values 0 to 8 in
 * declaration order. Names shared with TimedQuestTypeEnum, such as SC_COUNT, do not share numeric
 * values.
 */
using System.Xml.Serialization;

namespace Briletec
{
	public enum QuestTypeEnum
	{
		[XmlEnum("FISH_COUNT")]
		FISH_COUNT,
		[XmlEnum("FISH_COUNT_RARITY")]
		FISH_COUNT_RARITY,
		[XmlEnum("FISH_COUNT_SIZE")]
		FISH_COUNT_SIZE,
		[XmlEnum("FISH_COUNT_ID")]
		FISH_COUNT_ID,
		[XmlEnum("FISH_COUNT_ID_SIZE")]
		FISH_COUNT_ID_SIZE,
		[XmlEnum("ALL_FISH_IN_SPOT")]
		ALL_FISH_IN_SPOT,
		[XmlEnum("SC_COUNT")]
		SC_COUNT,
		[XmlEnum("SHIP_SEND_COUNT")]
		SHIP_SEND_COUNT,
		[XmlEnum("SHIP_CATCH_FISH")]
		SHIP_CATCH_FISH
	}
}
