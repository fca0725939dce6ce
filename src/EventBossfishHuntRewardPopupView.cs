/*
 * Shows the player's final rank for a boss fish hunt event and claims the reward when the player
 * confirms.
 */
namespace Briletec
{
    using TMPro;
    using UnityEngine.UI;

    public class EventBossfishHuntRewardPopupView : PopupView
    {
        public Button OkButton;
        public TextMeshProUGUI RankText;

        private EventBossfishHuntRewardPopupProperties popupProperties;

        private void Awake()
        {
            viewName = PopupNameEnum.EventBossfishHuntRewardPopup.ToString();
            OkButton.onClick.AddListener(this.OnOkButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            this.popupProperties = (EventBossfishHuntRewardPopupProperties)properties;
            // The rank comes from the hunt popup, which passes it on only when it is above 0.
            this.RankText.text = L10N.FormatNumber(this.popupProperties.Rank);
        }

        /// <summary>
        /// The popup closes first, then the event's CollectReward runs with the same rank that was
        /// shown.
        /// </summary>
        public void OnOkButton()
        {
            Close();
            this.popupProperties.BossfishHuntEvent.CollectReward(this.popupProperties.Rank);
        }
    }
}
