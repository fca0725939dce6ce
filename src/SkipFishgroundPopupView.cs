/*
 * The popup is bound to one fishground in SetProperties. While it is enabled, it refreshes every
 * second from that fishground's timer: it shows the time left and recomputes the HC skip cost from
 * the remaining minutes. Once the timer no longer exists, it closes itself. Skipping closes the
 * popup and fires the fishing or the recovery skip signal, depending on the fishground's state at
 * the moment of the tap.
 */
using TMPro;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Offers to skip a fishground's fishing or recovery time for HC; the price follows the
    /// minutes left, as the skip handlers compute it.
    /// </summary>
    public class SkipFishgroundPopupView : PopupView
    {
        public TextMeshProUGUI TimeText;
        public CostLabelButton SkipButton;
        public Button CloseButton;

        [Inject] private SpotService spotService;
        [Inject] private TimerService timerService;
        [Inject] private FishgroundSkipFishingSignal fishgroundSkipFishingSignal;
        [Inject] private FishgroundSkipRecoverySignal fishgroundSkipRecoverySignal;

        private FishgroundVO fishgroundVO;

        private void Awake()
        {
            viewName = PopupNameEnum.SkipFishgroundPopup.ToString();

            SkipButton.onClick.AddListener(OnSkipButton);
            CloseButton.onClick.AddListener(Close);
        }

        public override void EnableView()
        {
            StartUpdateEverySecond();
        }

        protected override void DisableView()
        {
            StopUpdateEverySecond();
        }

        public override void SetProperties(IPopupProperties properties)
        {
            fishgroundVO = ((SkipFishgroundPopupProperties)properties).FishgroundVO;
            // Fills the time and cost labels right away instead of waiting for the first
            // per-second tick.
            OnUpdateEverySecond();
        }

        protected override void OnUpdateEverySecond()
        {
            // A null result means the timer has ended and been removed.
            TimerVO timerVO = timerService.GetTimer(fishgroundVO.TimerId);

            // The timer is gone once the time is over: nothing is left to skip.
            if (timerVO == null)
            {
                Close();
                return;
            }

            TimeText.text = timerVO.GetTimeLeftStringFull();
            // TotalMinutes keeps the fraction. For example, 2 minutes 30 seconds left passes 2.5f
            // to the cost function, so the price falls as the time runs down.
            SkipButton.SetCost(spotService.GetSkipHcCostFishground((float)timerVO.GetTimeLeft().TotalMinutes), CurrencyType.HC, L10N.GetTextId("Common_Skip"));
        }

        private void OnSkipButton()
        {
            // The state is read after closing. Any state other than FISHING or RECOVERING fires no
            // signal, but the popup has already closed.
            Close();

            if (fishgroundVO.FishgroundState == FishgroundStateEnum.FISHING)
            {
                fishgroundSkipFishingSignal.Fire(fishgroundVO);
            }
            else if (fishgroundVO.FishgroundState == FishgroundStateEnum.RECOVERING)
            {
                fishgroundSkipRecoverySignal.Fire(fishgroundVO);
            }
        }
    }
}
