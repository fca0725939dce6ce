using Zenject;

namespace Briletec
{
    /// <summary>
    /// Tells the quest buttons when spot quests changed, so they show pending quest rewards.
    /// </summary>
    public class InGameNotificationService
    {
        [Inject] private QuestService questService;
        [Inject] private SpotQuestUpdatedSignal spotQuestUpdatedSignal;
        [Inject] private NotificationUpdateSignal notificationUpdateSignal;

        /// <summary>
        /// Runs once all services are up; the first notification refreshes what was shown before.
        /// </summary>
        public void Start()
        {
            spotQuestUpdatedSignal.Listen(OnSpotQuestUpdated);
            notificationUpdateSignal.Fire(new NotificationUpdateSignal.Parameter(InGameNotificationType.QUEST_UPDATED));
        }

        private void OnSpotQuestUpdated(QuestVO questVO)
        {
            notificationUpdateSignal.Fire(new NotificationUpdateSignal.Parameter(InGameNotificationType.QUEST_UPDATED));
        }

        /// <summary>
        /// Quests of the spot that are done but not yet claimed; 0 for a spot without quests.
        /// </summary>
        public int GetPendingQuestRewardCount(int spotId)
        {
            var questListVO = questService.GetQuestListForSpot(spotId);
            return questListVO == null ? 0 : questListVO.GetPendingQuestRewardCount();
        }
    }
}
