/*
 * Exercises shop and currency flows in a running game instance. It covers opening the shop from
 * the tab bar and from currency widgets, and buying boosters, bait, SC and tackle boxes with HC.
 * It also covers real-money packs through StandInStore, rewarded ads, free boxes on cooldown
 * timers, timed shop offers, energy refill and regeneration, and fish card sales on the market.
 * Tests either click views through the Ui helpers or fire signals straight from the container,
 * then read currencies and timers on the resolved services. Waits are skipped by moving a timer's
 * EndTimestamp or a refill timestamp into the past and running frames so the game reacts.
 */
using System;
using System.IO;
using System.Linq;
using Briletec;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static Game.Tests.Ui;

namespace Game.Tests
{
    /// <summary>
    /// Popups are checked through Open, whose null result the tests treat as the popup not being
    /// shown.
    /// </summary>
    public class ShopTests
    {
        // The shop tab opens the shop screen with its lists; a currency widget's button
        // opens the shop popup.
        [Fact]
        public void TheShopTabOpensTheShopPopupWithTheShopsLists()
        {
            GameRunner.StartToMap();

            Click(Open<BottomBarPanelView>().ShopButton, 2);
            GameRunner.RunFrames(5);

            // The tab switches the active screen to ShopScreen; the lists themselves live on the
            // ShopPopupView shown with it.
            Assert.Equal("ShopScreen", GameRunner.Resolve<UIModel>().ActiveScreen.ViewName);
            var shop = Open<ShopPopupView>();
            Assert.NotNull(shop);
            // These counts pin the catalogue: 3 free items, 6 tackle boxes, 6 HC packs, 3 SC packs
            // and one running offer, so any catalogue change breaks them.
            Assert.Equal(3, Items<ShopListItemView>(shop.FreeList).Length);
            Assert.Equal(6, Items<ShopListItemView>(shop.TackleBoxList).Length);
            Assert.Equal(6, Items<ShopListItemView>(shop.HcList).Length);
            Assert.Equal(3, Items<ShopListItemView>(shop.ScList).Length);
            Assert.Single(Items<ShopListItemView>(shop.OfferList));

            // The currency widget's buttons open the shop as a popup, each with its own source.
            Click(Open<BottomBarPanelView>().BackButton);
            // Going back to the map first means the SC widget opens the shop over MapScreen, as a
            // fullscreen popup, instead of switching screens.
            Click(Open<TopBarView>().GetComponentInChildren<CurrencyWidget>().ShopButtonSc, 2);
            Assert.Equal("MapScreen", GameRunner.Resolve<UIModel>().ActiveScreen.ViewName);
            Assert.True(Open<ShopPopupView>().IsFullscreenPopup);
            // The exact analytics string must match, including the WIDGET_SC target.
            Assert.Contains("CustomEvent OpenShop {Target=WIDGET_SC}", UnityEngine.Analytics.Analytics.Calls);
        }

        [Fact]
        public void ABoosterPackBoughtWithHcAddsTheBoostersAndTakesTheHc()
        {
            GameRunner.StartToMap();
            var currencies = GameRunner.Resolve<CurrencyService>();
            var boosters = GameRunner.Resolve<BoosterService>();
            currencies.AddCurrency(CurrencyType.HC, 100);

            OpenPopup(PopupNameEnum.BuyBoosterPopup, new BuyBoosterPopupProperties(BoosterType.SONAR));
            var popup = Open<BuyBoosterPopupView>();
            var items = Items<BuyBoosterListItemView>(popup.BuyButtonList);
            Assert.Equal(4, items.Length);
            // The second of the four packs must bring sonar boosters to 3 and HC from 100 to 81, a
            // price of 19 HC, and the purchase closes the popup.
            Click(items[1].CostLabelButton, 2);

            Assert.Equal(3, boosters.GetBoosterCount(BoosterType.SONAR));
            Assert.Equal(81, currencies.GetCurrency(CurrencyType.HC).Amount);
            Assert.Null(Open<BuyBoosterPopupView>());
        }

