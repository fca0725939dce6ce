/*
 * One entry in the event panel: it shows the event's icon and a status line that is redrawn every
 * second, and opens the event's popup on click. SetProperties binds the event and starts the
 * per-second updates, and DisableView stops them. Both RefeshItem and the click handler branch on
 * the event's current state.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class EventPanelItemView : UIView, IPointerClickHandler
    {
        public Image EventIcon;
        public TextMeshProUGUI TimerText;
        SpecialEvent specialEvent;

        /// <summary>
        /// Must run before any refresh or click, because both read specialEvent.State.
        /// </summary>
        public void SetProperties(SpecialEvent specialEvent)
        {
            this.specialEvent = specialEvent;

            this.EventIcon.sprite = iconFactory.CreateGenericIcon(specialEvent.PanelIcon);
            RefeshItem();
            StartUpdateEverySecond();
        }

        protected override void DisableView()
        {
            StopUpdateEverySecond();
        }

        protected override void OnUpdateEverySecond()
        {
            RefeshItem();
        }

        private void RefeshItem()
        {
            // Active shows the compact time left, the two finished states show a fixed label, and
            // Inactive clears the text; any other state leaves the text as it was.
            switch (specialEvent.State)
            {
                case SpecialEventState.Inactive:
                    this.TimerText.text = null;
                    break;
                case SpecialEventState.Active:
                    this.TimerText.text = specialEvent != null ? L10N.GetTimeLeftStringCompact(specialEvent.GetTimeLeft()) : null;
                    break;
                case SpecialEventState.RewardPending:
                    this.TimerText.text = L10N.GetTextId("EventPanel_Complete");
                    break;
                case SpecialEventState.EventFailed:
                    this.TimerText.text = L10N.GetTextId("EventPanel_TimeUp");
                    break;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            switch (specialEvent.State)
            {
                case SpecialEventState.Inactive:
                    break;
                case SpecialEventState.Active:
                case SpecialEventState.RewardPending:
                case SpecialEventState.EventFailed:
                    // An event without a panel popup does nothing on click, not even the sound.
                    if (specialEvent.PanelPopup != PopupNameEnum.None)
                    {
                        soundService.PlaySfx(SoundId.UI_Generic);
                        this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(specialEvent.PanelPopup, new EventPopupProperties(specialEvent)));
                    }
                    break;
            }
        }
    }
}
