using System.Collections.Generic;
using System.IO;
using System.Linq;
using Briletec;
using GooglePlayGames;
using Newtonsoft.Json.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    public class AccountJobTests
    {
        private static CurrencyService Currencies => GameRunner.Resolve<CurrencyService>();

        // A currency change reaches the local file on pause; the next start loads it and
        // pushes the whole save to the player's PlayFab user data.
        [Fact]
        public void AChangeIsSavedLocallyAndToPlayFabAndTheNextStartLoadsIt()
        {
            GameRunner.StartWithSave(titleName: true);
            Currencies.AddCurrency(CurrencyType.SC, 123);
            Engine.SendApplicationPause(true);

            Assert.Equal(123, (int)GameRunner.SaveFile()["CurrencyServicePO"]["Currency"]["100"]["Amount"]);

            GameRunner.StartToMap(GameRunner.DataPath);
            GameRunner.RunFrames(2);

            Assert.Equal(123, Currencies.GetCurrency(CurrencyType.SC).Amount);
            var remote = JObject.Parse(PlayFabServer.Session.Data["CurrencyServicePO"].Value);
            Assert.Equal(123, (int)remote["Currency"]["100"]["Amount"]);
        }

        // The local save is kept unless the remote one is newer or belongs to another
        // PlayFab account or title; a remote key the save game doesn't know is skipped.
        [Theory]
        [InlineData(-1, true, true, 500)]
        [InlineData(0, true, true, 7)]
        [InlineData(5, false, true, 500)]
        [InlineData(5, true, false, 500)]
        public void TheRemoteSaveWinsWhenNewerOrOfAnotherAccountOrTitle(int localOverRemoteVersion, bool samePlayFabId, bool sameTitle, int expectedSc)
        {
            GameRunner.StartWithSave(titleName: true);
            PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest
            {
                // A key that no save game field holds (an obsolete one) is skipped.
                Data = new Dictionary<string, string> { { "CurrencyServicePO", "{\"Currency\":{\"100\":{\"Amount\":500}}}" }, { "ObsoleteServicePO", "{}" } }
            }, null, null);
            var save = GameRunner.SaveFile();
            save["CurrencyServicePO"] = JObject.Parse("{\"Currency\":{\"100\":{\"Amount\":7}}}");
            save["UserDataVersion"] = PlayFabServer.Session.DataVersion + localOverRemoteVersion;
            save["PlayFabId"] = samePlayFabId ? PlayFabServer.SessionPlayFabId : "0123456789ABCDEF";
            save["PlayFabTitleId"] = sameTitle ? PlayFabSettings.TitleId : "OTHER_TITLE";
            File.WriteAllText(Path.Combine(GameRunner.DataPath, GameRunner.SaveFileName), save.ToString());

            GameRunner.StartToMap(GameRunner.DataPath);

            Assert.Equal(expectedSc, Currencies.GetCurrency(CurrencyType.SC).Amount);
        }

        // The connect button in the settings signs in to Google Play, links the Google
        // account to the player's PlayFab account and stores auto-connect; pressing again
        // disconnects.
        [Fact]
        public void TheGooglePlayButtonConnectsAndLinksThenDisconnects()
        {
            GameRunner.StartWithSave(titleName: true);
            Click(Open<TopBarView>().SettingsButton);
            var button = Open<GooglePlayConnectButton>();

            Click(button);

            Assert.True(Social.localUser.authenticated);
            Assert.Equal("authcode-" + Social.localUser.id, PlayFabServer.Session.Links[PlayFabServer.Google]);
            Assert.Equal("Player", PlayFabServer.Session.DisplayName);
            Assert.Equal(1, PlayerPrefs.GetInt("PP_GOOGLE_AUTOCONNECT"));
            Assert.Equal(L10N.GetTextId("GooglePlayButton_Disconnect"), button.GetComponentInChildren<TMPro.TextMeshProUGUI>().text);

            Click(button);

            Assert.False(Social.localUser.authenticated);
            Assert.Equal(0, PlayerPrefs.GetInt("PP_GOOGLE_AUTOCONNECT"));
        }

        // A Google account that another player's PlayFab account holds is not linked;
        // the player is asked: yes restarts into that account, no signs out of Google.
        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void AGoogleAccountClaimedByAnotherPlayerAsksWhichAccountToUse(bool useOtherAccount)
        {
            GameRunner.Start(GameRunner.SaveData(titleName: true));
            AndroidJavaObject.InstalledPackages.Add("com.google.android.play.games");
            PlayerPrefs.SetInt("PP_GOOGLE_AUTOCONNECT", 0);
            string other = null;
            PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest { ServerAuthCode = "authcode-g42", CreateAccount = true }, r => other = r.PlayFabId, null);
            PlayGamesPlatform.SetLocalPlayer("g42", "Other", null);
            GameRunner.RunUntil(GameRunner.IsMapOpen, 3000, "the map");
            var own = PlayFabServer.SessionPlayFabId;
            Click(Open<TopBarView>().SettingsButton);
            Click(Open<GooglePlayConnectButton>());
            var question = Open<AlertQuestionPopupView>();

            Assert.Equal(L10N.GetTextId("Warning_LinkedAccountAlreadyClaimed_Google"), question.CopyText.text);
            if (useOtherAccount)
            {
                Click(question.YesButton);
                GameRunner.RunUntil(GameRunner.IsMapOpen, 3000, "the map after the restart");
                Assert.Equal(other, PlayFabServer.SessionPlayFabId);
                Assert.Equal(other, GameRunner.Resolve<SaveGameModel>().ActiveSaveGame.PlayFabId);
            }
            else
            {
                Click(question.NoButton);
                Assert.False(Social.localUser.authenticated);
                Assert.Equal(own, PlayFabServer.SessionPlayFabId);
            }
        }

        // The ranking tab asks a player with no name to choose one; a name of 3 to 25
        // characters goes to PlayFab and into the local save, a shorter one gets an alert.
        [Fact]
        public void ANewNameIsSetOnPlayFabAndInTheLocalSave()
        {
            GameRunner.StartWithSave(titleName: true);
            Click(Open<TopBarView>().RankingButton);
            Click(Open<ChangeNameAskPopupView>().YesButton);
            var input = Open<ChangeNamePopupView>().PlayerNameInput;

            input.text = "Al";
            input.onSubmit.Invoke(input.text);
            GameRunner.RunFrames(3);
            Assert.Equal("InvalidParams", Open<AlertPopupView>().CopyText.text);
            Assert.Null(PlayFabServer.Session.DisplayName);
            Click(Open<AlertPopupView>().OkButton);

            input.text = "Skipper";
            input.onSubmit.Invoke(input.text);
            GameRunner.RunFrames(3);

            Assert.Equal("Skipper", PlayFabServer.Session.DisplayName);
            Assert.Equal("Skipper", (string)GameRunner.SaveFile()["DisplayName"]);
            Assert.Null(Open<ChangeNamePopupView>());
        }

        // A name another player holds is refused with an alert; the name stays unset.
        [Fact]
        public void ANameAnotherPlayerHoldsIsRefusedWithAnAlert()
        {
            GameRunner.Start(GameRunner.SaveData(titleName: true));
            PlayFabClientAPI.LoginWithCustomID(new LoginWithCustomIDRequest { CustomId = "other-player", CreateAccount = true }, null, null);
            PlayFabClientAPI.UpdateUserTitleDisplayName(new UpdateUserTitleDisplayNameRequest { DisplayName = "Skipper" }, null, null);
            GameRunner.RunUntil(GameRunner.IsMapOpen, 3000, "the map");
            Click(Open<TopBarView>().RankingButton);
            Click(Open<ChangeNameAskPopupView>().YesButton);
            var input = Open<ChangeNamePopupView>().PlayerNameInput;

            input.text = "Skipper";
            input.onSubmit.Invoke(input.text);
            GameRunner.RunFrames(3);

            Assert.Equal(L10N.GetTextId("Error_UsernameNotAvailable"), Open<AlertPopupView>().CopyText.text);
            Assert.Null(PlayFabServer.Session.DisplayName);
            Assert.NotEqual("Skipper", input.text);
        }

        // An app below the title data's MinVersion shows only the update overlay, whose
        // buttons open the store page and the support mail.
        [Fact]
        public void AnOutdatedAppShowsTheUpdateOverlayInsteadOfTheMap()
        {
            GameRunner.Start();
            PlayFabServer.SetTitleData("AppInfo", "{\"MinVersion\":1000001}");
            GameRunner.RunUntil(() => GameRunner.Log.Contains("Startup successful"), 3000, "the end of startup");
            var overlay = Open<UpdateClientOverlayView>();

            Click(overlay.GoToStoreButton);
            Click(overlay.SupportButton);

            Assert.Null(GameRunner.Resolve<UIModel>().ActiveScreen);
            Assert.Null(GameObject.FindWithTag("LoadingScreen"));
            Assert.Contains("OpenURL: https://play.google.com/store/apps/details", GameRunner.Log);
            Assert.Contains("OpenURL: mailto:contact@studio.example", GameRunner.Log);
        }

        // A version code listed in InvalidVersions must update too, at or above
        // MinVersion.
        [Theory]
        [InlineData("{\"MinVersion\":1000000,\"InvalidVersions\":[1000000]}", true)]
        [InlineData("{\"MinVersion\":1000000,\"InvalidVersions\":[999999]}", false)]
        public void AnAppVersionListedAsInvalidMustUpdate(string appInfo, bool updateRequired)
        {
            GameRunner.Start();
            PlayFabServer.SetTitleData("AppInfo", appInfo);
            GameRunner.RunUntil(() => GameRunner.Log.Contains("Startup successful"), 3000, "the end of startup");

            Assert.Equal(updateRequired, Open<UpdateClientOverlayView>() != null);
            Assert.Equal(!updateRequired, GameRunner.IsMapOpen());
        }

        // The back key on the map asks before quitting, unless a popup is open; yes quits.
        [Fact]
        public void TheBackKeyOnTheMapAsksThenQuits()
        {
            GameRunner.StartWithSave(titleName: true);
            Click(Open<TopBarView>().SettingsButton);
            Input.SimulateKeyDown(KeyCode.Escape);
            GameRunner.RunFrames(3);
            Assert.Null(Open<AlertQuestionPopupView>());
            Click(Open<SettingsPopupView>().CloseButton);

            Input.SimulateKeyDown(KeyCode.Escape);
            GameRunner.RunFrames(3);

            Click(Open<AlertQuestionPopupView>().YesButton);

            Assert.True(Engine.QuitRequested);
        }

        // A language chosen in the settings is stored, and after the restart the texts
        // come in that language.
        [Fact]
        public void AChosenLanguageIsStoredAndUsedAfterTheRestart()
        {
            GameRunner.StartWithSave(titleName: true);
            Click(Open<TopBarView>().SettingsButton);
            Click(Open<SettingsPopupView>().LanguageButton);
            var german = UnityEngine.Object.FindObjectsOfType<LanguageListItemView>().Single(i => i.LanguageText.text == "Deutsch");

            Click(german.SelectButton);
            Click(Open<AlertQuestionPopupView>().YesButton);
            GameRunner.RunUntil(GameRunner.IsMapOpen, 3000, "the map after the restart");

            Assert.Equal("German", PlayerPrefs.GetString(L10N.PP_LANGUAGE));
            Assert.Equal("Ja", L10N.GetTextId("Common_Yes"));
        }
    }
}
