/*
 * Turns gameplay events into achievement progress. Initialize subscribes to catch results and
 * equipment-set updates, and OnPerfectRun is a public entry point called directly. Each handler
 * gets the open achievements from AchievementService and, by achievement type, either adds to a
 * counter or sets it to an absolute value read from FishService. AchievementService handles
 * completion, persistence and update signals, so the handlers here only decide which achievements
 * an event affects.
 */
using Briletec.Persistence;
using Zenject;

namespace Briletec
{
    public class AchievementObserverService : IInitializable
    {
        [Inject] private AchievementService achievementService;
        [Inject] private FishService fishService;

        [Inject] private CatchFishResultSignal catchFishResultSignal;
        [Inject] private EquipmentSetUpdatedSignal equipmentSetUpdatedSignal;

        public void Initialize()
        {
            // Zenject calls Initialize through IInitializable after injection, so both signals are
            // already set when Listen runs.
            catchFishResultSignal.Listen(OnCatchFishResult);
            equipmentSetUpdatedSignal.Listen(OnEquipmentSetUpdated);
        }

        public void InitialAchievementsCheck()
        {
        }

        private void OnCatchFishResult(CatchFishResultSignal.CatchFishResultVO catchFishResultVO)
        {
            // Unsuccessful results, including the retry results fired during lessons, never
            // advance any achievement.
            if (!catchFishResultVO.Success)
            {
                return;
            }

            FishLevelItem fishLevelItem = catchFishResultVO.FishLevelItem;
            FishVO fishVO = fishLevelItem.FishVO;
            // Both totals are read once, before the loop. CatchFishHandler calls CountCatch before
            // firing the result signal, so these totals already include this catch.
            var fishCaughtCount = fishService.FishCaught();
            var fishDiscoveredCount = fishService.FishDiscovered();

            // GetOpenAchievements returns a new list, so an achievement that turns REWARD_PENDING
            // during the loop does not disturb the iteration.
            var openAchievements = achievementService.GetOpenAchievements();
            foreach (AchievementVO achievementVO in openAchievements)
            {
                switch (achievementVO.AchievementType)
                {
                    case AchievementType.CATCH_BOSSFISH:
                        // For boss achievements, TargetId holds a fish definition id.
                        if (achievementVO.TargetId == fishVO.Definition.Id)
                        {
                            achievementService.AddToCounter(achievementVO, 1);
                        }

                        break;

                    case AchievementType.CATCH_FISH_COUNT:
                        // The counter is set to the absolute total, not incremented. For example,
                        // with a target of 10 and 12 fish caught, CheckComplete clamps the counter
                        // to 10 and marks the achievement pending.
                        achievementService.SetCounter(achievementVO, fishCaughtCount);
                        break;

                    case AchievementType.CATCH_FISH_DIFFERENT:
                        achievementService.SetCounter(achievementVO, fishDiscoveredCount);
                        break;

                    case AchievementType.CATCH_FISH_RARITY:
                        // TargetId is compared with the integer value of the fish's RarityEnum.
                        if (achievementVO.TargetId == (int) fishVO.Rarity)
                        {
                            achievementService.AddToCounter(achievementVO, 1);
                        }

                        break;

                    case AchievementType.CATCH_FISH_SIZE:
                        if (achievementVO.TargetId == (int) fishLevelItem.FishSizeCategory)
                        {
                            achievementService.AddToCounter(achievementVO, 1);
                        }

                        break;

                    case AchievementType.COMPLETE_COLLECTION:
                        // The collection is only rechecked when the caught fish belongs to the
                        // target environment.
                        if (achievementVO.TargetId == (int) fishVO.Definition.EnvironmentCategory)
                        {
                            int lockedFish = fishService
                                .GetFishList((EnvironmentCategoryEnum) achievementVO.TargetId).FindAll(f =>
                                    !f.CollectionCard.IsUnlocked).Count;
                            // Progress is only set once no fish in that environment still has a
                            // locked collection card. With a CounterTarget of 1, this completes
                            // the achievement.
                            if (lockedFish == 0)
                            {
                                achievementService.SetCounter(achievementVO, 1);
                            }
                        }

                        break;
                }
            }
        }

        private void OnEquipmentSetUpdated(EquipmentSetVO equipmentSetVO)
        {
            var openAchievements = achievementService.GetOpenAchievements();
            foreach (AchievementVO achievementVO in openAchievements)
            {
                // Any set update for the matching environment sets the counter to 1.
                if (achievementVO.AchievementType != AchievementType.GET_SET ||
                    achievementVO.TargetId != (int) equipmentSetVO.EnvironmentCategory)
                {
                    continue;
                }

                achievementService.SetCounter(achievementVO, 1);
            }
        }

        public void OnPerfectRun()
        {
            // Every open PERFECT_RUN achievement gains one step per call.
            var openAchievements = achievementService.GetOpenAchievements();
            foreach (AchievementVO achievementVO in openAchievements)
            {
                if (achievementVO.AchievementType != AchievementType.PERFECT_RUN)
                {
                    continue;
                }

                achievementService.AddToCounter(achievementVO, 1);
            }
        }
    }
}
