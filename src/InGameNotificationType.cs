/*
 * Kinds of in-game notification, covering upgrades, market and shop updates, and quest and
 * achievement updates.
 */
using UnityEngine;

namespace Briletec
{
	public enum InGameNotificationType
	{
		FISH_UPGRADE,
		EQUIPMENT_UPGRADE,
		SHIP_UPGRADE,
		MARKET_UPDATED,
		SHOP_FREE_OFFER,
		QUEST_UPDATED,
		TIMED_QUESTS_UPDATED,
		ACHIEVEMENTS_UPDATED
	}
}
