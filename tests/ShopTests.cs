using System.Linq;
using Briletec;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        private static void Click(Button button)
        {
            button.OnPointerClick(new PointerEventData(null));
        }

        private static T Open<T>() where T : Component
        {
            return Object.FindObjectsOfType<T>().FirstOrDefault(v => v.gameObject.activeInHierarchy);
        }

        [Fact]
        public void TheShopTabOpensTheShopPopupWithTheShopsLists()
        {
            GameRunner.StartToMap();

            Click(Open<BottomBarPanelView>().ShopButton);
            GameRunner.RunFrames(5);

            Assert.Equal("ShopScreen", GameRunner.Resolve<UIModel>().ActiveScreen.ViewName);
            var shop = Open<ShopPopupView>();
            Assert.NotNull(shop);
            Assert.Equal(3, shop.FreeList.GetComponentsInChildren<ShopListItemView>().Length);
            Assert.Equal(6, shop.TackleBoxList.GetComponentsInChildren<ShopListItemView>().Length);
            Assert.Equal(6, shop.HcList.GetComponentsInChildren<ShopListItemView>().Length);
            Assert.Equal(3, shop.ScList.GetComponentsInChildren<ShopListItemView>().Length);
            Assert.Single(shop.OfferList.GetComponentsInChildren<ShopListItemView>());
        }

        private static void OpenPopup(PopupNameEnum popup, IPopupProperties properties)
        {
            GameRunner.Resolve<OpenPopupSignal>().Fire(new OpenPopupSignal.Parameter(popup, properties));
            GameRunner.RunFrames(2);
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
            var items = popup.BuyButtonList.GetComponentsInChildren<BuyBoosterListItemView>();
            Assert.Equal(4, items.Length);
            Click(items[1].CostLabelButton);
            GameRunner.RunFrames(2);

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
            currencies.AddCurrency(CurrencyType.HC, 199);

            OpenPopup(PopupNameEnum.BuyBaitPopup, new BuyBaitPopupProperties(BalancingValues.BAIT_ID_BOSSFISH));
            var items = Open<BuyBaitPopupView>().BuyButtonList.GetComponentsInChildren<BuyBoosterListItemView>();
            Click(items[0].CostLabelButton);
            GameRunner.RunFrames(2);

            Assert.Equal(0, bait.Amount);
            Assert.Equal(199, currencies.GetCurrency(CurrencyType.HC).Amount);
            Assert.NotNull(Open<OutOfCurrencyPopupView>());

            currencies.AddCurrency(CurrencyType.HC, 1);
            Click(items[0].CostLabelButton);
            GameRunner.RunFrames(2);
            Assert.Equal(10, bait.Amount);
            Assert.Equal(0, currencies.GetCurrency(CurrencyType.HC).Amount);
        }
    
        [Fact]
        public void AnScPackAndATackleBoxBoughtWithHcInTheShop()
        {
            GameRunner.StartToMap();
            var currencies = GameRunner.Resolve<CurrencyService>();
            currencies.AddCurrency(CurrencyType.HC, 400);
            Click(Open<BottomBarPanelView>().ShopButton);
            GameRunner.RunFrames(2);
            var shop = Open<ShopPopupView>();

            Click(shop.ScList.GetComponentsInChildren<ShopListItemView>()[0].BuyButton);
            GameRunner.RunFrames(2);
            Click(Open<BuyShopCurrencyPopupView>().BuyCostLabelButton);
            GameRunner.RunFrames(2);
            Assert.Equal(1000, currencies.GetCurrency(CurrencyType.SC).Amount);
            Assert.Equal(290, currencies.GetCurrency(CurrencyType.HC).Amount);
            Click(Open<PaymentSuccessPopupView>().OkButton);
            GameRunner.RunFrames(2);

            Click(shop.TackleBoxList.GetComponentsInChildren<ShopListItemView>()[0].BuyButton);
            GameRunner.RunFrames(2);
            Click(Open<BuyShopChestPopupView>().BuyCostLabelButton);
            GameRunner.RunFrames(2);
            Assert.Equal(80, currencies.GetCurrency(CurrencyType.HC).Amount);
            Assert.NotEmpty(Open<OpenBoxPopupView>().ItemList.GetComponentsInChildren<ShipRewardListItemView>());
            Assert.Null(Open<PaymentSuccessPopupView>());
        }
    }
}
