// Stand-in for PlayFab's client API (PlayFab.PlayFabClientAPI): answers in process, at once, through the given callbacks; no network.
using System;
using System.Collections.Generic;
using System.Linq;
using PlayFab.ClientModels;

namespace PlayFab
{
    public static class PlayFabClientAPI
    {
        public static bool IsClientLoggedIn()
        {
            return PlayFabServer.Session != null;
        }

        public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Login(PlayFabServer.CustomId, request.CustomId, request.CreateAccount, request.InfoRequestParameters, resultCallback, errorCallback);
        }

        // The Google Play stand-in issues one stable server auth code per player, so the code stands for the Google identity.
        public static void LoginWithGoogleAccount(LoginWithGoogleAccountRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            // PlayFab redeems the code with Google, which accepts each authorization code only
            // once. Here the code itself is the link key, so the same code logs in again and
            // again.
            Login(PlayFabServer.Google, request.ServerAuthCode, request.CreateAccount, request.InfoRequestParameters, resultCallback, errorCallback);
        }

        public static void LoginWithGameCenter(LoginWithGameCenterRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Login(PlayFabServer.GameCenter, request.PlayerId, request.CreateAccount, request.InfoRequestParameters, resultCallback, errorCallback);
        }

        public static void LinkCustomID(LinkCustomIDRequest request, Action<LinkCustomIDResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Link(PlayFabServer.CustomId, request.CustomId, request.ForceLink, resultCallback, errorCallback);
        }

        public static void LinkGoogleAccount(LinkGoogleAccountRequest request, Action<LinkGoogleAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Link(PlayFabServer.Google, request.ServerAuthCode, request.ForceLink, resultCallback, errorCallback);
        }

        public static void LinkGameCenterAccount(LinkGameCenterAccountRequest request, Action<LinkGameCenterAccountResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            Link(PlayFabServer.GameCenter, request.GameCenterId, request.ForceLink, resultCallback, errorCallback);
        }

        public static void GetPlayerCombinedInfo(GetPlayerCombinedInfoRequest request, Action<GetPlayerCombinedInfoResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var me = Me(errorCallback);
            if (me == null)
            {
                return;
            }
            var account = request.PlayFabId == null ? me : PlayFabServer.FindAccount(request.PlayFabId);
            if (account == null)
            {
                Fail(errorCallback, PlayFabErrorCode.AccountNotFound, "No account " + request.PlayFabId);
                return;
            }
            resultCallback?.Invoke(new GetPlayerCombinedInfoResult { InfoResultPayload = Payload(account, request.InfoRequestParameters, account == me) });
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var me = Me(errorCallback);
            if (me == null)
            {
                return;
            }
            foreach (var pair in request.Data ?? new Dictionary<string, string>())
            {
                me.Data[pair.Key] = new UserDataRecord { Value = pair.Value, Permission = request.Permission ?? UserDataPermission.Private };
            }
            request.KeysToRemove?.ForEach(key => me.Data.Remove(key));
            me.DataVersion++;
            PlayFabServer.Save();
            resultCallback?.Invoke(new UpdateUserDataResult { DataVersion = me.DataVersion });
        }

        public static void UpdateUserTitleDisplayName(UpdateUserTitleDisplayNameRequest request, Action<UpdateUserTitleDisplayNameResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var me = Me(errorCallback);
            if (me == null)
            {
                return;
            }
            if (request.DisplayName == null || request.DisplayName.Length < 3 || request.DisplayName.Length > 25)
            {
                Fail(errorCallback, PlayFabErrorCode.InvalidParams, "A display name has 3 to 25 characters");
                return;
            }
            if (PlayFabServer.State.Accounts.Any(a => a != me && string.Equals(a.DisplayName, request.DisplayName, StringComparison.OrdinalIgnoreCase)))
            {
                Fail(errorCallback, PlayFabErrorCode.NameNotAvailable, "Name not available: " + request.DisplayName);
                return;
            }
            me.DisplayName = request.DisplayName;
            PlayFabServer.Save();
            resultCallback?.Invoke(new UpdateUserTitleDisplayNameResult { DisplayName = me.DisplayName });
        }

        public static void UpdateAvatarUrl(UpdateAvatarUrlRequest request, Action<EmptyResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            var me = Me(errorCallback);
            if (me == null)
            {
                return;
            }
            me.AvatarUrl = request.ImageUrl;
            PlayFabServer.Save();
            resultCallback?.Invoke(new EmptyResponse());
        }

