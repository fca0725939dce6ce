/*
 * Maps a spot id to its leaderboard id. Each id from 100 through 115 has its own Spot_ entry, and
 * every other id falls back to GlobalRanking.
 */
namespace Briletec
{
    public class SpotLeaderboard
    {
        public static LeaderboardId GetSpotLeaderboardId(int spotId)
        {
            // Example: 107 returns Spot_107, while 99 or 116 has no case and returns
            // GlobalRanking.
            switch (spotId)
            {
                case 100:
                    return LeaderboardId.Spot_100;

                case 101:
                    return LeaderboardId.Spot_101;

                case 102:
                    return LeaderboardId.Spot_102;

                case 103:
                    return LeaderboardId.Spot_103;

                case 104:
                    return LeaderboardId.Spot_104;

                case 105:
                    return LeaderboardId.Spot_105;

                case 106:
                    return LeaderboardId.Spot_106;

                case 107:
                    return LeaderboardId.Spot_107;

                case 108:
                    return LeaderboardId.Spot_108;

                case 109:
                    return LeaderboardId.Spot_109;

                case 110:
                    return LeaderboardId.Spot_110;

                case 111:
                    return LeaderboardId.Spot_111;

                case 112:
                    return LeaderboardId.Spot_112;

                case 113:
                    return LeaderboardId.Spot_113;

                case 114:
                    return LeaderboardId.Spot_114;

                case 115:
                    return LeaderboardId.Spot_115;
            }

            // Fallback for any spot without its own leaderboard.
            return LeaderboardId.GlobalRanking;
        }
    }
}
