/*
 * Shows one quest's description, a progress counter capped at its target, a reward icon and a
 * reward button whose status mirrors the quest status. Pressing the button fires the claim signal
 * with whichever quest SetProperties last received.
 */
using System;
using TMPro;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// One spot quest: its task, progress and reward; the reward button claims a pending reward.
    /// </summary>
    public class SpotQuestListItemView : UIView
    {
        public TextMeshProUGUI DescriptionText;
        public TextMeshProUGUI ProgressText;
        public RewardButton RewardButton;

        [Inject] private ClaimQuestRewardSignal claimQuestRewardSignal;

        private QuestVO questVO;

        private void Awake()
        {
            // The listener is added once in Awake, while SetProperties may run many times on a
            // pooled item, so the handler reads the questVO field at click time instead of
            // capturing a quest.
            RewardButton.onClick.AddListener(OnRewardButton);
        }

        public void SetProperties(QuestVO questVO)
        {
            this.questVO = questVO;

            DescriptionText.text = stringFactory.GetSpotQuestDescription(questVO);
            int counter = questVO.Definiton.Counter;
            // The count is clamped to the target, so 7 done of a counter of 5 shows as 5 of 5.
            ProgressText.text = L10N.GetTextId("Common_CounterWithMax", Math.Min(questVO.Count, counter), counter);

            // A quest rewards a gacha box, otherwise the unlock of a fishground.
            if (questVO.Definiton.RewardGachaBox > 0)
            {
                RewardButton.SetReward(iconFactory.CreateGachaBoxIcon(questVO.Definiton.RewardGachaBox));
            }
            else
            {
                RewardButton.SetReward(iconFactory.CreateGenericIcon("Icon_Fishground"));
            }

            // A status outside these three cases leaves the button's previous status in place.
            switch (questVO.QuestStatus)
            {
                case QuestStatusEnum.OPEN:
                    RewardButton.SetStatus(RewardButton.Status.Open);
                    break;
                case QuestStatusEnum.REWARD_PENDING:
                    RewardButton.SetStatus(RewardButton.Status.RewardPending);
                    break;
                case QuestStatusEnum.COMPLETE:
                    RewardButton.SetStatus(RewardButton.Status.Complete);
                    break;
            }
        }

        private void OnRewardButton()
        {
            claimQuestRewardSignal.Fire(questVO);
        }
    }
}
