/*
 * Keeps PlayFab leaderboards in step with the game's local scores and loads them for display.
 * Leaderboard ids map to PlayFab statistic names, and score-changed signals are forwarded as
 * statistic updates. LoadLeaderboard sends two requests at once, one for the top three and one for
 * a 20-entry window around the player, and merges both into one PlayFabLeaderboardVO that is
 * cached for 60 seconds. When the server holds a lower score than the local one, it submits the
 * local score and reloads once. Only one load is tracked at a time through leaderboardToLoad, and
 * every outcome is reported through LeaderbardLoaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class PlayFabLeaderboardService : IInitializable
    {
        [Inject] private PlayFabService playFabService;
        [Inject] private LeaderBoardScoreChangedSignal leaderBoardScoreChangedSignal;

        /// <summary>
        /// Requests ask PlayFab to include each entry's display name and avatar URL in the profile
        /// data.
        /// </summary>
        private readonly PlayerProfileViewConstraints profileConstraints = new PlayerProfileViewConstraints
            {ShowDisplayName = true, ShowAvatarUrl = true};

        /// <summary>
        /// Maps each supported leaderboard to the PlayFab statistic name used in every request; an
        /// id missing here is treated as unsupported.
        /// </summary>
        private readonly Dictionary<LeaderboardId, string> registedLeaderboards =
            new Dictionary<LeaderboardId, string>();

        private readonly Dictionary<LeaderboardId, PlayFabLeaderboardVO> leaderboardCache =
            new Dictionary<LeaderboardId, PlayFabLeaderboardVO>();
        
        /// <summary>
        /// The load in progress, or null when none is running; it is also passed as CustomData so
        /// responses can be matched to the load that sent them.
        /// </summary>
        private PlayFabLeaderboardVO leaderboardToLoad;
        private int currentLocalScore;
        private bool isRefreshAfterScoreUpdate;

        /// <summary>
        /// Starts with an empty handler so invoking it never throws when nobody subscribed; the
        /// flag is success, and the leaderboard is null on failure.
        /// </summary>
        public event Action<bool, PlayFabLeaderboardVO> LeaderbardLoaded = (a, b) => { };

        public bool AskedForNameChangeThisSession;

        public void Initialize()
        {
            // GlobalRanking is stored under a statistic name that differs from its id, while the
            // spot and other boards reuse their id's spelling.
            registedLeaderboards[LeaderboardId.GlobalRanking] = "BestFisherman";
            registedLeaderboards[LeaderboardId.Spot_100] = "Spot_100";
            registedLeaderboards[LeaderboardId.Spot_101] = "Spot_101";
            registedLeaderboards[LeaderboardId.Spot_102] = "Spot_102";
            registedLeaderboards[LeaderboardId.Spot_103] = "Spot_103";
            registedLeaderboards[LeaderboardId.Spot_104] = "Spot_104";
            registedLeaderboards[LeaderboardId.Spot_105] = "Spot_105";
            registedLeaderboards[LeaderboardId.Spot_106] = "Spot_106";
            registedLeaderboards[LeaderboardId.Spot_107] = "Spot_107";
            registedLeaderboards[LeaderboardId.Spot_108] = "Spot_108";
            registedLeaderboards[LeaderboardId.Spot_109] = "Spot_109";
            registedLeaderboards[LeaderboardId.Spot_110] = "Spot_110";
            registedLeaderboards[LeaderboardId.Spot_111] = "Spot_111";
            registedLeaderboards[LeaderboardId.Spot_112] = "Spot_112";
            registedLeaderboards[LeaderboardId.Spot_113] = "Spot_113";
            registedLeaderboards[LeaderboardId.Spot_114] = "Spot_114";
            registedLeaderboards[LeaderboardId.Spot_115] = "Spot_115";
            registedLeaderboards[LeaderboardId.SuccessRate] = "SuccessRate";
            registedLeaderboards[LeaderboardId.EventLeaderboard_0] = "EventLeaderboard_0";
            // Every score-changed signal becomes a statistic update through
            // OnSubmitLeaderBoardScore.
            leaderBoardScoreChangedSignal.Listen(OnSubmitLeaderBoardScore);
        }

        public bool HasLeaderboard(LeaderboardId leaderboardId)
        {
            // Null only comes back for ids that were never registered in Initialize.
            return GetPlatformLeaderbordId(leaderboardId) != null;
        }

        public LeaderboardId GetLeaderboardIdFromStatistic(string statisticName)
        {
            // An unknown statistic name matches nothing, so FirstOrDefault yields a default pair
            // and the result is the enum's default value rather than an error.
            return registedLeaderboards.FirstOrDefault(x => x.Value == statisticName).Key;
        }

        public string GetPlatformLeaderbordId(LeaderboardId leaderboardId)
        {
            string statisticName;
            registedLeaderboards.TryGetValue(leaderboardId, out statisticName);

            return statisticName;
        }

        private void OnSubmitLeaderBoardScore(LeaderBoardScoreChangedSignal.Parameter parameter)
        {
            SubmitScore(parameter.LeaderboardId, parameter.Score);
        }

        private void SubmitScore(
            LeaderboardId leaderboardId,
            int score,
            Action<UpdatePlayerStatisticsResult> resultCallback = null,
            Action<PlayFabError> errorCallback = null)
        {
            // No request is sent and neither callback runs when the player is not logged in or the
            // board is unregistered.
            if (!playFabService.IsLoggedIn)
            {
                return;
            }

            if (!HasLeaderboard(leaderboardId))
            {
                return;
            }

            string statisticName = GetPlatformLeaderbordId(leaderboardId);

            var request = new UpdatePlayerStatisticsRequest
            {
                Statistics = new List<StatisticUpdate>
                {
                    new StatisticUpdate
                    {
                        StatisticName = statisticName,
                        Value = score
                    }
                },
            };
            // Without an explicit error callback a failed update is only logged.
            PlayFabClientAPI.UpdatePlayerStatistics(request, resultCallback, errorCallback ?? OnSubmitScoreError);
        }

        private void OnSubmitScoreError(PlayFabError playFabError)
        {
            Debug.Log("OnSubmitScoreError " + playFabError);
        }
        
        public void LoadLeaderboard(LeaderboardId leaderboardId, int localScore)
        {
            if (!playFabService.IsLoggedIn)
            {
                // Failure is reported through the event so listeners always get an answer.
                LoadLeaderboardFailed();
                return;
            }

            if (!HasLeaderboard(leaderboardId))
            {
                LoadLeaderboardFailed();
                return;
            }

            string statisticName = GetPlatformLeaderbordId(leaderboardId);

            PlayFabLeaderboardVO playFabLeaderboardVO;
            leaderboardCache.TryGetValue(leaderboardId, out playFabLeaderboardVO);
            // A cached board is reused only within its 60-second window and only if its server
            // score equals the caller's local score; a local score of 500 against a cached 420
            // forces a fresh load.
            if (playFabLeaderboardVO != null &&
                playFabLeaderboardVO.ValidUntil > DateTime.Now &&
                playFabLeaderboardVO.RemoteScore == localScore)
            {
                LoadLeaderboardSuccess(playFabLeaderboardVO);
                return;
            }

            // Dropping the stale entry means a later call cannot reuse it while this load is still
            // pending.
            leaderboardCache[leaderboardId] = null;

            isRefreshAfterScoreUpdate = false;
            currentLocalScore = localScore;
            leaderboardToLoad = new PlayFabLeaderboardVO(leaderboardId);
            // Both requests run in parallel; CheckComplete only finishes once each has filled its
            // list.
            GetLeaderboardTop3(statisticName);
            GetLeaderboardAroundPlayer(statisticName);
        }

        private void GetLeaderboardTop3(string statisticName)
        {
            var request = new GetLeaderboardRequest
            {
                StatisticName = statisticName,
                StartPosition = 0,
                MaxResultsCount = 3,
                ProfileConstraints = profileConstraints
            };
            PlayFabClientAPI.GetLeaderboard(request, OnGetLeaderboardSuccess, OnGetLeaderboardError, leaderboardToLoad);
        }

        private void OnGetLeaderboardSuccess(GetLeaderboardResult leaderboardResult)
        {
            // A response that arrives after the load has already succeeded or failed finds
            // leaderboardToLoad null and is ignored, as is one that belongs to an earlier load.
            if (leaderboardToLoad != null && leaderboardResult.CustomData == leaderboardToLoad)
            {
                leaderboardToLoad.Top3Entries = leaderboardResult.Leaderboard;
                CheckComplete();
            }
        }

        private void OnGetLeaderboardError(PlayFabError playFabError)
        {
            Debug.Log("OnGetLeaderboardError" + playFabError);
            LoadLeaderboardFailed();
        }

        private void GetLeaderboardAroundPlayer(string statisticName)
        {
            var request = new GetLeaderboardAroundPlayerRequest
            {
                StatisticName = statisticName,
                MaxResultsCount = 20,
                ProfileConstraints = profileConstraints
            };
            PlayFabClientAPI.GetLeaderboardAroundPlayer(request, OnGetLeaderboardAroundPlayerSuccess,
                OnGetLeaderboardAroundPlayerError, leaderboardToLoad);
        }

        private void OnGetLeaderboardAroundPlayerSuccess(GetLeaderboardAroundPlayerResult leaderboardResult)
        {
            if (leaderboardToLoad != null && leaderboardResult.CustomData == leaderboardToLoad)
            {
                // A new list, even an empty one, marks this response as arrived for CheckComplete.
                leaderboardToLoad.MainEntries = new List<PlayerLeaderboardEntry>();
                foreach (var playerLeaderboardEntry in leaderboardResult.Leaderboard)
                {
                    // RemoteScore and OwnRank stay 0 if the player is not in the returned window.
                    if (playerLeaderboardEntry.PlayFabId == playFabService.PlayFabId)
                    {
                        leaderboardToLoad.RemoteScore = playerLeaderboardEntry.StatValue;
                        leaderboardToLoad.OwnRank = playerLeaderboardEntry.Position;
                    }

                    // Positions are zero-based, so 0 to 2 are already in Top3Entries; a window
                    // covering positions 0 to 19 keeps only 3 to 19.
                    if (playerLeaderboardEntry.Position > 2)
                    {
                        leaderboardToLoad.MainEntries.Add(playerLeaderboardEntry);
                    }
                }

                CheckComplete();
            }
        }

        private void OnGetLeaderboardAroundPlayerError(PlayFabError playFabError)
        {
            Debug.Log("OnGetLeaderboardAroundPlayerError" + playFabError);
            LoadLeaderboardFailed();
        }

        private void CheckComplete()
        {
            if (leaderboardToLoad == null)
            {
                return;
            }

            if (leaderboardToLoad.Top3Entries != null && leaderboardToLoad.MainEntries != null)
            {
                // The server lags behind the local score, so the local score is submitted and the
                // board reloaded; a second mismatch after that refresh ends in failure instead of
                // looping.
                if (currentLocalScore > leaderboardToLoad.RemoteScore)
                {
                    if (isRefreshAfterScoreUpdate)
                    {
                        LoadLeaderboardFailed();
                        return;
                    }

                    // Clearing both lists keeps any further CheckComplete call from treating this
                    // load as complete while the submit is pending.
                    leaderboardToLoad.Top3Entries = null;
                    leaderboardToLoad.MainEntries = null;
                    isRefreshAfterScoreUpdate = true;
                    SubmitScore(
                        leaderboardToLoad.LeaderboardId, currentLocalScore,
                        result =>
                        {
                            LoadLeaderboard(leaderboardToLoad.LeaderboardId, currentLocalScore);
                            // Set after the reload call, which resets the flag to false, so the
                            // fresh responses see it as true.
                            isRefreshAfterScoreUpdate = true;
                        },
                        result => { LoadLeaderboardFailed(); }
                    );
                    return;
                }

                // IsTop3Split is true when the window does not start right after the top three; a
                // player ranked 50 whose window starts at position 40 gives a split, and an empty
                // window gives none.
                leaderboardToLoad.IsTop3Split = false;
                PlayerLeaderboardEntry firstEntry = leaderboardToLoad.MainEntries.FirstOrDefault();
                if (firstEntry != null)
                {
                    leaderboardToLoad.IsTop3Split = !(firstEntry.Position == 3);
                }

                LoadLeaderboardSuccess(leaderboardToLoad);
            }
        }

        private void LoadLeaderboardSuccess(PlayFabLeaderboardVO leaderboardVO)
        {
            // Cached results expire 60 seconds after a successful load.
            leaderboardVO.ValidUntil = DateTime.Now.AddSeconds(60);
            leaderboardCache[leaderboardVO.LeaderboardId] = leaderboardVO;

            // Clearing the pending load makes any late response fail the CustomData check and be
            // ignored.
            leaderboardToLoad = null;
            LeaderbardLoaded(true, leaderboardVO);
        }

        private void LoadLeaderboardFailed()
        {
            // Resets the refresh state so the next load starts clean.
            isRefreshAfterScoreUpdate = false;
            currentLocalScore = 0;
            leaderboardToLoad = null;
            LeaderbardLoaded(false, null);
        }
    }

    /// <summary>
    /// Holds one loaded leaderboard: the top three, the window around the player, the player's own
    /// score and rank, and the cache expiry.
    /// </summary>
    public class PlayFabLeaderboardVO
    {
        public readonly LeaderboardId LeaderboardId;
        public DateTime ValidUntil;

        /// <summary>
        /// The player's score as the server reports it, compared with the local score to decide
        /// whether to resubmit.
        /// </summary>
        public int RemoteScore;
        public int OwnRank;

        public bool IsTop3Split;

        /// <summary>
        /// Stays null until the top-three response arrives; CheckComplete uses that to tell whether
        /// the load is still pending.
        /// </summary>
        public List<PlayerLeaderboardEntry> Top3Entries;

        /// <summary>
        /// Holds only entries below the top three, so the two lists never overlap.
        /// </summary>
        public List<PlayerLeaderboardEntry> MainEntries;

        public PlayFabLeaderboardVO(LeaderboardId leaderboardId)
        {
            LeaderboardId = leaderboardId;
        }
    }
}