        [Fact]
        public void ABaitPackWithTooLittleHcOpensOutOfCurrencyAndGrantsNothing()
        {
            GameRunner.StartToMap();
            var currencies = GameRunner.Resolve<CurrencyService>();
            var bait = GameRunner.Resolve<EquipmentService>().GetEquipment(BalancingValues.BAIT_ID_BOSSFISH);
            // 199 HC is one short of the first bait pack's 200: the first click grants no bait,
            // takes no HC and opens the out-of-currency popup.
            currencies.AddCurrency(CurrencyType.HC, 199);

            OpenPopup(PopupNameEnum.BuyBaitPopup, new BuyBaitPopupProperties(BalancingValues.BAIT_ID_BOSSFISH));
            var items = Items<BuyBoosterListItemView>(Open<BuyBaitPopupView>().BuyButtonList);
            Click(items[0].CostLabelButton, 2);

            Assert.Equal(0, bait.Amount);
            Assert.Equal(199, currencies.GetCurrency(CurrencyType.HC).Amount);
            Assert.NotNull(Open<OutOfCurrencyPopupView>());

            currencies.AddCurrency(CurrencyType.HC, 1);
            // With exactly 200 HC the same item buys 10 bait and leaves 0.
            Click(items[0].CostLabelButton, 2);
            Assert.Equal(10, bait.Amount);
            Assert.Equal(0, currencies.GetCurrency(CurrencyType.HC).Amount);
        }
    
        [Fact]
        public void AnScPackAndATackleBoxBoughtWithHcInTheShop()
        {
            GameRunner.StartToMap();
            var currencies = GameRunner.Resolve<CurrencyService>();
            // 400 HC covers both buys: the first SC pack costs 110 HC for 1000 SC (400 → 290), and
            // the first tackle box 210 HC (290 → 80).
            currencies.AddCurrency(CurrencyType.HC, 400);
            Click(Open<BottomBarPanelView>().ShopButton, 2);
            var shop = Open<ShopPopupView>();

            // The list's buy button only opens a confirmation popup; the cost label there makes
            // the payment.
            Click(Items<ShopListItemView>(shop.ScList)[0].BuyButton, 2);
            Click(Open<BuyShopCurrencyPopupView>().BuyCostLabelButton, 2);
            Assert.Equal(1000, currencies.GetCurrency(CurrencyType.SC).Amount);
            Assert.Equal(290, currencies.GetCurrency(CurrencyType.HC).Amount);
            Click(Open<PaymentSuccessPopupView>().OkButton, 2);

            Click(Items<ShopListItemView>(shop.TackleBoxList)[0].BuyButton, 2);
            Click(Open<BuyShopChestPopupView>().BuyCostLabelButton, 2);
            Assert.Equal(80, currencies.GetCurrency(CurrencyType.HC).Amount);
            Assert.NotEmpty(Items<ShipRewardListItemView>(Open<OpenBoxPopupView>().ItemList));
            // A tackle box ends in the open-box popup rather than the payment-success popup shown
            // for currency packs.
            Assert.Null(Open<PaymentSuccessPopupView>());
        }
    
        // The store answers unpaid unless the test sets it to pay.
        [Fact]
        public void AnHcPackForRealMoneyIsGrantedOnlyWhenTheStorePays()
        {
            GameRunner.StartAfterTutorial(0);
            var currencies = GameRunner.Resolve<CurrencyService>();
            var shopService = GameRunner.Resolve<ShopService>();
            Click(Open<BottomBarPanelView>().ShopButton, 2);
            var shop = Open<ShopPopupView>();

            Click(Items<ShopListItemView>(shop.HcList)[0].BuyButton, 2);
            // The first attempt is declined, so the alert shows the declined-payment text, no HC
            // arrive and the player is not marked as paying.
            Assert.Equal(L10N.GetTextId("Error_PurchaseFailureReason_PaymentDeclined"), Open<AlertPopupView>().CopyText.text);
            Assert.Equal(0, currencies.GetCurrency(CurrencyType.HC).Amount);
            Assert.False(shopService.IsPayUser);
            Click(Open<AlertPopupView>().OkButton, 2);

            // With the store paying, the same pack grants 80 HC, confirms exactly one transaction
            // and marks the player as paying.
            StandInStore.PayNextPurchases = true;
            Click(Items<ShopListItemView>(shop.HcList)[0].BuyButton, 2);
            Assert.Equal(80, currencies.GetCurrency(CurrencyType.HC).Amount);
            Assert.NotNull(Open<PaymentSuccessPopupView>());
            Assert.Single(StandInStore.ConfirmedTransactions);
            Assert.True(shopService.IsPayUser);

            // This account has exactly one running offer, the starter package; buying it confirms
            // a second transaction and takes it off the running offers.
            var starterPack = shopService.RunningShopOffers.Single();
            Assert.Equal(ShopOfferId.StarterPackage, starterPack.OfferId);
            Click(Items<ShopListItemView>(shop.OfferList)[0].BuyButton, 2);
            Assert.NotNull(Open<OpenBoxPopupView>());
            Assert.Equal(2, StandInStore.ConfirmedTransactions.Count);
            Assert.DoesNotContain(starterPack, shopService.RunningShopOffers);
            // The test expects pausing to write the save, and the single .sav file under DataPath
            // must then hold IsPayUser as true.
            Engine.SendApplicationPause(true);
            Assert.Contains("\"IsPayUser\":true", File.ReadAllText(Directory.GetFiles(GameRunner.DataPath, "*.sav*", SearchOption.AllDirectories).Single()));
        }
    
