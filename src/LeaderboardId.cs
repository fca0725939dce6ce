/*
 * Leaderboard ids numbered from 1. Spot_100 to Spot_115 map to 2 to 17, so each spot's value is
 * its number minus 98; for example, Spot_105 is 7.
 */
namespace Briletec {
	public enum LeaderboardId {
		GlobalRanking = 1,
		Spot_100 = 2,
		Spot_101 = 3,
		Spot_102 = 4,
		Spot_103 = 5,
		Spot_104 = 6,
		Spot_105 = 7,
		Spot_106 = 8,
		Spot_107 = 9,
		Spot_108 = 10,
		Spot_109 = 11,
		Spot_110 = 12,
		Spot_111 = 13,
		Spot_112 = 14,
		Spot_113 = 15,
		Spot_114 = 16,
		Spot_115 = 17,
		SuccessRate = 18,
		EventLeaderboard_0 = 19
	}
}