        public static void UpdatePlayerStatistics(UpdatePlayerStatisticsRequest request, Action<UpdatePlayerStatisticsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            var me = Me(errorCallback);
            if (me == null)
            {
                return;
            }
            // Each value replaces the stored one, whereas PlayFab combines it with the stored
            // value by the aggregation method set for that statistic (last, minimum, maximum or
            // sum).
            request.Statistics.ForEach(s => me.Statistics[s.StatisticName] = s.Value);
            PlayFabServer.Save();
            resultCallback?.Invoke(new UpdatePlayerStatisticsResult());
        }

        /// <summary>
        /// No cap is put on MaxResultsCount here, whereas PlayFab limits it to 100.
        /// </summary>
        public static void GetLeaderboard(GetLeaderboardRequest request, Action<GetLeaderboardResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            if (Me(errorCallback) == null)
            {
                return;
            }
            var ranked = Ranked(request.StatisticName);
            resultCallback?.Invoke(new GetLeaderboardResult
            {
                CustomData = customData,
                Leaderboard = Entries(ranked, request.StatisticName, request.StartPosition, request.MaxResultsCount ?? 10, request.ProfileConstraints)
            });
        }

        // A window of MaxResultsCount entries with the player near its middle (at the end when the player has no value yet).
        public static void GetLeaderboardAroundPlayer(GetLeaderboardAroundPlayerRequest request, Action<GetLeaderboardAroundPlayerResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null)
        {
            var me = Me(errorCallback);
            if (me == null)
            {
                return;
            }
            var ranked = Ranked(request.StatisticName);
            // As in GetLeaderboard, the count has no upper limit here, unlike PlayFab's cap of
            // 100.
            int count = request.MaxResultsCount ?? 10;
            int index = ranked.Contains(me) ? ranked.IndexOf(me) : ranked.Count;
            int start = Math.Max(0, Math.Min(index - count / 2, ranked.Count - count));
            resultCallback?.Invoke(new GetLeaderboardAroundPlayerResult
            {
                CustomData = customData,
                Leaderboard = Entries(ranked, request.StatisticName, start, count, request.ProfileConstraints)
            });
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (Me(errorCallback) != null)
            {
                resultCallback?.Invoke(new GetTimeResult { Time = DateTime.UtcNow });
            }
        }

        public static void WritePlayerEvent(WriteClientPlayerEventRequest request, Action<WriteEventResponse> resultCallback, Action<PlayFabError> errorCallback)
        {
            var me = Me(errorCallback);
            if (me == null)
            {
                return;
            }
            PlayFabServer.State.Events.Add(new PlayFabServer.PlayerEvent
            {
                PlayFabId = me.PlayFabId,
                EventName = request.EventName,
                Body = request.Body,
                Timestamp = DateTime.UtcNow
            });
            PlayFabServer.Save();
            resultCallback?.Invoke(new WriteEventResponse());
        }