        // Level 6 shows the offer panel; a new account gets the starter pack for 48 hours.
        [Fact]
        public void TheStarterPackIsOfferedOnTheOfferPanelInTheAccountsFirstHours()
        {
            // 750 XP brings the player to the level that shows the panel's container.
            GameRunner.StartAfterTutorial(750);
            var panel = Open<OfferPanelView>();
            Assert.True(panel.Container.activeSelf);
            var timers = GameRunner.Resolve<TimerService>();
            var timer = timers.GetTimer("ShopOfferTimer_StarterPackage");
            // The range allows for start-up time: the 48-hour timer may have lost at most 0.1 h,
            // about six minutes.
            Assert.InRange(timer.GetTimeLeft().TotalHours, 47.9, 48);

            Click(panel, 2);
            Assert.Equal("ShopScreen", GameRunner.Resolve<UIModel>().ActiveScreen.ViewName);
            Assert.Single(Items<ShopListItemView>(Open<ShopPopupView>().OfferList));

            // Ended early, it starts again while the account is young and the pack unbought.
            timer.EndTimestamp = DateTime.Now.AddSeconds(-1);
            // Two frames are enough for the expired starter offer to be started again.
            GameRunner.RunFrames(2);
            Assert.Equal(ShopOfferId.StarterPackage, GameRunner.Resolve<ShopService>().RunningShopOffers.Single().OfferId);
        }

        // Past the account's first 48 hours the offers rotate: each from the pool, never the one
        // that just ended, each on its own timer; below level 6 the panel and its countdown stay hidden.
        [Fact]
        public void OldAccountsGetRotatingOffersNeverTheSameTwiceInARow()
        {
            // Creating the account three days ago puts it past the 48-hour window, and 500 XP
            // keeps the player below level 6.
            GameRunner.StartAfterTutorial(500, save => save.PlayerServicePO.Created = DateTime.Now.AddDays(-3).ToBinary());
            var shop = GameRunner.Resolve<ShopService>();
            var timers = GameRunner.Resolve<TimerService>();
            var last = shop.RunningShopOffers.Single();
            var panel = Open<OfferPanelView>();
            // The container and the countdown text are checked together as one tuple; both must be
            // hidden.
            Assert.Equal((false, false), (panel.Container.activeSelf, panel.TimerText.gameObject.activeInHierarchy));
            // Six rounds, each ending the current offer's timer and checking the replacement. It
            // must differ from the offer just ended, must not be the starter pack, and must have a
            // fresh timer within a minute of its own runtime.
            for (var i = 0; i < 6; i++)
            {
                timers.GetTimer(last.GetTimerId()).EndTimestamp = DateTime.Now.AddSeconds(-1);
                GameRunner.RunFrames(2);
                var next = shop.RunningShopOffers.Single();
                Assert.NotEqual(last.OfferId, next.OfferId);
                Assert.NotEqual(ShopOfferId.StarterPackage, next.OfferId);
                Assert.InRange(timers.GetTimer(next.GetTimerId()).GetTimeLeft().TotalSeconds, next.RuntimeInSeconds - 60, next.RuntimeInSeconds);
                last = next;
            }
        }
    
