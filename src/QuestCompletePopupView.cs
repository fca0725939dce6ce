/*
 * Shows the description of the quest it was given and, on claim, closes itself and fires the claim
 * signal with that same quest. The properties are stored in SetProperties and read again only when
 * the claim button is tapped.
 */
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Shown when a spot quest reaches its target; claiming hands the quest to the claim handler.
    /// </summary>
    public class QuestCompletePopupView : PopupView
    {
        public TextMeshProUGUI QuestText;
        public Button ClaimButton;

        [Inject] private ClaimQuestRewardSignal claimQuestRewardSignal;

        private QuestCompletePopupProperties popupProperties;

        private void Awake()
        {
            viewName = PopupNameEnum.QuestCompletePopup.ToString();

            ClaimButton.onClick.AddListener(OnClaimButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            // Any other IPopupProperties type makes this cast throw an InvalidCastException.
            popupProperties = (QuestCompletePopupProperties)properties;
            QuestText.text = stringFactory.GetSpotQuestDescription(popupProperties.QuestVO);
        }

        private void OnClaimButton()
        {
            Close();

            // This reads popupProperties, so SetProperties must run before the first tap.
            claimQuestRewardSignal.Fire(popupProperties.QuestVO);
        }
    }
}
