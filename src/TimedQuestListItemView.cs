/*
 * Fills one quest row from a TimedQuestItemVO, and passes a collect press to TimedQuestService
 * with the item that was last set.
 */
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	/// <summary>
	/// One timed quest: what to do, how far it is, its reward and the button to collect it.
	/// </summary>
	public class TimedQuestListItemView : UIView
	{
		public TextMeshProUGUI DescriptionText;
		public TextMeshProUGUI CounterText;
		public Image RewardImage;
		public TextMeshProUGUI RewardAmountText;
		public Button CollectButton;

		[Inject]
		private TimedQuestService timedQuestService;

		private TimedQuestItemVO timedQuestItemVO;

		private void Awake()
		{
			// The lambda reads the field at click time, so a pooled row reused for another quest
			// collects that quest's reward.
			this.CollectButton.onClick.AddListener(() => this.timedQuestService.CollectReward(this.timedQuestItemVO));
		}

		public void SetProperties(TimedQuestItemVO timedQuestItemVO)
		{
			this.timedQuestItemVO = timedQuestItemVO;

			this.DescriptionText.text = this.stringFactory.GetTimedQuestDescription(timedQuestItemVO);
			this.CounterText.text = timedQuestItemVO.GetCounterTextString();
			this.RewardImage.sprite = this.iconFactory.CreateItemIcon(timedQuestItemVO.Reward);
			this.RewardAmountText.text = L10N.FormatNumber(timedQuestItemVO.Reward.Amount);
			// Collecting is possible only while the reward is pending, not while the quest is open
			// or complete.
			this.CollectButton.interactable = timedQuestItemVO.QuestStatus == QuestStatusEnum.REWARD_PENDING;
		}
	}
}
