/*
 * Plays the progression jobs through the UI and signals of a running game: unlocking spots and
 * fishgrounds, claiming spot quests, levelling up, the daily quest list, Google Play achievements,
 * and the activity and timed chests. Each test starts from a save built with the `MetaGame`
 * helpers, acts through clicks, signals or caught fish, and then checks both the services' state
 * and what `Saved()` or a restart shows. Where several frames are needed for popups or finished
 * timers, `RunFrames` is called before the checks.
 */
using System.Collections.Generic;
using System.Linq;
using Briletec;
using Briletec.Persistence;
using GooglePlayGames;
using PlayFab;
using UnityEngine;
using Xunit;
using static Game.Tests.MetaGame;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// Progression: spots, spot quests, fishgrounds, levels, timed quests, achievements and chests.
    /// </summary>
    public class ProgressionTests
    {
        [Fact]
        public void CatchingTheBossFishUnlocksTheNextSpotAndTheMapCentresOnIt()
        {
            GameRunner.StartWithSave();
            var spotService = GameRunner.Resolve<SpotService>();

            // The predicate makes the run catch the spot's own boss fish.
            CatchFish(100, f => f.FishVO.Definition.Id == spotService.GetSpot(100).Definition.BossFishId);
            // The next spot is unlocked as soon as the boss is caught, before the run ends.
            Assert.True(spotService.GetSpot(101).IsUnlocked);
            EndRun();
            var centred = 0;
            // The listener is added before the popup closes, because closing is what sends the
            // centring signal.
            GameRunner.Resolve<CenterSpotSignal>().Listen(p => centred = p.SpotId);
            Click(Open<UnlockSpotPopupView>().CloseButton);

            Assert.Equal(101, centred);
            Assert.True(GameRunner.IsMapOpen());
            // The unlock is also written to the save, not only held in the service.
            Assert.True(Saved().SpotServicePO.Spots[101].IsUnlocked);
        }

        [Fact]
        public void AReachedSpotQuestIsClaimedFromItsPopupAndUnlocksItsFishground()
        {
            var spot = Spot();
            // The saved spot already holds two of fish 1010, so the single catch below reaches
            // quest 1011's target.
            spot.CaughtFish[1010] = 2;
            GameRunner.StartWithSave(save => save.SpotServicePO = new SpotServicePO { Spots = { [101] = spot } });
            var quest = GameRunner.Resolve<QuestService>().GetQuestListForSpot(101).GetQuest(1011);

            CatchFish(101, f => f.FishVO.Definition.Id == 1010);
            Assert.Equal(QuestStatusEnum.REWARD_PENDING, quest.QuestStatus);
            Click(Open<QuestCompletePopupView>().ClaimButton);

            Assert.Equal(QuestStatusEnum.COMPLETE, quest.QuestStatus);
            Assert.NotNull(Open<UnlockFishgroundPopupView>());
            Assert.Equal(FishgroundStateEnum.FREE, GameRunner.Resolve<SpotService>().GetSpot(101).GetFishground(0).FishgroundState);
            var saved = Saved();
            // The save keeps the status as an int, so the enum is cast for the comparison.
            Assert.Equal((int)QuestStatusEnum.COMPLETE, saved.QuestServicePO.SpotQuests[101].Single(q => q.Id == 1011).Status);
        }
    
        // Five fishgrounds are unlocked; the sixth unlocks the second ship (FISHGROUNDS_FOR_SHIP_UNLOCK).
        [Fact]
        public void UnlockingTheSixthFishgroundUnlocksTheSecondShipAndStaysUnlocked()
        {
            const FishgroundStateEnum free = FishgroundStateEnum.FREE;
            // Spots 100 to 103 give five free fishgrounds; spot 104 has a fishground that is not
            // yet free.
            GameRunner.StartWithSave(save => save.SpotServicePO = new SpotServicePO { Spots =
            {
                [100] = Spot(free, free), [101] = Spot(free), [102] = Spot(free), [103] = Spot(free), [104] = Spot()
            } });
            var ship = GameRunner.Resolve<ShipService>().GetShip(501);
            Assert.True(ship.IsLocked());

            GameRunner.Resolve<UnlockFishgroundSignal>().Fire(new UnlockFishgroundSignal.Parameter(104, 0));
            // Both popups appear over a few frames, so three frames run first.
            GameRunner.RunFrames(3);

            Assert.NotNull(Open<UnlockFishgroundPopupView>());
            Assert.NotNull(Open<UnlockShipPopupView>());
            Assert.Equal(1, ship.Level.CurrentLevel);
            Saved();
            // The game is restarted from the written data to show that the fishground and the ship
            // stay unlocked.
            GameRunner.StartToMap(GameRunner.DataPath);
            Assert.Equal(FishgroundStateEnum.FREE, GameRunner.Resolve<SpotService>().GetSpot(104).GetFishground(0).FishgroundState);
            Assert.False(GameRunner.Resolve<ShipService>().GetShip(501).IsLocked());
        }
    
        // Level 8 starts at 1400 XP; the run's XP is granted when the summary is confirmed.
        [Fact]
        public void XpPastTheThresholdRaisesTheLevelAndItsRewardOpensTheLevelsBox()
        {
            // 1399 XP is one below level 8, so any XP from the run raises the level.
            GameRunner.StartWithSave(save => save.PlayerServicePO = Level(1399));
            var player = GameRunner.Resolve<PlayerService>();

            CatchFish(100);
            EndRun();
            var popup = Open<LevelUpPopupView>();
            Assert.Equal(8, player.PlayerLevel);
            Assert.Equal("8", popup.NewLevelText.text);
            // The PlayFab statistic "BestFisherman" holds the player's total XP.
            Assert.Equal(player.Xp, PlayFabServer.Session.Statistics["BestFisherman"]);

            var sc = Currency(CurrencyType.SC);
            Click(popup.GetRewardButton);
            Assert.NotNull(Open<OpenBoxPopupView>());
            // The levels box grants between 50 and 100 SC.
            Assert.InRange(Currency(CurrencyType.SC) - sc, 50, 100);
        }
    
        // A saved daily quest list, one catch short of its only item; its timer runs 10 hours more.
        [Fact]
        public void ACatchCompletesADailyQuestWhoseRewardsAreCollectedAndTheListIsRenewedWhenItsTimerEnds()
        {
            GameRunner.StartWithSave(save =>
            {
                // Level 8 is needed for timed quests to count at all.
                save.PlayerServicePO = Level(1400);
                save.TimedQuestServicePO = new TimedQuestServicePO { TimedQuestLists = { new TimedQuestListPO
                {
                    Category = (int)TimedQuestCategoryEnum.DAILY_QUEST,
                    Reward = new ProductItemPO { Type = (int)ItemTypeEnum.GACHA_BOX, Id = 9002 },
                    QuestList = { new TimedQuestItemPO
                    {
                        // The counter is 4 of 5, so one catch completes the list's only item.
                        Type = (int)TimedQuestTypeEnum.FISH_COUNT, CounterTarget = 5, Counter = 4,
                        Reward = new ProductItemPO { Type = (int)ItemTypeEnum.CURRENCY, Id = (int)CurrencyType.SC, Amount = 50 }
                    } }
                } } };
                save.TimerServicePO = new TimerServicePO { Timer = { new TimerPO { TimerId = "DAILY_QUEST", EndTimestamp = System.DateTime.Now.AddHours(10).ToBinary() } } };
            });
            var service = GameRunner.Resolve<TimedQuestService>();
            var list = service.GetTimedQuestList(TimedQuestCategoryEnum.DAILY_QUEST);

            CatchFish(100);
            EndRun();
            Assert.Equal(QuestStatusEnum.REWARD_PENDING, list.QuestStatus);
            Click(Open<BottomBarPanelView>().TimedQuestsButton);
            // The second list view is the daily quest list.
            var listView = Open<TimedQuestScreenView>().QuestLists.GetComponentsInChildren<TimedQuestListView>()[1];
            var sc = Currency(CurrencyType.SC);
            // Collecting the item grants its 50 SC; the list's own box is collected separately
            // below.
            Click(listView.ItemList.GetComponentInChildren<TimedQuestListItemView>().CollectButton);
            Assert.Equal(sc + 50, Currency(CurrencyType.SC));
            // The screen is queried again because collecting the item rebuilt its views.
            Click(Open<TimedQuestScreenView>().QuestLists.GetComponentsInChildren<TimedQuestListView>()[1].CollectButton);
            Assert.Equal(QuestStatusEnum.COMPLETE, list.QuestStatus);
            Assert.NotNull(Open<OpenBoxPopupView>());

            GameRunner.Resolve<TimerService>().GetTimer("DAILY_QUEST").EndTimestamp = System.DateTime.Now;
            GameRunner.RunFrames(2);
            var renewed = service.GetTimedQuestList(TimedQuestCategoryEnum.DAILY_QUEST);
            // When the timer ends, a new list object replaces the old one, starts OPEN, and gets a
            // new timer.
            Assert.NotSame(list, renewed);
            Assert.Equal(QuestStatusEnum.OPEN, renewed.QuestStatus);
            Assert.True(GameRunner.Resolve<TimerService>().HasTimer("DAILY_QUEST"));
        }
    
        // With the Play Games app installed the game signs in to Google Play at startup.
        [Fact]
        public void ACompletedAchievementIsReportedToGooglePlayAndItsRewardCollectedFromTheProfile()
        {
            // Adding the Play Games package before startup makes the game sign in during startup.
            GameRunner.StartWithSave(onDevice: () => AndroidJavaObject.InstalledPackages.Add("com.google.android.play.games"));
            var achievement = GameRunner.Resolve<AchievementService>().GetAchievementVO(AchievementId.CATCH_BOSSFISH_100);

            CatchFish(100, f => f.FishVO.Definition.Id == 1099);
            Assert.Equal(AchievementStatusEnum.REWARD_PENDING, achievement.Status);
            // The achievement is reported to Google Play with progress 100 as soon as the boss
            // fish is caught.
            Assert.Equal(100, PlayGamesPlatform.Achievements["CgkIo8yklcoKEAIQBg"]);
            EndRun();
            // The boss catch also unlocks the next spot, and its popup must be closed before the
            // top bar can be used.
            Click(Open<UnlockSpotPopupView>().CloseButton);
            Click(Open<TopBarView>().AchievementsButton);
            var title = GameRunner.Resolve<StringFactory>().GetAchievementTitle(achievement);
            var hc = Currency(CurrencyType.HC);
            // The list item is found by its localised title, taken from the same `StringFactory`
            // the view uses.
            Click(Open<PlayerProfilePopupView>().AchievementList.GetComponentsInChildren<AchievementListItemView>().Single(i => i.TitleText.text == title).CollectButton);

            Assert.Equal(AchievementStatusEnum.COMPLETE, achievement.Status);
            Assert.Equal(hc + achievement.Reward.Amount, Currency(CurrencyType.HC));
            Click(Open<PlayerProfilePopupView>().GooglePlayAchievementButton);
            Assert.Equal(new[] { "Achievements" }, PlayGamesPlatform.ShownUi);

            GameRunner.Resolve<GooglePlayService>().Disconnect();
            Click(Open<PlayerProfilePopupView>().GooglePlayAchievementButton);
            // With the session disconnected, pressing the button signs in again before the UI is
            // shown, so the UI opens a second time.
            Assert.True(GameRunner.Resolve<GooglePlayService>().IsAuthenticated);
            Assert.Equal(new[] { "Achievements", "Achievements" }, PlayGamesPlatform.ShownUi);
        }
    
        // Level 6 (750 XP) opens the activity chest; it is full at ACTIVITY_CHEST_TARGET (15) catches.
        [Fact]
        public void TheFifteenthCatchFillsTheActivityChestWhichGivesItsBoxWhenTapped()
        {
            GameRunner.StartWithSave(save =>
            {
                save.PlayerServicePO = Level(750);
                // The counter is one short of the target of 15.
                save.ActivityChestServicePO = new ActivityChestServicePO { ActivityChestCounter = 14 };
            });
            var chest = GameRunner.Resolve<ActivityChestService>();

            CatchFish(100);
            // Retrying goes back to the spot panel, where the full chest can be tapped.
            EndRun(retry: true);
            Assert.True(chest.ActivityChestIsReadyToCollect());
            var sc = Currency(CurrencyType.SC);
            Click(Open<ActivityChestItemView>());

            Assert.Equal(0, chest.ActivityChestCounter);
            Assert.NotNull(Open<OpenBoxPopupView>());
            Assert.InRange(Currency(CurrencyType.SC) - sc, 50, 100);
            // The reset counter is also written to the save.
            Assert.Equal(0, Saved().ActivityChestServicePO.ActivityChestCounter);
        }
    
        // Box 9201: 3 to 5 of the bait 3301 and one booster of a rolled type.
        [Fact]
        public void AnOpenedGachaBoxShowsItsRollAndGrantsItAndAnUnknownBoxOnlyLogs()
        {
            GameRunner.StartWithSave();
            var bait = GameRunner.Resolve<EquipmentService>().GetEquipment(3301);
            var boosters = GameRunner.Resolve<BoosterService>().BoosterInventory.Values;
            var baitBefore = bait.Amount;
            var boostersBefore = boosters.Sum(b => b.Amount);

            GameRunner.Resolve<OpenGachaBoxSignal>().Fire(new OpenGachaBoxSignal.Parameter(9201));
            GameRunner.RunFrames(3);

            // One list item for the bait and one for the booster.
            Assert.Equal(2, Open<OpenBoxPopupView>().ItemList.GetComponentsInChildren<ShipRewardListItemView>().Length);
            Assert.InRange(bait.Amount - baitBefore, 3, 5);
            Assert.Equal(boostersBefore + 1, boosters.Sum(b => b.Amount));
            Click(Open<OpenBoxPopupView>().OkButton);
            // Box id 1 is not a defined box, so nothing opens and only a log line is written.
            GameRunner.Resolve<OpenGachaBoxSignal>().Fire(new OpenGachaBoxSignal.Parameter(1));
            GameRunner.RunFrames(3);
            Assert.Null(Open<OpenBoxPopupView>());
            Assert.Contains("Invalid GachaBox Id", GameRunner.Log);
        }

        // Level 7 (1050 XP) opens the timed chest on the map; the first wait is TIMED_CHEST_WAIT_TIMES[1] (60 s).
        [Fact]
        public void TheReadyTimedChestGivesItsBoxAndStartsItsTimerAndBeforeThatOnlyTellsTheTimeLeft()
        {
            GameRunner.StartWithSave(save => save.PlayerServicePO = Level(1050));
            var chestView = Open<TimedChestItemView>();
            var hc = Currency(CurrencyType.HC);

            Click(chestView);
            Assert.NotNull(Open<OpenBoxPopupView>());
            // The box from the first tap grants 1 HC.
            Assert.Equal(hc + 1, Currency(CurrencyType.HC));
            var timer = GameRunner.Resolve<TimerService>().GetTimer("TimedChest");
            // The first wait is 60 seconds.
            Assert.Equal(60, timer.OriginalDuration);
            Click(Open<OpenBoxPopupView>().OkButton);

            Click(chestView);
            // A tap while the timer runs grants nothing and only shows the time left.
            Assert.Equal(hc + 1, Currency(CurrencyType.HC));
            Assert.StartsWith("Available again in", Open<OverlayTextView>().TextField.text);

            timer.EndTimestamp = System.DateTime.Now;
            GameRunner.RunFrames(2);
            Click(chestView);
            Assert.Equal(hc + 2, Currency(CurrencyType.HC));
            // After the second box the next wait is 300 seconds.
            Assert.Equal(300, GameRunner.Resolve<TimerService>().GetTimer("TimedChest").OriginalDuration);
        }
    }
}
