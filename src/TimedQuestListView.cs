/*
 * Shows a timed quest list's header, progress, reward and timer, and rebuilds its item rows from
 * the pool on each SetProperties call. The collect button passes the whole list to
 * TimedQuestService.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
	/// <summary>
	/// One timed quest list: its items, its progress, the time until it is replaced and the
	/// collect button for the list reward.
	/// </summary>
	public class TimedQuestListView : UIView
	{
		public TextMeshProUGUI HeaderText;
		public TextMeshProUGUI ProgressText;
		public TextMeshProUGUI TimerText;
		public Image RewardImage;
		public Button CollectButton;
		public GameObject ItemList;

		[Inject]
		private TimedQuestService timedQuestService;
		[Inject]
		private TimerService timerService;

		private TimedQuestListVO timedQuestListVO;

		private void Awake()
		{
			this.CollectButton.onClick.AddListener(() => this.timedQuestService.CollectReward(this.timedQuestListVO));
		}

		public void SetProperties(TimedQuestListVO timedQuestListVO)
		{
			this.timedQuestListVO = timedQuestListVO;

			// The text id is a fixed prefix followed by the category name, for example
			// TimedQuestCategory_DAILY_QUEST.
			this.HeaderText.text = L10N.GetTextId("TimedQuestCategory_" + timedQuestListVO.TimedQuestCategory);
			this.ProgressText.text = timedQuestListVO.GetQuestCountText();
			this.RewardImage.sprite = this.iconFactory.CreateItemIcon(timedQuestListVO.Reward);
			this.CollectButton.interactable = timedQuestListVO.QuestStatus == QuestStatusEnum.REWARD_PENDING;
			this.RefreshTimer();

			// Rows from a previous call go back to the pool first, so repeated calls do not stack
			// items.
			this.objectPool.ReturnAllPooledClildren(this.ItemList);
			foreach (TimedQuestItemVO timedQuestItemVO in timedQuestListVO.QuestList)
			{
				GameObject go = this.objectPool.GetPooledObject("ui", "TimedQuestListItem");
				go.transform.SetParent(this.ItemList.transform, false);
				go.GetComponent<TimedQuestListItemView>().SetProperties(timedQuestItemVO);
			}
		}

		/// <summary>
		/// Public so the timer text can update without rebuilding the rows; SetProperties must have
		/// run first, since it sets the list.
		/// </summary>
		public void RefreshTimer()
		{
			TimerVO timerVO = this.timerService.GetTimer(this.timedQuestListVO.TimerId);
			// A missing timer leaves the text empty.
			this.TimerText.text = timerVO == null ? null : timerVO.GetTimeLeftStringCompact();
		}
	}
}
