/*
 * Defines three enums for achievements: AchievementId names each achievement with a fixed number,
 * AchievementType names the kinds those achievements fall into, and AchievementStatusEnum names
 * the states one can be in. Nothing in the file links an id to its type; the shared name prefixes
 * are the only tie.
 */
namespace Briletec {
	/// <summary>
	/// Values run without gaps from 0 to 37, and NONE is 0, so an unassigned AchievementId reads as
	/// NONE.
	/// </summary>
	public enum AchievementId {
		NONE                          =  0,
		CATCH_BOSSFISH_100            =  1,
		CATCH_BOSSFISH_101            =  2,
		CATCH_BOSSFISH_102            =  3,
		CATCH_BOSSFISH_103            =  4,
		CATCH_BOSSFISH_104            =  5,
		CATCH_BOSSFISH_105            =  6,
		CATCH_BOSSFISH_106            =  7,
		CATCH_BOSSFISH_107            =  8,
		CATCH_BOSSFISH_108            =  9,
		CATCH_BOSSFISH_109            = 10,
		CATCH_BOSSFISH_110            = 11,
		CATCH_FISH_COUNT_1            = 12,
		CATCH_FISH_COUNT_2            = 13,
		CATCH_FISH_COUNT_3            = 14,
		CATCH_FISH_COUNT_4            = 15,
		CATCH_FISH_DIFFERENT_1        = 16,
		CATCH_FISH_DIFFERENT_2        = 17,
		CATCH_FISH_DIFFERENT_3        = 18,
		CATCH_FISH_RARITY_RARE        = 19,
		CATCH_FISH_RARITY_EPIC        = 20,
		CATCH_FISH_SIZE_C             = 21,
		CATCH_FISH_SIZE_B             = 22,
		CATCH_FISH_SIZE_A             = 23,
		CATCH_FISH_SIZE_S             = 24,
		GET_SET_FOREST                = 25,
		GET_SET_ARCTIC                = 26,
		COMPLETE_COLLECTION_TROPICAL  = 27,
		COMPLETE_COLLECTION_FOREST    = 28,
		COMPLETE_COLLECTION_ARCTIC    = 29,
		PERFECT_RUN_1                 = 30,
		PERFECT_RUN_2                 = 31,
		PERFECT_RUN_3                 = 32,
		/// <summary>
		/// Boss fish 111 to 115 take 33 to 37, after the perfect-run entries, so a range check over
		/// 1 to 11 finds only boss fish 100 to 110.
		/// </summary>
		CATCH_BOSSFISH_111            = 33,
		CATCH_BOSSFISH_112            = 34,
		CATCH_BOSSFISH_113            = 35,
		CATCH_BOSSFISH_114            = 36,
		CATCH_BOSSFISH_115            = 37,
	}

	/// <summary>
	/// Implicit values 0 to 7 follow the listed order and do not match any AchievementId number.
	/// </summary>
	public enum AchievementType {
		CATCH_FISH_COUNT,
		CATCH_FISH_DIFFERENT,
		CATCH_BOSSFISH,
		CATCH_FISH_RARITY,
		CATCH_FISH_SIZE,
		GET_SET,
		COMPLETE_COLLECTION,
		PERFECT_RUN
	}

	/// <summary>
	/// Implicitly numbered 0, 1 and 2 in the listed order.
	/// </summary>
	public enum AchievementStatusEnum
	{
		OPEN,
		REWARD_PENDING,
		COMPLETE,
	}
}