        // The shop's free HC video plays its ad and pays out when the ad finishes.
        [Fact]
        public void ARewardedAdForHcPaysOutWhenItFinishes()
        {
            GameRunner.StartToMap();
            Click(Open<BottomBarPanelView>().ShopButton, 2);
            // Index 2 of the free list is the HC video; indexes 0 and 1 are the two boxes.
            var video = Items<ShopListItemView>(Open<ShopPopupView>().FreeList)[2];

            Click(video.BuyButton, 2);

            // Exactly one ad, the HC placement, must have been shown, and finishing it leaves the
            // player with 2 HC.
            Assert.Equal(new[] { MyUnityAdsService.VIDEO_HC }, UnityEngine.Advertisements.Advertisement.ShownPlacements);
            Assert.Equal(2, GameRunner.Resolve<CurrencyService>().GetCurrency(CurrencyType.HC).Amount);
            Assert.NotNull(Open<PaymentSuccessPopupView>());
        }

        // The small box after its ad, the big one for free, each then waits on its cooldown
        // and is offered again when the cooldown ends.
        [Fact]
        public void FreeBoxesOpenAndWaitForTheirCooldowns()
        {
            GameRunner.StartToMap();
            var shop = GameRunner.Resolve<ShopService>();
            var timers = GameRunner.Resolve<TimerService>();
            Click(Open<BottomBarPanelView>().ShopButton, 2);
            var free = Items<ShopListItemView>(Open<ShopPopupView>().FreeList);
            // Both free boxes start available.
            Assert.Equal(2, shop.FreeOffersAvailable());

            // The small box plays the free-box ad before opening; the big box opens with no ad.
            Click(free[0].BuyButton, 2);
            Assert.Equal(new[] { MyUnityAdsService.VIDEO_FREE_BOX }, UnityEngine.Advertisements.Advertisement.ShownPlacements);
            Assert.NotNull(Open<OpenBoxPopupView>());
            Click(Open<OpenBoxPopupView>().OkButton, 2);
            Click(free[1].BuyButton, 2);
            Assert.NotNull(Open<OpenBoxPopupView>());
            Click(Open<OpenBoxPopupView>().OkButton, 2);

            Assert.Equal(0, shop.FreeOffersAvailable());
            // The small box waits 4 h and the big box 24 h, each with about six minutes of slack
            // for the test's own run time.
            Assert.InRange(timers.GetTimer(ProductIds.LOCAL_PACKAGE_TIMER_BOX_SMALL).GetTimeLeft().TotalHours, 3.9, 4);
            Assert.InRange(timers.GetTimer(ProductIds.LOCAL_PACKAGE_TIMER_BOX_BIG).GetTimeLeft().TotalHours, 23.9, 24);
            // While cooling down, the big box's button is not interactable, and clicking it opens
            // no box.
            Assert.False(free[1].BuyButton.interactable);
            Click(free[1].BuyButton, 2);
            Assert.Null(Open<OpenBoxPopupView>());

            // Ending only the big box's timer brings the count back to 1 and re-enables its
            // button, while the small box keeps waiting.
            timers.GetTimer(ProductIds.LOCAL_PACKAGE_TIMER_BOX_BIG).EndTimestamp = DateTime.Now.AddSeconds(-1);
            GameRunner.RunFrames(2);
            Assert.Equal(1, shop.FreeOffersAvailable());
            Assert.True(Items<ShopListItemView>(Open<ShopPopupView>().FreeList)[1].BuyButton.interactable);
        }
    
