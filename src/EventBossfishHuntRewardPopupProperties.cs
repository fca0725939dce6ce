/*
 * Passes the boss fish hunt event and the player's one-based rank to the reward popup, which shows
 * the rank and claims with it.
 */
namespace Briletec
{
    public class EventBossfishHuntRewardPopupProperties : IPopupProperties
    {
        public readonly BossfishHuntEvent BossfishHuntEvent;
        public readonly int Rank;

        public EventBossfishHuntRewardPopupProperties(BossfishHuntEvent bossfishHuntEvent, int rank)
        {
            BossfishHuntEvent = bossfishHuntEvent;
            this.Rank = rank;
        }
    }
}
