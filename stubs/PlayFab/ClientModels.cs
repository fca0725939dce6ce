// Stand-in for PlayFab's client request and result models (PlayFab.ClientModels), for running the game without the PlayFab SDK.
using System;
using System.Collections.Generic;

namespace PlayFab.ClientModels
{
    public enum UserDataPermission
    {
        Private,
        Public
    }

    /// <summary>
    /// PlayFab's record also carries a LastUpdated time, which is absent here.
    /// </summary>
    public class UserDataRecord
    {
        public string Value;
        public UserDataPermission? Permission;
    }

    /// <summary>
    /// PlayFab's statistic value also carries a Version, which is absent here.
    /// </summary>
    public class StatisticValue
    {
        public string StatisticName;
        public int Value;
    }

    public class StatisticUpdate
    {
        public string StatisticName;
        public int Value;
    }

    public class UserTitleInfo
    {
        public string DisplayName;
        public string AvatarUrl;
        public DateTime Created;
    }

    public class UserCustomIdInfo
    {
        public string CustomId;
    }

    public class UserAccountInfo
    {
        public string PlayFabId;
        public UserTitleInfo TitleInfo;
        public UserCustomIdInfo CustomIdInfo;
    }

    /// <summary>
    /// PlayFab's parameters can also ask for inventories, read-only data, virtual currency, the
    /// player profile and chosen title-data keys; only these flags exist here.
    /// </summary>
    public class GetPlayerCombinedInfoRequestParams
    {
        public bool GetUserAccountInfo;
        public bool GetUserData;
        public bool GetPlayerStatistics;
        public bool GetTitleData;
        public List<string> UserDataKeys;
    }

    public class GetPlayerCombinedInfoResultPayload
    {
        public UserAccountInfo AccountInfo;
        public Dictionary<string, UserDataRecord> UserData;
        public uint UserDataVersion;
        public List<StatisticValue> PlayerStatistics;
        public Dictionary<string, string> TitleData;
    }

    public class GetPlayerCombinedInfoRequest
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class GetPlayerCombinedInfoResult
    {
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    /// <summary>
    /// PlayFab's login result also carries a session ticket, an entity token and whether the
    /// account was newly created; here only the id and the payload come back.
    /// </summary>
    public class LoginResult
    {
        public string PlayFabId;
        public GetPlayerCombinedInfoResultPayload InfoResultPayload;
    }

    public class LoginWithCustomIDRequest
    {
        public string CustomId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithGoogleAccountRequest
    {
        public string ServerAuthCode;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LoginWithGameCenterRequest
    {
        public string PlayerId;
        public bool? CreateAccount;
        public GetPlayerCombinedInfoRequestParams InfoRequestParameters;
    }

    public class LinkCustomIDRequest
    {
        public string CustomId;
        public bool? ForceLink;
    }

    public class LinkCustomIDResult
    {
    }

    public class LinkGoogleAccountRequest
    {
        public string ServerAuthCode;
        public bool? ForceLink;
    }

    public class LinkGoogleAccountResult
    {
    }

    public class LinkGameCenterAccountRequest
    {
        public string GameCenterId;
        public bool? ForceLink;
    }

    public class LinkGameCenterAccountResult
    {
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
        public List<string> KeysToRemove;
        public UserDataPermission? Permission;
    }

    public class UpdateUserDataResult
    {
        public uint DataVersion;
    }

    public class UpdateUserTitleDisplayNameRequest
    {
        public string DisplayName;
    }

    public class UpdateUserTitleDisplayNameResult
    {
        public string DisplayName;
    }

    public class UpdateAvatarUrlRequest
    {
        public string ImageUrl;
    }

    public class EmptyResponse
    {
    }

    public class UpdatePlayerStatisticsRequest
    {
        public List<StatisticUpdate> Statistics;
    }

    public class UpdatePlayerStatisticsResult
    {
    }

    public class PlayerProfileViewConstraints
    {
        public bool ShowDisplayName;
        public bool ShowAvatarUrl;
    }

    public class PlayerProfileModel
    {
        public string PlayerId;
        public string DisplayName;
        public string AvatarUrl;
    }

    public class PlayerLeaderboardEntry
    {
        public string PlayFabId;
        public string DisplayName;
        public int Position;
        public int StatValue;
        public PlayerProfileModel Profile;
    }

    public class GetLeaderboardRequest
    {
        public string StatisticName;
        public int StartPosition;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetLeaderboardResult
    {
        public object CustomData;
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetLeaderboardAroundPlayerRequest
    {
        public string StatisticName;
        public int? MaxResultsCount;
        public PlayerProfileViewConstraints ProfileConstraints;
    }

    public class GetLeaderboardAroundPlayerResult
    {
        public object CustomData;
        public List<PlayerLeaderboardEntry> Leaderboard;
    }

    public class GetTimeRequest
    {
    }

    public class GetTimeResult
    {
        public DateTime Time;
    }

    public class WriteClientPlayerEventRequest
    {
        public string EventName;
        public Dictionary<string, object> Body;
    }

    public class WriteEventResponse
    {
    }

    public class ValidateGooglePlayPurchaseRequest
    {
        public string ReceiptJson;
        public string Signature;
        public string CurrencyCode;
        public uint? PurchasePrice;
    }

    public class ValidateGooglePlayPurchaseResult
    {
    }

    public class ValidateIOSReceiptRequest
    {
        public string ReceiptData;
        public string CurrencyCode;
        public int PurchasePrice;
    }

    public class ValidateIOSReceiptResult
    {
    }
}
