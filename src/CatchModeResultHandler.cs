using UnityEngine;
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Routes the outcome of a catch fight. Success only opens the success popup. On failure, it
    /// increments LostCounter and refreshes lessons, then picks a path by the current lesson step:
    /// most tutorial catch steps fire a failed, retrying result directly, the second-spot boss step
    /// fires a failed CatchFishSignal and advances the lesson, and any other step opens the failure
    /// popup.
    /// </summary>
    public class CatchModeResultHandler
    {
        [Inject] private LessonService lessonService;
        [Inject] private GameplayModel gameplayModel;
        [Inject] private OpenPopupSignal openPopupSignal;

        [Inject] private CatchFishSignal catchFishSignal;
        [Inject] private CatchFishResultSignal catchFishResultSignal;

        public void Execute(CatchModeResultSignal.Parameter parameter)
        {
            if (parameter.CatchFightResult == CatchFightResult.Success)
            {
                openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.CatchSuccessfulPopup,
                    new CatchSuccessfulPopupProperties(parameter.FishLevelItem)));
            }
            else
            {
                gameplayModel.LostCounter++;

                // Lessons are checked before the switch, so CurrentLessonStep reflects this loss.
                lessonService.CheckLessons();

                switch (lessonService.CurrentLessonStep)
                {
                    case LessonStep.SECOND_SPOT_FISH_1_CATCH:
                    case LessonStep.FIRST_SPOT_FISH_1_CATCH:
                    case LessonStep.FIRST_SPOT_FISH_2_CATCH:
                    case LessonStep.THIRD_SPOT_BOSSFISH_CATCH:
                    case LessonStep.SUPERPULL_INTRODUCTION:
                    case LessonStep.SLOWMO_INTRODUCTION:
                        // This goes straight to the result signal with success false and retry
                        // true, so no catch is counted or tracked here. Listeners that need a
                        // success ignore it.
                        catchFishResultSignal.Fire(
                            new CatchFishResultSignal.CatchFishResultVO(parameter.FishLevelItem, false, true));
                        break;
                    case LessonStep.SECOND_SPOT_BOSSFISH_CATCH:
                        catchFishSignal.Fire(
                            new CatchFishSignal.Parameter(parameter.FishLevelItem, false, false));

                        // The lesson advances only after the failed catch has been sent.
                        lessonService.NextLessonStep();
                        break;

                    default:
                        openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.CatchFailedPopup,
                            new CatchFailedPopupProperties(parameter.FishLevelItem, parameter.CatchFightResult)));
                        break;
                }
            }
        }
    }
}
