using PlayFab.ClientModels;
using TMPro;

namespace Briletec
{
    /// <summary>
    /// One leaderboard row: rank, player name and score.
    /// </summary>
    public class RankingListItemView : UIView
    {
        public TextMeshProUGUI RankText;
        public TextMeshProUGUI NameText;
        public TextMeshProUGUI ScoreText;

        public void SetProperties(PlayerLeaderboardEntry entry)
        {
            // Positions are zero-based.
            RankText.text = L10N.FormatNumber(entry.Position + 1);
            NameText.text = entry.DisplayName;
            ScoreText.text = L10N.FormatNumber(entry.StatValue);
        }
    }
}
