/*
 * Drives the game end to end through GameRunner to test its timed special events. Each test starts
 * the game after the tutorial at a given XP, optionally seeding the save, PlayFab accounts or the
 * "SpecialEvents" title data first. It then acts the way the game would, by clicking views, firing
 * signals or forcing time up, and asserts on event state, currency, shop contents, popups and the
 * log. Post-tutorial events start from the player's level, while prime time and the bossfish hunt
 * come from title data JSON built by EventInfo and ServerEvent.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Briletec;
using Newtonsoft.Json;
using PlayFab;
using UnityEngine.Purchasing;
using UnityEngine;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    public class EventTests
    {
        /// <summary>
        /// Returns null when no event of that type is running, so tests compare it with null to
        /// check whether an event runs.
        /// </summary>
        private static SpecialEvent Running(SpecialEventType type) => GameRunner.Resolve<SpecialEventsService>().GetRunningEvent(type);

        private static void ClickTheEventTile()
        {
            // Single makes the test fail unless the event panel shows exactly one tile.
            Click(Items<EventPanelItemView>(Open<EventPanelView>().EventItemContainer).Single(), 2);
        }

        // Moves the event's end and its timer to now, as if its time had run out.
        private static void EndNow(SpecialEvent specialEvent)
        {
            specialEvent.LocalEndTime = DateTime.Now;
            // The event and its timer each keep their own end, so both are moved. RunFrames then
            // lets the game react, and the state checks that follow depend on it.
            GameRunner.Resolve<TimerService>().GetTimer(specialEvent.GetTimerId()).EndTimestamp = DateTime.Now;
            GameRunner.RunFrames(2);
        }

        // At level 2 the post-tutorial event starts with its popup and panel tile; spot 106
        // unlocked in time wins its box.
        [Fact]
        public void ThePostTutorialEventWinsItsBoxWhenSpot106IsUnlockedInTime()
        {
            // XP 50 puts the player at level 2, as the restart check in the failure test confirms.
            GameRunner.StartAfterTutorial(50);
            var postTutorial = (PostTutotialEvent)Running(SpecialEventType.PostTutotialEvent);
            // The event lasts 72 hours from its start, and the lower bound allows for the time the
            // startup takes.
            Assert.InRange(postTutorial.GetTimeLeft().TotalHours, 71.9, 72);
            Click(Open<EventPostTutorialPopupView>().CloseButton, 2);
            Assert.Equal(SpecialEventState.Active, postTutorial.State);

            // Firing the signal stands for unlocking the spot, and the state moves to
            // RewardPending at once, without running frames.
            GameRunner.Resolve<UnlockSpotSignal>().Fire(new UnlockSpotSignal.Parameter(106));
            Assert.Equal(SpecialEventState.RewardPending, postTutorial.State);
            ClickTheEventTile();
            Click(Open<EventPostTutorialPopupView>().MainButton, 2);

            Assert.Equal("GachaBox_9715", Open<OpenBoxPopupView>().BoxImage.sprite.name);
            Assert.Equal(20, GameRunner.Resolve<CurrencyService>().GetCurrency(CurrencyType.HC).Amount);
            // Once the reward is claimed the event stops running and its tile leaves the panel.
            Assert.Null(Running(SpecialEventType.PostTutotialEvent));
            Assert.Empty(Items<EventPanelItemView>(Open<EventPanelView>().EventItemContainer));
        }
    
        // The post-tutorial event starts only at levels 2 and 3.
        [Theory]
        [InlineData(0, false)]
        [InlineData(50, true)]
        [InlineData(150, true)]
        [InlineData(300, false)]
        public void ThePostTutorialEventStartsAtLevelsTwoAndThree(int xp, bool starts)
        {
            // Worked cases: XP 0 starts nothing, 50 and 150 start the event, and 300 is past level
            // 3, so it does not start.
            GameRunner.StartAfterTutorial(xp);
            Assert.Equal(starts, Running(SpecialEventType.PostTutotialEvent) != null);
        }

        // Time up without spot 106 fails the event; acknowledged, it ends and never starts again.
        [Fact]
        public void ThePostTutorialEventFailsAtTimeUpAndStartsOnlyOnce()
        {
            GameRunner.StartAfterTutorial(50);
            var postTutorial = Running(SpecialEventType.PostTutotialEvent);
            Click(Open<EventPostTutorialPopupView>().CloseButton, 2);

            EndNow(postTutorial);
            // At time up without spot 106 the state is EventFailed rather than RewardPending.
            Assert.Equal(SpecialEventState.EventFailed, postTutorial.State);
            ClickTheEventTile();
            Click(Open<EventPostTutorialPopupView>().MainButton, 2);
            Assert.Null(Running(SpecialEventType.PostTutotialEvent));
            // A failed event grants no box.
            Assert.Null(Open<OpenBoxPopupView>());

            // Restarting from the unchanged save keeps level 2 but does not start the event again,
            // which shows the finished state is kept in the save.
            GameRunner.RestartOnSave(save => { });
            Assert.Equal(2, GameRunner.Resolve<PlayerService>().PlayerLevel);
            Assert.Null(Running(SpecialEventType.PostTutotialEvent));
        }
    
        private static TitleDataEventInfo EventInfo(SpecialEventType type, DateTime start, DateTime end, string eventInfo)
        {
            // Id is the enum's integer value. Both times are converted to UTC and written as ISO
            // 8601 with a trailing Z. EventInfo holds the per-type settings as raw JSON.
            return new TitleDataEventInfo { Id = (int)type, Inst = 1, Start = start.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"), End = end.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ"), EventInfo = eventInfo };
        }

        private static string ServerEvent(SpecialEventType type, DateTime start, DateTime end, string eventInfo)
        {
            // Wraps one event in the title data list and serializes it to the JSON stored under
            // "SpecialEvents".
            return JsonConvert.SerializeObject(new TitleDataSpecialEvents { Events = new List<TitleDataEventInfo> { EventInfo(type, start, end, eventInfo) } });
        }

        // The prime-time event from title data opens its popup at start; "show me" opens the
        // shop with the bonus HC packs, and a paid one grants the doubled amount.
        [Fact]
        public void PrimeTimeShowsItsPopupAndTheShopsBonusHcPacks()
        {
            // The window runs from one hour ago to five hours ahead, so the event is already
            // running when the game starts at level 3.
            GameRunner.StartAfterTutorial(150, save => PlayFabServer.SetTitleData("SpecialEvents",
                ServerEvent(SpecialEventType.PrimeTime, DateTime.Now.AddHours(-1), DateTime.Now.AddHours(5), "{\"Bonus\":100}")));

            Click(Open<EventPrimeTimePopupView>().ShowMeButton, 2);
            // "Show me" goes through OpenShop with the PRIME_TIME target, checked through the log.
            Assert.Contains("OpenShop {Target=PRIME_TIME}", GameRunner.Log);
            var hcPacks = Items<ShopListItemView>(Open<ShopPopupView>().HcList);
            Assert.Equal(6, hcPacks.Length);
            // Lets the following buy click complete as a paid purchase.
            StandInStore.PayNextPurchases = true;
            Click(hcPacks[0].BuyButton, 2);

            Assert.Equal(160, GameRunner.Resolve<CurrencyService>().GetCurrency(CurrencyType.HC).Amount);
            // The one transaction is the PT_100 variant of pack 1, not the normal pack 1 id that
            // the shop lists once prime time has ended.
            Assert.Equal(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1_PT_100, StandInStore.IssuedTransactions.Values.Single());
        }
    
        private static void CatchFish(int fishId, bool success)
        {
            // Builds the catch from the fish's definition in FishService, the same input the
            // game's catch result signal carries.
            var fish = new FishLevelItem { FishVO = GameRunner.Resolve<FishService>().GetFish(fishId) };
            GameRunner.Resolve<CatchFishResultSignal>().Fire(new CatchFishResultSignal.CatchFishResultVO(fish, success, false));
        }

        // The bossfish hunt from title data counts successful boss catches onto its
        // leaderboard, shows the ranking in its popup, and at time up gives the box of the rank.
        [Fact]
        public void TheBossfishHuntCountsBossCatchesRanksThePlayerAndRewardsByRank()
        {
            GameRunner.StartAfterTutorial(300, save =>
            {
                // Twelve other fishers score 10 to 120 on the event board. The player's single
                // catch therefore ranks 13th, and Fisher12 with 120 is first.
                for (var i = 1; i <= 12; i++)
                {
                    var other = new PlayFabServer.Account { PlayFabId = "OTHER" + i, DisplayName = "Fisher" + i };
                    other.Statistics["EventLeaderboard_0"] = 10 * i;
                    PlayFabServer.State.Accounts.Add(other);
                }
                PlayFabServer.SetTitleData("SpecialEvents", ServerEvent(SpecialEventType.BossfishHunt,
                    DateTime.Now.AddHours(-1), DateTime.Now.AddDays(2), "{\"LeaderboardId\":\"EventLeaderboard_0\"}"));
            });
            // At XP 300 the post-tutorial event does not start, so the hunt is the only active
            // event.
            var hunt = (BossfishHuntEvent)GameRunner.Resolve<SpecialEventsService>().ActiveEvents.Single();
            var spot = GameRunner.Resolve<SpotService>().GetSpot(100).Definition;
            // Neither the failed boss catch nor the successful catch of a non-boss fish counts.
            // Only the successful boss catch does, which leaves progress and the statistic at 1.
            CatchFish(spot.BossFishId, false);
            CatchFish(spot.FishInSpot.IdList.First(id => id != spot.BossFishId), true);
            CatchFish(spot.BossFishId, true);
            Assert.Equal(1, hunt.EventProgress.Count);
            Assert.Equal(1, PlayFabServer.Session.Statistics["EventLeaderboard_0"]);

            ClickTheEventTile();
            var popup = Open<EventBossfishHuntPopupView>();
            Assert.Equal("13", popup.RankText.text);
            var ranking = Items<RankingListItemView>(popup.LeaderBoardListWidget.RankingList);
            // Thirteen rows: the twelve others plus the player.
            Assert.Equal(13, ranking.Length);
            Assert.Equal("Fisher12", ranking[0].NameText.text);

            Click(popup.CloseButton, 2);
            EndNow(hunt);
            Assert.Equal(SpecialEventState.RewardPending, hunt.State);
            // While the board cannot load the rank is unknown, so closing gives no reward yet.
            var account = PlayFabServer.Session;
            PlayFabServer.State.Accounts.Remove(account);
            ClickTheEventTile();
            Assert.Equal("", Open<EventBossfishHuntPopupView>().RankText.text);
            Click(Open<EventBossfishHuntPopupView>().CloseButton, 2);
            Assert.Null(Open<EventBossfishHuntRewardPopupView>());
            Assert.Equal(SpecialEventState.RewardPending, hunt.State);
            // Adding the same account back lets the board load again, and the rank reappears.
            PlayFabServer.State.Accounts.Add(account);
            ClickTheEventTile();
            popup = Open<EventBossfishHuntPopupView>();
            Assert.Equal("13", popup.RankText.text);
            Click(popup.MainButton, 2);
            Click(Open<EventBossfishHuntRewardPopupView>().OkButton, 2);

            // Rank 13 falls in the 11 to 100 band, which gives box 9802.
            Assert.Equal("GachaBox_9802", Open<OpenBoxPopupView>().BoxImage.sprite.name);
            Assert.Empty(GameRunner.Resolve<SpecialEventsService>().ActiveEvents);
            // The reward popup has its own name: a later alert opens as an alert.
            OpenPopup(PopupNameEnum.AlertPopup, new AlertPopupProperties("Title", "Copy"));
            Assert.Equal("Copy", Open<AlertPopupView>().CopyText.text);
        }

        /// <summary>
        /// Band edges: rank 1 gets 9800, 2 to 10 get 9801, 11 to 100 get 9802, 101 to 500 get 9803,
        /// and 501 gets 9804. A fresh instance is used, so the mapping depends on the rank alone.
        /// </summary>
        [Theory]
        [InlineData(1, 9800)]
        [InlineData(2, 9801)]
        [InlineData(10, 9801)]
        [InlineData(11, 9802)]
        [InlineData(100, 9802)]
        [InlineData(101, 9803)]
        [InlineData(500, 9803)]
        [InlineData(501, 9804)]
        public void TheBossfishHuntRewardBoxFollowsTheRank(int rank, int box)
        {
            Assert.Equal(box, new BossfishHuntEvent().GetRewardBoxId(rank));
        }
    
        // A server event runs from level 3 inside its window from the title data.
        [Theory]
        [InlineData(100, -1, 5, false)]
        [InlineData(150, -1, 5, true)]
        [InlineData(150, 1, 5, false)]
        [InlineData(150, -5, -1, false)]
        public void PrimeTimeRunsFromLevelThreeInsideItsWindow(int xp, int startHours, int endHours, bool runs)
        {
            // Failing cases: XP 100 is below level 3, a start one hour ahead has not come yet, and
            // a window that ended an hour ago has passed.
            GameRunner.StartAfterTutorial(xp, save => PlayFabServer.SetTitleData("SpecialEvents",
                ServerEvent(SpecialEventType.PrimeTime, DateTime.Now.AddHours(startHours), DateTime.Now.AddHours(endHours), "{\"Bonus\":100}")));
            Assert.Equal(runs, Running(SpecialEventType.PrimeTime) != null);
            // The start popup opens exactly when the event runs.
            Assert.Equal(runs, Open<EventPrimeTimePopupView>() != null);
        }

        // The bossfish hunt runs beside prime time under its own type: the shop keeps the bonus packs
        // and the hunt's end leaves prime time running.
        [Fact]
        public void PrimeTimeAndTheBossfishHuntRunSideBySide()
        {
            // Both events come in one title data list.
            GameRunner.StartAfterTutorial(300, save => PlayFabServer.SetTitleData("SpecialEvents",
                JsonConvert.SerializeObject(new TitleDataSpecialEvents { Events = new List<TitleDataEventInfo> {
                    EventInfo(SpecialEventType.BossfishHunt, DateTime.Now.AddHours(-1), DateTime.Now.AddDays(2), "{\"LeaderboardId\":\"EventLeaderboard_0\"}"),
                    EventInfo(SpecialEventType.PrimeTime, DateTime.Now.AddHours(-1), DateTime.Now.AddHours(5), "{\"Bonus\":100}") } })));
            var hunt = GameRunner.Resolve<SpecialEventsService>().ActiveEvents.OfType<BossfishHuntEvent>().Single();
            Assert.Same(hunt, Running(SpecialEventType.BossfishHunt));
            // While prime time runs beside the hunt, the shop's first HC pack is the prime-time
            // variant.
            Assert.Equal(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1_PT_100, GameRunner.Resolve<ShopService>().GetShopPackageHcList()[0]);

            EndNow(hunt);
            Assert.Equal(SpecialEventState.RewardPending, hunt.State);
            var primeTime = Assert.IsType<PrimeTimeEvent>(Running(SpecialEventType.PrimeTime));
            // Prime time keeps its timer after the hunt ends, so the hunt's end did not touch it.
            Assert.NotNull(GameRunner.Resolve<TimerService>().GetTimer(primeTime.GetTimerId()));
        }

        // At its end the prime-time event stops and the shop's HC packs are the normal ones again.
        [Fact]
        public void PrimeTimeEndsAtItsEndTime()
        {
            GameRunner.StartAfterTutorial(150, save => PlayFabServer.SetTitleData("SpecialEvents",
                ServerEvent(SpecialEventType.PrimeTime, DateTime.Now.AddHours(-1), DateTime.Now.AddHours(5), "{\"Bonus\":100}")));
            var shop = GameRunner.Resolve<ShopService>();
            var primeTime = Running(SpecialEventType.PrimeTime);
            Assert.Equal(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1_PT_100, shop.GetShopPackageHcList()[0]);

            EndNow(primeTime);

            Assert.Null(Running(SpecialEventType.PrimeTime));
            // With prime time over, the first HC pack is the normal pack 1 again.
            Assert.Equal(ProductIds.REAL_MONEY_PACKAGE_HCPACKAGE_1, shop.GetShopPackageHcList()[0]);
        }
    }
}
