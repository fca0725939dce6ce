/*
 * Plays the spot flow as a player would, through the SpotPlay helpers: from the map, through a
 * spot's grid, to the catch and the level summary. Each test starts a save at a given XP (2000 is
 * level 9) and often binds a fixed level with UseLevel so items sit on known cells. It then taps
 * views, tiles or boosters and runs frames or seconds until the expected popup is open. The order
 * StartPlayer, UseLevel, EnterSpot, Cast matters, because the fixed generator's items are static
 * and are read when the cast builds the level. Asserts read currencies, the gameplay model, the
 * spot's state, the save file, the shown ad placements and PlayFabServer's statistics.
 */
using System.IO;
using System.Linq;
using Briletec;
using UnityEngine;
using PlayFab;
using UnityEngine.Advertisements;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class SpotTests
    {
        // The gift box of the current spot opens its gacha box and is saved as collected;
        // the next spot's box stays locked.
        [Fact]
        public void TappingTheSpotsGiftBoxOpensItAndSavesItCollected()
        {
            SpotPlay.StartPlayer(2000);

            // At XP 2000 the first box found is spot 100's, the current spot.
            Ui.Open<SpotBoxView>().OnTouchTap();
            SpotPlay.RunUntilOpen("OpenBoxPopup");
            // Pausing the application makes the game write its save, which the file check below
            // reads; two frames let the write finish.
            Engine.SendApplicationPause(true);
            GameRunner.RunFrames(2);

            Assert.True(SpotPlay.Spot(100).UnlockBoxCollected);
            Assert.Contains("\"UnlockBoxCollected\":true", File.ReadAllText(Path.Combine(GameRunner.DataPath, GameRunner.SaveFileName)));
            // With spot 100's box collected, the box found now sits in spot 101's slot, which is
            // still locked.
            var lockedBox = Ui.Open<SpotBoxView>();
            Assert.Equal(101, lockedBox.GetComponentInParent<SpotBoxSlot>().SpotId);
            lockedBox.OnTouchTap();
            // A locked box answers only with an overlay that asks for the boss fish.
            Assert.Equal(L10N.GetTextId("OverlayText_CatchBossfishToOpen"), SpotPlay.OverlayText);
        }

        // A locked island says so; an unlocked one (its gift opened) shows its quests, fish
        // and ranking tabs, and "go fishing" enters the spot.
        [Fact]
        public void TappingAnIslandOpensItsDetailsAndGoFishingEntersTheSpot()
        {
            SpotPlay.StartPlayer(2000);
            var islands = Object.FindObjectsOfType<IslandSpotView>();

            // Spot 101's island is locked, so the tap only shows an overlay.
            islands.First(i => i.SpotId == 101).OnTouchTap();
            Assert.Equal(L10N.GetTextId("OverlayText_SpotIsLocked"), SpotPlay.OverlayText);

            // Opening spot 100's gift is what unlocks its island's details.
            Ui.Open<SpotBoxView>().OnTouchTap();
            GameRunner.RunFrames(5);
            // The map is centred on spot 100's island: a tap in the middle of the screen reaches
            // it through the TouchHandler's raycast.
            Lean.Touch.LeanTouch.SimulateTap(new Vector2(Screen.width / 2f, Screen.height / 2f));
            SpotPlay.RunUntilOpen("SpotDetailsPopup");
            var popup = Ui.Open<SpotDetailsPopupView>();
            // The quest tab shows first, with one entry per quest the quest service lists for spot
            // 100.
            Assert.Equal(GameRunner.Resolve<QuestService>().GetQuestListForSpot(SpotPlay.Spot(100)).QuestList.Count, popup.SpotQuestListView.QuestList.transform.childCount);
            Ui.Click(popup.FishListButton, 0);
            // The fish tab lists spot 100's three fish and hides the quest list.
            Assert.Equal(3, popup.SpotFishListView.FishList.transform.childCount);
            Assert.False(popup.SpotQuestListView.gameObject.activeSelf);
            Ui.Click(popup.RankingButton, 0);
            Assert.True(popup.SpotRankingLayerView.gameObject.activeSelf);

            Ui.Click(popup.GoFishingButton, 0);
            SpotPlay.RunUntilOpen("GameplayScreen");
            // Assert.Same checks that the model holds the very SpotVO the spot service returns.
            Assert.Same(SpotPlay.Spot(100), SpotPlay.Model.ActiveSpotVO);
        }

        // The seagull gives 1-2 SC; the video bottle plays an ad and grants one of its prizes.
        [Fact]
        public void TheSeagullGivesSoftCurrencyAndTheBottleAPrizeAfterAnAd()
        {
            SpotPlay.StartPlayer(2000);
            // Balances are read before each tap, so each reward is measured as a difference.
            int sc = Ui.Currency(CurrencyType.SC), hc = Ui.Currency(CurrencyType.HC), energy = Ui.Currency(CurrencyType.ENERGY);

            Ui.Open<SeagulView>().OnTouchTap();
            Assert.InRange(Ui.Currency(CurrencyType.SC) - sc, 1, 2);

            // SC is read again, so the bottle's prize is measured apart from the seagull's coins.
            sc = Ui.Currency(CurrencyType.SC);
            Ui.Open<VideoBottleView>().OnTouchTap();
            GameRunner.RunFrames(10);
            // Exactly one ad was shown, on the video bottle's placement.
            Assert.Equal(new[] { MyUnityAdsService.VIDEO_BOTTLE }, Advertisement.ShownPlacements);
            // The prize as (HC, SC, energy) differences must match exactly one of the three
            // prizes: 1 HC, 25 SC or 3 energy.
            var prize = (Ui.Currency(CurrencyType.HC) - hc, Ui.Currency(CurrencyType.SC) - sc, Ui.Currency(CurrencyType.ENERGY) - energy);
            Assert.Contains(prize, new[] { (1, 0, 0), (0, 25, 0), (0, 0, 3) });
        }

        // Entering a spot shows its grid with its theme and the hidden catch mode; back
        // returns to the map centred on the spot.
        [Fact]
        public void EnteringASpotShowsItsGridAndBackReturnsToTheMap()
        {
            SpotPlay.StartPlayer(2000);

            SpotPlay.EnterSpot(100);

            Assert.Equal("GameplayScreen", GameRunner.Resolve<UIModel>().ActiveScreen.ViewName);
            var grid = Ui.Open<GridView>();
            Assert.Equal(30, grid.Tiles.GetComponentsInChildren<TileCell>().Length);
            Assert.StartsWith("Theme_TROPICAL", grid.ThemeLayer.transform.GetChild(0).name);
            // FindObjectsOfType(true) includes inactive objects, so this finds the catch mode view
            // although it is hidden.
            Assert.False(Object.FindObjectsOfType<CatchModeView>(true).Single().gameObject.activeSelf);

            int centredSpot = 0;
            // The listener is set before Back, so the spot id sent to the map is caught.
            GameRunner.Resolve<CenterSpotSignal>().Listen(p => centredSpot = p.SpotId);
            GameRunner.Resolve<BackButtonSignal>().Fire();
            GameRunner.RunFrames(1);
            Assert.True(GameRunner.IsMapOpen());
            Assert.Equal(100, centredSpot);
            // Leaving clears the active spot and removes the grid.
            Assert.Null(SpotPlay.Model.ActiveSpotVO);
            Assert.Null(Ui.Open<GridView>());
        }
    
        // Start pays one energy and one of the chosen bait and counts the play; the cast bar
        // gives a result from the player's table (level 9: the easy one); without energy the refill
        // popup opens instead.
        [Fact]
        public void TheStartButtonPaysEnergyAndBaitThenTheCastGivesAResult()
        {
            SpotPlay.StartPlayer(2000);
            var currencies = GameRunner.Resolve<CurrencyService>();
            // The player holds 2 of the start bait from here, as the assert after the failed start
            // shows.
            var bait = GameRunner.Resolve<EquipmentService>().GetEquipment(BalancingValues.START_BAIT);
            GameRunner.Resolve<EquipmentService>().ChangeEquipmentAmount(bait.Definition.Id, 2);
            SpotPlay.EnterSpot();
            var panel = Ui.Open<GameplayStartSpotBottomPanelView>();
            Ui.Click(panel.ConsumableSelectionWidget.ChangeButton, 0);

            // Energy drops to 0, as the next assert shows.
            currencies.RemoveCurrency(CurrencyType.ENERGY, 5);
            Ui.Click(panel.StartButton, 0);
            SpotPlay.RunUntilOpen("RefillEnergyPopup");
            // Without energy, Start opens the refill popup and takes nothing: energy stays 0, the
            // bait stays 2 and no play is counted.
            Assert.Equal((0, 2, 0), (Ui.Currency(CurrencyType.ENERGY), bait.Amount, SpotPlay.Spot(100).PlayCounter));

            // Energy 0 + 2 = 2. Start pays 1, leaving 1, takes the bait from 2 to 1, and counts
            // one play and one run.
            currencies.AddCurrency(CurrencyType.ENERGY, 2);
            Ui.Click(panel.StartButton, 0);
            SpotPlay.RunUntilOpen("SpotStartMinigamePopup");
            Assert.Equal((1, 1, 1, 1), (Ui.Currency(CurrencyType.ENERGY), bait.Amount, SpotPlay.Spot(100).PlayCounter, GameRunner.Resolve<PlayerService>().TotalRuns));
            var popup = Ui.Open<SpotStartMinigamePopupView>();
            // After half a second the bar is moving, strictly between empty and full.
            GameRunner.RunSeconds(0.5f);
            Assert.InRange(popup.PowerBar.value, 0.01f, 0.99f);
            // Level 9 uses the easy table, with PERFECT from 0.7 and GOOD from 0.4, so 0.5 gives
            // GOOD.
            popup.PowerBar.value = 0.5f;
            popup.OnPointerDown(null);
            Assert.Equal(L10N.GetTextId("CastResult_GOOD"), popup.ResultText.text);
        }

        // The cast generates the level (spot 100's boss fish is due on its first run), rolls
        // the bonus bait, previews the level's fish and starts it on the grid.
        [Fact]
        public void TheCastGeneratesAPreviewedLevelWithTheDueBossFishAndStartsIt()
        {
            SpotPlay.StartPlayer(2000);
            SpotPlay.EnterSpot();
            Ui.Click(Ui.Open<GameplayStartSpotBottomPanelView>().StartButton, 0);
            SpotPlay.RunUntilOpen("SpotStartMinigamePopup");
            var popup = Ui.Open<SpotStartMinigamePopupView>();
            // A full bar, 1, is PERFECT in every table.
            popup.PowerBar.value = 1f;
            popup.OnPointerDown(null);
            GameRunner.RunUntil(() => popup.LayerCastResult.activeSelf, 100, "the level preview");

            var level = SpotPlay.Model.Level;
            // Spot 100 has never been played, so its boss fish is due and placed in this first
            // level.
            Assert.Contains(level.FishLevelItems, f => f.FishVO.Definition.Id == SpotPlay.Spot(100).Definition.BossFishId);
            // With the boss placed, the spot's countdown to the next boss holds the spot's
            // BossFishSpawnUncaught value.
            Assert.Equal(SpotPlay.Spot(100).Definition.BossFishSpawnUncaught, SpotPlay.Spot(100).TriesLeftBeforeBossFishSpawn);
            var bonus = GameRunner.Resolve<EquipmentService>().GetEquipment(SpotPlay.Model.BonusEquipmentId).Definition;
            Assert.True(bonus.EquipmentType == EquipmentTypeEnum.BAIT && bonus.CanDrop);
            // The preview shows one element per teaser item of the level.
            Assert.Equal(level.GetTeaserItems().Count, popup.PreviewList.GetComponentsInChildren<SpotStartItemPreviewElementView>().Length);

            SpotPlay.RunUntilOpen("GameplayTopBar");
            GameRunner.RunFrames(1);
            Assert.False(SpotPlay.IsOpen("SpotStartMinigamePopup"));
            // Once the level has started, every level item has its ItemComponent on the grid, the
            // start tile is open and the turns are full.
            Assert.Equal(level.Items.Count, Ui.Open<GridView>().Items.GetComponentsInChildren<ItemComponent>().Length);
            Assert.True(SpotPlay.Tile(level.StartPosition.x, level.StartPosition.y).IsOpened);
            Assert.Equal(BalancingValues.TURNS_PER_LEVEL, SpotPlay.Model.TurnsLeft.Value);
        }

        // Each tapped tile spends a turn and reveals its item, which is collected: currencies,
        // an equipment card, extra turns; a revealed fish, tapped, starts its catch.
        [Fact]
        public void TappingTilesSpendsTurnsAndCollectsTheItemsFound()
        {
            SpotPlay.StartPlayer(2000);
            var card = GameRunner.Resolve<EquipmentService>().GetEquipment(3001);
            int cards = card.CollectionCard.CollectedCards;
            // The penned fish sits at (0, 1) behind rocks at (1, 1) and (0, 2). Row 0 holds SC 5,
            // HC 2, energy 1 and a card of equipment 3001, and (4, 1) holds two extra turns.
            SpotPlay.UseLevel(SpotPlay.PennedFish(SpotPlay.Fish()).Concat(new (float, float, ILevelItem)[]
            {
                (1, 0, SpotPlay.Item(LevelItemType.Item_SC, 5)), (2, 0, SpotPlay.Item(LevelItemType.Item_HC, 2)),
                (3, 0, SpotPlay.Item(LevelItemType.Item_Energy, 1)), (4, 0, new EquipmentItem { EquipmentVO = card, Amount = 1 }),
                (4, 1, SpotPlay.Item(LevelItemType.Item_TurnsPlus, 2))
            }).ToArray());
            SpotPlay.EnterSpot();
            SpotPlay.Cast();
            int sc = Ui.Currency(CurrencyType.SC), hc = Ui.Currency(CurrencyType.HC), energy = Ui.Currency(CurrencyType.ENERGY);

            // The taps go from the start cell along row 0 and then down to (4, 1), each tile next
            // to one opened before; 0.7 seconds per tap lets each item be collected.
            foreach (var (x, y) in new[] { (1, 0), (2, 0), (3, 0), (4, 0), (4, 1) })
            {
                SpotPlay.Tile(x, y).OnTouchTap();
                GameRunner.RunSeconds(0.7f);
            }

            // Five taps spend five turns and the extra turns item adds two: 10 - 5 + 2 = 7, the
            // top bar's figure.
            Assert.Equal(BalancingValues.TURNS_PER_LEVEL - 5 + 2, SpotPlay.Model.TurnsLeft.Value);
            Assert.Equal("7", Ui.Open<GameplayTopBarView>().TextRemainingTurns.text);
            Assert.Equal((5, 2, 1, 1), (Ui.Currency(CurrencyType.SC) - sc, Ui.Currency(CurrencyType.HC) - hc, Ui.Currency(CurrencyType.ENERGY) - energy, card.CollectionCard.CollectedCards - cards));
            Assert.Equal(5, SpotPlay.Spot(100).ScCollected);
            // No collectable item other than the fish is left on the grid.
            Assert.DoesNotContain(Ui.Open<GridView>().Items.GetComponentsInChildren<ItemComponent>(), i => i.LevelItem.IsCollectable && i.LevelItem.Type != LevelItemType.Item_Fish);

            // The penned fish at (0, 1), next to the start cell, is revealed by a tap and then
            // tapped to open the fight.
            SpotPlay.OpenFish();
            Assert.True(Object.FindObjectsOfType<CatchModeView>().Single().gameObject.activeInHierarchy);
        }
    
        // Out of turns (level 8 and up) the level end popup offers 5 turns for 9 HC; without
        // the HC the out-of-currency popup opens; giving up reveals the hidden items and goes to
        // the summary.
        [Fact]
        public void OutOfTurnsMoreMovesCostHardCurrencyOrTheRunIsGivenUp()
        {
            SpotPlay.StartPlayer(2000);
            var coin = SpotPlay.Item(LevelItemType.Item_SC, 5);
            // A single coin at (4, 5), far from the start, stays hidden while the turns run out.
            SpotPlay.UseLevel((4, 5, coin));
            SpotPlay.EnterSpot();
            SpotPlay.Cast();
            // Ten empty tiles spend all ten turns; level 9 is past level 8, so the level end popup
            // with more moves opens.
            SpotPlay.TapEmptyTiles(10);
            SpotPlay.RunUntilOpen("LevelEndPopup");
            var popup = Ui.Open<LevelEndPopupView>();

            // The player holds no HC yet, so buying opens the out-of-currency popup and the turns
            // stay at 0.
            Ui.Click(popup.BuyMoreMovesCostLabelButton, 0);
            SpotPlay.RunUntilOpen("OutOfCurrencyPopup");
            Assert.Equal(0, SpotPlay.Model.TurnsLeft.Value);

            GameRunner.Resolve<CurrencyService>().AddCurrency(CurrencyType.HC, 10);
            Ui.Click(popup.BuyMoreMovesCostLabelButton, 0);
            GameRunner.RunFrames(2);
            // 10 HC less the 9 paid for five turns leaves 1. The popup closes and tiles can be
            // tapped again.
            Assert.Equal((5, 1), (SpotPlay.Model.TurnsLeft.Value, Ui.Currency(CurrencyType.HC)));
            Assert.False(SpotPlay.IsOpen("LevelEndPopup"));
            Assert.Contains(Object.FindObjectsOfType<TileCell>(), t => t.IsClickable);

            SpotPlay.TapEmptyTiles(5);
            SpotPlay.RunUntilOpen("LevelEndPopup");
            Ui.Click(popup.GiveUpRunButton, 0);
            SpotPlay.RunUntilOpen("LevelSummaryPopup");
            // Giving up revealed the coin but did not collect it.
            Assert.True(coin.IsRevealed && !coin.IsCollected);
        }

        // The level ends when no hidden item that counts is left, when no tile can be tapped, or
        // when the turns run out (extra and minus turns items count; taps at zero turns do
        // nothing); below level 8 out of turns shows the simple popup.
        [Theory]
        [InlineData(LevelEndReason.NO_MORE_ITEMS)]
        [InlineData(LevelEndReason.NO_MORE_TILES)]
        [InlineData(LevelEndReason.OUT_OF_TURNS)]
        public void TheLevelEndsForItsReason(LevelEndReason reason)
        {
            // XP 1050 is below level 8, so running out of turns shows the simple popup.
            SpotPlay.StartPlayer(1050);
            // A coin far from the start keeps a counting item hidden, so the other reasons cannot
            // end the level early.
            var coin = (4f, 5f, SpotPlay.Item(LevelItemType.Item_SC, 5));
            switch (reason)
            {
                case LevelEndReason.NO_MORE_ITEMS:
                    // Once the coin at (1, 0) is collected, only a turns-minus item is left, which
                    // does not count, so the level ends for lack of items.
                    SpotPlay.UseLevel((1, 0, SpotPlay.Item(LevelItemType.Item_SC, 5)), (2, 0, SpotPlay.Item(LevelItemType.Item_TurnsMinus, 1)));
                    break;
                case LevelEndReason.NO_MORE_TILES:
                    // Rock and wood fill the two cells beside the start corner, so no tile can be
                    // tapped right after the cast.
                    SpotPlay.UseLevel((1, 0, SpotPlay.Item(LevelItemType.Item_Rock)), (0, 1, SpotPlay.Item(LevelItemType.Item_Wood)), coin);
                    break;
                default:
                    // The turns go 10 - 1 + 2 = 11 at the extra turns item, then 11 - 1 - 3 = 7 at
                    // the minus turns item, and seven empty taps leave 0.
                    SpotPlay.UseLevel((1, 0, SpotPlay.Item(LevelItemType.Item_TurnsPlus, 2)), (2, 0, SpotPlay.Item(LevelItemType.Item_TurnsMinus, 3)), coin);
                    break;
            }
            var reasons = new System.Collections.Generic.List<LevelEndReason>();
            // Listening before the spot is entered records every end the signal reports.
            GameRunner.Resolve<EndLevelSignal>().Listen(p => reasons.Add(p.LevelEndReason));
            SpotPlay.EnterSpot();
            SpotPlay.Cast();

            if (reason == LevelEndReason.NO_MORE_ITEMS)
            {
                SpotPlay.Tile(1, 0).OnTouchTap();
            }
            if (reason == LevelEndReason.OUT_OF_TURNS)
            {
                SpotPlay.Tile(1, 0).OnTouchTap();
                Assert.Equal(11, SpotPlay.Model.TurnsLeft.Value);
                SpotPlay.Tile(2, 0).OnTouchTap();
                Assert.Equal(7, SpotPlay.Model.TurnsLeft.Value);
                SpotPlay.TapEmptyTiles(7);
                // At zero turns a tap on (4, 4) leaves the tile closed.
                SpotPlay.Tile(4, 4).OnTouchTap();
                Assert.False(SpotPlay.Tile(4, 4).IsOpened);
            }

            // The level ended exactly once, for the expected reason.
            Assert.Equal(new[] { reason }, reasons);
            if (reason == LevelEndReason.OUT_OF_TURNS)
            {
                SpotPlay.RunUntilOpen("LevelEndSimplePopup");
            }
            else
            {
                // The other two reasons first show their overlay text, then the summary.
                Assert.Equal(L10N.GetTextId(reason == LevelEndReason.NO_MORE_ITEMS ? "OverlayText_NoMoreItems" : "OverlayText_NoMovesPossible"), SpotPlay.OverlayText);
                SpotPlay.RunUntilOpen("LevelSummaryPopup");
            }
        }
    
        // After a perfect run the summary lists the fish; the double-reward video doubles the
        // run's SC and bonus bait; XP is granted and the scores submitted; the spot starts again
        // and the rating is asked for (from level 10).
        [Fact]
        public void TheLevelSummaryGrantsTheRunsRewardsDoubledAfterTheVideo()
        {
            // XP 3300 is level 12, past level 10, so the rating prompt follows the summary.
            SpotPlay.StartPlayer(3300);
            var fish = SpotPlay.Fish();
            // The level holds the penned fish plus a coin of 5 SC at (1, 0).
            SpotPlay.UseLevel(SpotPlay.PennedFish(fish).Append((1f, 0f, SpotPlay.Item(LevelItemType.Item_SC, 5))).ToArray());
            SpotPlay.EnterSpot();
            SpotPlay.Cast();
            SpotPlay.Tile(1, 0).OnTouchTap();
            SpotPlay.OpenFish();
            SpotPlay.Fight(true);
            Ui.Click(Ui.Open<CatchSuccessfulPopupView>().OkButton, 0);
            SpotPlay.RunUntilOpen("LevelSummaryPopup");
            var model = SpotPlay.Model;
            // Balances and the run's counters are read at the summary, before the video.
            int sc = Ui.Currency(CurrencyType.SC), runSc = model.ScCounter, xp = GameRunner.Resolve<PlayerService>().Xp, runXp = model.XpCounter;
            var bait = GameRunner.Resolve<EquipmentService>().GetEquipment(model.BonusEquipmentId);
            int baits = bait.Amount, bonus = model.BonusEquipmentCount;
            var popup = Ui.Open<LevelSummaryPopupView>();
            // The one fish caught is the only result listed.
            Assert.Single(popup.ResultList.GetComponentsInChildren<LevelSummaryItemView>());
            Assert.Equal((L10N.FormatNumber(runXp), L10N.FormatNumber(runSc)), (popup.AmountXP.text, popup.AmountSC.text));

            Ui.Click(popup.DoubleRewardButton, 0);
            SpotPlay.RunUntilOpen("RatingPopup");

            Assert.Equal(new[] { MyUnityAdsService.VIDEO_DOUBLE_FISH_REWARD }, Advertisement.ShownPlacements);
            // SC rises by the run's SC over its value at the summary, and the bonus bait rises by
            // twice its count.
            Assert.Equal(sc + runSc, Ui.Currency(CurrencyType.SC));
            Assert.Equal(baits + 2 * bonus, bait.Amount);
            Assert.Equal(xp + runXp, GameRunner.Resolve<PlayerService>().Xp);
            // The session's account on PlayFabServer is read through the ids the leaderboard
            // service maps each board to.
            var stats = PlayFabServer.State.Accounts.Single(a => a.PlayFabId == PlayFabServer.SessionPlayFabId).Statistics;
            var leaderboards = GameRunner.Resolve<PlayFabLeaderboardService>();
            // The global board holds the total XP, and the spot 100 board only the run's XP.
            Assert.Equal(xp + runXp, stats[leaderboards.GetPlatformLeaderbordId(LeaderboardId.GlobalRanking)]);
            Assert.Equal(runXp, stats[leaderboards.GetPlatformLeaderbordId(LeaderboardId.Spot_100)]);
            Assert.True(SpotPlay.IsOpen("GameplayStartSpotBottomPanel"));
        }
    
        // Sonar teases every hidden item; a booster is used once a match; with none left the
        // booster shop opens, and a bought Dynamite opens every hidden fish's cell, costing no turn.
        [Fact]
        public void GridBoostersTeaseOrOpenTheHiddenFishOnceAMatch()
        {
            SpotPlay.StartPlayer(2000);
            var boosters = GameRunner.Resolve<BoosterService>();
            // One sonar is owned; the dynamite must be bought with the 100 HC.
            boosters.AddBooster(BoosterType.SONAR, 1);
            GameRunner.Resolve<CurrencyService>().AddCurrency(CurrencyType.HC, 100);
            var fish = new[] { SpotPlay.Fish(), SpotPlay.Fish(1005) };
            // Fish 1098 is penned at (0, 1), fish 1005 sits at (4, 5) and a coin at (2, 3).
            SpotPlay.UseLevel(SpotPlay.PennedFish(fish[0]).Concat(new (float, float, ILevelItem)[] { (4, 5, fish[1]), (2, 3, SpotPlay.Item(LevelItemType.Item_SC, 5)) }).ToArray());
            SpotPlay.EnterSpot();
            SpotPlay.Cast();
            var bar = Ui.Open<GameplayBottomBarView>();

            bar.SonarBoosterView.OnPointerClick(null);
            Assert.Equal(0, boosters.GetBoosterCount(BoosterType.SONAR));
            // Sonar marks every collectable item with an attention layer visible for int.MaxValue
            // turns, so the marks stay for the match.
            Assert.All(Object.FindObjectsOfType<ItemComponent>().Where(i => i.LevelItem.IsCollectable), i => Assert.Equal(int.MaxValue, i.GetComponentInChildren<AttentionLayer>().VisibleForTurns));
            // A second sonar press in the same match only shows the once-a-match overlay.
            bar.SonarBoosterView.OnPointerClick(null);
            Assert.Equal(L10N.GetTextId("OverlayText_OnlyOneBoosterPerMatch"), SpotPlay.OverlayText);

            // With no dynamite the button opens the booster shop; buying closes it, and the next
            // press uses the dynamite.
            bar.DynamiteBoosterView.OnPointerClick(null);
            SpotPlay.RunUntilOpen("BuyBoosterPopup");
            Ui.Click(Ui.Open<BuyBoosterListItemView>().CostLabelButton, 0);
            GameRunner.RunFrames(2);
            Assert.False(SpotPlay.IsOpen("BuyBoosterPopup"));
            bar.DynamiteBoosterView.OnPointerClick(null);

            // Both fish, the far one included, are revealed and their cells opened.
            Assert.All(fish, f => Assert.True(f.IsRevealed && SpotPlay.Tile(f.Pos.x, f.Pos.y).IsOpened));
            // The bought dynamite is spent but no turn is, so the turns are still full.
            Assert.Equal((0, BalancingValues.TURNS_PER_LEVEL), (boosters.GetBoosterCount(BoosterType.DYNAMITE), SpotPlay.Model.TurnsLeft.Value));
        }
    }
}
