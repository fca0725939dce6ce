/*
 * Decides whether to ask the player for a rating. It never asks after the player has rated or once
 * a prompt has been shown this session. The number of earlier prompts selects which level
 * restriction must be met, and from the fourth prompt on, nothing is shown.
 */
using Zenject;

namespace Briletec
{
    public class CheckShowRatingPopupHandler
    {
        [Inject] private PlayerService playerService;
        [Inject] private SocialService socialService;

        public void Execute()
        {
            if (playerService.HasRated)
            {
                return;
            }

            if (playerService.RateMeShownThisSession)
            {
                return;
            }

            // For example, with one earlier prompt the player must be at least at
            // SecondLevelRatingPromt. A count of 3 or more matches no case.
            switch (playerService.RateMeShownCount)
            {
                case 0:
                    if (playerService.IsAtLeastLevel(LevelRestrictions.FirstLevelRatingPromt))
                    {
                        ShowRatePopup();
                    }

                    break;
                case 1:
                    if (playerService.IsAtLeastLevel(LevelRestrictions.SecondLevelRatingPromt))
                    {
                        ShowRatePopup();
                    }

                    break;
                case 2:
                    if (playerService.IsAtLeastLevel(LevelRestrictions.ThirdLevelRatingPromt))
                    {
                        ShowRatePopup();
                    }

                    break;
            }
        }

        private void ShowRatePopup()
        {
            // The prompt is recorded before it is shown, which sets the session flag checked
            // above.
            playerService.RateMeShown();

            socialService.ShowRatingPopup();
        }
    }
}