        // Billing answers unpaid: no receipt is ever valid.
        public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request, Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (Me(errorCallback) != null)
            {
                Fail(errorCallback, PlayFabErrorCode.InvalidReceipt, "Receipt refused: unpaid");
            }
        }

        /// <summary>
        /// Every iOS receipt is refused too, with no check against Apple.
        /// </summary>
        public static void ValidateIOSReceipt(ValidateIOSReceiptRequest request, Action<ValidateIOSReceiptResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (Me(errorCallback) != null)
            {
                Fail(errorCallback, PlayFabErrorCode.InvalidReceipt, "Receipt refused: unpaid");
            }
        }

        private static void Login(string kind, string id, bool? createAccount, GetPlayerCombinedInfoRequestParams infoRequest,
            Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            if (string.IsNullOrEmpty(id))
            {
                Fail(errorCallback, PlayFabErrorCode.InvalidParams, kind + " is missing");
                return;
            }
            var account = PlayFabServer.FindByLink(kind, id);
            if (account == null)
            {
                if (createAccount != true)
                {
                    Fail(errorCallback, PlayFabErrorCode.AccountNotFound, "No account for this " + kind);
                    return;
                }
                account = PlayFabServer.CreateAccount(kind, id);
                PlayFabServer.Save();
            }
            PlayFabServer.SessionPlayFabId = account.PlayFabId;
            resultCallback?.Invoke(new LoginResult
            {
                PlayFabId = account.PlayFabId,
                InfoResultPayload = infoRequest == null ? null : Payload(account, infoRequest, true)
            });
        }

        // An id held by another account is refused unless ForceLink moves it; an account keeps one id of each kind.
        private static void Link<T>(string kind, string id, bool? forceLink, Action<T> resultCallback, Action<PlayFabError> errorCallback) where T : new()
        {
            var me = Me(errorCallback);
            if (me == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(id))
            {
                Fail(errorCallback, PlayFabErrorCode.InvalidParams, kind + " is missing");
                return;
            }
            if (me.Links.TryGetValue(kind, out var linked) && linked != id)
            {
                Fail(errorCallback, PlayFabErrorCode.AccountAlreadyLinked, "This account already has a " + kind);
                return;
            }
            var owner = PlayFabServer.FindByLink(kind, id);
            if (owner != null && owner != me)
            {
                if (forceLink != true)
                {
                    Fail(errorCallback, PlayFabErrorCode.LinkedAccountAlreadyClaimed, "This " + kind + " belongs to another account");
                    return;
                }
                owner.Links.Remove(kind);
            }
            me.Links[kind] = id;
            PlayFabServer.Save();
            resultCallback?.Invoke(new T());
        }

        /// <summary>
        /// Without a session, PlayFab's SDK throws a PlayFabException before sending anything. Here
        /// the error callback gets NotAuthenticated instead, and each caller returns when this
        /// gives null.
        /// </summary>
        private static PlayFabServer.Account Me(Action<PlayFabError> errorCallback)
        {
            var me = PlayFabServer.Session;
            if (me == null)
            {
                Fail(errorCallback, PlayFabErrorCode.NotAuthenticated, "Must be logged in to call this method");
            }
            return me;
        }

        private static void Fail(Action<PlayFabError> errorCallback, PlayFabErrorCode code, string message)
        {
            errorCallback?.Invoke(new PlayFabError { Error = code, ErrorMessage = message });
        }

        // Another player's payload holds only public user data and no custom id.
        private static GetPlayerCombinedInfoResultPayload Payload(PlayFabServer.Account account, GetPlayerCombinedInfoRequestParams infoRequest, bool own)
        {
            var payload = new GetPlayerCombinedInfoResultPayload();
            if (infoRequest.GetUserAccountInfo)
            {
                payload.AccountInfo = new UserAccountInfo
                {
                    PlayFabId = account.PlayFabId,
                    TitleInfo = new UserTitleInfo { DisplayName = account.DisplayName, AvatarUrl = account.AvatarUrl, Created = account.Created },
                    CustomIdInfo = own && account.Links.TryGetValue(PlayFabServer.CustomId, out var customId)
                        ? new UserCustomIdInfo { CustomId = customId }
                        : null
                };
            }
            if (infoRequest.GetUserData)
            {
                payload.UserData = account.Data
                    .Where(d => (own || d.Value.Permission == UserDataPermission.Public)
                                && (infoRequest.UserDataKeys == null || infoRequest.UserDataKeys.Contains(d.Key)))
                    .ToDictionary(d => d.Key, d => new UserDataRecord { Value = d.Value.Value, Permission = d.Value.Permission });
                payload.UserDataVersion = account.DataVersion;
            }
            if (infoRequest.GetPlayerStatistics)
            {
                payload.PlayerStatistics = account.Statistics
                    .Select(s => new StatisticValue { StatisticName = s.Key, Value = s.Value })
                    .ToList();
            }
            if (infoRequest.GetTitleData)
            {
                payload.TitleData = new Dictionary<string, string>(PlayFabServer.State.TitleData);
            }
            return payload;
        }

        // Highest value first; equal values keep the order the accounts were created in.
        private static List<PlayFabServer.Account> Ranked(string statisticName)
        {
            return PlayFabServer.State.Accounts
                .Where(a => a.Statistics.ContainsKey(statisticName))
                .OrderByDescending(a => a.Statistics[statisticName])
                .ToList();
        }

        private static List<PlayerLeaderboardEntry> Entries(List<PlayFabServer.Account> ranked, string statisticName, int start, int count,
            PlayerProfileViewConstraints constraints)
        {
            return ranked.Skip(start).Take(count).Select((a, i) => new PlayerLeaderboardEntry
            {
                PlayFabId = a.PlayFabId,
                DisplayName = a.DisplayName,
                Position = start + i,
                StatValue = a.Statistics[statisticName],
                Profile = constraints == null ? null : new PlayerProfileModel
                {
                    PlayerId = a.PlayFabId,
                    DisplayName = constraints.ShowDisplayName ? a.DisplayName : null,
                    AvatarUrl = constraints.ShowAvatarUrl ? a.AvatarUrl : null
                }
            }).ToList();
        }
    }
}
