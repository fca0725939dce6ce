/*
 * Builds the fixed table of achievements, keyed by id, each paying its reward in HC currency.
 * One-off goals use a nonzero TargetId with a CounterTarget of 1. Tiered counter goals use
 * TargetId 0 with a rising CounterTarget, and each tier after the first names the previous tier as
 * its PreConditionId. AddAchievement turns each row into an AchievementVO that starts OPEN with
 * Counter 0.
 */
using System.Collections.Generic;
using Zenject;

namespace Briletec {
	public class AchievementGenerator {

		/// <summary>
		/// A new dictionary and new value objects are made on every call, so one caller changing a
		/// status or counter does not touch another caller's copy.
		/// </summary>
		public Dictionary<AchievementId, AchievementVO> GenerateAchievments () {
			Dictionary<AchievementId, AchievementVO> achievementDict = new Dictionary<AchievementId, AchievementVO> ();

			// Boss fish goals: each needs one catch of the fish its TargetId names, with no
			// precondition; rewards step from 1 to 3 down the list.
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_100, 1099, 1, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_101, 1050, 1, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_102, 1150, 1, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_103, 1051, 1, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_104, 1151, 1, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_105, 1052, 1, AchievementId.NONE, 2);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_106, 1250, 1, AchievementId.NONE, 2);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_107, 1152, 1, AchievementId.NONE, 2);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_108, 1251, 1, AchievementId.NONE, 2);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_109, 1053, 1, AchievementId.NONE, 2);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_110, 1153, 1, AchievementId.NONE, 3);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_111, 1054, 1, AchievementId.NONE, 3);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_112, 1252, 1, AchievementId.NONE, 3);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_113, 1154, 1, AchievementId.NONE, 3);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_114, 1253, 1, AchievementId.NONE, 3);
			AddAchievement (achievementDict, AchievementType.CATCH_BOSSFISH, AchievementId.CATCH_BOSSFISH_115, 1254, 1, AchievementId.NONE, 3);

			// Argument order is type, id, TargetId, CounterTarget, PreConditionId, reward amount.
			// For example, CATCH_FISH_COUNT_3 needs a counter of 500, requires CATCH_FISH_COUNT_2
			// first, and pays 3 HC.
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_COUNT, AchievementId.CATCH_FISH_COUNT_1, 0, 100, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_COUNT, AchievementId.CATCH_FISH_COUNT_2, 0, 250, AchievementId.CATCH_FISH_COUNT_1, 2);
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_COUNT, AchievementId.CATCH_FISH_COUNT_3, 0, 500, AchievementId.CATCH_FISH_COUNT_2, 3);
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_COUNT, AchievementId.CATCH_FISH_COUNT_4, 0, 1000, AchievementId.CATCH_FISH_COUNT_3, 5);

			// Another tier chain at 20, 40 and 60, where each tier requires the one before it.
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_DIFFERENT, AchievementId.CATCH_FISH_DIFFERENT_1, 0, 20, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_DIFFERENT, AchievementId.CATCH_FISH_DIFFERENT_2, 0, 40, AchievementId.CATCH_FISH_DIFFERENT_1, 2);
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_DIFFERENT, AchievementId.CATCH_FISH_DIFFERENT_3, 0, 60, AchievementId.CATCH_FISH_DIFFERENT_2, 3);

			// Single-hit goals, where TargetId picks the level reached and CounterTarget 1 means
			// one occurrence is enough.
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_RARITY, AchievementId.CATCH_FISH_RARITY_RARE, 1, 1, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_RARITY, AchievementId.CATCH_FISH_RARITY_EPIC, 2, 1, AchievementId.NONE, 1);

			AddAchievement (achievementDict, AchievementType.CATCH_FISH_SIZE, AchievementId.CATCH_FISH_SIZE_C, 1, 1, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_SIZE, AchievementId.CATCH_FISH_SIZE_B, 2, 1, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_SIZE, AchievementId.CATCH_FISH_SIZE_A, 3, 1, AchievementId.NONE, 2);
			AddAchievement (achievementDict, AchievementType.CATCH_FISH_SIZE, AchievementId.CATCH_FISH_SIZE_S, 4, 1, AchievementId.NONE, 3);

			AddAchievement (achievementDict, AchievementType.GET_SET, AchievementId.GET_SET_FOREST, 2, 1, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.GET_SET, AchievementId.GET_SET_ARCTIC, 3, 1, AchievementId.NONE, 1);

			// Collection goals pay the highest single reward in the table, 5, like the last
			// fish-count tier.
			AddAchievement (achievementDict, AchievementType.COMPLETE_COLLECTION, AchievementId.COMPLETE_COLLECTION_TROPICAL, 1, 1, AchievementId.NONE, 5);
			AddAchievement (achievementDict, AchievementType.COMPLETE_COLLECTION, AchievementId.COMPLETE_COLLECTION_FOREST, 2, 1, AchievementId.NONE, 5);
			AddAchievement (achievementDict, AchievementType.COMPLETE_COLLECTION, AchievementId.COMPLETE_COLLECTION_ARCTIC, 3, 1, AchievementId.NONE, 5);

			// Third tier chain at 10, 100 and 250, linked through PreConditionId like the
			// fish-count tiers.
			AddAchievement (achievementDict, AchievementType.PERFECT_RUN, AchievementId.PERFECT_RUN_1, 0, 10, AchievementId.NONE, 1);
			AddAchievement (achievementDict, AchievementType.PERFECT_RUN, AchievementId.PERFECT_RUN_2, 0, 100, AchievementId.PERFECT_RUN_1, 2);
			AddAchievement (achievementDict, AchievementType.PERFECT_RUN, AchievementId.PERFECT_RUN_3, 0, 250, AchievementId.PERFECT_RUN_2, 3);

			return achievementDict; 
        }

		/// <summary>
		/// The reward argument becomes the Amount of a currency ProductItem, so a value of 2 grants
		/// 2 HC.
		/// </summary>
		private static void AddAchievement(Dictionary<AchievementId, AchievementVO> achievementDict, AchievementType achievementType, AchievementId achievementId, int targetId, int counterTarget, AchievementId preConditionId, int reward) {
			AchievementVO achievementVO = new AchievementVO {
				AchievementType = achievementType,
				AchievementId = achievementId, 
				TargetId = targetId, 
				CounterTarget = counterTarget, 
				PreConditionId = preConditionId, 
				Reward = new ProductItem{ItemType = ItemTypeEnum.CURRENCY, ItemId = (int) CurrencyType.HC, Amount = reward},
				Status = AchievementStatusEnum.OPEN, 
				Counter = 0									
			}; 

			// Dictionary.Add throws ArgumentException on a repeated id, so a duplicated row fails
			// the whole build rather than overwriting the earlier one.
			achievementDict.Add (achievementId, achievementVO);
		}
	}
}
