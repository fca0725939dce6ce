/*
 * Timed quest kinds read from XML, each XmlEnum name equal to its member name. XML text therefore
 * survives reordering, but numeric values, which follow declaration order from zero, do not.
 */
using System.Xml.Serialization;

namespace Briletec
{
	public enum TimedQuestTypeEnum
	{
		[XmlEnum("FISH_COUNT")]
		FISH_COUNT,
		[XmlEnum("FISH_COUNT_RARITY")]
		FISH_COUNT_RARITY,
		[XmlEnum("FISH_COUNT_SIZE")]
		FISH_COUNT_SIZE,
		[XmlEnum("FISH_COUNT_ID")]
		FISH_COUNT_ID,
		/// <summary>
		/// SC_COUNT has the value 4 here but 6 in QuestTypeEnum. Casting this member to
		/// QuestTypeEnum by number gives FISH_COUNT_ID_SIZE instead.
		/// </summary>
		[XmlEnum("SC_COUNT")]
		SC_COUNT,
		[XmlEnum("PERFECT_CAST")]
		PERFECT_CAST,
		[XmlEnum("PERFECT_RUN")]
		PERFECT_RUN,
		[XmlEnum("USE_BAIT")]
		USE_BAIT,
		[XmlEnum("USE_BOOSTER")]
		USE_BOOSTER,
		[XmlEnum("RESEARCH_FISH")]
		RESEARCH_FISH,
		[XmlEnum("UPGRADE_EQUIPMENT")]
		UPGRADE_EQUIPMENT,
		[XmlEnum("SEND_SHIP")]
		SEND_SHIP,
		[XmlEnum("SHIP_CATCH_FISH")]
		SHIP_CATCH_FISH,
		[XmlEnum("SHIP_CATCH_EQUIPMENT")]
		SHIP_CATCH_EQUIPMENT,
		[XmlEnum("COMPLETE_DAILY_CHALLENGE")]
		COMPLETE_DAILY_CHALLENGE,
		[XmlEnum("COMPLETE_DAILY_QUEST")]
		COMPLETE_DAILY_QUEST,
		[XmlEnum("CATCH_BOSSFISH")]
		CATCH_BOSSFISH,
		[XmlEnum("COMPLETE_SPOT_QUEST")]
		COMPLETE_SPOT_QUEST,
		[XmlEnum("CATCH_RECORD")]
		CATCH_RECORD,
		[XmlEnum("COLLECT_XP")]
		COLLECT_XP
	}
}
