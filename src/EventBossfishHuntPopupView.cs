/*
 * Popup for a boss fish hunt event with two layers: a score layer with the catch counter,
 * countdown and leaderboard, and a reward layer reached from the main button. The main button
 * stays hidden until the player's own rank arrives from the leaderboard service. That rank decides
 * whether closing during RewardPending opens the reward popup. The event's ValuesUpdated event and
 * a once-per-second tick keep the counter and timer current between SetProperties and DisableView.
 */
namespace Briletec
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;
    using Zenject;

    public class EventBossfishHuntPopupView : PopupView
    {
        public GameObject LayerScore;
        public GameObject LayerReward;
        public Button CloseButton;
        public Button BuyBaitButton;
        public Button MainButton;
        private Image mainButtonImage;
        private TextMeshProUGUI mainButtonText;

        public TextMeshProUGUI TimerText;
        public TextMeshProUGUI CounterText;

        public LeaderBoardListWidget LeaderBoardListWidget;

        public Button CloseRewardLayerButton;
        public TextMeshProUGUI RankText;

        [Inject]
        private PlayFabLeaderboardService playFabLeaderboardService;

        private BossfishHuntEvent specialEvent;
        /// <summary>
        /// 0 means no rank is known yet; ranks shown and passed on start at 1.
        /// </summary>
        private int eventRank;

        private void Awake()
        {
            viewName = PopupNameEnum.EventBossfishHuntPopup.ToString();
            // Background taps are turned off, so closing goes through the buttons and
            // OnCloseButton's pending-reward check.
            CloseOnTapOnBackground = false;
            CloseButton.onClick.AddListener(this.OnCloseButton);
            mainButtonImage = MainButton.GetComponent<Image>();
            mainButtonText = MainButton.GetComponentInChildren<TextMeshProUGUI>();
            MainButton.onClick.AddListener(this.OnMainButton);
            BuyBaitButton.onClick.AddListener(this.OnBuyBaitButton);
            CloseRewardLayerButton.onClick.AddListener(this.OnCloseRewardLayerButton);
        }

        public override void SetProperties(IPopupProperties properties)
        {
            EventPopupProperties popupProperties = (EventPopupProperties)properties;
            specialEvent = (BossfishHuntEvent)popupProperties.SpecialEvent;
            specialEvent.ValuesUpdated += this.OnValuesUpdated;

            // Reset on every SetProperties, so a rank from an earlier opening is not reused before
            // this event's board loads.
            RankText.text = string.Empty;
            eventRank = 0;

            // Hidden until OnLeaderbardLoaded gets a rank; after a failed load, or one for another
            // board, it stays hidden.
            MainButton.gameObject.SetActive(false);
            playFabLeaderboardService.LeaderbardLoaded += this.OnLeaderbardLoaded;
            LeaderBoardListWidget.SetProperties(specialEvent.LeaderboardId, "EventBossfishHunt_RankingListItem", "RankingListItemPoints");

            this.StartUpdateEverySecond();

            ShowScoreLayer();
            RefeshTimer();
            RefeshView();
        }

        private void OnLeaderbardLoaded(bool success, PlayFabLeaderboardVO playFabLeaderboardVO)
        {
            // The handler removes itself on the first result for any board, so later loads do not
            // change the rank.
            playFabLeaderboardService.LeaderbardLoaded -= this.OnLeaderbardLoaded;
            // OwnRank is zero-based, so adding 1 gives the displayed rank: OwnRank 0 becomes rank
            // 1. It is assigned only when this event's board loads.
            if (success && playFabLeaderboardVO != null && playFabLeaderboardVO.LeaderboardId == this.specialEvent.LeaderboardId)
            {
                eventRank = playFabLeaderboardVO.OwnRank + 1;
                RankText.text = L10N.FormatNumber(eventRank);
                MainButton.gameObject.SetActive(true);
            }
            else
            {
                RankText.text = string.Empty;
            }
        }

        private void ShowScoreLayer()
        {
            LayerScore.SetActive(true);
            LayerReward.SetActive(false);
        }

        private void ShowRewardLayer()
        {
            LayerScore.SetActive(false);
            LayerReward.SetActive(true);
        }

        private void OnValuesUpdated(SpecialEvent specialEvent)
        {
            this.RefeshView();
        }

        protected override void DisableView()
        {
            specialEvent.ValuesUpdated -= this.OnValuesUpdated;

            this.StopUpdateEverySecond();
        }

        /// <summary>
        /// Runs once per second between StartUpdateEverySecond and StopUpdateEverySecond. Only the
        /// timer is redrawn here; the counter waits for ValuesUpdated.
        /// </summary>
        protected override void OnUpdateEverySecond()
        {
            this.RefeshTimer();
        }

        private void RefeshView()
        {
            CounterText.text = L10N.FormatNumber(specialEvent.EventProgress.Count);

            // States other than Active and RewardPending keep the button's previous sprite and
            // text.
            switch (specialEvent.State)
            {
                case SpecialEventState.Active:
                    mainButtonImage.sprite = iconFactory.CreateGenericIcon("Button_Square_Blue");
                    mainButtonText.text = L10N.GetTextId("EventPopup_Button_ShowRewards");
                    break;
                case SpecialEventState.RewardPending:
                    mainButtonImage.sprite = iconFactory.CreateGenericIcon("Button_Square_Green");
                    mainButtonText.text = L10N.GetTextId("EventPopup_Button_RewardPending");
                    break;
            }
        }

        private void RefeshTimer()
        {
            // A negative time left shows the time-up text instead of a countdown.
            if (specialEvent.GetTimeLeft().TotalSeconds < 0)
            {
                TimerText.text = L10N.GetTextId("EventPanel_TimeUp");
            }
            else
            {
                TimerText.text = specialEvent != null ? L10N.GetTimeLeftStringCompact(specialEvent.GetTimeLeft()) : null;
            }
        }

        private void OnCloseButton()
        {
            // Only a pending reward with a known rank opens the reward popup, and the popup then
            // closes in every case. With OwnRank 4, the reward popup gets rank 5.
            switch (specialEvent.State)
            {
                case SpecialEventState.RewardPending:
                    if (eventRank > 0)
                    {
                        this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.EventBossfishHuntRewardPopup, new EventBossfishHuntRewardPopupProperties(specialEvent, eventRank)));
                    }
                    break;
                default:
                    break;
            }

            Close();
        }

        private void OnBuyBaitButton()
        {
            this.openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.BuyBaitPopup, new BuyBaitPopupProperties(BalancingValues.BAIT_ID_BOSSFISH)));
        }

        private void OnMainButton()
        {
            // While Active the main button only switches to the reward layer; in any other state
            // it acts like the close button.
            switch (specialEvent.State)
            {
                case SpecialEventState.Active:
                    ShowRewardLayer();
                    break;
                default:
                    OnCloseButton();
                    break;
            }
        }

        /// <summary>
        /// Returns from the reward layer to the score layer without closing.
        /// </summary>
        private void OnCloseRewardLayerButton()
        {
            ShowScoreLayer();
        }
    }
}
