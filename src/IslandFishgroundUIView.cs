/*
 * Shows a world-space status overlay for one fishground of a spot. It displays the state text, a
 * countdown with a skip button while fishing or recovering, and a collect button when a reward
 * waits. SetProperties binds the fishground and subscribes to its updates, which redraw the whole
 * view. The per-second tick refreshes only the countdown and skip cost.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Zenject;

namespace Briletec
{
	public class IslandFishgroundUIView : UIView
	{
		[Inject]
		private SpotService spotService;
		[Inject]
		private TimerService timerService;
		[Inject]
		private FishgroundCollectShipSignal fishgroundCollectShipSignal;

		public GameObject LayerTimer;
		public GameObject LayerCollect;

		public TextMeshProUGUI StateText;
		public TextMeshProUGUI TimeText;

		public CostLabelButton SkipButton;
		public Button CollectButton;

		private SpotVO spotVO;
		private FishgroundVO fishgroundVO;

		private void Awake()
		{
			this.SkipButton.onClick.AddListener(this.OnSkipButton);
			this.CollectButton.onClick.AddListener(this.OnCollectButton);
			// The canvas renders with the main camera, so a camera tagged MainCamera must exist
			// when this awakes.
			this.GetComponent<Canvas>().worldCamera = Camera.main;
		}

		public void SetProperties(int spotId, int fishgroundId)
		{
			this.spotVO = this.spotService.GetSpot(spotId);

			this.fishgroundVO = this.spotVO.GetFishground(fishgroundId);
			this.fishgroundVO.ValuesUpdated += this.OnFishgroundUpdated;

			this.EnableView();
		}

		private void OnDestroy()
		{
			// Unsubscribing happens here rather than in DisableView, so updates keep arriving
			// while the object is inactive.
			this.fishgroundVO.ValuesUpdated -= this.OnFishgroundUpdated;
		}

		private void OnEnable()
		{
			this.EnableView();
		}

		public override void EnableView()
		{
			this.StartUpdateEverySecond();
			this.RefreshView();
		}

		protected override void DisableView()
		{
			this.StopUpdateEverySecond();
		}

		private void OnFishgroundUpdated(FishgroundVO fishgroundVO)
		{
			this.RefreshView();
		}

		protected override void OnUpdateEverySecond()
		{
			this.UpdateTimeText();
		}

		private void RefreshView()
		{
			// OnEnable can run before SetProperties assigns the fishground, so the view stays
			// blank until then.
			if (this.fishgroundVO == null)
			{
				return;
			}

			// Both layers are hidden first. FREE then shows only the state text, and each other
			// state turns on exactly one layer.
			this.LayerTimer.SetActive(false);
			this.LayerCollect.SetActive(false);

			this.StateText.text = this.stringFactory.GetFishgrondStateString(this.fishgroundVO.FishgroundState);

			switch (this.fishgroundVO.FishgroundState)
			{
				case FishgroundStateEnum.FREE:
					break;
				case FishgroundStateEnum.FISHING:
				case FishgroundStateEnum.RECOVERING:
					this.LayerTimer.SetActive(true);
					this.UpdateTimeText();
					break;
				case FishgroundStateEnum.COLLECT_REWARD:
					this.LayerCollect.SetActive(true);
					break;
			}
		}

		private void UpdateTimeText()
		{
			switch (this.fishgroundVO.FishgroundState)
			{
				case FishgroundStateEnum.RECOVERING:
				case FishgroundStateEnum.FISHING:
					TimerVO timerVO = this.timerService.GetTimer(this.fishgroundVO.TimerId);

					if (timerVO != null)
					{
						this.TimeText.text = timerVO.GetTimeLeftStringFull();
						// The skip cost is recomputed every second from the remaining minutes, so
						// the price shown follows the timer.
						this.SkipButton.SetCost(this.spotService.GetSkipHcCostFishground((float)timerVO.GetTimeLeft().TotalMinutes), CurrencyType.HC, L10N.GetTextId("Common_Skip"));
					}
					break;
			}
		}

		private void OnSkipButton()
		{
			switch (this.fishgroundVO.FishgroundState)
			{
				case FishgroundStateEnum.FISHING:
				case FishgroundStateEnum.RECOVERING:
					this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.SkipFishgroundPopup, new SkipFishgroundPopupProperties(this.fishgroundVO)));
					break;
			}
		}

		private void OnCollectButton()
		{
			this.fishgroundCollectShipSignal.Fire(this.fishgroundVO);
		}
	}
}
