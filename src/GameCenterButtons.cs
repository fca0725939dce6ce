/*
 * Three DefaultButton subclasses, each of which hides its own game object. The achievement and
 * scores buttons hide as soon as base Awake has run, and the leaderboard button hides whenever its
 * LeaderboardId is set.
 */
using UnityEngine.EventSystems;
using Zenject;

namespace Briletec
{
    public class GameCenterAchievementButton : DefaultButton
    {
        protected override void Awake()
        {
            base.Awake();
            gameObject.SetActive(false);
        }
    }

    public class GameCenterLeaderboardButton : DefaultButton
    {
        private LeaderboardId leaderboardId;
        public LeaderboardId LeaderboardId
        {
            get
            {
                return leaderboardId;
            }

            set
            {
                // Any assignment deactivates the button, even one that repeats the current id.
                leaderboardId = value;
                gameObject.SetActive(false);
            }
        }
    }

    public class GameCenterScoresButton : DefaultButton
    {
        protected override void Awake()
        {
            base.Awake();
            gameObject.SetActive(false);
        }
    }
}
