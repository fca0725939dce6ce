using Zenject;

namespace Briletec
{
    /// <summary>
    /// Fired when a leaderboard score is submitted, so each platform can post it.
    /// </summary>
    public class LeaderBoardScoreChangedSignal : Signal<LeaderBoardScoreChangedSignal.Parameter, LeaderBoardScoreChangedSignal>
    {
        public class Parameter
        {
            public readonly LeaderboardId LeaderboardId;
            public readonly int Score;

            public Parameter(LeaderboardId leaderboardId, int score)
            {
                LeaderboardId = leaderboardId;
                Score = score;
            }
        }
    }
}