        // Without energy the start of a run opens the refill popup; 90 HC fill the energy
        // and the run starts.
        [Fact]
        public void OutOfEnergyTheRefillProductFillsItForHcAndTheRunStarts()
        {
            GameRunner.StartAfterTutorial(0);
            var currencies = GameRunner.Resolve<CurrencyService>();
            // With energy depleted, the start button opens the refill popup instead of the
            // minigame.
            currencies.DepleteCurrency(CurrencyType.ENERGY);
            currencies.AddCurrency(CurrencyType.HC, 100);
            GameRunner.Resolve<GoToSpotSignal>().Fire(GameRunner.Resolve<SpotService>().GetSpot(100));
            GameRunner.RunFrames(2);

            Click(Open<GameplayStartSpotBottomPanelView>().StartButton, 2);
            Click(Open<RefillEnergyPopupView>().RefillButton, 2);

            // 100 HC less the 90 price leaves 10, and energy ends at 4 before the run's start
            // popup opens.
            Assert.Equal(10, currencies.GetCurrency(CurrencyType.HC).Amount);
            Assert.Equal(4, currencies.GetCurrency(CurrencyType.ENERGY).Amount);
            Assert.Null(Open<RefillEnergyPopupView>());
            Assert.NotNull(Open<SpotStartMinigamePopupView>());
        }

        // Energy comes back one unit per refill interval, the rest of an interval carries over,
        // and it never goes past the maximum.
        [Fact]
        public void EnergyRegeneratesByWholeIntervalsUpToTheMaximum()
        {
            GameRunner.StartToMap();
            var currencies = GameRunner.Resolve<CurrencyService>();
            var energy = currencies.GetCurrency(CurrencyType.ENERGY);
            // Removing 4 leaves 1, so the starting energy here is 5.
            currencies.RemoveCurrency(CurrencyType.ENERGY, 4);
            Assert.Equal(1, energy.Amount);

            // Backdating the last refill by 2.5 intervals earns 2 whole units (1 → 3). The refill
            // time moves forward by exactly 2 intervals, so the leftover half interval counts
            // toward the next unit.
            var start = energy.TimestampLastRefill = DateTime.Now.AddSeconds(-2.5 * energy.RefillRateInSeconds);
            GameRunner.RunFrames(1);
            Assert.Equal(3, energy.Amount);
            Assert.Equal(start.AddSeconds(2 * energy.RefillRateInSeconds), energy.TimestampLastRefill);

            // Ten intervals' worth of units is capped at MAX_ENERGY.
            energy.TimestampLastRefill = DateTime.Now.AddSeconds(-10 * energy.RefillRateInSeconds);
            GameRunner.RunFrames(1);
            Assert.Equal(BalancingValues.MAX_ENERGY, energy.Amount);
        }
    
        // An unaffordable price opens the out-of-currency popup, whose button opens the shop
        // over it.
        [Fact]
        public void OutOfHcLeadsToTheShop()
        {
            GameRunner.StartToMap();
            // No HC are added here, so the first dynamite pack is expected to be unaffordable.
            OpenPopup(PopupNameEnum.BuyBoosterPopup, new BuyBoosterPopupProperties(BoosterType.DYNAMITE));
            Click(Items<BuyBoosterListItemView>(Open<BuyBoosterPopupView>().BuyButtonList)[0].CostLabelButton, 2);

            Click(Open<OutOfCurrencyPopupView>().ShopButton, 2);

            Assert.Null(Open<OutOfCurrencyPopupView>());
            Assert.True(Open<ShopPopupView>().IsFullscreenPopup);
            // This source is checked in GameRunner.Log, not in the analytics calls used for the
            // widget.
            Assert.Contains("OpenShop {Target=OUT_OF_HC}", GameRunner.Log);
        }
    
        // Each sale of a fish card takes one card and pays its price, up to the item's limit.
        [Fact]
        public void FishCardsSoldOnTheMarketUpToTheLimit()
        {
            GameRunner.StartToMap();
            var fish = GameRunner.Resolve<FishService>();
            // With 5 cards and a limit of 2, three sales sell only two: 5 − 2 leaves 3 cards and 2
            // × 40 gives 80 SC.
            fish.CollectCard(1098, 5);
            var item = new MarketItemVO { ItemId = 1098, SellPrice = 40, SellPriceCurrencyType = CurrencyType.SC, SellLimit = 2 };
            var sell = GameRunner.Resolve<SellMarketItemSignal>();

            sell.Fire(item);
            sell.Fire(item);
            sell.Fire(item);

            Assert.Equal(3, fish.GetFish(1098).CollectionCard.CollectedCards);
            Assert.Equal(80, GameRunner.Resolve<CurrencyService>().GetCurrency(CurrencyType.SC).Amount);
            // Once its limit is reached, the item counts as complete.
            Assert.True(item.IsComplete());
        }
    }
}
