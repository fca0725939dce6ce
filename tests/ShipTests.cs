/*
 * Drives the ship loop through the game's UI and services in a running game instance. Fishground 0
 * of spot 100 is the target: a ship is sent from the select-ship popup, the wait is skipped or
 * paid off, the catch is collected and the fishground goes into recovery. Each test seeds a save
 * in GameRunner.StartWithSave before any service is resolved. It then moves timers by hand and
 * runs frames so the game reacts. Results are read from the live services and, where storage
 * matters, from the save returned by Saved().
 */
using System;
using System.Linq;
using Briletec;
using Briletec.Persistence;
using Xunit;
using static Game.Tests.MetaGame;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// Ships: sending one to a fishground and collecting its catch, skipping the waits, upgrading.
    /// </summary>
    public class ShipTests
    {
        /// <summary>
        /// Matches both the fishground id and the spot id of the parent IslandSpotView. Single
        /// throws when no view or more than one view matches, so a test fails at the lookup rather
        /// than by clicking the wrong fishground.
        /// </summary>
        private static IslandFishgroundView Fishground(int spotId, int id) => UnityEngine.Object.FindObjectsOfType<IslandFishgroundView>()
            .Single(f => f.FishgroundId == id && f.GetComponentInParent<IslandSpotView>().SpotId == spotId);

        /// <summary>
        /// Spot 100 where fish 1098 was caught once, with the given state of its first fishground.
        /// </summary>
        private static void CaughtAtSpot100(BriletecSaveGame save, FishgroundPO fishground = null)
        {
            var spot = Spot();
            spot.CaughtFish[1098] = 1;
            // Without a given state the fishground is FREE, so a ship can be sent to it right
            // away.
            spot.Fishgrounds.Add(fishground ?? new FishgroundPO { FishgroundState = (int)FishgroundStateEnum.FREE });
            save.SpotServicePO = new SpotServicePO { Spots = { [100] = spot } };
            // The fish record agrees with the spot's catch count, so fish 1098 starts with one
            // card; the first test counts the catch on top of this 1.
            save.FishServicePO = new FishServicePO { FishList = { new FishPO { Id = 1098, Level = 1, Cards = 1, CatchCounter = 1 } } };
        }

        // The first ship (level 1: 2 fish and 1 equipment an hour) is out SHIP_SEND_TIME_IN_SECONDS (4 h).
        [Fact]
        public void AShipSentToAFishgroundBringsItsCatchWhenCollectedAndTheFishgroundRecovers()
        {
            GameRunner.StartWithSave(save => CaughtAtSpot100(save));
            var fishground = GameRunner.Resolve<SpotService>().GetSpot(100).GetFishground(0);
            var timers = GameRunner.Resolve<TimerService>();

            // Three frames give the select-ship popup time to open before its ship list is
            // searched.
            Fishground(100, 0).OnTouchTap();
            GameRunner.RunFrames(3);
            Click(Open<SelectShipPopupView>().ShipList.GetComponentInChildren<SelectShipListFreeItemView>().SendButton);
            Assert.Equal(FishgroundStateEnum.FISHING, fishground.FishgroundState);
            Assert.Equal(500, fishground.ShipId);
            // 14400 seconds is the 4-hour trip; the timer id joins spot 100 and fishground 0.
            Assert.Equal(14400, timers.GetTimer("fishground_100_0").OriginalDuration);
            Assert.Null(Open<SelectShipPopupView>());

            // Moving the end to now skips the trip, and two frames let the timer fire and switch
            // the fishground to COLLECT_REWARD.
            timers.GetTimer("fishground_100_0").EndTimestamp = DateTime.Now;
            GameRunner.RunFrames(2);
            Assert.Equal(FishgroundStateEnum.COLLECT_REWARD, fishground.FishgroundState);
            Click(Fishground(100, 0).GetComponentInChildren<IslandFishgroundUIView>().CollectButton);

            // 4 hours at 2 fish an hour gives 8 cards, added to the 1 card seeded above.
            Assert.Equal(1 + 8, GameRunner.Resolve<FishService>().GetFish(1098).CollectionCard.CollectedCards);
            // 4 hours at 1 equipment an hour gives 4 cards, summed over all equipment so the check
            // does not depend on which item drops.
            Assert.Equal(4, GameRunner.Resolve<EquipmentService>().EquipmentCollection.Values.Sum(e => e.CollectionCard.CollectedCards));
            Assert.NotNull(Open<CollectShipRewardPopupView>());
            Assert.Equal(FishgroundStateEnum.RECOVERING, fishground.FishgroundState);
            // Recovery reuses the same timer id with a 2-hour (7200 s) duration.
            Assert.Equal(7200, timers.GetTimer("fishground_100_0").OriginalDuration);
            // The counter must also reach storage, not only the live spot.
            Assert.Equal(1, Saved().SpotServicePO.Spots[100].ShipCollectCount);
        }
    
        // A skip costs SHIP_SKIP_HC_COST_PER_MINUTE (100/60) HC a minute left: 4 h fishing 400, 2 h recovery 200.
        [Fact]
        public void SkippingTheFishingPaysForTheMinutesLeftAndCollectsAndARecoverySkipWithoutHcPaysNothing()
        {
            GameRunner.StartWithSave(save =>
            {
                // The fishground is already fishing with ship 500 and a 4-hour timer, so the first
                // skip prices the full 240 minutes.
                CaughtAtSpot100(save, new FishgroundPO { FishgroundState = (int)FishgroundStateEnum.FISHING, ShipId = 500, CollectTimeInSeconds = 14400 });
                save.TimerServicePO = new TimerServicePO { Timer = { new TimerPO { TimerId = "fishground_100_0", EndTimestamp = DateTime.Now.AddHours(4).ToBinary() } } };
                // The SC value comes first and the HC value second, as the third test shows, so
                // the player has 500 HC and no SC.
                save.CurrencyServicePO = Currencies(0, 500);
            });
            var fishground = GameRunner.Resolve<SpotService>().GetSpot(100).GetFishground(0);

            Fishground(100, 0).OnTouchTap();
            GameRunner.RunFrames(3);
            Click(Open<SkipFishgroundPopupView>().SkipButton);
            // 240 minutes × 100/60 = 400 HC, and 500 − 400 leaves 100; the skip also collects, so
            // the fishground moves straight on to RECOVERING.
            Assert.Equal(100, Currency(CurrencyType.HC));
            Assert.Equal(FishgroundStateEnum.RECOVERING, fishground.FishgroundState);
            Click(Open<CollectShipRewardPopupView>().OkButton);

            Fishground(100, 0).OnTouchTap();
            GameRunner.RunFrames(3);
            // Skipping 2 hours of recovery would cost 200 HC, more than the 100 left: the HC and
            // the state stay as they are, and the out-of-currency popup opens.
            Click(Open<SkipFishgroundPopupView>().SkipButton);
            Assert.Equal(100, Currency(CurrencyType.HC));
            Assert.Equal(FishgroundStateEnum.RECOVERING, fishground.FishgroundState);
            Assert.NotNull(Open<OutOfCurrencyPopupView>());
        }

        // The second ship level costs 500 SC from player level 5 (500 XP); the shipyard tab needs four fishgrounds.
        [Fact]
        public void AShipIsUpgradedInTheShipyardForItsScPrice()
        {
            const FishgroundStateEnum free = FishgroundStateEnum.FREE;
            GameRunner.StartWithSave(save =>
            {
                // Two fishgrounds on spot 100 and one each on 101 and 102 make the four the
                // shipyard tab needs.
                save.SpotServicePO = new SpotServicePO { Spots = { [100] = Spot(free, free), [101] = Spot(free), [102] = Spot(free) } };
                save.PlayerServicePO = Level(500);
                // 600 SC less the 500 price leaves the 100 checked below.
                save.CurrencyServicePO = Currencies(600, 0);
            });

            Click(Open<BottomBarPanelView>().ShipyardButton);
            // The asserts expect the first list item to be ship 500.
            Click(Open<ShipyardScreenView>().ShipList.GetComponentInChildren<ShipListItemView>().UpgradeCostLabelButton);

            Assert.Equal(2, GameRunner.Resolve<ShipService>().GetShip(500).Level.CurrentLevel);
            Assert.Equal(100, Currency(CurrencyType.SC));
            // The new level must be written to the ship service's save data as well.
            Assert.Equal(2, Saved().ShipServicePO.Ships.Single(s => s.Id == 500).Level);
        }
    }
}
