using System.Collections.Generic;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// A PlayFab leaderboard as a list: the top three, a gap item when the player's part of the
    /// board does not follow on from them, then the entries around the player.
    /// </summary>
    public class LeaderBoardListWidget : UIView
    {
        public TextMeshProUGUI TitleText;
        public GameObject RankingList;

        [Inject] private PlayFabLeaderboardService playFabLeaderboardService;
        [Inject] private LeaderboardService leaderboardService;

        private LeaderboardId leaderboardId;
        private string listItemPrefabName;
        private string gapItemPrefabName;

        public void SetProperties(LeaderboardId leaderboardId, string listItemPrefabName, string gapItemPrefabName)
        {
            this.leaderboardId = leaderboardId;
            this.listItemPrefabName = listItemPrefabName;
            this.gapItemPrefabName = gapItemPrefabName;

            TitleText.text = stringFactory.GetLeaderboardName(leaderboardId);
            objectPool.ReturnAllPooledClildren(RankingList);

            // The local score lets the service upload a score the server does not have yet.
            int localScore = leaderboardService.HasCurrentScoreForLeaderboard(leaderboardId) ? leaderboardService.GetCurrentScoreForLeaderboard(leaderboardId) : 0;
            // Removed first, so selecting the tab again does not add the handler twice.
            playFabLeaderboardService.LeaderbardLoaded -= OnLeaderbardLoaded;
            playFabLeaderboardService.LeaderbardLoaded += OnLeaderbardLoaded;
            playFabLeaderboardService.LoadLeaderboard(leaderboardId, localScore);
        }

        protected override void DisableView()
        {
            playFabLeaderboardService.LeaderbardLoaded -= OnLeaderbardLoaded;
        }

        private void OnLeaderbardLoaded(bool success, PlayFabLeaderboardVO playFabLeaderboardVO)
        {
            // A board loaded for another view is not this one's answer.
            if (success && playFabLeaderboardVO.LeaderboardId != leaderboardId) return;

            playFabLeaderboardService.LeaderbardLoaded -= OnLeaderbardLoaded;
            // A failed load leaves the list empty.
            if (!success) return;

            AddEntries(playFabLeaderboardVO.Top3Entries);
            if (playFabLeaderboardVO.IsTop3Split)
            {
                GameObject gapItem = objectPool.GetPooledObject("ui", gapItemPrefabName);
                gapItem.transform.SetParent(RankingList.transform, false);
            }
            AddEntries(playFabLeaderboardVO.MainEntries);
        }

        private void AddEntries(List<PlayerLeaderboardEntry> entries)
        {
            foreach (PlayerLeaderboardEntry entry in entries)
            {
                GameObject item = objectPool.GetPooledObject("ui", listItemPrefabName);
                item.transform.SetParent(RankingList.transform, false);
                item.GetComponent<RankingListItemView>().SetProperties(entry);
            }
        }
    }
}
