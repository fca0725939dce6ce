using System.Collections.Generic;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Platform-neutral leaderboard front: keeps the player's last score per leaderboard and
    /// announces every submitted score, which the PlayFab and Google Play services post.
    /// </summary>
    public class LeaderboardService
    {
        [Inject] private LeaderBoardScoreChangedSignal leaderBoardScoreChangedSignal;

        /// <summary>
        /// Seeded at startup from the player's PlayFab statistics.
        /// </summary>
        public readonly Dictionary<LeaderboardId, int> LeaderboardCache = new Dictionary<LeaderboardId, int>();

        public void SubmitLeaderboardScore(LeaderboardId leaderboardId, int score)
        {
            LeaderboardCache[leaderboardId] = score;
            leaderBoardScoreChangedSignal.Fire(new LeaderBoardScoreChangedSignal.Parameter(leaderboardId, score));
        }

        public void ResetLeaderboardScore(LeaderboardId leaderboardId)
        {
            SubmitLeaderboardScore(leaderboardId, 0);
        }

        public bool HasCurrentScoreForLeaderboard(LeaderboardId leaderboardId)
        {
            return LeaderboardCache.ContainsKey(leaderboardId);
        }

        public int GetCurrentScoreForLeaderboard(LeaderboardId leaderboardId)
        {
            return LeaderboardCache[leaderboardId];
        }
    }
}
