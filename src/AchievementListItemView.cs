/*
 * One row of the achievement list. SetProperties keeps the AchievementVO and fills the texts,
 * reward icon and amount from it; the collect button, wired once in Awake, hands that kept VO to
 * AchievementService.CollectReward.
 */
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	/// <summary>
	/// One achievement: title, description, progress, reward and the button to collect it.
	/// </summary>
	public class AchievementListItemView : UIView
	{
		public TextMeshProUGUI TitleText;
		public TextMeshProUGUI DescriptionText;
		public TextMeshProUGUI CounterText;
		public Image RewardImage;
		public TextMeshProUGUI RewardAmountText;
		public Button CollectButton;

		[Inject] private AchievementService achievementService;

		private AchievementVO achievementVO;

		private void Awake()
		{
			// The lambda reads the field at click time, so a row refilled through SetProperties
			// collects its new achievement without rewiring.
			CollectButton.onClick.AddListener(() => achievementService.CollectReward(achievementVO));
		}

		public void SetProperties(AchievementVO achievementVO)
		{
			this.achievementVO = achievementVO;

			TitleText.text = stringFactory.GetAchievementTitle(achievementVO);
			DescriptionText.text = stringFactory.GetAchievementDescription(achievementVO);
			CounterText.text = L10N.GetTextId("Common_CounterWithMax", achievementVO.Counter, achievementVO.CounterTarget);
			RewardImage.sprite = iconFactory.CreateItemIcon(achievementVO.Reward);
			RewardAmountText.text = L10N.FormatNumber(achievementVO.Reward.Amount);
			// Only a pending reward can be collected.
			CollectButton.interactable = achievementVO.Status == AchievementStatusEnum.REWARD_PENDING;
		}
	}
}
