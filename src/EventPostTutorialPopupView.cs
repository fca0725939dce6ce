/*
 * Popup for the post-tutorial event that shows a countdown and one state-dependent main button.
 * The button is blue while Active, green when a reward is pending and red when the event failed.
 * Both buttons lead to the same close path, which collects the reward or the failure before
 * closing. ValuesUpdated and a per-second tick keep the popup current between SetProperties and
 * DisableView.
 */
namespace Briletec
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;

    public class EventPostTutorialPopupView : PopupView
    {
        public Button CloseButton;
        public Button MainButton;
        public TextMeshProUGUI TimerText;

        private Image mainButtonImage;
        private TextMeshProUGUI mainButtonText;

        private PostTutotialEvent specialEvent;

        private void Awake()
        {
            viewName = PopupNameEnum.EventPostTutorialPopup.ToString();
            // Background taps are turned off, so closing goes through OnCloseButton and its
            // collect step.
            CloseOnTapOnBackground = false;
            mainButtonImage = MainButton.GetComponent<Image>();
            mainButtonText = MainButton.GetComponentInChildren<TextMeshProUGUI>();
            CloseButton.onClick.AddListener(this.OnCloseButton);
            MainButton.onClick.AddListener(this.OnMainButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            EventPopupProperties popupProperties = (EventPopupProperties)properties;
            specialEvent = (PostTutotialEvent)popupProperties.SpecialEvent;
            specialEvent.ValuesUpdated += this.OnValuesUpdated;

            this.StartUpdateEverySecond();

            RefeshView();
        }

        protected override void DisableView()
        {
            specialEvent.ValuesUpdated -= this.OnValuesUpdated;

            this.StopUpdateEverySecond();
        }

        private void OnValuesUpdated(SpecialEvent specialEvent)
        {
            this.RefeshView();
        }

        protected override void OnUpdateEverySecond()
        {
            // The countdown ticks only while Active; in other states the timer text stays as
            // RefeshView last set it.
            if (specialEvent.State == SpecialEventState.Active)
            {
                this.RefeshTimer();
            }
        }

        private void RefeshView()
        {
            this.RefeshTimer();

            // States outside these three keep the previous button text and sprite.
            switch (specialEvent.State)
            {
                case SpecialEventState.Active:
                    mainButtonText.text = L10N.GetTextId("EventPopup_Button_Active");
                    mainButtonImage.sprite = iconFactory.CreateGenericIcon("Button_Square_Blue");
                    break;
                case SpecialEventState.RewardPending:
                    mainButtonText.text = L10N.GetTextId("EventPopup_Button_RewardPending");
                    mainButtonImage.sprite = iconFactory.CreateGenericIcon("Button_Square_Green");
                    break;
                case SpecialEventState.EventFailed:
                    mainButtonText.text = L10N.GetTextId("EventPopup_Button_Failed");
                    mainButtonImage.sprite = iconFactory.CreateGenericIcon("Button_Square_Red");
                    break;
            }
        }

        private void RefeshTimer()
        {
            // A negative time left shows the time-up text instead of a countdown.
            if (specialEvent.GetTimeLeft().TotalSeconds < 0)
            {
                TimerText.text = L10N.GetTextId("EventPanel_TimeUp");
            }
            else
            {
                TimerText.text = specialEvent != null ? L10N.GetTimeLeftStringCompact(specialEvent.GetTimeLeft()) : null;
            }
        }

        private void OnCloseButton()
        {
            // RewardPending collects the reward and EventFailed collects the failure; an Active
            // event closes with nothing collected.
            switch (specialEvent.State)
            {
                case SpecialEventState.RewardPending:
                    specialEvent.CollectReward();
                    break;
                case SpecialEventState.EventFailed:
                    specialEvent.CollectFail();
                    break;
            }

            Close();
        }

        private void OnMainButton()
        {
            // The main button has no action of its own: it shares the close path, so it collects
            // by state just the same.
            OnCloseButton();
        }
    }
}
