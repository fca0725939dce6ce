/*
 * Timed chest entry that counts down to the next chest and lets the player collect it once it is
 * ready, using the activity chest service. EnableView subscribes to timed chest and player
 * updates, draws once and starts a per-second redraw; DisableView undoes all three and stops the
 * shake. Whether a timer exists decides the text: with one, the countdown and the next-in label
 * show; without one, the ready label shows.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class TimedChestItemView : UIView, IPointerClickHandler
    {
        public GameObject Highlight;
        public Image RewardImage;
        public TextMeshProUGUI ProgressText;
        public TextMeshProUGUI InfoText;

        [Inject] private TimedChestUpdatedSignal timedChestUpdatedSignal;
        [Inject] ActivityChestService activityChestService;
        [Inject] private ShowOverlayTextSignal showOverlayTextSignal;
        [Inject] PlayerService playerService;
        [Inject] PlayerUpdatedSignal playerUpdatedSignal;

        Tweener tween;

        /// <summary>
        /// This label never changes, so Awake sets it once and RefreshView only toggles its
        /// visibility.
        /// </summary>
        private void Awake()
        {
            this.InfoText.text = L10N.GetTextId("TimedChestPanel_NextIn");
        }

        public override void EnableView()
        {
            timedChestUpdatedSignal.Listen(OnTimedChestUpdated);
            playerUpdatedSignal.Listen(OnPlayerUpdated);

            RefreshReward();           
            RefreshView();

            StartUpdateEverySecond();
        }

        protected override void DisableView()
        {
            timedChestUpdatedSignal.Unlisten(OnTimedChestUpdated);
            playerUpdatedSignal.Unlisten(OnPlayerUpdated);

            KillTween();
            StopUpdateEverySecond();
        }
        
        /// <summary>
        /// Redraws the whole view every second, so the countdown moves and readiness is picked up
        /// without a signal.
        /// </summary>
        protected override void OnUpdateEverySecond()
        {
            RefreshView();
        }

        private void OnPlayerUpdated()
        {
            RefreshReward();
            RefreshView();
        }

        private void OnTimedChestUpdated()
        {
            RefreshView();
        }

        private void RefreshReward()
        {
            this.RewardImage.sprite = iconFactory.CreateItemIcon(activityChestService.TimedChestReward);
        }

        void RefreshView()
        {
            // Hides the item below the timed chest level.
            this.gameObject.SetActive(playerService.IsAtLeastLevel(LevelRestrictions.MinLevelTimedChest));

            TimerVO timerVO = activityChestService.GetTimedChestTimerVO();

            this.InfoText.gameObject.SetActive(timerVO != null);
            // A running timer shows its compact time left; with no timer, the ready label shows.
            this.ProgressText.text = timerVO != null ? timerVO.GetTimeLeftStringCompact() : L10N.GetTextId("ChestPanel_ReadyToCollect");
            

            // A shake starts only when the chest is ready and none is running; every other case
            // goes through KillTween, which does nothing when no tween exists.
            if (activityChestService.TimedChestIsReadyToCollect() && tween == null)
            {
                tween = RewardImage.transform.DOShakeRotation(1, new Vector3(0f, 0f, 25f), 10, 45, false).SetLoops(-1);
            }
            else
            {
                KillTween();
            }

            this.Highlight.SetActive(activityChestService.TimedChestIsReadyToCollect());
        }

        void KillTween()
        {
            if (tween != null)
            {
                tween.Kill();
                tween = null;
                RewardImage.transform.localRotation = Quaternion.identity;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (activityChestService.TimedChestIsReadyToCollect())
            {
                activityChestService.TimedChestCollectReward();
            }
            else
            {
                soundService.PlaySfx(SoundId.UI_Locked);
                
                // The remaining time in the red message is the full form of the chest's current
                // timer.
                TimerVO timerVO = activityChestService.GetTimedChestTimerVO();

                showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("OverlayText_ProductTimerRunning", timerVO.GetTimeLeftStringFull()), Color.red));
            }
        }
    }
}
