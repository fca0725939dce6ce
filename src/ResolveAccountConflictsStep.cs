/*
 * Startup step that picks the active save from the local and remote saves loaded earlier, and
 * copies cached PlayFab statistics into the leaderboard cache. With no remote save the local one
 * is used; otherwise the remote wins unless the title ID and PlayFabId match and the remote data
 * version is not newer. The chosen save becomes ActiveSaveGame and both initial slots are cleared.
 * SavegameDataObserver then writes the chosen save to the other side, and OnComplete finishes the
 * async step.
 */
using PlayFab.ClientModels;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class ResolveAccountConflictsStep : AAsyncStep
    {
        [Inject] private SaveGameModel saveGameModel;
        [Inject] private SavegameDataObserver savegameDataObserver;
        [Inject] private PlayFabService playFabService;
        [Inject] private PlayFabLeaderboardService playFabLeaderboardService;
        [Inject] private LeaderboardService leaderboardService;

        protected override void Execute()
        {
            var localSavegame = saveGameModel.InitialLocalSaveGame;
            var remoteSavegame = saveGameModel.InitialRemoteLocalSaveGame;

            // Only statistics that map to a leaderboard ID above zero are cached; all others are
            // ignored.
            if (playFabService.InitialPlayerStatistics != null)
            {
                foreach (StatisticValue statistic in playFabService.InitialPlayerStatistics)
                {
                    var leaderboardId = playFabLeaderboardService.GetLeaderboardIdFromStatistic(statistic.StatisticName);
                    if (leaderboardId > 0)
                    {
                        leaderboardService.LeaderboardCache[leaderboardId] = statistic.Value;
                    }
                }
            }

            // A null remote save means LoadRemoteSaveGameStep found no login or no user data.
            if (remoteSavegame != null)
            {
                Debug.Log("Player logged in. Resolve accounts:");
                Debug.Log("Local save PlayFabTitleId: " + localSavegame.PlayFabTitleId + " PlayFabId: " + localSavegame.PlayFabId + " UserDataVersion " + localSavegame.UserDataVersion);
                Debug.Log("Remote save PlayFabTitleId: " + remoteSavegame.PlayFabTitleId + " PlayFabId: " + remoteSavegame.PlayFabId + " UserDataVersion " + remoteSavegame.UserDataVersion);

                // After these two fills, a local save that had no account data matches the remote
                // save on title and ID, so only the data versions decide.
                if (string.IsNullOrEmpty(localSavegame.PlayFabId))
                {
                    Debug.Log("local savegame does not have a PlayFabId. Set to current login");
                    localSavegame.PlayFabId = remoteSavegame.PlayFabId;
                }

                if (string.IsNullOrEmpty(localSavegame.PlayFabTitleId))
                {
                    Debug.Log("local savegame does not have a PlayFabTitleId. Set to current login");
                    localSavegame.PlayFabTitleId = remoteSavegame.PlayFabTitleId;
                }

                // Example: with the same title and ID, local version 5 against remote 7 picks
                // remote, while equal versions or local 7 against remote 5 keep local.
                if (localSavegame.PlayFabTitleId == remoteSavegame.PlayFabTitleId)
                {
                    if (localSavegame.PlayFabId == remoteSavegame.PlayFabId)
                    {
                        Debug.Log("Local and remote account match!");
                        if (remoteSavegame.UserDataVersion > localSavegame.UserDataVersion)
                        {
                            Debug.LogWarning("ServerData is newer. Use remote save");
                            UseRemote();
                        }
                        else
                        {
                            Debug.LogWarning("Local matches the remote data version. Use local save");
                            UseLocal();
                        }
                    }
                    else
                    {
                        // A different account under the same title discards the local save in
                        // favour of the server copy.
                        Debug.LogWarning("Local and remote account have different PlayFabId. Use remote save");
                        UseRemote();
                    }
                }
                else
                {
                    // A different title always uses the remote save, whatever the data versions
                    // are.
                    Debug.LogWarning("Local and remote account have different TitleId. Use remote save");
                    UseRemote();
                }
            }
            else
            {
                Debug.LogWarning("Player not logged in. Use local save");
                UseLocal();
            }
        }

        /// <summary>
        /// Keeps the local save and writes all of it to the remote side.
        /// </summary>
        private void UseLocal()
        {
            saveGameModel.ActiveSaveGame = saveGameModel.InitialLocalSaveGame;
            // Both initial slots are cleared, so only ActiveSaveGame refers to the chosen save
            // afterwards.
            saveGameModel.InitialLocalSaveGame = null;
            saveGameModel.InitialRemoteLocalSaveGame = null;
            savegameDataObserver.SaveAllRemote();
            OnComplete();
        }

        /// <summary>
        /// Makes the remote save active and writes it in full to local storage.
        /// </summary>
        private void UseRemote()
        {
            saveGameModel.ActiveSaveGame = saveGameModel.InitialRemoteLocalSaveGame;
            saveGameModel.InitialLocalSaveGame = null;
            saveGameModel.InitialRemoteLocalSaveGame = null;
            savegameDataObserver.SaveAllLocal(true);
            OnComplete();

            // When still logged in, the session's data version and display name are also stored
            // locally, after the step has completed.
            if (playFabService.IsLoggedIn)
            {
                savegameDataObserver.SaveDataVersionLocal(playFabService.UserDataVersion);
                savegameDataObserver.SaveDisplayNameLocal(playFabService.AccountInfo.TitleInfo.DisplayName);
            }
        }
    }
}
