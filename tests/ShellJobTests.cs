using System;
using System.Collections.Generic;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using Briletec;
using Briletec.Persistence;
using Fabric.Crashlytics;
using GameAnalyticsSDK;
using Newtonsoft.Json;
using PlayFab;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.EventSystems;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    public class ShellJobTests
    {
        // Level 8; spot 100 done (its quests complete, its boss fish caught), 101 unlocked, 102
        // unlocked with its box still to collect; four fishgrounds open, so ships are enabled.
        private const string Spot = "\"IsUnlocked\":true,\"CaughtFishRarity\":{},\"CaughtFishSize\":{},\"CaughtFishIdSize\":{},\"Fishgrounds\":";
        private const string Open1 = "[{\"FishgroundState\":4}]";
        private const string MapProgress = "{\"PlayerServicePO\":{\"Xp\":1400},\"SpotServicePO\":{\"Spots\":{"
            + "\"100\":{" + Spot + "[{\"FishgroundState\":4},{\"FishgroundState\":4}],\"UnlockBoxCollected\":true,\"CaughtFish\":{\"1099\":1}},"
            + "\"101\":{" + Spot + Open1 + ",\"UnlockBoxCollected\":true,\"CaughtFish\":{}},"
            + "\"102\":{" + Spot + Open1 + ",\"CaughtFish\":{}}}},"
            + "\"QuestServicePO\":{\"SpotQuests\":{\"100\":[{\"Id\":1001,\"Status\":2},{\"Id\":1002,\"Status\":2}]}}}";

        private static bool Shows(Component island, string prefab)
        {
            return island.GetComponentsInChildren<Transform>().Any(t => t.name.StartsWith(prefab));
        }

        // An island per spot, locked or done as its spot is, the current spot's box, and the
        // seagull and the bottle with their timers running.
        [Fact]
        public void TheMapShowsEachSpotsStateTheBoxAndTheCollectables()
        {
            GameRunner.StartWithSave(save => JsonConvert.PopulateObject(MapProgress, save), titleName: true);
            var islands = UnityEngine.Object.FindObjectsOfType<IslandSpotView>().ToDictionary(i => i.SpotId);

            Assert.Equal(BalancingValues.SpotOrder, islands.Keys.OrderBy(id => id));
            Assert.All(islands.Values, i => Assert.NotNull(i.GetComponentInChildren<IslandUIView>()));
            Assert.Equal(BalancingValues.SpotOrder.Skip(3), islands.Values.Where(i => Shows(i, "IslandLockPrefab")).Select(i => i.SpotId).OrderBy(id => id));
            Assert.Equal(new[] { 100 }, islands.Values.Where(i => Shows(i, "IslandDonePrefab")).Select(i => i.SpotId));
            Assert.NotNull(islands[102].GetComponentInChildren<SpotBoxSlot>().GetComponentInChildren<SpotBoxView>());
            Assert.NotNull(islands[102].GetComponentInChildren<VideoBottleSlot>().GetComponentInChildren<VideoBottleView>());
            Assert.NotNull(Open<SeagulView>());
            var timers = GameRunner.Resolve<TimerService>();
            Assert.True(timers.HasTimer("CollectablesType_SEAGULL"));
            Assert.True(timers.HasTimer("CollectablesType_VIDEO_BOTTLE"));

            // The map is centred on the current spot and, after leaving a spot, on that spot; a
            // finger dragged right scrolls it to its first island and stops there, and a tap in
            // the middle of the screen opens that island.
            var camera = Camera.main.transform;
            Assert.Equal(islands[102].transform.position.x, camera.position.x);
            SpotPlay.EnterSpot(101);
            GameRunner.Resolve<BackButtonSignal>().Fire();
            GameRunner.RunFrames(1);
            Assert.Equal(islands[101].transform.position.x, camera.position.x);
            Lean.Touch.LeanTouch.SimulateDrag(new Vector2(0, Screen.height / 2f), new Vector2(Screen.width, Screen.height / 2f));
            GameRunner.RunFrames(2);
            Assert.Equal(islands[100].transform.position.x, camera.position.x);
            Lean.Touch.LeanTouch.SimulateTap(new Vector2(Screen.width / 2f, Screen.height / 2f));
            SpotPlay.RunUntilOpen("SpotDetailsPopup");
            Assert.Equal(100, Open<SpotDetailsPopupView>().SpotQuestNotificationBadgeWidget.SpotId);
        }

        // A collected seagull comes back only when its timer has run out, and its
        // timer starts again.
        [Fact]
        public void ACollectedSeagullReturnsWhenItsTimerRunsOut()
        {
            GameRunner.StartWithSave(save => JsonConvert.PopulateObject(MapProgress, save), titleName: true);
            var timers = GameRunner.Resolve<TimerService>();
            Open<SeagulView>().OnTouchTap();
            GameRunner.RunFrames(3);
            Assert.Null(Open<SeagulView>());
            Assert.InRange(GameRunner.Resolve<CurrencyService>().GetCurrency(CurrencyType.SC).Amount, 1, 2);

            timers.GetTimer("CollectablesType_SEAGULL").EndTimestamp = System.DateTime.Now.AddSeconds(-1);
            GameRunner.RunFrames(3);

            Assert.NotNull(Open<SeagulView>());
            Assert.True(timers.GetTimer("CollectablesType_SEAGULL").GetTimeLeft().TotalSeconds > 170);
        }

        // Each bottom-bar tab opens its screen and back returns to the map; the top bar
        // shows the balances as they change and opens the profile on its tabs, and the settings.
        [Fact]
        public void TheBarsOpenEachScreenAndBackReturnsToTheMap()
        {
            GameRunner.StartWithSave(save => JsonConvert.PopulateObject(MapProgress, save), titleName: true);
            var ui = GameRunner.Resolve<UIModel>();
            var bar = Open<BottomBarPanelView>();
            var tabs = new[] { bar.TimedQuestsButton, bar.TackleBoxButton, bar.AquariumButton, bar.ShipyardButton, bar.ShopButton };
            var screens = new[] { "TimedQuestScreen", "TackleBoxScreen", "AquariumScreen", "ShipyardScreen", "ShopScreen" };
            for (var i = 0; i < tabs.Length; i++)
            {
                Click(tabs[i]);
                Assert.Equal(screens[i], ui.ActiveScreen.ViewName);
                Click(bar.BackButton);
                Assert.Equal("MapScreen", ui.ActiveScreen.ViewName);
            }

            var top = Open<TopBarView>();
            var balance = top.GetComponentInChildren<CurrencyWidget>();
            Assert.Equal((L10N.FormatNumber(Ui.Currency(CurrencyType.HC)), L10N.FormatNumber(Ui.Currency(CurrencyType.SC))), (balance.TextHC.text, balance.TextSC.text));
            GameRunner.Resolve<CurrencyService>().AddCurrency(CurrencyType.SC, 1234);
            Assert.Equal(L10N.FormatNumber(Ui.Currency(CurrencyType.SC)), balance.TextSC.text);
            top.OnPointerClick(new PointerEventData(null) { rawPointerPress = top.OwnAvatarImage.gameObject });
            GameRunner.RunFrames(3);
            Assert.True(Open<PlayerProfilePopupView>().ProfileTab.activeSelf);
            Click(Open<PlayerProfilePopupView>().CloseButton);
            Click(top.AchievementsButton);
            Assert.True(Open<PlayerProfilePopupView>().AchievementsTab.activeSelf);
            Click(Open<PlayerProfilePopupView>().CloseButton);
            Click(top.RankingButton);
            Assert.True(Open<PlayerProfilePopupView>().RankingTab.activeSelf);
            Click(Open<PlayerProfilePopupView>().CloseButton);
            Assert.Equal("MapScreen", ui.ActiveScreen.ViewName);
            Click(top.SettingsButton);
            Assert.NotNull(Open<SettingsPopupView>());
        }

        // Below level 8 and with fewer than four open fishgrounds the timed quest and
        // shipyard tabs are hidden.
        [Fact]
        public void TheTimedQuestAndShipyardTabsWaitForLevelAndFishgrounds()
        {
            GameRunner.StartWithSave(save => save.PlayerServicePO = new PlayerServicePO { Xp = 1399 }, titleName: true);
            var bar = Open<BottomBarPanelView>();

            Assert.False(bar.TimedQuestsButton.gameObject.activeSelf);
            Assert.False(bar.ShipyardButton.gameObject.activeSelf);
            Assert.True(bar.AquariumButton.gameObject.activeSelf);
        }

        // Notifications pending from before are cancelled on start and on resume; from level 5 a
        // pause schedules the reminders that apply (energy 2 of 5 full in 3 * 1800 s, the idle ship
        // and free fishground, then the ship out for 4 h); the settings switch turns them off, stored.
        [Fact]
        public void FromLevel5APauseSchedulesTheRemindersThatApplyAndTheSettingsSwitchTurnsThemOff()
        {
            GameRunner.Start(GameRunner.SaveData(titleName: true));
            NotificationManager.SendCustom(new NotificationParams { Id = 100 });
            GameRunner.RunUntil(GameRunner.IsMapOpen, 3000, "the map");
            Assert.Empty(NotificationManager.Scheduled);
            Engine.SendApplicationPause(true);
            Assert.Empty(NotificationManager.Scheduled);
            Engine.SendApplicationPause(false);

            GameRunner.Resolve<PlayerService>().AddXp(500);
            GameRunner.Resolve<CurrencyService>().RemoveCurrency(CurrencyType.ENERGY, 3);
            Engine.SendApplicationPause(true);
            var delays = NotificationManager.Scheduled.ToDictionary(n => n.Id, n => Math.Round(n.Delay.TotalHours, 1));
            Assert.Equal(new Dictionary<int, double> { [100] = 24, [104] = 168, [101] = 1.5, [103] = 4 }, delays);
            Assert.All(NotificationManager.Scheduled, n => Assert.DoesNotContain("LocalNotification_", n.Title + n.Message));
            Engine.SendApplicationPause(false);
            Assert.Empty(NotificationManager.Scheduled);

            var fishground = GameRunner.Resolve<SpotService>().GetSpot(100).GetFishground(0);
            GameRunner.Resolve<FishgroundSendShipSignal>().Fire(new FishgroundSendShipSignal.Parameter(fishground, GameRunner.Resolve<ShipService>().GetShip(500), 14400));
            Engine.SendApplicationPause(true);
            Assert.Equal(new[] { 100, 104, 101, 102 }, NotificationManager.Scheduled.Select(n => n.Id));
            Assert.Equal(4, Math.Round(NotificationManager.Scheduled.Last().Delay.TotalHours, 1));
            Engine.SendApplicationPause(false);

            Click(Open<TopBarView>().SettingsButton);
            var settings = Open<SettingsPopupView>();
            Click(settings.NotificationsButton);
            Engine.SendApplicationPause(true);

            Assert.Equal(0, PlayerPrefs.GetInt("PP_LocalNotificationEnabled"));
            Assert.True(settings.NotificationsOffIcon.activeSelf);
            Assert.Empty(NotificationManager.Scheduled);
        }

        // The settings' music and effects buttons mute their mixer groups; the choice is
        // stored and holds after a restart.
        [Fact]
        public void MutedMusicAndEffectsStayMutedAfterARestart()
        {
            GameRunner.StartWithSave(titleName: true);
            Click(Open<TopBarView>().SettingsButton);
            Click(Open<SettingsPopupView>().MusicButton);
            Click(Open<SettingsPopupView>().SfxButton);
            Assert.True(Open<SettingsPopupView>().MusicMutedIcon.activeSelf);

            GameRunner.StartToMap(GameRunner.DataPath);

            var mixer = GameRunner.Resolve<SoundService>().AudioMixer;
            foreach (var group in new[] { "MusicVolume", "SfxVolume", "AmbientVolume" })
            {
                Assert.True(mixer.GetFloat(group, out var volume));
                Assert.Equal(-80f, volume);
                Assert.Equal(1, PlayerPrefs.GetInt("PP_Mixer_" + group));
            }
        }

        // The credits open from the settings and close.
        [Fact]
        public void TheCreditsOpenFromTheSettingsAndClose()
        {
            GameRunner.StartWithSave(titleName: true);
            Click(Open<TopBarView>().SettingsButton);
            Click(Open<SettingsPopupView>().CreditsButton);

            Click(Open<CreditsPopupView>().CloseButton);

            Assert.Null(Open<CreditsPopupView>());
            Assert.NotNull(Open<SettingsPopupView>());
        }

        // Finished timers fire TimerFinishedSignal and their owners react: the fishing
        // fishground has its reward ready, the shop offer makes way for another, the daily quests
        // are renewed; UpdateEverySecondSignal ticks.
        [Fact]
        public void FinishedTimersReachTheirOwnersAndTheSecondTicks()
        {
            // An account older than the starter offer, so a finished offer makes way for another.
            var fishing = "{\"PlayerServicePO\":{\"Created\":" + System.DateTime.Now.AddDays(-10).ToBinary() + "},\"SpotServicePO\":{\"Spots\":{\"100\":{" + Spot + "[{\"FishgroundState\":2,\"ShipId\":500}],\"CaughtFish\":{}}}},"
                + "\"TimerServicePO\":{\"Timer\":[{\"TimerId\":\"fishground_100_0\",\"EndTimestamp\":" + System.DateTime.Now.AddHours(1).ToBinary() + ",\"OriginalDuration\":3600}]}}";
            GameRunner.StartWithSave(save => JsonConvert.PopulateObject(fishing, save), titleName: true);
            var timers = GameRunner.Resolve<TimerService>();
            var shop = GameRunner.Resolve<ShopService>();
            var quests = GameRunner.Resolve<TimedQuestService>();
            var offer = shop.RunningShopOffers.Single();
            var dailyQuests = quests.TimedQuests[TimedQuestCategoryEnum.DAILY_QUEST];
            var ticks = 0;
            GameRunner.Resolve<UpdateEverySecondSignal>().Listen(() => ticks++);

            foreach (var id in new[] { "fishground_100_0", offer.GetTimerId(), dailyQuests.TimerId })
            {
                timers.GetTimer(id).EndTimestamp = System.DateTime.Now.AddSeconds(-1);
            }
            GameRunner.RunUntil(() => { System.Threading.Thread.Sleep(10); return ticks > 0; }, 200, "a tick");

            Assert.Equal(FishgroundStateEnum.COLLECT_REWARD, GameRunner.Resolve<SpotService>().GetSpot(100).FishgroundList[0].FishgroundState);
            Assert.NotEqual(offer, shop.RunningShopOffers.Single());
            Assert.NotSame(dailyQuests, quests.TimedQuests[TimedQuestCategoryEnum.DAILY_QUEST]);
            Assert.True(timers.GetTimer(dailyQuests.TimerId).GetTimeLeft().TotalSeconds > 0);
        }

        // What these jobs track reaches Unity Analytics, GameAnalytics, Crashlytics and the
        // player's events on PlayFab.
        [Fact]
        public void TrackedEventsReachTheAnalyticsStandInsAndPlayFab()
        {
            GameRunner.StartWithSave(titleName: true);
            Click(Open<TopBarView>().SettingsButton);
            Click(Open<SettingsPopupView>().LanguageButton);
            Engine.SendApplicationPause(true);

            var id = PlayFabServer.SessionPlayFabId;
            Assert.Contains("CustomEvent AppStart", Analytics.Calls);
            Assert.Contains("CustomEvent OpenScreen {SreenName=ChangeLanguagePopup}", Analytics.Calls);
            Assert.Contains("NewDesignEvent AppLoading:Complete", GameAnalytics.Calls);
            Assert.Contains("SetCustomId " + id, GameAnalytics.Calls);
            Assert.Contains("SetUserIdentifier " + id, Crashlytics.Calls);
            var events = PlayFabServer.State.Events.Where(e => e.PlayFabId == id).Select(e => e.EventName).ToList();
            Assert.Contains("AppStart", events);
            Assert.Contains("OpenScreen", events);
            Assert.Contains("AppInBackground", events);
        }
    }
}
