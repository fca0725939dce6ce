/*
 * Shows progress toward the activity chest and lets the player collect it when it is ready.
 * EnableView subscribes to chest and player updates and draws once. The handlers redraw through
 * RefreshView and RefreshReward, and DisableView unsubscribes and stops the shake. One looping
 * shake tween is kept in a field, so RefreshView can start it only once and KillTween can stop it
 * and straighten the icon.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace Briletec
{
    public class ActivityChestItemView : UIView, IPointerClickHandler
    {
        public GameObject Highlight;
        public Image RewardImage;
        public Slider Progressbar;
        public TextMeshProUGUI ProgressText;
        public TextMeshProUGUI InfoText;

        [Inject] private ActivityChestUpdatedSignal activityChestUpdatedSignal;
        [Inject] ActivityChestService activityChestService;
        [Inject] private ShowOverlayTextSignal showOverlayTextSignal;
        [Inject] PlayerService playerService;
        [Inject] PlayerUpdatedSignal playerUpdatedSignal;

        /// <summary>
        /// Looping shake on the reward icon while the chest is ready, or null when none is running;
        /// RefreshView checks it so a second tween is not stacked on the first.
        /// </summary>
        Tweener tween;

        public override void EnableView()
        {
            activityChestUpdatedSignal.Listen(OnActivityChestCounterUpdated);
            playerUpdatedSignal.Listen(OnPlayerUpdated);

            RefreshView();
            RefreshReward();
        }

        protected override void DisableView()
        {
            activityChestUpdatedSignal.Unlisten(OnActivityChestCounterUpdated);
            playerUpdatedSignal.Unlisten(OnPlayerUpdated);

            KillTween();
        }

        /// <summary>
        /// A player change can alter both the level gate and the reward, so both are redrawn; a
        /// chest counter update only needs RefreshView.
        /// </summary>
        private void OnPlayerUpdated()
        {
            RefreshView();
            RefreshReward();
        }

        private void OnActivityChestCounterUpdated()
        {
            RefreshView();
        }

        private void RefreshReward()
        {
            this.RewardImage.sprite = iconFactory.CreateItemIcon(activityChestService.ActivityChestReward);
        }

        private void RefreshView()
        {
            // Hides the whole item until the player reaches the activity chest level.
            this.gameObject.SetActive(playerService.IsAtLeastLevel(LevelRestrictions.MinLevelActivityChest));
            this.Progressbar.maxValue = activityChestService.ActivityChestTarget;
            this.Progressbar.value = activityChestService.ActivityChestCounter;
            // With counter 3 and target 10, the bar fills to 3 of 10 and both numbers go into the
            // counter text.
            this.ProgressText.text = L10N.GetTextId("Common_CounterWithMax", activityChestService.ActivityChestCounter, activityChestService.ActivityChestTarget);
            this.InfoText.text = activityChestService.ActivityChestIsReadyToCollect() ? L10N.GetTextId("ChestPanel_ReadyToCollect") : L10N.GetTextId("ActivityChestPanel_FishToOpen");

            // While the chest stays ready, a shake that is already running is left alone; once the
            // chest is not ready, the tween is killed.
            if (activityChestService.ActivityChestIsReadyToCollect() && tween == null)
            {
                // Each shake lasts one second and turns up to 25 degrees around z; SetLoops(-1)
                // repeats it until it is killed.
                tween = RewardImage.transform.DOShakeRotation(1, new Vector3(0f, 0f, 25f), 10, 45, false).SetLoops(-1);                
            }
            else if (!activityChestService.ActivityChestIsReadyToCollect())
            {
                KillTween();
            }

            this.Highlight.SetActive(activityChestService.ActivityChestIsReadyToCollect());
        }

        void KillTween()
        {
            if (tween != null)
            {
                tween.Kill();
                tween = null;
                // Resets the rotation so the icon does not stay tilted at whatever angle the shake
                // stopped.
                RewardImage.transform.localRotation = Quaternion.identity;
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (activityChestService.ActivityChestIsReadyToCollect())
            {
                activityChestService.ActivityChestCollectReward();
            }
            else
            {
                // When the chest is not ready, this plays the locked sound and shows a red overlay
                // message instead of collecting.
                soundService.PlaySfx(SoundId.UI_Locked);
                
                showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("ActivityChestPanel_BoxNotReady"), Color.red));
            }
        }
    }
}
