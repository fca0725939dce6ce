using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Rating prompt: rate in the store, ask again later, or give feedback instead. Like the
    /// feedback popup, it waits for an answer and ignores background taps.
    /// </summary>
    public class RatingPopupView : PopupView
    {
        public Button RateButton;
        public Button LaterButton;
        public Button FeedbackButton;

        [Inject] private SocialService socialService;
        [Inject] private PlayerService playerService;
        [Inject] private TrackingService trackingService;

        private void Awake()
        {
            viewName = PopupNameEnum.RatingPopup.ToString();
            CloseOnTapOnBackground = false;

            RateButton.onClick.AddListener(OnRateButton);
            LaterButton.onClick.AddListener(OnLaterButton);
            FeedbackButton.onClick.AddListener(OnFeedbackButton);
        }

        private void OnRateButton()
        {
            // Marked as rated before the store opens, so the prompt never comes back.
            playerService.UserHasRated();
            trackingService.TrackRatingToStore(true);
            Close();
            socialService.OpenStoreRating();
        }

        private void OnLaterButton()
        {
            trackingService.TrackRatingToStore(false);
            Close();
        }

        private void OnFeedbackButton()
        {
            Close();
            openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.FeedbackPopup));
        }
    }
}
