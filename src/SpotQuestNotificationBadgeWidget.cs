/*
 * Shows how many quest rewards of one spot wait to be claimed. It refreshes when SpotId is set,
 * when the object is enabled, and on each QUEST_UPDATED notification received while listening.
 */
using TMPro;
using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Badge with the number of quest rewards of a spot waiting to be claimed; hidden at zero.
    /// </summary>
    public class SpotQuestNotificationBadgeWidget : UIView
    {
        public GameObject Badge;
        public TextMeshProUGUI CountText;

        [Inject] private InGameNotificationService inGameNotificationService;
        [Inject] private NotificationUpdateSignal notificationUpdateSignal;

        private int spotId;

        public int SpotId
        {
            get => spotId;
            set
            {
                spotId = value;
                // Refreshes at once, so a reused badge does not keep the previous spot's count.
                RefreshView();
            }
        }

        private void OnEnable()
        {
            // Listening starts here and stops in DisableView; the handler ignores other
            // notification types.
            notificationUpdateSignal.Listen(OnNotificationUpdate);
            RefreshView();
        }

        protected override void DisableView()
        {
            notificationUpdateSignal.Unlisten(OnNotificationUpdate);
        }

        private void OnNotificationUpdate(NotificationUpdateSignal.Parameter parameter)
        {
            if (parameter.InGameNotificationType == InGameNotificationType.QUEST_UPDATED)
            {
                RefreshView();
            }
        }

        private void RefreshView()
        {
            int pendingRewards = inGameNotificationService.GetPendingQuestRewardCount(spotId);
            Badge.SetActive(pendingRewards > 0);
            // The text is set even while the badge is hidden, so it is current when the badge
            // turns on.
            CountText.text = L10N.FormatNumber(pendingRewards);
        }
    }
}
