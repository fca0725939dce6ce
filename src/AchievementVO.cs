/*
 * Mutable record for one achievement: definition fields plus the Status and Counter progress.
 * IsComplete counts both REWARD_PENDING and COMPLETE as done, which removes the achievement from
 * the open list.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Briletec
{
    public class AchievementVO
    {
        public AchievementType AchievementType;
        public AchievementId AchievementId;
        public int TargetId;
        public int CounterTarget;
        public AchievementId PreConditionId;
        public ProductItem Reward;
        public AchievementStatusEnum Status;
        public int Counter;

        public bool IsComplete()
        {
            return Status == AchievementStatusEnum.COMPLETE || Status == AchievementStatusEnum.REWARD_PENDING;
        }
    }
}
