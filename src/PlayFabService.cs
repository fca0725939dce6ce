/*
 * Wraps the PlayFab client API for one player session: logging in and linking accounts, writing
 * and deleting user data, setting the display name and avatar, reading other players' profiles,
 * writing player events, validating store receipts and fetching server time. Most request methods
 * first check IsLoggedIn, build a request and hand success and error callbacks to
 * PlayFabClientAPI, so results arrive later through the events declared at the top rather than as
 * return values. A successful login runs ParseLoginResult, which caches the account, initial user
 * data and statistics, hands title data to TitleDataService, sets the user data version and then
 * requests server time. Exceptions thrown while sending a request are reported to TrackingService,
 * and where a result event exists the caller also receives UnknownError. ResetLocalAccount clears
 * the cached session state but not the SDK session.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Injected services are filled through Zenject field injection, so they are null until the
    /// container has injected this instance and every method that reaches them needs that done
    /// first.
    /// </summary>
    public class PlayFabService
    {
        #region EVENTS

        /// <summary>
        /// Each event starts with an empty delegate, so raising it with no subscribers does nothing
        /// instead of throwing, and outside code cannot remove that delegate to make the event
        /// null.
        /// </summary>
        public event Action<uint> UserDataVersionChanged = delegate { };
        public event Action AvatarChanged = delegate { };
        public event Action ServerTimeUpdated = delegate { };
        /// <summary>
        /// Shares its name with the PlayFab LoginResult type: in parameter types the name resolves
        /// to the type, while calls such as LoginResult(...) raise this event. The result argument
        /// is non-null only on success.
        /// </summary>
        public event Action<LoginMethod, PlayFabErrorCode, LoginResult> LoginResult = delegate { };
        public event Action<LoginMethod, PlayFabErrorCode> LinkResult = delegate { };
        /// <summary>
        /// The flag is true with the payload on success; on any failure the payload is null. The
        /// event carries no request key, so overlapping profile requests cannot be told apart.
        /// </summary>
        public event Action<bool, GetPlayerCombinedInfoResultPayload> PlayerProfileResult = delegate { };
        /// <summary>
        /// Also raised after every login with the current name and by
        /// CancelUpdateUserTitleDisplayName, not only after a rename request.
        /// </summary>
        public event Action<PlayFabErrorCode, string> UpdateDisplayNameResult = delegate { };
        public event Action<PlayFabErrorCode> DeleteUserDataResult = delegate { };

        #endregion

        /// <summary>
        /// Reused by all three login requests so each login returns the account, user data,
        /// statistics and title data that ParseLoginResult reads from InfoResultPayload.
        /// </summary>
        private readonly GetPlayerCombinedInfoRequestParams getPlayerCombinedInfoRequestParams =
            new GetPlayerCombinedInfoRequestParams
            {
                GetUserAccountInfo = true,
                GetUserData = true,
                GetPlayerStatistics = true,
                GetTitleData = true
            };
        /// <summary>
        /// DateTime.MinValue is the marker for "not fetched yet"; HasServerTime tests for it and
        /// ResetLocalAccount restores it.
        /// </summary>
        private DateTime serverTime = DateTime.MinValue;
        /// <summary>
        /// Seconds of local UTC minus server time, so a positive value means the device clock runs
        /// ahead; e.g. a device reading 10:00:05 when the server answered 10:00:00 gives 5.
        /// </summary>
        private double deltaServerTime;
        private uint userDataVersion;

        [Inject] private CustomIdService customIdService;
        [Inject] private TrackingService trackingService;
        [Inject] private TitleDataService titleDataService;

        public string PlayFabTitleId => PlayFabSettings.TitleId;
        public string PlayFabId { get; private set; }
        public UserAccountInfo AccountInfo { get; private set; }
        /// <summary>
        /// Snapshot taken at login only; later UpdateUserData or DeleteUserData calls change the
        /// version number but not this dictionary.
        /// </summary>
        public Dictionary<string, UserDataRecord> InitialUserData { get; private set; }
        public List<StatisticValue> InitialPlayerStatistics { get; private set; }
        public DateTime ServerTime => serverTime;
        public double DeltaServerTime => deltaServerTime;

        public bool HasServerTime()
        {
            return serverTime != DateTime.MinValue;
        }

        /// <summary>
        /// The private setter raises UserDataVersionChanged on every assignment, even when the
        /// value is unchanged or reset to 0.
        /// </summary>
        public uint UserDataVersion
        {
            get => userDataVersion;
            private set
            {
                userDataVersion = value;
                UserDataVersionChanged.Invoke(UserDataVersion);
            }
        }

        /// <summary>
        /// Needs both an SDK session and a cached AccountInfo with TitleInfo, so after
        /// ResetLocalAccount this is false even while the SDK still holds a session. Methods that
        /// dereference AccountInfo.TitleInfo rely on this guard.
        /// </summary>
        public bool IsLoggedIn => PlayFabClientAPI.IsClientLoggedIn()
                                  && AccountInfo != null
                                  && AccountInfo.TitleInfo != null;

        /// <summary>
        /// Setting UserDataVersion first raises UserDataVersionChanged(0) while the other cached
        /// fields still hold the old session's values.
        /// </summary>
        public void ResetLocalAccount()
        {
            UserDataVersion = 0;
            InitialUserData = null;
            PlayFabId = null;
            AccountInfo = null;
            serverTime = DateTime.MinValue;
            deltaServerTime = 0;

            customIdService.ResetCustomId();
        }

        /// <summary>
        /// The name is written only when PlayFab has none, so an existing display name is never
        /// overwritten, and it goes out silently so a failure raises no event. The avatar is
        /// written whenever the stored URL is missing or differs from the incoming one.
        /// </summary>
        public void UpdateDisplayNameAndAvatar(string userName, string avatarUrl)
        {
            if (!IsLoggedIn)
            {
                return;
            }
            Debug.Log("AuthLog: playfab Name: " + AccountInfo.TitleInfo.DisplayName + " AvatarUrl: " + AccountInfo.TitleInfo.AvatarUrl);
            Debug.Log("AuthLog: playGamesLocalUser Name: " + userName + " AvatarUrl: " + avatarUrl);
            if (!string.IsNullOrEmpty(userName))
            {
                if (string.IsNullOrEmpty(AccountInfo.TitleInfo.DisplayName))
                {
                    UpdateUserTitleDisplayName(userName, true);
                }
            }
            if (!string.IsNullOrEmpty(avatarUrl))
            {
                var playfabAvatarUrl = AccountInfo.TitleInfo.AvatarUrl;
                if (string.IsNullOrEmpty(playfabAvatarUrl) || playfabAvatarUrl != avatarUrl)
                {
                    UpdateAvatarUrl(avatarUrl);
                }
            }
        }

        /// <summary>
        /// Expects InfoResultPayload to be present, which the shared request parameters ask for.
        /// The cached fields and title data are set before UserDataVersion, so
        /// UserDataVersionChanged listeners already see the new session; GetTime comes after
        /// AccountInfo is set because it returns early while IsLoggedIn is false.
        /// </summary>
        private void ParseLoginResult(LoginResult loginResult)
        {
            Debug.Log("PlayFabId" + loginResult.PlayFabId + " UserDataVersion Server: " + loginResult.InfoResultPayload.UserDataVersion);
            PlayFabId = loginResult.PlayFabId;
            AccountInfo = loginResult.InfoResultPayload.AccountInfo;
            InitialUserData = loginResult.InfoResultPayload.UserData;
            InitialPlayerStatistics = loginResult.InfoResultPayload.PlayerStatistics;
            titleDataService.ParseTitleData(loginResult.InfoResultPayload.TitleData);
            UserDataVersion = loginResult.InfoResultPayload.UserDataVersion;
            // CustomIdInfo is only present when the account has a custom ID; in that case it is
            // handed to CustomIdService.
            if (AccountInfo.CustomIdInfo != null)
            {
                customIdService.SaveCustomId(AccountInfo.CustomIdInfo.CustomId);
            }

            // Announces the name the server already holds, which may be null or empty for an
            // account that never set one.
            UpdateDisplayNameResult(PlayFabErrorCode.Success, AccountInfo.TitleInfo.DisplayName);
            GetTime();
            trackingService.SetPlayFabId(PlayFabId);
        }

        #region LOGIN STRATEGIES

        /// <summary>
        /// CreateAccount is always true here, so an unknown custom ID creates a new PlayFab account
        /// instead of failing. The catch covers only exceptions thrown while sending; server errors
        /// arrive through OnLoginWithCustomIdError.
        /// </summary>
        public void LoginWithCustomId(string customId)
        {
            Debug.Log("LoginWithCustomId");
            try
            {
                var request = new LoginWithCustomIDRequest
                {
                    CustomId = customId,
                    CreateAccount = true,
                    InfoRequestParameters = getPlayerCombinedInfoRequestParams
                };
                PlayFabClientAPI.LoginWithCustomID(
                    request,
                    OnLoginWithCustomIdSuccess,
                    OnLoginWithCustomIdError
                    );
            }
            catch (Exception e)
            {
                LoginResult(LoginMethod.CustomId, PlayFabErrorCode.UnknownError, null);
                trackingService.TrackException("LoginWithCustomId", e);
            }
        }

        /// <summary>
        /// ParseLoginResult runs before LoginResult is raised so subscribers already see PlayFabId,
        /// AccountInfo and user data; AvatarChanged follows afterwards.
        /// </summary>
        private void OnLoginWithCustomIdSuccess(LoginResult loginResult)
        {
            Debug.Log("OnLoginWithCustomIdSuccess");
            trackingService.TrackLogin(LoginMethod.CustomId, true);
            ParseLoginResult(loginResult);
            LoginResult(LoginMethod.CustomId, PlayFabErrorCode.Success, loginResult);
            AvatarChanged();
        }

        /// <summary>
        /// Only PlayFabId is cleared here; AccountInfo and the other cached values are left as they
        /// were.
        /// </summary>
        private void OnLoginWithCustomIdError(PlayFabError playFabError)
        {
            Debug.Log("OnLoginWithCustomIdError " + playFabError);
            trackingService.TrackLogin(LoginMethod.CustomId, false);
            PlayFabId = null;
            LoginResult(LoginMethod.CustomId, playFabError.Error, null);
        }

        /// <summary>
        /// Fails immediately with UnknownError when not logged in. ForceLink false means an ID
        /// already linked to another account stays there and the server answers with an error code
        /// instead.
        /// </summary>
        public void LinkCustomId(string customId)
        {
            if (!IsLoggedIn)
            {
                LinkResult(LoginMethod.CustomId, PlayFabErrorCode.UnknownError);
                return;
            }
            Debug.Log("LinkCustomID");
            try
            {
                var request = new LinkCustomIDRequest
                {
                    CustomId = customId,
                    ForceLink = false
                };
                PlayFabClientAPI.LinkCustomID(
                    request,
                    OnLinkCustomIdSuccess,
                    OnLinkCustomIdError
                    );
            }
            catch (Exception e)
            {
                LinkResult(LoginMethod.CustomId, PlayFabErrorCode.UnknownError);
                trackingService.TrackException("LinkCustomId", e);
            }
        }

        /// <summary>
        /// The cached AccountInfo is not refreshed after linking, so it does not show the new link
        /// until the next login.
        /// </summary>
        private void OnLinkCustomIdSuccess(LinkCustomIDResult linkCustomIdResult)
        {
            Debug.Log("OnLinkCustomIdSuccess");
            LinkResult(LoginMethod.CustomId, PlayFabErrorCode.Success);
        }

        private void OnLinkCustomIdError(PlayFabError playFabError)
        {
            Debug.Log("OnLinkCustomIdError " + playFabError);
            LinkResult(LoginMethod.CustomId, playFabError.Error);
        }

        /// <summary>
        /// createAccount defaults to false, so a Google account with no PlayFab account ends in the
        /// error callback unless the caller passes true.
        /// </summary>
        public void LoginWithGoogleAccount(string serverAuthCode, bool createAccount = false)
        {
            Debug.Log("LoginWithGoogleAccount");
            try
            {
                var request = new LoginWithGoogleAccountRequest
                {
                    ServerAuthCode = serverAuthCode,
                    CreateAccount = createAccount,
                    InfoRequestParameters = getPlayerCombinedInfoRequestParams
                };
                PlayFabClientAPI.LoginWithGoogleAccount(
                    request,
                    OnLoginWithGoogleAccountSuccess,
                    OnLoginWithGoogleAccountError
                    );
            }
            catch (Exception e)
            {
                LoginResult(LoginMethod.GooglePlay, PlayFabErrorCode.UnknownError, null);
                trackingService.TrackException("LoginWithGoogleAccount", e);
            }
        }

        /// <summary>
        /// Same order as the custom ID login: state is parsed before LoginResult is raised, then
        /// AvatarChanged.
        /// </summary>
        private void OnLoginWithGoogleAccountSuccess(LoginResult loginResult)
        {
            Debug.Log("OnLoginWithGoogleAccountSuccess");
            trackingService.TrackLogin(LoginMethod.GooglePlay, true);
            ParseLoginResult(loginResult);
            LoginResult(LoginMethod.GooglePlay, PlayFabErrorCode.Success, loginResult);
            AvatarChanged();
        }

        private void OnLoginWithGoogleAccountError(PlayFabError playFabError)
        {
            Debug.Log("OnLoginWithGoogleAccountError " + playFabError);
            trackingService.TrackLogin(LoginMethod.GooglePlay, false);
            PlayFabId = null;
            LoginResult(LoginMethod.GooglePlay, playFabError.Error, null);
        }

        public void LinkGoogleAccount(string serverAuthCode)
        {
            if (!IsLoggedIn)
            {
                LinkResult(LoginMethod.GooglePlay, PlayFabErrorCode.UnknownError);
                return;
            }
            Debug.Log("LinkGoogleAccount");
            try
            {
                var request = new LinkGoogleAccountRequest
                {
                    ServerAuthCode = serverAuthCode,
                    ForceLink = false
                };
                PlayFabClientAPI.LinkGoogleAccount(
                    request,
                    OnLinkGoogleAccountSuccess,
                    OnLinkGoogleAccountError
                    );
            }
            catch (Exception e)
            {
                LinkResult(LoginMethod.GooglePlay, PlayFabErrorCode.UnknownError);
                trackingService.TrackException("LinkGoogleAccount", e);
            }
        }

        private void OnLinkGoogleAccountSuccess(LinkGoogleAccountResult linkGoogleAccountResult)
        {
            Debug.Log("OnLinkGoogleAccountSuccess ");
            LinkResult(LoginMethod.GooglePlay, PlayFabErrorCode.Success);
        }

        private void OnLinkGoogleAccountError(PlayFabError playFabError)
        {
            Debug.Log("OnLinkGoogleAccountError " + playFabError);
            LinkResult(LoginMethod.GooglePlay, playFabError.Error);
        }


        /// <summary>
        /// The caller decides whether an unknown Game Center player creates a new account.
        /// </summary>
        public void LoginWithGameCenter(string gameCenterId, bool createAccount)
        {
            Debug.Log("LoginWithGameCenter: gameCenterId: " + gameCenterId);
            try
            {
                var request = new LoginWithGameCenterRequest
                {
                    PlayerId = gameCenterId,
                    CreateAccount = createAccount,
                    InfoRequestParameters = getPlayerCombinedInfoRequestParams
                };
                PlayFabClientAPI.LoginWithGameCenter(
                    request,
                    OnLoginWithGameCenterSuccess,
                    OnLoginWithGameCenterError
                    );
            }
            catch (Exception e)
            {
                LoginResult(LoginMethod.GameCenter, PlayFabErrorCode.UnknownError, null);
                trackingService.TrackException("LoginWithGameCenter", e);
            }
        }

        /// <summary>
        /// Parses the result before raising LoginResult, so subscribers read the new session state.
        /// </summary>
        private void OnLoginWithGameCenterSuccess(LoginResult loginResult)
        {
            Debug.Log("OnLoginWithGameCenterSuccess");
            trackingService.TrackLogin(LoginMethod.GameCenter, true);
            ParseLoginResult(loginResult);
            LoginResult(LoginMethod.GameCenter, PlayFabErrorCode.Success, loginResult);
        }

        private void OnLoginWithGameCenterError(PlayFabError playFabError)
        {
            Debug.Log("OnLoginWithGameCenterError " + playFabError);
            trackingService.TrackLogin(LoginMethod.GameCenter, false);
            PlayFabId = null;
            LoginResult(LoginMethod.GameCenter, playFabError.Error, null);
        }

        /// <summary>
        /// The ID is logged between bars so leading or trailing spaces show up in the log.
        /// </summary>
        public void LinkGameCenterAccount(string gameCenterId)
        {
            if (!IsLoggedIn)
            {
                LinkResult(LoginMethod.GameCenter, PlayFabErrorCode.UnknownError);
                return;
            }
            Debug.Log("LinkGameCenterAccount: gameCenterId | " + gameCenterId + " |");
            try
            {
                var request = new LinkGameCenterAccountRequest
                {
                    GameCenterId = gameCenterId,
                    ForceLink = false
                };
                PlayFabClientAPI.LinkGameCenterAccount(
                    request,
                    OnLinkGameCenterAccountSuccess,
                    OnLinkGameCenterAccountError
                    );
            }
            catch (Exception e)
            {
                LinkResult(LoginMethod.GameCenter, PlayFabErrorCode.UnknownError);
                trackingService.TrackException("LinkGameCenterAccount", e);
            }
        }

        private void OnLinkGameCenterAccountSuccess(LinkGameCenterAccountResult linkGameCenterAccountResult)
        {
            Debug.Log("OnLinkGameCenterAccountSuccess");
            LinkResult(LoginMethod.GameCenter, PlayFabErrorCode.Success);
        }

        private void OnLinkGameCenterAccountError(PlayFabError playFabError)
        {
            Debug.Log("OnLinkGameCenterAccountError " + playFabError);
            LinkResult(LoginMethod.GameCenter, playFabError.Error);
        }

        #endregion

        #region USER DATA

        /// <summary>
        /// Returns silently when not logged in and has no result event: success only updates
        /// UserDataVersion and server errors are only logged by OnError.
        /// </summary>
        public void UpdateUserData(Dictionary<string, string> data, UserDataPermission userDataPermission)
        {
            if (!IsLoggedIn)
            {
                return;
            }
            try
            {
                UpdateUserDataRequest updateUserDataRequest = new UpdateUserDataRequest
                {
                    Data = data,
                    Permission = userDataPermission
                };
                PlayFabClientAPI.UpdateUserData(updateUserDataRequest, OnUpdateUserDataSuccess, OnError);
            }
            catch (Exception e)
            {
                trackingService.TrackException("UpdateUserData", e);
            }
        }

        /// <summary>
        /// The server's DataVersion becomes UserDataVersion, which raises UserDataVersionChanged.
        /// </summary>
        private void OnUpdateUserDataSuccess(UpdateUserDataResult updateUserDataResult)
        {
            UserDataVersion = updateUserDataResult.DataVersion;
        }

        /// <summary>
        /// Shared by requests that report no result to callers; it only writes to the log.
        /// </summary>
        private void OnError(PlayFabError playFabError)
        {
            Debug.Log("OnError " + playFabError);
        }

        /// <summary>
        /// Uses its own request parameters: no title data, and user data limited to the single key
        /// listed below. Every outcome, including not being logged in, ends in PlayerProfileResult.
        /// </summary>
        public void GetOtherPlayerProfile(string otherPlayerPlayFabId)
        {
            if (!IsLoggedIn)
            {
                PlayerProfileResult(false, null);
                return;
            }
            try
            {
                GetPlayerCombinedInfoRequest playerCombinedInfoRequest = new GetPlayerCombinedInfoRequest
                {
                    PlayFabId = otherPlayerPlayFabId,
                    InfoRequestParameters = new GetPlayerCombinedInfoRequestParams
                    {
                        GetUserAccountInfo = true,
                        GetUserData = true,
                        GetPlayerStatistics = true,
                        UserDataKeys = new List<string>
                        {
                            "FishServicePO"
                        }
                    }
                };
                PlayFabClientAPI.GetPlayerCombinedInfo(
                    playerCombinedInfoRequest,
                    OnOtherPlayerProfileSuccess,
                    OnOtherPlayerProfileError
                    );
            }
            catch (Exception e)
            {
                PlayerProfileResult(false, null);
                trackingService.TrackException("GetOtherPlayerProfile", e);
            }
        }

        /// <summary>
        /// Passes the payload on unchanged; nothing of the other player is cached here.
        /// </summary>
        private void OnOtherPlayerProfileSuccess(GetPlayerCombinedInfoResult getPlayerCombinedInfoResult)
        {
            PlayerProfileResult(true, getPlayerCombinedInfoResult.InfoResultPayload);
        }

        private void OnOtherPlayerProfileError(PlayFabError obj)
        {
            PlayerProfileResult(false, null);
        }

        #endregion

        #region DISPLAY NAME

        /// <summary>
        /// Makes no server call; it only raises UpdateDisplayNameResult with Success and the given
        /// name so listeners waiting for a rename result can move on.
        /// </summary>
        public void CancelUpdateUserTitleDisplayName(string displayName)
        {
            UpdateDisplayNameResult(PlayFabErrorCode.Success, displayName);
        }

        /// <summary>
        /// With silent set the error callback is null, so a failed rename raises no event; a
        /// not-logged-in call or a send exception still raises UnknownError with a null name.
        /// </summary>
        public void UpdateUserTitleDisplayName(string displayName, bool silent = false)
        {
            if (!IsLoggedIn)
            {
                UpdateDisplayNameResult(PlayFabErrorCode.UnknownError, null);
                return;
            }
            try
            {
                UpdateUserTitleDisplayNameRequest updateUserTitleDisplayNameRequest = new UpdateUserTitleDisplayNameRequest
                {
                    DisplayName = displayName
                };
                if (silent)
                {
                    PlayFabClientAPI.UpdateUserTitleDisplayName(
                        updateUserTitleDisplayNameRequest,
                        OnUpdateUserTitleDisplayNameSuccess,
                        null
                        );
                }
                else
                {
                    PlayFabClientAPI.UpdateUserTitleDisplayName(
                        updateUserTitleDisplayNameRequest,
                        OnUpdateUserTitleDisplayNameSuccess,
                        OnUpdateUserTitleDisplayNameError
                        );
                }
            }
            catch (Exception e)
            {
                UpdateDisplayNameResult(PlayFabErrorCode.UnknownError, null);
                trackingService.TrackException("UpdateUserTitleDisplayName", e);
            }
        }

        /// <summary>
        /// Writes the accepted name into the cached TitleInfo before raising the event, so
        /// GetPlayerName returns it without a new login.
        /// </summary>
        private void OnUpdateUserTitleDisplayNameSuccess(UpdateUserTitleDisplayNameResult displayNameResult)
        {
            AccountInfo.TitleInfo.DisplayName = displayNameResult.DisplayName;
            UpdateDisplayNameResult(PlayFabErrorCode.Success, displayNameResult.DisplayName);
        }

        public void OnUpdateUserTitleDisplayNameError(PlayFabError playFabError)
        {
            UpdateDisplayNameResult(playFabError.Error, null);
        }

        #endregion

        #region AVATAR

        /// <summary>
        /// The cache is updated and AvatarChanged raised before the server answers; there is no
        /// success callback, and a server failure is only logged while the cached URL keeps the new
        /// value.
        /// </summary>
        public void UpdateAvatarUrl(string avatarUrl)
        {
            if (!IsLoggedIn)
            {
                return;
            }
            try
            {
                AccountInfo.TitleInfo.AvatarUrl = avatarUrl;
                UpdateAvatarUrlRequest updateAvatarUrlRequest = new UpdateAvatarUrlRequest
                {
                    ImageUrl = avatarUrl
                };
                PlayFabClientAPI.UpdateAvatarUrl(updateAvatarUrlRequest, null, OnError);
                AvatarChanged();
            }
            catch (Exception e)
            {
                trackingService.TrackException("UpdateAvatarUrl", e);
            }
        }

        /// <summary>
        /// Returns null when not logged in, otherwise the cached URL, which may itself be null.
        /// </summary>
        public string GetAvatarUrl()
        {
            return IsLoggedIn ? AccountInfo.TitleInfo.AvatarUrl : null;
        }

        #endregion

        /// <summary>
        /// Logged in: the display name, or a guest name built from AccountInfo.PlayFabId when the
        /// name is empty. Logged out: localName, or "Guest" when that is null or empty.
        /// </summary>
        public string GetPlayerName(string localName = null)
        {
            if (IsLoggedIn)
            {
                return string.IsNullOrEmpty(AccountInfo.TitleInfo.DisplayName)
                    ? GetGuestName(AccountInfo.PlayFabId)
                    : AccountInfo.TitleInfo.DisplayName;
            }
            else
            {
                return string.IsNullOrEmpty(localName)
                    ? "Guest"
                    : localName;
            }
        }

        /// <summary>
        /// Keeps the first six characters, so an ID of "ABCDEF123456" gives "Guest_ABCDEF"; the ID
        /// must be non-null and at least six characters long or Substring throws.
        /// </summary>
        public string GetGuestName(string playFabId)
        {
            return "Guest_" + playFabId.Substring(0, 6);
        }

        /// <summary>
        /// Sends an UpdateUserData request that only lists keys to remove; every outcome, including
        /// not being logged in, ends in DeleteUserDataResult.
        /// </summary>
        public void DeleteUserData(List<string> keysToRemove)
        {
            if (!IsLoggedIn)
            {
                DeleteUserDataResult(PlayFabErrorCode.UnknownError);
                return;
            }
            try
            {
                UpdateUserDataRequest updateUserDataRequest = new UpdateUserDataRequest
                {
                    KeysToRemove = keysToRemove
                };
                PlayFabClientAPI.UpdateUserData(
                    updateUserDataRequest,
                    OnDeleteUserDataSuccess,
                    OnDeleteUserDataError
                    );
            }
            catch (Exception e)
            {
                DeleteUserDataResult(PlayFabErrorCode.UnknownError);
                trackingService.TrackException("DeleteUserData", e);
            }
        }

        /// <summary>
        /// UserDataVersion is updated before the result event, so subscribers already see the new
        /// version.
        /// </summary>
        private void OnDeleteUserDataSuccess(UpdateUserDataResult updateUserDataResult)
        {
            Debug.Log("OnDeleteUserDataSuccess");
            UserDataVersion = updateUserDataResult.DataVersion;
            DeleteUserDataResult(PlayFabErrorCode.Success);
        }

        private void OnDeleteUserDataError(PlayFabError playFabError)
        {
            Debug.Log("OnDeleteUserDataError " + playFabError);
            DeleteUserDataResult(playFabError.Error);
        }

        /// <summary>
        /// Passes no callbacks, so the outcome of the write is never observed here; only a send
        /// exception is tracked.
        /// </summary>
        public void WritePlayerEvent(string eventName, Dictionary<string, object> body)
        {
            if (!IsLoggedIn)
            {
                return;
            }
            try
            {
                WriteClientPlayerEventRequest writeClientPlayerEventRequest = new WriteClientPlayerEventRequest
                {
                    EventName = eventName,
                    Body = body
                };
                PlayFabClientAPI.WritePlayerEvent(writeClientPlayerEventRequest, null, null);
            }
            catch (Exception e)
            {
                trackingService.TrackException("WritePlayerEvent", e);
            }
        }

        /// <summary>
        /// The result is only logged and no event is raised, so callers cannot learn whether
        /// validation passed.
        /// </summary>
        public void ValidateGooglePlayPurchase(string receiptJson, string signature, string currencyCode, uint purchasePrice)
        {
            if (!IsLoggedIn)
            {
                return;
            }
            try
            {
                ValidateGooglePlayPurchaseRequest validateGooglePlayPurchaseRequest = new ValidateGooglePlayPurchaseRequest
                {
                    ReceiptJson = receiptJson,
                    Signature = signature,
                    CurrencyCode = currencyCode,
                    PurchasePrice = purchasePrice
                };
                PlayFabClientAPI.ValidateGooglePlayPurchase(
                    validateGooglePlayPurchaseRequest,
                    OnValidateGooglePlayPurchaseSuccess,
                    OnValidateGooglePlayPurchaseError
                    );
            }
            catch (Exception e)
            {
                trackingService.TrackException("ValidateGooglePlayPurchase", e);
            }
        }

        private void OnValidateGooglePlayPurchaseSuccess(ValidateGooglePlayPurchaseResult validateGooglePlayPurchaseResult)
        {
            Debug.Log("ValidateGooglePlayPurchase Success");
        }

        private void OnValidateGooglePlayPurchaseError(PlayFabError playFabError)
        {
            Debug.Log("ValidateGooglePlayPurchase Error " + playFabError);
        }

        /// <summary>
        /// Like the Google Play validation, success and failure are only logged.
        /// </summary>
        public void ValidateIOSReceipt(string receiptData, string currencyCode, int purchasePrice)
        {
            if (!IsLoggedIn)
            {
                return;
            }
            try
            {
                ValidateIOSReceiptRequest validateIOSReceiptRequest = new ValidateIOSReceiptRequest
                {
                    ReceiptData = receiptData,
                    CurrencyCode = currencyCode,
                    PurchasePrice = purchasePrice
                };
                PlayFabClientAPI.ValidateIOSReceipt(
                    validateIOSReceiptRequest,
                    OnValidateIOSReceiptSuccess,
                    OnValidateIOSReceiptError
                    );
            }
            catch (Exception e)
            {
                trackingService.TrackException("ValidateIOSReceipt", e);
            }
        }

        private void OnValidateIOSReceiptSuccess(ValidateIOSReceiptResult validateIOSReceiptResult)
        {
            Debug.Log("ValidateIOSReceipt Success");
        }

        private void OnValidateIOSReceiptError(PlayFabError playFabError)
        {
            Debug.Log("ValidateIOSReceipt Error " + playFabError);
        }

        #region SERVER TIME

        /// <summary>
        /// Called automatically at the end of each login and can be called again to refresh; it
        /// does nothing while IsLoggedIn is false.
        /// </summary>
        public void GetTime()
        {
            if (!IsLoggedIn)
            {
                return;
            }
            try
            {
                PlayFabClientAPI.GetTime(
                    new GetTimeRequest(),
                    OnGetTimeSuccess,
                    OnGetTimeError
                );
            }
            catch (Exception e)
            {
                trackingService.TrackException("GetTime", e);
            }
        }

        private void OnGetTimeSuccess(GetTimeResult getTimeResult)
        {
            serverTime = getTimeResult.Time;
            // The difference also includes the time the response took to arrive, so it is never
            // exact.
            deltaServerTime = (DateTime.UtcNow - serverTime).TotalSeconds;
            Debug.Log("deltaServerTime: " + deltaServerTime);
            ServerTimeUpdated();
        }

        /// <summary>
        /// A failure leaves the previous serverTime and delta unchanged, so HasServerTime stays
        /// false if no fetch has ever succeeded.
        /// </summary>
        private void OnGetTimeError(PlayFabError playFabError)
        {
            Debug.Log("GetTimeError Error " + playFabError);
        }

        #endregion
    }
}
