using System;
using System.Collections.Generic;
using System.Linq;
using Briletec;
using Briletec.Persistence;
using GooglePlayGames;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class StartupTests
    {
        [Fact]
        public void TheGameStartedAsTheHostStartsItReachesTheMap()
        {
            GameRunner.StartToMap();

            Assert.Contains("Startup successful", GameRunner.Log);
            Assert.Equal("MapScreen", GameRunner.Resolve<UIModel>().ActiveScreen.ViewName);
            Assert.Null(GameObject.FindWithTag("LoadingScreen"));
            // The new PlayFab account's save is the active one, the services are filled with
            // their defaults and the store knows the products.
            Assert.Equal(PlayFabServer.SessionPlayFabId, GameRunner.Resolve<SaveGameModel>().ActiveSaveGame.PlayFabId);
            Assert.Equal(5, GameRunner.Resolve<CurrencyService>().GetCurrency(CurrencyType.ENERGY).Amount);
            Assert.True(GameRunner.Resolve<SpotService>().GetSpot(100).IsUnlocked);
            Assert.NotNull(GameRunner.Resolve<PaymentService>().GetProductById(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1));
        }

        // Every key the game composes from its definitions' ids and its enums (StringFactory's and
        // the views' "Prefix_" + value) has a text in each language of Loca.xml.
        [Theory]
        [InlineData("English")]
        [InlineData("German")]
        public void EveryKeyComposedFromTheDefinitionsAndEnumsHasAText(string language)
        {
            GameRunner.Start();
            PlayerPrefs.SetString(L10N.PP_LANGUAGE, language);
            GameRunner.RunUntil(GameRunner.IsMapOpen, 3000, "the map");
            var shop = GameRunner.Resolve<ShopService>();
            var products = GameRunner.Resolve<ProductService>();
            var equipment = GameRunner.Resolve<EquipmentService>();
            IEnumerable<string> Names<T>(params string[] prefixes) where T : struct, Enum =>
                prefixes.SelectMany(p => Enum.GetNames<T>().Select(n => p + n));
            var keys = GameRunner.Resolve<SpotService>().Spots.Keys.SelectMany(id => new[] { "SPOT_NAME_" + id, "Leaderboard_" + SpotLeaderboard.GetSpotLeaderboardId(id) })
                .Concat(GameRunner.Resolve<FishService>().GetFishList(EnvironmentCategoryEnum.ALL).Select(f => "FISH_NAME_" + f.ItemId))
                .Concat(equipment.EquipmentCollection.Keys.Select(id => "EQUIPMENT_NAME_" + id))
                .Concat(equipment.GetEquipmentList(EquipmentTypeEnum.BAIT).Select(e => "EQUIPMENT_DESCRIPTION_" + e.ItemId))
                .Concat(GameRunner.Resolve<AchievementService>().AchievementList.Keys.SelectMany(a => new[] { a + "_TITLE", a + "_DESC" }))
                .Concat(shop.ShopPackageFreeList.Concat(shop.ShopPackageTackleBoxList).Concat(shop.ShopPackageScList).Concat(products.RealMoneyPackageList)
                    .Concat(products.VideoPackageList.Where(id => products.GetProductDefinitionById(id).MetaData?.ShowSuccessPopup == true)).Select(id => id + "_Name"))
                .Concat(Names<BoosterType>("BOOSTER_NAME_", "BOOSTER_DESC_", "ActivateBooster_")).Concat(Names<CurrencyType>("CurrencyType_"))
                .Concat(Names<RarityEnum>("RARITY_")).Concat(Names<QuestTypeEnum>("QuestType_")).Concat(Names<CatchFightResult>("CatchFightResult_"))
                .Concat(Names<EquipmentStatEnum>("EquipmentStatDescription_", "EquipmentStatLongText_")).Concat(Names<LeaderboardId>("Leaderboard_"))
                .Concat(Names<FishgroundStateEnum>("FishgroundState_"));

            var missing = keys.Where(key => !L10N.HasTextId(key)).ToList();

            Assert.Equal(language, L10N.CurrentLanguage);
            Assert.Empty(missing);
        }

        // On a device with Play Games the startup signs in to Google and logs in to the PlayFab
        // account that holds that Google account, creating one or linking it to the saved
        // custom id's account; the custom id is linked to the account in use, and the
        // achievements the save holds as done are reported to Google Play.
        [Theory]
        [InlineData(false, false)]
        [InlineData(true, false)]
        [InlineData(true, true)]
        public void WithPlayGamesTheStartupLogsInToTheAccountOfTheGoogleAccount(bool savedCustomId, bool googleOfAnotherPlayer)
        {
            var path = GameRunner.SaveData(save => save.AchievementServicePO = new AchievementServicePO { AchievementLists = { new AchievementPO { Id = 1, Status = 2 } } }, titleName: true);
            string own = null, other = null;
            if (savedCustomId)
            {
                GameRunner.StartToMap(path);
                own = PlayFabServer.SessionPlayFabId;
            }
            GameRunner.Start(path);
            AndroidJavaObject.InstalledPackages.Add("com.google.android.play.games");
            PlayGamesPlatform.SetLocalPlayer("g42", "Angler", null);
            if (googleOfAnotherPlayer)
            {
                PlayFabClientAPI.LoginWithGoogleAccount(new LoginWithGoogleAccountRequest { ServerAuthCode = "authcode-g42", CreateAccount = true }, r => other = r.PlayFabId, null);
            }
            GameRunner.RunUntil(GameRunner.IsMapOpen, 3000, "the map");

            var account = PlayFabServer.Session;
            Assert.Equal(other ?? own ?? account.PlayFabId, account.PlayFabId);
            Assert.Equal("authcode-g42", account.Links[PlayFabServer.Google]);
            Assert.Equal(PlayerPrefs.GetString("AuthenticatonCustomId_" + PlayFabSettings.TitleId), account.Links[PlayFabServer.CustomId]);
            Assert.Equal("Angler", account.DisplayName);
            // The other player's save, used instead of this device's, has no achievement done.
            Assert.Equal(googleOfAnotherPlayer ? 0 : 1, PlayGamesPlatform.Achievements.Count(a => a.Value == 100));
        }

        // The startup's update check asks for an update when the app's version code is below
        // TitelDataAppInfo.MinVersion; the code orders versions part by part.
        [Theory]
        [InlineData("1.0.0", "1.0.0", false)]
        [InlineData("1.0.0", "1.0.1", true)]
        [InlineData("1.9.0", "1.10.0", true)]
        [InlineData("2.0.0", "1.999.999", false)]
        public void AnAppBelowTheMinVersionNeedsAnUpdate(string appVersion, string minVersion, bool updateRequired)
        {
            Assert.Equal(updateRequired, VersionHelper.GetVersionCode(appVersion) < VersionHelper.GetVersionCode(minVersion));
        }
    }
}
