/*
 * Drives the running game through `GameRunner`, which starts it from a save (optionally edited),
 * resolves its services and signals and runs frames, and checks the rules that quests, levels,
 * fish cards, gacha boxes, ships, skip prices, fishground timers, timed quests and achievements
 * follow. Each test starts its own game, so no state carries over between tests. The `MetaGame`
 * and `Ui` helpers build save parts and read currencies and open views. Where a signal's effect
 * shows up later, frames are run before asserting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briletec;
using Briletec.Definition;
using Briletec.Persistence;
using Xunit;
using static Game.Tests.MetaGame;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// The rules the progression, collection and ship jobs rest on, on the running game's services.
    /// </summary>
    public class MetaRuleTests
    {
        /// <summary>
        /// Resolves `QuestService` on every call, so it always reads the quest of the game started
        /// last, including after a restart within a test.
        /// </summary>
        private static QuestVO Quest(int spotId, int questId) => GameRunner.Resolve<QuestService>().GetQuestListForSpot(spotId).GetQuest(questId);

        // Each spot's second quest in the data is of another type (SpotQuestDefinition.xml).
        [Fact]
        public void EachSpotQuestTypeCountsItsOwnSpotCounterUpToItsTarget()
        {
            GameRunner.StartWithSave();
            var spots = GameRunner.Resolve<SpotService>();
            // A quest counts as reached when its status is REWARD_PENDING; claiming it moves it on
            // to COMPLETE.
            bool Pending(int spotId, int questId) => Quest(spotId, questId).QuestStatus == QuestStatusEnum.REWARD_PENDING;

            // FISH_COUNT_ID: two of fish 1010.
            spots.GetSpot(101).CountCatch(1050, RarityEnum.SUPREME, FishSizeCategoryEnum.D);
            // The SUPREME catch of fish 1050 just above counts for nothing, so this first 1010
            // brings the counter to 1 of 2.
            spots.GetSpot(101).CountCatch(1010, RarityEnum.COMMON, FishSizeCategoryEnum.D);
            Assert.False(Pending(101, 1012));
            spots.GetSpot(101).CountCatch(1010, RarityEnum.COMMON, FishSizeCategoryEnum.D);
            Assert.True(Pending(101, 1012));
            // FISH_COUNT_RARITY: one RARE or better.
            spots.GetSpot(102).CountCatch(1110, RarityEnum.COMMON, FishSizeCategoryEnum.S);
            // A COMMON fish of size S does not count, because this quest looks at rarity only.
            Assert.False(Pending(102, 1022));
            spots.GetSpot(102).CountCatch(1150, RarityEnum.SUPREME, FishSizeCategoryEnum.D);
            // SUPREME counts too, so the check is "at least RARE", not "exactly RARE".
            Assert.True(Pending(102, 1022));
            // FISH_COUNT_SIZE: two of size C or bigger.
            spots.GetSpot(103).CountCatch(1012, RarityEnum.COMMON, FishSizeCategoryEnum.D);
            spots.GetSpot(103).CountCatch(1012, RarityEnum.COMMON, FishSizeCategoryEnum.C);
            // Size D is below C and does not count; the C catch brings the counter to 1 of 2.
            Assert.False(Pending(103, 1032));
            spots.GetSpot(103).CountCatch(1013, RarityEnum.RARE, FishSizeCategoryEnum.S);
            // Size S counts as bigger than C, even with another fish id and rarity, which makes 2
            // of 2.
            Assert.True(Pending(103, 1032));
            // FISH_COUNT_ID_SIZE: fish 1112 of size B or bigger.
            spots.GetSpot(104).CountCatch(1112, RarityEnum.COMMON, FishSizeCategoryEnum.C);
            spots.GetSpot(104).CountCatch(1151, RarityEnum.SUPREME, FishSizeCategoryEnum.S);
            // Neither the C-sized 1112 nor the S-sized fish of another id counts, because both the
            // id and the size must match.
            Assert.False(Pending(104, 1042));
            spots.GetSpot(104).CountCatch(1112, RarityEnum.COMMON, FishSizeCategoryEnum.B);
            Assert.True(Pending(104, 1042));
            // ALL_FISH_IN_SPOT.
            spots.GetSpot(105).CountCatch(1015, RarityEnum.COMMON, FishSizeCategoryEnum.D);
            // Fish 1015 alone leaves the quest open.
            Assert.False(Pending(105, 1052));
            spots.GetSpot(105).CountCatch(1052, RarityEnum.SUPREME, FishSizeCategoryEnum.D);
            // Adding the SUPREME 1052 makes it pending, so the quest waits for more than one
            // distinct fish of the spot.
            Assert.True(Pending(105, 1052));
            // SHIP_SEND_COUNT: one ship sent; SHIP_CATCH_FISH: three fish from ships.
            spots.GetSpot(106).CountShipSend();
            // The target is one send, so the first send is enough.
            Assert.True(Pending(106, 1062));
            spots.GetSpot(107).CountFishFromShip(new ShipRewardVO { FishCount = 2, EquipmentCount = 5 });
            // Only `FishCount` is counted, not `EquipmentCount`: 2 fish make 2 of 3.
            Assert.False(Pending(107, 1072));
            spots.GetSpot(107).CountFishFromShip(new ShipRewardVO { FishCount = 1 });
            // Adding one more fish makes 3 of 3.
            Assert.True(Pending(107, 1072));
            // SC_COUNT: 300 SC.
            spots.GetSpot(108).CountSC(299);
            // The SC counter adds up across calls; 299 is one short of 300.
            Assert.False(Pending(108, 1082));
            spots.GetSpot(108).CountSC(1);
            // 299 + 1 reaches exactly 300, which is enough, so the check is "reached", not
            // "passed".
            Assert.True(Pending(108, 1082));

            // A box reward opens its box, once.
            var claim = GameRunner.Resolve<ClaimQuestRewardSignal>();
            claim.Fire(Quest(101, 1012));
            // Claiming and opening the box take effect over frames, so three frames run before the
            // status and the popup are read.
            GameRunner.RunFrames(3);
            Assert.Equal(QuestStatusEnum.COMPLETE, Quest(101, 1012).QuestStatus);
            Assert.NotNull(Open<OpenBoxPopupView>());
            var hc = Currency(CurrencyType.HC);
            // A second claim on the now COMPLETE quest must not open the box again; the unchanged
            // HC balance shows that nothing was granted.
            claim.Fire(Quest(101, 1012));
            Assert.Equal(hc, Currency(CurrencyType.HC));
        }

        // PlayerLevelDefinition.xml: levels 0 and 1 at 0 XP, 2 at 50, 7 at 1050, 8 at 1400, 26 (the last) at 16250.
        [Fact]
        public void TheLevelIsTheLastWhoseXpThresholdIsReachedAndRisesOnlyWithXp()
        {
            GameRunner.StartWithSave();
            var player = GameRunner.Resolve<PlayerService>();
            // Levels 0 and 1 share the 0 threshold and the later one wins, so 0 XP gives level 1.
            // 1399 is short of level 8's 1400, so it gives 7. 99999 is past the last threshold and
            // stays at 26.
            var levels = new[] { 0, 49, 50, 1399, 1400, 16249, 16250, 99999 }.Select(player.GetLevelForXp);
            Assert.Equal(new[] { 1, 1, 2, 7, 8, 25, 26, 26 }, levels);

            var levelUps = 0;
            // The listener counts `LevelUpSignal` so the number of level-ups can be checked after
            // the XP changes.
            GameRunner.Resolve<LevelUpSignal>().Listen(() => levelUps++);
            // Negative XP is clamped, so the XP stays at 0 and never goes below it.
            player.AddXp(-10);
            Assert.Equal(0, player.Xp);
            // Jumping from level 1 to 8 in one `AddXp` fires the signal only once, not once per
            // level crossed.
            player.AddXp(1400);
            Assert.Equal(8, player.PlayerLevel);
            Assert.Equal(1, levelUps);
        }

        // The bait choice shows from level 4, the activity chest from level 6 (after a catch).
        [Theory]
        [InlineData(150, false, false)]
        [InlineData(300, true, false)]
        [InlineData(750, true, true)]
        public void TheSpotPanelShowsTheBaitChoiceAndTheActivityChestFromTheirLevels(int xp, bool bait, bool chest)
        {
            // 150 XP is below both features, 300 XP shows the bait choice only, and 750 XP (level
            // 6) shows the chest as well.
            GameRunner.StartWithSave(save => save.PlayerServicePO = Level(xp));
            CatchFish(100);
            // Retrying after the run leads back to the spot's start panel, where both widgets
            // live.
            EndRun(retry: true);
            Assert.Equal(bait, Open<GameplayStartSpotBottomPanelView>().ConsumableSelectionWidget.isActiveAndEnabled);
            Assert.Equal(chest, Open<ActivityChestItemView>() != null);
            // The one catch is counted only when the chest is shown, so the counter stays 0 below
            // level 6.
            Assert.Equal(chest ? 1 : 0, GameRunner.Resolve<ActivityChestService>().ActivityChestCounter);
        }
    
        // COMMON fish cards: level 2 costs 2 cards and 20 SC; RARE ones 40 SC; level 4 is the last.
        [Fact]
        public void AFishCardCostsItsRarityPriceNeedsItsCardsAndStopsAtItsLastLevel()
        {
            // The first value passed to `Currencies` is the SC balance, 5000 here.
            GameRunner.StartWithSave(save => save.CurrencyServicePO = Currencies(5000, 0));
            var fish = GameRunner.Resolve<FishService>();
            var upgrade = GameRunner.Resolve<UpgradeFishCardSignal>();
            // Fish 1098 gets one card and is COMMON; fish 1013 gets two cards and is RARE.
            fish.CollectCard(1098, 1);
            fish.CollectCard(1013, 2);
            var common = fish.GetFish(1098).CollectionCard;
            var rare = fish.GetFish(1013).CollectionCard;

            Assert.Equal(20, common.GetPriceForUpgrade().Currency[CurrencyType.SC]);
            Assert.Equal(40, rare.GetPriceForUpgrade().Currency[CurrencyType.SC]);
            // Level 2 needs 2 cards, so with 1 card the upgrade does nothing: the level stays 1
            // and no SC is taken.
            upgrade.Fire(common);
            Assert.Equal(1, common.Level.CurrentLevel);
            Assert.Equal(5000, Currency(CurrencyType.SC));

            // With 14 cards, three upgrades spend 2, 4 and 8 cards and 20, 50 and 100 SC, which
            // leaves 0 cards.
            fish.CollectCard(1098, 13);
            upgrade.Fire(common);
            upgrade.Fire(common);
            upgrade.Fire(common);
            Assert.Equal(4, common.Level.CurrentLevel);
            Assert.Equal(14 - 2 - 4 - 8, common.CollectedCards);
            Assert.Equal(5000 - 20 - 50 - 100, Currency(CurrencyType.SC));
            fish.CollectCard(1098, 20);
            // At level 4, the last level, an upgrade is refused even with 20 cards: no level, no
            // SC, and a next-level cost of 0.
            upgrade.Fire(common);
            Assert.Equal(4, common.Level.CurrentLevel);
            Assert.False(common.CanBeUpgraded);
            Assert.Equal(0, common.ScCostForNextLevel);
            Assert.Equal(5000 - 170, Currency(CurrencyType.SC));
        }

        // Every item of this box spawns except the first; the distributions have one possible outcome each.
        [Fact]
        public void AGachaRollSpawnsItemsByChanceAndPicksAmountBoosterAndFishByTheirDistributions()
        {
            GameRunner.StartWithSave();
            var gacha = GameRunner.Resolve<GachaBoxService>();
            // `InitDefinitions` replaces the box data with this single box 1, so only this box is
            // rolled below.
            gacha.InitDefinitions(new GachaBoxDefinitionList { GachaBoxDefinition = new List<GachaBoxDefinition> { new GachaBoxDefinition
            {
                Id = 1, LimitEnvironmentType = true, BoxItem = new List<BoxItem>
                {
                    new BoxItem { SpawnChance = 0, ItemType = ItemTypeEnum.CURRENCY, ItemId = (int)CurrencyType.SC, AmountMin = 100, AmountMax = 100 },
                    new BoxItem { SpawnChance = 1000, ItemType = ItemTypeEnum.CURRENCY, ItemId = (int)CurrencyType.HC, AmountMin = 10, AmountMax = 20,
                        AmountDistribution = new AmountDistribution { IdList = new List<int> { 0, 0, 1 } } },
                    new BoxItem { SpawnChance = 1000, ItemType = ItemTypeEnum.BOOSTER, AmountMin = 1, AmountMax = 1,
                        BoosterTypeDistribution = new BoosterTypeDistribution { IdList = new List<int> { 0, 0, 1, 0 } } },
                    new BoxItem { SpawnChance = 1000, ItemType = ItemTypeEnum.FISH, AmountMin = 2, AmountMax = 2,
                        RarityDistribution = new RarityDistribution { IdList = new List<int> { 0, 1 } } }
                }
            } } });

            // Rolling also grants the items, so the balances and collections below already include
            // them.
            var box = gacha.RollGachaBox(1);

            Assert.Equal(new[] { ItemTypeEnum.CURRENCY, ItemTypeEnum.BOOSTER, ItemTypeEnum.FISH }, box.Items.Select(i => i.ItemType));
            Assert.Equal(20, Currency(CurrencyType.HC));
            Assert.Equal(0, Currency(CurrencyType.SC));
            Assert.Equal(1, GameRunner.Resolve<BoosterService>().GetBoosterCount(BoosterType.SUPERPULL));
            Assert.Equal(2, GameRunner.Resolve<FishService>().GetFish(1013).CollectionCard.CollectedCards);
            // The summary is taken from the box definition, not from the roll just made.
            var summary = gacha.GetGachaBoxSummary(1);
            Assert.Equal(3, summary.MinCards);
            Assert.Equal(1, summary.MinRarity[(int)RarityEnum.COMMON]);
            Assert.Equal(2, summary.MinRarity[(int)RarityEnum.RARE]);
        }

        // FISHGROUNDS_FOR_SHIP_UNLOCK {1, 6, 11}; the shipyard tab shows from the fourth unlocked
        // fishground; a ship's second level needs player level 5.
        [Fact]
        public void ShipsUnlockAtOneSixAndElevenFishgroundsAndTheShipyardFromTheFourth()
        {
            GameRunner.StartWithSave(save => save.CurrencyServicePO = Currencies(1000, 0));
            var ships = GameRunner.Resolve<ShipService>();
            var unlock = GameRunner.Resolve<UnlockFishgroundSignal>();
            // Fishground (100, 1) comes first, then fishground 0 of spots 101 to 110, which gives
            // ten further unlocks in this order.
            var fishgrounds = new[] { (100, 1) }.Concat(Enumerable.Range(101, 10).Select(spot => (spot, 0))).ToList();
            var unlocked = new List<string>();
            // At step n, n fishgrounds are open: the starting one plus n - 1 fired unlocks.
            for (var count = 1; count <= 11; count++)
            {
                if (count > 1)
                {
                    unlock.Fire(new UnlockFishgroundSignal.Parameter(fishgrounds[count - 2].Item1, fishgrounds[count - 2].Item2));
                }
                // Each ship in collection order writes "S" if unlocked or "-" if locked, and "+"
                // is added while the shipyard tab is shown.
                unlocked.Add(string.Concat(ships.ShipCollection.Values.Select(s => s.IsLocked() ? "-" : "S")) + (Open<BottomBarPanelView>().ShipyardButton.gameObject.activeSelf ? "+" : ""));
            }
            // Ships unlock at 1, 6 and 11 fishgrounds, and the tab appears from the fourth.
            Assert.Equal(new[] { "S--", "S--", "S--", "S--+", "S--+", "SS-+", "SS-+", "SS-+", "SS-+", "SS-+", "SSS+" }, unlocked);

            Click(Open<BottomBarPanelView>().ShipyardButton);
            // The player is below level 5, so the click leaves the ship at level 1 and the SC
            // balance untouched.
            Click(Open<ShipyardScreenView>().ShipList.GetComponentInChildren<ShipListItemView>().UpgradeCostLabelButton);
            Assert.Equal(1, ships.GetShip(500).Level.CurrentLevel);
            Assert.Equal(1000, Currency(CurrencyType.SC));
        }
    
        // SHIP_SKIP_HC_COST_PER_MINUTE is 100/60 HC, rounded; nothing during the ship lesson.
        [Fact]
        public void TheSkipPriceIsRoundedFromTheMinutesLeftAndFreeDuringTheShipLesson()
        {
            GameRunner.StartWithSave();
            var spots = GameRunner.Resolve<SpotService>();
            // The cost is the minutes times 100/60, rounded: 1 gives 1.67 and so 2, 3 gives
            // exactly 5, 119.9 gives 199.8 and so 200, and 240 gives 400.
            Assert.Equal(new[] { 0, 2, 5, 200, 400 }, new[] { 0f, 1f, 3f, 119.9f, 240f }.Select(spots.GetSkipHcCostFishground));

            const FishgroundStateEnum free = FishgroundStateEnum.FREE;
            // The game is restarted with a changed save, replacing the one started above.
            GameRunner.StartWithSave(save =>
            {
                save.LessonServicePO.CompletedLessons.Remove((int)LessonType.SHIP);
                // Taking SHIP out of the completed lessons and opening four fishgrounds (two at
                // 100, one each at 101 and 102) makes the ship lesson active.
                save.SpotServicePO = new SpotServicePO { Spots = { [100] = Spot(free, free), [101] = Spot(free), [102] = Spot(free) } };
            });
            Assert.Equal(LessonType.SHIP, GameRunner.Resolve<LessonService>().ActiveLesson.LessonType);
            // The same 240 minutes that cost 400 HC above cost nothing while the lesson runs.
            Assert.Equal(0, GameRunner.Resolve<SpotService>().GetSkipHcCostFishground(240f));
        }

        // A fishground whose timer is gone at startup moves on as if it had ended.
        [Fact]
        public void AFishgroundMovesOnWhenItsTimerEndsOrIsGoneAtStartup()
        {
            GameRunner.StartWithSave(save =>
            {
                save.SpotServicePO = new SpotServicePO { Spots = { [100] = Spot(FishgroundStateEnum.RECOVERING, FishgroundStateEnum.FISHING) } };
                // Fishground 1 is fishing with ship 500 but has no timer. Only fishground 0 gets
                // one, named "fishground_{spot}_{index}", ending an hour ahead.
                save.SpotServicePO.Spots[100].Fishgrounds[1].ShipId = 500;
                save.TimerServicePO = new TimerServicePO { Timer = { new TimerPO { TimerId = "fishground_100_0", EndTimestamp = DateTime.Now.AddHours(1).ToBinary() } } };
            });
            var spot = GameRunner.Resolve<SpotService>().GetSpot(100);
            Assert.Equal(FishgroundStateEnum.RECOVERING, spot.GetFishground(0).FishgroundState);
            // With its timer gone, the fishing ground is moved straight on to COLLECT_REWARD at
            // startup.
            Assert.Equal(FishgroundStateEnum.COLLECT_REWARD, spot.GetFishground(1).FishgroundState);

            // Moving the end time to now and running frames lets the timer finish, and the
            // recovering ground becomes FREE.
            GameRunner.Resolve<TimerService>().GetTimer("fishground_100_0").EndTimestamp = DateTime.Now;
            GameRunner.RunFrames(2);
            Assert.Equal(FishgroundStateEnum.FREE, spot.GetFishground(0).FishgroundState);
        }

        // Lists are renewed at 03:00 local time, a day (a week for the weekly list) on; they count from level 8.
        [Fact]
        public void TheTimedQuestListsAreMadeAtTheFirstStartAndCountXpAndResearchFromLevelEight()
        {
            GameRunner.StartWithSave(save => save.CurrencyServicePO = Currencies(100, 0));
            var timers = GameRunner.Resolve<TimerService>();
            foreach (var (category, days) in new[] { ("DAILY_CHALLENGE", 1), ("DAILY_QUEST", 1), ("WEEKLY_QUEST", 7) })
            {
                // One second is added to the end time so that it reads exactly 03:00; the timer
                // itself ends a second before.
                var end = timers.GetTimer(category).EndTimestamp.AddSeconds(1);
                Assert.Equal(new TimeSpan(3, 0, 0), new TimeSpan(end.Hour, end.Minute, 0));
                // The time left falls within the last day of its period, whatever the local time
                // of the run.
                Assert.InRange(end - DateTime.Now, TimeSpan.FromDays(days - 1), TimeSpan.FromDays(days));
            }
            // `Single` also asserts that there is exactly one COLLECT_XP quest.
            var xpQuest = GameRunner.Resolve<TimedQuestService>().GetAllTimedQuestItemVO(TimedQuestTypeEnum.COLLECT_XP).Single();

            // The save is below level 8, so the collected XP is ignored.
            GameRunner.Resolve<TimedQuestObserverService>().OnCollectXP(10);
            Assert.Equal(0, xpQuest.Counter);
            // 1400 XP reaches level 8, from which the same 10 XP is counted.
            GameRunner.Resolve<PlayerService>().SetXp(1400);
            GameRunner.Resolve<TimedQuestObserverService>().OnCollectXP(10);
            Assert.Equal(10, xpQuest.Counter);
            GameRunner.Resolve<FishService>().CollectCard(1098, 3);
            // Three cards cover the 2 cards needed for level 2, and the 100 SC cover its 20 SC
            // cost. The upgrade counts as one RESEARCH_FISH step on the weekly list.
            GameRunner.Resolve<UpgradeFishCardSignal>().Fire(GameRunner.Resolve<FishService>().GetFish(1098).CollectionCard);
            Assert.Equal(1, GameRunner.Resolve<TimedQuestService>().GetTimedQuestList(TimedQuestCategoryEnum.WEEKLY_QUEST).QuestList.Single(q => q.TimedQuestType == TimedQuestTypeEnum.RESEARCH_FISH).Counter);
        }
    
        // Box 9004 holds the forest equipment set (GET_SET_FOREST); PERFECT_RUN_1 needs 10 perfect runs.
        [Fact]
        public void SetsAndPerfectRunsMoveTheirAchievements()
        {
            GameRunner.StartWithSave();
            var achievements = GameRunner.Resolve<AchievementService>();

            // Opening box 9004 completes only the forest set's achievement; the arctic one stays
            // open.
            GameRunner.Resolve<OpenGachaBoxSignal>().Fire(new OpenGachaBoxSignal.Parameter(9004));
            Assert.Equal(AchievementStatusEnum.REWARD_PENDING, achievements.GetAchievementVO(AchievementId.GET_SET_FOREST).Status);
            Assert.Equal(AchievementStatusEnum.OPEN, achievements.GetAchievementVO(AchievementId.GET_SET_ARCTIC).Status);
            var observer = GameRunner.Resolve<AchievementObserverService>();
            for (var run = 1; run <= 10; run++)
            {
                observer.OnPerfectRun();
                // The achievement stays OPEN for runs 1 to 9 and becomes pending exactly at the
                // tenth.
                Assert.Equal(run == 10 ? AchievementStatusEnum.REWARD_PENDING : AchievementStatusEnum.OPEN, achievements.GetAchievementVO(AchievementId.PERFECT_RUN_1).Status);
            }
        }
    }
}
