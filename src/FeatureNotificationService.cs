using Zenject;

namespace Briletec
{
    /// <summary>
    /// Brings the quests of the unlocked spots up to date with the loaded spot counters once all
    /// services run: open quests are recounted, and quests already met become reward pending and
    /// get their notification.
    /// </summary>
    public class FeatureNotificationService
    {
        [Inject] private SpotService spotService;
        [Inject] private QuestService questService;

        public void InitialNotificationsCheck()
        {
            foreach (var spotVO in spotService.GetUnlockedSpots())
            {
                questService.UpdateSpotQuests(spotVO);
            }
        }
    }
}
