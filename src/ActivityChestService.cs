/*
 * Runs two reward chests. The activity chest counts successful catches once the player reaches the
 * minimum level, capped at its target, and resets to zero when collected. The timed chest can be
 * collected whenever TimerService has no timer under its id. Collecting it starts a new timer
 * whose length depends on how many times it has been collected. RefreshRewards chooses both
 * chests' box ids by player level, at init and on every level-up.
 */
using System;
using Briletec.Persistence;
using Zenject;

namespace Briletec
{
    public class ActivityChestService : PersistentModel<ActivityChestServicePO>
    {
        /// <summary>
        /// This id is shared with TimerService, and the presence of that timer is the only thing
        /// blocking collection.
        /// </summary>
        private const string TimedChestTimerId = "TimedChest";

        [Inject] private ProductService productService;
        [Inject] private PlayerService playerService;
        [Inject] private TimerService timerService;
        [Inject] private TrackingService trackingService;

        [Inject] private CatchFishResultSignal catchFishResultSignal;
        [Inject] private LevelUpSignal levelUpSignal;

        [Inject] private ActivityChestUpdatedSignal activityChestUpdatedSignal;
        [Inject] private TimedChestUpdatedSignal timedChestUpdatedSignal;

        /// <summary>
        /// The fields are readonly, but RefreshRewards changes ItemId on these same instances, so
        /// anyone holding them sees the current tier.
        /// </summary>
        public readonly ProductItem ActivityChestReward = new ProductItem() {ItemType = ItemTypeEnum.GACHA_BOX};
        public readonly ProductItem TimedChestReward = new ProductItem() {ItemType = ItemTypeEnum.GACHA_BOX};

        public int ActivityChestCounter { get; private set; }
        public int ActivityChestTarget { get; private set; }

        private int timedChestCollectCounter;

        public void InitDefinitions()
        {
            ActivityChestTarget = BalancingValues.ACTIVITY_CHEST_TARGET;

            RefreshRewards();

            catchFishResultSignal.Listen(OnCatchFishResult);
            levelUpSignal.Listen(OnLevelUp);
        }


        private void OnCatchFishResult(CatchFishResultSignal.CatchFishResultVO catchFishResultVO)
        {
            // Below the minimum level, catches do not fill the chest.
            if (!playerService.IsAtLeastLevel(LevelRestrictions.MinLevelActivityChest))
            {
                return;
            }

            if (!catchFishResultVO.Success)
            {
                return;
            }

            // Capped at the target. For example, with target 10, an eleventh catch leaves the
            // counter at 10.
            ActivityChestCounter = Math.Min(ActivityChestCounter + 1, ActivityChestTarget);

            PersistModel();

            activityChestUpdatedSignal.Fire();
        }

        private void OnLevelUp()
        {
            RefreshRewards();
        }

        private void RefreshRewards()
        {
            // Tiers: a level at or below LOW gets the low boxes, at or below MID gets the mid
            // boxes, and anything higher gets the high boxes.
            if (playerService.PlayerLevel <= BalancingValues.RETENTION_CHEST_LEVEL_LOW)
            {
                ActivityChestReward.ItemId = BalancingValues.ACTIVITY_CHEST_REWARD_BOX_LOW;
                TimedChestReward.ItemId = BalancingValues.TIMED_CHEST_REWARD_BOX_LOW;
            }
            else if (playerService.PlayerLevel <= BalancingValues.RETENTION_CHEST_LEVEL_MID)
            {
                ActivityChestReward.ItemId = BalancingValues.ACTIVITY_CHEST_REWARD_BOX_MID;
                TimedChestReward.ItemId = BalancingValues.TIMED_CHEST_REWARD_BOX_MID;
            }
            else
            {
                ActivityChestReward.ItemId = BalancingValues.ACTIVITY_CHEST_REWARD_BOX_HIGH;
                TimedChestReward.ItemId = BalancingValues.TIMED_CHEST_REWARD_BOX_HIGH;
            }
        }

        public bool ActivityChestIsReadyToCollect()
        {
            return ActivityChestCounter >= ActivityChestTarget;
        }

        public void ActivityChestCollectReward()
        {
            if (!ActivityChestIsReadyToCollect())
            {
                return;
            }

            // The counter is reset before the reward is granted and saved.
            ActivityChestCounter = 0;

            productService.GrantProductItem(ActivityChestReward, true);

            PersistModel();

            activityChestUpdatedSignal.Fire();

            trackingService.TrackCollectActivityChest();
        }

        public bool TimedChestIsReadyToCollect()
        {
            // With no timer ever started, for example on a new save, the chest counts as ready.
            return !timerService.HasTimer(TimedChestTimerId);
        }

        public void TimedChestCollectReward()
        {
            if (!TimedChestIsReadyToCollect())
            {
                return;
            }

            // Incremented before GetNextWaitTime, so the first collection (0 to 1) reads
            // TIMED_CHEST_WAIT_TIMES[1].
            timedChestCollectCounter++;
            productService.GrantProductItem(TimedChestReward, true);

            PersistModel();

            timerService.AddTimer(TimedChestTimerId, GetNextWaitTime(), false);

            timedChestUpdatedSignal.Fire();

            trackingService.TrackCollectTimedChest();
        }

        private int GetNextWaitTime()
        {
            // Once the count reaches the array length, the wait stays at TIMED_CHEST_WAIT_TIME_MAX
            // instead of indexing past the end.
            if (timedChestCollectCounter >= BalancingValues.TIMED_CHEST_WAIT_TIMES.Length)
            {
                return BalancingValues.TIMED_CHEST_WAIT_TIME_MAX;
            }

            return BalancingValues.TIMED_CHEST_WAIT_TIMES[timedChestCollectCounter];
        }

        public TimerVO GetTimedChestTimerVO()
        {
            return timerService.GetTimer(TimedChestTimerId);
        }

        /// <summary>
        /// The timer itself is not part of this save data. Only the counters are restored here.
        /// </summary>
        public override void FillFromPO(ActivityChestServicePO po)
        {
            ActivityChestCounter = po.ActivityChestCounter;
            timedChestCollectCounter = po.TimedChestCollectCounter;
        }

        public override ActivityChestServicePO GetPO()
        {
            return new ActivityChestServicePO()
            {
                ActivityChestCounter = ActivityChestCounter,
                TimedChestCollectCounter = timedChestCollectCounter
            };
        }
    }
}
