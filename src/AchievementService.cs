/*
 * Keeps achievement definitions and their progress, saved through PersistentModel. InitDefinitions
 * builds the dictionary from AchievementGenerator, and FillFromPO only overlays saved status and
 * counter onto ids already present, so definitions must be built before loading. Counters change
 * only through SetCounter and AddToCounter. Both act only on OPEN achievements, run CheckComplete,
 * fire AchievementUpdatedSignal and persist. Status moves from OPEN to REWARD_PENDING when the
 * target is reached, then to COMPLETE when CollectReward grants the reward.
 */
using System.Collections.Generic;
using System.Linq;
using Briletec.Persistence;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class AchievementService : PersistentModel<AchievementServicePO>
    {
        [Inject] private AchievementUpdatedSignal achievementUpdatedSignal;

        [Inject] private ProductService productService;

        [Inject] private TrackingService trackingService;

        /// <summary>
        /// InitDefinitions replaces this dictionary with a new instance, so references taken
        /// earlier keep pointing to the old one.
        /// </summary>
        public Dictionary<AchievementId, AchievementVO> AchievementList = new Dictionary<AchievementId, AchievementVO>();

        public void InitDefinitions()
        {
            AchievementGenerator achievementGenerator = new AchievementGenerator();
            AchievementList = achievementGenerator.GenerateAchievments();
        }

        public List<AchievementVO> GetOpenAchievements()
        {
            // Open means neither REWARD_PENDING nor COMPLETE, as defined by
            // AchievementVO.IsComplete.
            return AchievementList.Values.Where(achievementVO => !achievementVO.IsComplete()).ToList();
        }

        public int CompletedAchievementCount => AchievementList.Values.Count(a => a.IsComplete());

        public int TotalAchievementCount => AchievementList.Values.Count;

        /// <summary>
        /// Get the AchievementVO for the given AchievementId.
        /// </summary>
        public AchievementVO GetAchievementVO(AchievementId achievementId)
        {
            // An unknown id leaves achievementVO at its default, so the caller receives null.
            AchievementList.TryGetValue(achievementId, out var achievementVO);

            return achievementVO;
        }
        
        
        /// <summary>
        /// Returns if an achievement is supposed to be visible or not.
        /// Hidden achievements are those with a pre-condition.
        /// The achievement must have its pre-condition done in order
        /// to become visible.
        /// </summary>
        public bool IsVisible(AchievementVO achievementVO)
        {
            if (achievementVO.PreConditionId == AchievementId.NONE)
            {
                return true;
            }

            var preCondition = GetAchievementVO(achievementVO.PreConditionId);

            // A precondition id missing from the dictionary keeps the dependent achievement
            // hidden.
            return preCondition != null && preCondition.IsComplete();
        }

        public void SetCounter(AchievementVO achievementVO, int value)
        {
            // If the value is unchanged, the method returns early and skips the signal and the
            // save.
            if (achievementVO.Status != AchievementStatusEnum.OPEN || achievementVO.Counter == value)
            {
                return;
            }

            achievementVO.Counter = value;
            CheckComplete(achievementVO);

            achievementUpdatedSignal.Fire(achievementVO);

            PersistModel();
        }

        public void AddToCounter(AchievementVO achievementVO, int value)
        {
            if (achievementVO.Status != AchievementStatusEnum.OPEN)
            {
                return;
            }

            achievementVO.Counter += value;
            CheckComplete(achievementVO);

            achievementUpdatedSignal.Fire(achievementVO);

            PersistModel();
        }

        private void CheckComplete(AchievementVO achievementVO)
        {
            // The counter is clamped to the target. For example, with target 10 and counter 12, it
            // becomes 10. Tracking fires once per achievement, because the status leaves OPEN and
            // both counter methods require OPEN.
            if (achievementVO.Counter >= achievementVO.CounterTarget)
            {
                achievementVO.Status = AchievementStatusEnum.REWARD_PENDING;
                achievementVO.Counter = achievementVO.CounterTarget;

                trackingService.TrackCompleteAchievement(achievementVO.AchievementId);
            }
        }

        public void CollectReward(AchievementVO achievementVO)
        {
            if (achievementVO.Status != AchievementStatusEnum.REWARD_PENDING)
            {
                return;
            }

            // The status changes before the reward is granted, and only REWARD_PENDING passes the
            // guard, so a second call cannot grant the reward again.
            achievementVO.Status = AchievementStatusEnum.COMPLETE;

            productService.GrantProductItem(achievementVO.Reward, true);

            achievementUpdatedSignal.Fire(achievementVO);

            PersistModel();
        }

        public int GetPendingAchievements()
        {
            // Counts achievements whose reward is waiting to be collected.
            return AchievementList.Values.Count(a => a.Status == AchievementStatusEnum.REWARD_PENDING);
        }

        public override AchievementServicePO GetPO()
        {
            var achievementServicePO = new AchievementServicePO();
            foreach (AchievementVO achievementVO in AchievementList.Values)
            {
                // Only achievements with a positive counter are saved. The rest keep their
                // generated state on load.
                if (achievementVO.Counter <= 0)
                {
                    continue;
                }

                var achievementPO = new AchievementPO()
                {
                    Id = (int) achievementVO.AchievementId,
                    Status = (int) achievementVO.Status,
                    Counter = achievementVO.Counter
                };
                achievementServicePO.AchievementLists.Add(achievementPO);
            }


            return achievementServicePO;
        }

        public override void FillFromPO(AchievementServicePO po)
        {
            foreach (AchievementPO achievementPO in po.AchievementLists)
            {
                // Saved ids that have no generated definition are ignored.
                if (!AchievementList.TryGetValue((AchievementId) achievementPO.Id, out AchievementVO achievementVO))
                {
                    continue;
                }

                // The stored ints are cast straight back to the status enum, without a range
                // check.
                achievementVO.Status = (AchievementStatusEnum) achievementPO.Status;
                achievementVO.Counter = achievementPO.Counter;
            }
        }
    }
}
