/*
 * Offer badge that shows the running shop offer with the shortest runtime, with its icon and a
 * countdown, and opens the shop on click. It picks the offer again on each offer update and ticks
 * the countdown every second while enabled. The chosen offer is kept in a field that both
 * refreshes read.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class OfferPanelView : PanelView, IPointerClickHandler
    {
        public GameObject Container;
        public Image RewardImage;
        public TextMeshProUGUI TimerText;        

        [Inject] TimedShopOffersUpdatedSignal timedShopOffersUpdatedSignal;
        [Inject] ShopService shopService;
        [Inject] TimerService timerService;
        [Inject] PlayerService playerService;
        
        ShopOfferVO shopOfferVO;

        private void Awake()
        {
            viewName = PanelNameEnum.OfferPanel.ToString();
            // Stays hidden until RefreshView finds an offer and the player is at the required
            // level.
            this.Container.SetActive(false);
        }

        public override void EnableView()
        {
            timedShopOffersUpdatedSignal.Listen(OnTimedShopOffersUpdated);

            StartUpdateEverySecond();
            RefreshView();
        }

        private void OnTimedShopOffersUpdated()
        {
            RefreshView();
        }

        protected override void OnUpdateEverySecond()
        {
            RefeshTimer();
        }

        private void RefeshTimer()
        {
            if (shopOfferVO != null)
            {
                TimerVO timerVO = timerService.GetTimer(shopOfferVO.GetTimerId());
                // If the offer has no timer, the text is cleared instead of read from it.
                TimerText.text = timerVO == null ? null : timerVO.GetTimeLeftStringCompact();
                // The icon is reassigned on every tick along with the timer text.
                RewardImage.sprite = iconFactory.CreateGenericIcon(shopOfferVO.ProductDefinition.MetaData.ProductIcon);
            }
            else
            {
                TimerText.text = null;
            }
        }

        private void RefreshView()
        {
            // With runtimes of 3600 and 600, the 600 offer is picked. OrderBy is stable, so offers
            // with equal runtime keep the service's order. With no running offers, FirstOrDefault
            // gives null and the panel hides.
            shopOfferVO = shopService.RunningShopOffers.OrderBy(o => o.RuntimeInSeconds).ToList().FirstOrDefault();

            Container.SetActive(shopOfferVO != null && playerService.IsAtLeastLevel(LevelRestrictions.MinLevelOfferPanel));

            RefeshTimer();
        }

        protected override void DisableView()
        {
            timedShopOffersUpdatedSignal.Unlisten(OnTimedShopOffersUpdated);
            StopUpdateEverySecond();
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            soundService.PlaySfx(SoundId.UI_Generic);
            
            // The click opens the shop with OFFER_PANEL as the source.
            this.openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.ShopScreen, new ShopScreenProperties(ShopSource.OFFER_PANEL)));
        }
    }
}
