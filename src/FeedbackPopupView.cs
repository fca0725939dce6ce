/*
 * Asks the player for feedback with two buttons. Each button records the answer through the
 * tracking service and closes the popup; only the yes button then opens the survey through the
 * social service.
 */
using UnityEngine.UI;
using Zenject;
namespace Briletec
{
    public class FeedbackPopupView : PopupView
    {
        public Button YesButton;
        public Button NoButton;

        [Inject]
        TrackingService trackingService;
        [Inject]
        SocialService socialService;

        private void Awake()
        {
            this.viewName = PopupNameEnum.FeedbackPopup.ToString();
            this.CloseOnTapOnBackground = false;
            
            this.YesButton.onClick.AddListener(this.OnFeedbackButton);
            this.NoButton.onClick.AddListener(this.OnNoButton);
        }

        void OnFeedbackButton()
        {
            this.trackingService.TrackRatingFeedback(true);
            // The answer is tracked before the popup closes, and the survey opens only after it
            // has closed.
            this.Close();
            this.socialService.OpenSurvey();
        }
        
        void OnNoButton()
        {
            this.trackingService.TrackRatingFeedback(false);
            this.Close();
        }
    }
}
