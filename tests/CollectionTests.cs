/*
 * Drives the game through its UI from a prepared save to check the aquarium, fish card research,
 * equipment upgrades in the tackle box, the consumables page and the bait chosen for a run. Each
 * test starts the game with GameRunner.StartWithSave, filling only the parts of the save it needs.
 * It then clicks through views found with Open and checks both the services' in-memory objects and
 * what Saved writes to disk. Fish builds the fish part of those saves.
 */
using System.Linq;
using Briletec;
using Briletec.Persistence;
using Xunit;
using static Game.Tests.MetaGame;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// Collection and equipment: the aquarium, fish and equipment cards, consumables and bait.
    /// </summary>
    public class CollectionTests
    {
        /// <summary>
        /// Builds a fish save part holding the given fish records in argument order, appended to
        /// whatever a new FishServicePO's list starts with.
        /// </summary>
        private static FishServicePO Fish(params FishPO[] fish)
        {
            var po = new FishServicePO();
            po.FishList.AddRange(fish);
            return po;
        }

        [Fact]
        public void TheAquariumShowsTheCaughtAndMissingFishOfEachEnvironmentAndOpensACaughtOne()
        {
            // One caught fish per environment: the test expects 1098 on the aquarium's first page,
            // whose missing count is checked against the tropical list, and 1110 only after
            // switching to the forest page.
            GameRunner.StartWithSave(save => save.FishServicePO = Fish(new FishPO { Id = 1098, Level = 1 }, new FishPO { Id = 1110, Level = 1 }));
            // The tropical count comes from the service, so the missing-card check follows the
            // balancing data. With one tropical fish caught, 12 tropical fish would give 11
            // missing cards.
            var tropical = GameRunner.Resolve<FishService>().GetFishList(EnvironmentCategoryEnum.TROPICAL).Count;

            Click(Open<BottomBarPanelView>().AquariumButton);
            var aquarium = Open<AquariumScreenView>();
            // Cards are matched by GameObject name, "FishCardHave_" plus the fish id. Assert.Equal
            // compares the whole sequence, so a second caught card would fail it.
            Assert.Equal(new[] { "FishCardHave_1098" }, aquarium.HaveList.GetComponentsInChildren<FishCardHaveView>().Select(c => c.name));
            Assert.Equal(tropical - 1, aquarium.MissingList.GetComponentsInChildren<FishCardMissingView>().Length);
            // HaveList is queried again after the tab switch, because the earlier result describes
            // the tropical page.
            Click(aquarium.ForestButton);
            var forest = aquarium.HaveList.GetComponentsInChildren<FishCardHaveView>();
            Assert.Equal(new[] { "FishCardHave_1110" }, forest.Select(c => c.name));

            Click(forest[0]);
            Assert.Equal(L10N.GetTextId("FISH_NAME_1110"), Open<FishInfoPopupView>().NameText.text);
        }

        // Fish 1098 is COMMON: level 2 costs 2 cards and 20 SC, level 3 4 cards and 50 SC.
        [Fact]
        public void AFishCardIsResearchedWithEnoughCardsAndScAndWithoutScNothingIsPaid()
        {
            GameRunner.StartWithSave(save =>
            {
                // Worked through with the costs above: 6 cards and 30 SC pay for level 2 and leave
                // 4 cards and 10 SC. Level 3 then has its 4 cards but not its 50 SC, so the second
                // attempt fails on SC alone.
                save.FishServicePO = Fish(new FishPO { Id = 1098, Level = 1, Cards = 6 });
                save.CurrencyServicePO = Currencies(30, 0);
            });
            // The card is read once and checked after each click, so the assertions see the state
            // the popup's upgrade changed in the running service.
            var card = GameRunner.Resolve<FishService>().GetFish(1098).CollectionCard;
            Click(Open<BottomBarPanelView>().AquariumButton);
            Click(Open<AquariumScreenView>().HaveList.GetComponentInChildren<FishCardHaveView>());

            Click(Open<FishInfoPopupView>().UpgradeCostLabelButton);
            Assert.Equal(2, card.Level.CurrentLevel);
            Assert.Equal(4, card.CollectedCards);
            Assert.Equal(10, Currency(CurrencyType.SC));

            // One second of unscaled time passes before the popup is looked up again through Open
            // and clicked a second time.
            GameRunner.RunSeconds(1);
            Click(Open<FishInfoPopupView>().UpgradeCostLabelButton);
            Assert.Equal(2, card.Level.CurrentLevel);
            Assert.Equal(4, card.CollectedCards);
            // Level, cards and SC are all unchanged: a failed research takes neither the 4 cards
            // nor the 10 SC.
            Assert.Equal(10, Currency(CurrencyType.SC));
            Assert.NotNull(Open<OutOfCurrencyPopupView>());
            // Saved pauses the app so the game writes its save, then loads that file. Level 2 here
            // is therefore the persisted value, not only the in-memory card.
            Assert.Equal(2, Saved().FishServicePO.FishList.Single().Level);
        }
    
        // Rod 3000 is COMMON: level 2 costs 2 cards and 20 SC.
        [Fact]
        public void AnEquipmentPartIsUpgradedFromTheTackleBoxWhoseHelpAlsoOpens()
        {
            GameRunner.StartWithSave(save =>
            {
                // Exactly the 2 cards level 2 needs, so the upgrade leaves 0 cards, and 30 SC
                // minus 20 leaves 10.
                save.EquipmentServicePO = new EquipmentServicePO { EquipmentList = { new EquipmentPO { Id = 3000, Level = 1, Cards = 2 } } };
                save.CurrencyServicePO = Currencies(30, 0);
            });
            var card = GameRunner.Resolve<EquipmentService>().GetEquipment(3000).CollectionCard;
            Click(Open<BottomBarPanelView>().TackleBoxButton);
            Click(Open<TackleBoxScreenView>().RodButton);
            // The test relies on the first entry of the rod's part list being equipment 3000.
            var part = Open<EquipmentTypeInfoPopupView>().EquipmentTypeItemView.PartList[0];
            Assert.Equal(3000, part.EquipmentVO.Definition.Id);
            Click(part);

            Click(Open<EquipmentPartInfoPopupView>().UpgradeCostLabelButton);
            Assert.Equal(2, card.Level.CurrentLevel);
            Assert.Equal(0, card.CollectedCards);
            Assert.Equal(10, Currency(CurrencyType.SC));
            // Unlike the fish check, this selects entry 3000 by id, so other equipment entries in
            // the written save do not break it.
            Assert.Equal(2, Saved().EquipmentServicePO.EquipmentList.Single(e => e.Id == 3000).Level);

            // The part popup and then the type popup are closed, in that order, to get back to the
            // tackle box screen whose help button is tested.
            Click(Open<EquipmentPartInfoPopupView>().CloseButton);
            Click(Open<EquipmentTypeInfoPopupView>().CloseButton);
            Click(Open<TackleBoxScreenView>().HelpButton);
            Assert.NotEmpty(Open<EquipmentHelpPopupView>().GetComponentsInChildren<EquipmentHelpListItemView>());
        }
    
        [Fact]
        public void TheConsumablesPageListsBaitAndBoostersWhichOpenTheirInfoAndBuyPopups()
        {
            GameRunner.StartWithSave(save =>
            {
                // Bait 3307 with 4 left and 2 sonar boosters; the page is then expected to show
                // exactly one booster card.
                save.EquipmentServicePO = new EquipmentServicePO { EquipmentList = { new EquipmentPO { Id = 3307, Amount = 4 } } };
                save.BoosterServicePO = new BoosterServicePO { BoosterList = { new BoosterPO { BoosterType = (int)BoosterType.SONAR, Amount = 2 } } };
            });
            Click(Open<BottomBarPanelView>().TackleBoxButton);
            Click(Open<TackleBoxScreenView>().ConsumablesButton);
            var page = Open<TackleBoxConsumables.TackleBoxConsumablesScreenView>();
            var baits = page.BaitList.GetComponentsInChildren<ConsumableCardView>();
            // The number of bait cards must equal the length of the service's bait list, so the
            // check follows whatever that list holds rather than the save's single bait.
            Assert.Equal(GameRunner.Resolve<EquipmentService>().GetEquipmentList(EquipmentTypeEnum.BAIT).Count, baits.Length);
            Assert.Single(page.BoosterList.GetComponentsInChildren<BoosterCardView>());

            // The third card, index 2, must be bait 3307, because its popup's amount text is
            // compared with the formatted amount of 3307.
            Click(baits[2]);
            var info = Open<ConsumablesInfoPopupView>();
            // The expected text comes from the game's own StringFactory with the same arguments,
            // so only a mismatch between card and popup fails, not a change of format.
            Assert.Equal(GameRunner.Resolve<StringFactory>().GetEquipmentAmountString(GameRunner.Resolve<EquipmentService>().GetEquipment(3307), true), info.AmountText.text);
            Assert.NotEmpty(info.ConsumableStatListWidget.StatList.GetComponentsInChildren<ConsumableStatListItemView>());
            Click(info.CloseButton);
            // After the info popup closes, the single booster card opens the buy popup instead of
            // an info popup.
            Click(page.BoosterList.GetComponentInChildren<BoosterCardView>());
            Assert.NotNull(Open<BuyBoosterPopupView>());
        }
    
        // Level 4 (300 XP) shows the bait choice, saved at once; once the chosen bait has run
        // out the panel shows the default bait 3300 (unlimited), which the next run takes.
        [Fact]
        public void TheBaitChosenOnTheSpotPanelIsTheOneTheNextRunPays()
        {
            GameRunner.StartWithSave(save =>
            {
                save.PlayerServicePO = Level(300);
                // The tropical equipment set still names DEFAULT_BAIT, so 3301 can become the
                // run's bait only through the panel's change button.
                save.EquipmentServicePO = new EquipmentServicePO
                {
                    EquipmentList = { new EquipmentPO { Id = 3301, Amount = 1 } },
                    EquipmentSetList = { new EquipmentSetPO { EnvironmentCategory = (int)EnvironmentCategoryEnum.TROPICAL, BaitId = BalancingValues.DEFAULT_BAIT } }
                };
            });
            // The spot is entered by firing the signal directly instead of through the map, and
            // five frames let the start panels appear.
            GameRunner.Resolve<GoToSpotSignal>().Fire(GameRunner.Resolve<SpotService>().GetSpot(100));
            GameRunner.RunFrames(5);
            Click(Open<GameplayStartSpotBottomPanelView>().ConsumableSelectionWidget.ChangeButton);

            // An empty change rewrites the running save as it is and restarts on it, so the bait
            // seen afterwards comes from the save alone.
            GameRunner.RestartOnSave(save => { });
            // Resolved after the restart so that it comes from the restarted game's container.
            var equipment = GameRunner.Resolve<EquipmentService>();
            GameRunner.Resolve<GoToSpotSignal>().Fire(GameRunner.Resolve<SpotService>().GetSpot(100));
            GameRunner.RunFrames(5);
            var widget = Open<GameplayStartSpotBottomPanelView>().ConsumableSelectionWidget;
            Assert.True(widget.isActiveAndEnabled);
            Assert.Equal(GameRunner.Resolve<StringFactory>().GetItemName(equipment.GetEquipment(3301), true), widget.NameText.text);
            CatchFish(100);
            // One catch uses up 3301's single unit, bringing it to 0, and the log line shows the
            // run was started with 3301.
            Assert.Equal(0, equipment.GetEquipment(3301).Amount);
            Assert.Contains("BaitId=3301", GameRunner.Log);

            // With retry the give-up returns to the spot's start panels instead of the map, so the
            // panel is read again for the next run without re-entering the spot.
            EndRun(retry: true);
            GameRunner.RunFrames(5);
            widget = Open<GameplayStartSpotBottomPanelView>().ConsumableSelectionWidget;
            Assert.Equal(GameRunner.Resolve<StringFactory>().GetItemName(equipment.GetEquipment(BalancingValues.DEFAULT_BAIT), true), widget.NameText.text);
            // The tropical set is found by environment category; Single also fails if the save
            // holds two tropical sets.
            Assert.Equal(BalancingValues.DEFAULT_BAIT, Saved().EquipmentServicePO.EquipmentSetList.Single(s => s.EnvironmentCategory == (int)EnvironmentCategoryEnum.TROPICAL).BaitId);
        }
    }
}
