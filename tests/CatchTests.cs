using System.Linq;
using Briletec;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class CatchTests
    {
        // Hitting the reel's small area wins the fight; the catch is counted for the fish and
        // the spot, its SC gained and its XP kept for the summary, and the spot's boss fish (made
        // easy as the first lesson's fish) unlocks the next spot, shown after the run's summary; the
        // grid comes back without the fish.
        [Fact]
        public void WinningTheFightCatchesTheFishAndTheBossFishUnlocksTheNextSpot()
        {
            SpotPlay.StartPlayer(2000);
            var fish = SpotPlay.Fish(1099, 0.1f);
            SpotPlay.UseLevel(SpotPlay.PennedFish(fish));
            SpotPlay.EnterSpot();
            SpotPlay.Cast();
            SpotPlay.OpenFish();
            int sc = Ui.Currency(CurrencyType.SC);

            SpotPlay.Fight(true);
            Assert.True(SpotPlay.IsOpen("CatchSuccessfulPopup"));
            Ui.Click(Ui.Open<CatchSuccessfulPopupView>().OkButton, 0);
            GameRunner.RunSeconds(1);

            Assert.True(fish.WasCatchSuccessfull);
            Assert.Equal((1, fish.Size), (fish.FishVO.CatchCounter, fish.FishVO.RecordSize));
            Assert.Equal(1, SpotPlay.Spot(100).FishCaughtCount(1099));
            int gain = Mathf.FloorToInt(fish.FishVO.GetScValue(fish.FishSizeCategory) * fish.ScBoost);
            Assert.Equal(gain, Ui.Currency(CurrencyType.SC) - sc);
            Assert.Equal(Mathf.FloorToInt(fish.FishVO.GetXpGain(fish.FishSizeCategory) * fish.XpBoost), SpotPlay.Model.XpCounter);
            Assert.True(SpotPlay.Spot(101).IsUnlocked);
            Assert.Equal(101, SpotPlay.Model.UnlockedSpotThisRun);
            Assert.False(SpotPlay.IsOpen("CatchModePopup"));
            Assert.NotNull(Ui.Open<GridView>());
            Assert.DoesNotContain(Object.FindObjectsOfType<ItemComponentFish>(), f => f.LevelItem == fish);
        }
    
        // SlowMo slows the fight's time, a second use in the fight is refused; SuperPull with
        // none left pauses the fight for the booster shop, and the bought one pulls at once.
        [Fact]
        public void FightBoostersSlowTheFightAndPullTheFishIn()
        {
            SpotPlay.StartPlayer(2000);
            SpotPlay.UseLevel(SpotPlay.PennedFish(SpotPlay.Fish()));
            var boosters = GameRunner.Resolve<BoosterService>();
            boosters.AddBooster(BoosterType.SLOWMO, 1);
            GameRunner.Resolve<CurrencyService>().AddCurrency(CurrencyType.HC, 100);
            SpotPlay.EnterSpot();
            SpotPlay.Cast();
            var popup = SpotPlay.OpenFish();

            SpotPlay.Fight(true, fight =>
            {
                popup.BoosterSlowMoView.OnPointerClick(null);
                Assert.Equal((0.25f, 0), (Time.timeScale, boosters.GetBoosterCount(BoosterType.SLOWMO)));
                popup.BoosterSlowMoView.OnPointerClick(null);
                Assert.Equal(L10N.GetTextId("OverlayText_OnlyOneBoosterPerMatch"), SpotPlay.OverlayText);

                popup.BoosterSuperPullView.OnPointerClick(null);
                SpotPlay.RunUntilOpen("BuyBoosterPopup");
                Assert.False(fight.IsRunning);
                float line = fight.CurrentLineLength;
                Ui.Click(Ui.Open<BuyBoosterListItemView>().CostLabelButton, 0);
                Assert.True(fight.IsRunning);
                Assert.Equal(line - 60, fight.CurrentLineLength, 3);
                Assert.Equal((81, 0), (Ui.Currency(CurrencyType.HC), boosters.GetBoosterCount(BoosterType.SUPERPULL)));
            });

            Assert.True(SpotPlay.IsOpen("CatchSuccessfulPopup"));
        }
    
        // A lost fight offers a retry for 49 HC from level 9, also when the fight was
        // started with a double tap; the fight restarts with the fish at 75% stamina; after the second fight only "continue" is left, which loses the fish.
        [Fact]
        public void ALostFishCanBeFoughtOnceMoreForHardCurrencyThenIsLost()
        {
            SpotPlay.StartPlayer(2000);
            var fish = SpotPlay.Fish();
            SpotPlay.UseLevel(SpotPlay.PennedFish(fish));
            GameRunner.Resolve<CurrencyService>().AddCurrency(CurrencyType.HC, 50);
            SpotPlay.EnterSpot();
            SpotPlay.Cast();
            var popup = SpotPlay.OpenFish();
            var fight = popup.GetComponent<CatchFight>();

            // A second tap before the fight starts counts no second catch, so the retry stays.
            Ui.Click(popup, 0);
            SpotPlay.Fight(false);
            var failed = Ui.Open<CatchFailedPopupView>();
            Assert.True(SpotPlay.IsOpen("CatchFailedPopup") && failed.RetryCostLabelButton.gameObject.activeSelf);
            Ui.Click(failed.RetryCostLabelButton, 0);
            GameRunner.RunFrames(2);
            Assert.Equal(1, Ui.Currency(CurrencyType.HC));
            Assert.False(SpotPlay.IsOpen("CatchFailedPopup"));
            Assert.Equal((false, 75f), (fight.IsRunning, fight.CurrentFishStamina));

            SpotPlay.Fight(false);
            Assert.False(failed.RetryCostLabelButton.gameObject.activeSelf);
            Ui.Click(failed.ContinueButton, 0);
            GameRunner.RunSeconds(1);
            Assert.False(SpotPlay.IsOpen("CatchModePopup") || fish.WasCatchSuccessfull);
            Assert.Equal(0, fish.FishVO.CatchCounter);
            Assert.DoesNotContain(Object.FindObjectsOfType<ItemComponentFish>(), f => f.LevelItem == fish);
        }

        // A retry is free below level 9; from level 9 without the HC the out-of-currency popup
        // opens and the failed popup stays.
        [Theory]
        [InlineData(1400, true)]
        [InlineData(2000, false)]
        public void TheRetryIsFreeBelowLevelNineAndNeedsHardCurrencyFromIt(int xp, bool retried)
        {
            SpotPlay.StartPlayer(xp);
            SpotPlay.UseLevel(SpotPlay.PennedFish(SpotPlay.Fish()));
            SpotPlay.EnterSpot();
            SpotPlay.Cast();
            SpotPlay.OpenFish();
            SpotPlay.Fight(false);

            Ui.Click(Ui.Open<CatchFailedPopupView>().RetryCostLabelButton, 0);
            GameRunner.RunFrames(2);

            Assert.Equal(!retried, SpotPlay.IsOpen("CatchFailedPopup"));
            Assert.Equal(!retried, SpotPlay.IsOpen("OutOfCurrencyPopup"));
            Assert.Equal(0, Ui.Currency(CurrencyType.HC));
        }
    }
}
