namespace Briletec
{
    /// <summary>
    /// Ranking tab of the spot details popup: the spot's leaderboard.
    /// </summary>
    public class SpotRankingLayerView : UIView
    {
        public LeaderBoardListWidget LeaderBoardListWidget;

        public void SetProperties(SpotVO spotVO)
        {
            LeaderBoardListWidget.SetProperties(SpotLeaderboard.GetSpotLeaderboardId(spotVO.Definition.Id), "SpotRanking_RankingListItem", "RankingListItemPoints");
        }
    }
}
