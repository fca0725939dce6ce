/*
 * Lists the active special events that are marked for the event panel, using pooled item views.
 * While enabled it listens for event updates and rebuilds the whole list on each one.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class EventPanelView : PanelView
    {
        public GameObject EventItemContainer;

        [Inject] SpecialEventsService specialEventsService;
        [Inject] SpecialEventsUpdatedSignal specialEventsUpdatedSignal;

        private void Awake()
        {
            viewName = PanelNameEnum.EventPanel.ToString();
        }

        public override void EnableView()
        {
            specialEventsUpdatedSignal.Listen(OnSpecialEventsUpdated);
            RefreshView();
        }

        private void OnSpecialEventsUpdated()
        {
            RefreshView();
        }

        protected override void DisableView()
        {
            specialEventsUpdatedSignal.Unlisten(OnSpecialEventsUpdated);
        }

        private void RefreshView()
        {
            // Returns every existing item to the pool first, so each rebuild starts empty and
            // events that have ended disappear.
            objectPool.ReturnAllPooledClildren(EventItemContainer);

            foreach (SpecialEvent specialEvent in specialEventsService.ActiveEvents)
            {
                if (specialEvent.ShowInEventPanel)
                {
                    GameObject obj = objectPool.GetPooledObject("ui", "EventPanelItem");
                    // Passing worldPositionStays false keeps the pooled item's local layout under
                    // the container.
                    obj.transform.SetParent(EventItemContainer.transform, false);
                    EventPanelItemView itemView = obj.GetComponent<EventPanelItemView>();

                    itemView.SetProperties(specialEvent);
                }
            }
        }
    }
}
