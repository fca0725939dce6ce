/*
 * Shows the prime-time event popup. SetProperties takes the event from the properties, writes the
 * bonus text and starts a once-per-second tick. Each tick refreshes the countdown and closes the
 * popup once no time is left. DisableView stops that tick, and the show-me button closes the popup
 * and then opens the shop with the prime-time source.
 */
using TMPro;
using UnityEngine.UI;
namespace Briletec
{
    public class EventPrimeTimePopupView : PopupView
    {
        public Button CloseButton;
        public Button ShowMeButton;
        
        public TextMeshProUGUI BonusText;
        public TextMeshProUGUI TimerText;

        PrimeTimeEvent primeTimeEvent;

        private void Awake()
        {
            this.viewName = PopupNameEnum.EventPrimeTimePopup.ToString();
            this.CloseOnTapOnBackground = false;
            
            this.CloseButton.onClick.AddListener(this.Close);
            this.ShowMeButton.onClick.AddListener(this.OnGoToShop);
        }
            
        public override void SetProperties(IPopupProperties properties)
        {
            EventPopupProperties eventPopupProperties = (EventPopupProperties)properties;
            // The cast expects the properties to carry a PrimeTimeEvent; any other event type
            // throws an InvalidCastException here.
            this.primeTimeEvent = (PrimeTimeEvent)eventPopupProperties.SpecialEvent;

            this.BonusText.text = L10N.GetTextId("EventPopup_PrimeTime_Bonus", this.primeTimeEvent.EventInfo.Bonus);
            
            this.StartUpdateEverySecond();
            // Refreshed once right away so the timer shows a value before the first tick arrives.
            RefeshTimer();
        }

        protected override void DisableView()
        {
            this.StopUpdateEverySecond();
        }

        protected override void OnUpdateEverySecond()
        {
            this.RefeshTimer();

            // Using "<= 0" also catches a negative time left, so an event that has already run out
            // closes the popup on the first tick.
            if (this.primeTimeEvent.GetTimeLeft().TotalSeconds <= 0)
            {
                Close();
            }
        }

        void RefeshTimer()
        {
            // primeTimeEvent is set only in SetProperties; until then the timer text is set to
            // null.
            TimerText.text = primeTimeEvent != null ? L10N.GetTimeLeftStringCompact(primeTimeEvent.GetTimeLeft()) : null; 
        }

        void OnGoToShop()
        {
            this.Close();
            base.openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.ShopScreen, new ShopScreenProperties(ShopSource.PRIME_TIME)));
        }
    }
}
