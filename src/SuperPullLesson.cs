/*
 * Teaches the super-pull booster during a catch fight. CanBeActivated requires a running catch
 * fight, the booster still locked, an active spot with a definition id of at least 103, and an
 * EPIC fish in the fight. Once started, booster use, catch fight start and catch-mode popup close
 * each advance the step from SUPERPULL_INTRODUCTION to SUPERPULL_DONE. Entering the activate step
 * pauses the fight and grants one unlocked booster. The next step resumes the fight, and
 * SUPERPULL_DONE ends the lesson.
 */
namespace Briletec
{
    public class SuperPullLesson : AbstractLesson, ILesson
    {
        [Zenject.Inject] private UseBoosterSignal useBoosterSignal;
        [Zenject.Inject] private CatchFightStartedSignal catchFightStartedSignal;
        [Zenject.Inject] PauseCatchFightSignal pauseCatchFightSignal;
        [Zenject.Inject] PopupWasClosedSignal popupWasClosedSignal;

        [Zenject.Inject] BoosterService boosterService;
        [Zenject.Inject] GameplayModel gameplayModel;

        /// <summary>
        /// A no-op initial handler lets EndLesson raise the event without a null check.
        /// </summary>
        public event System.Action<ILesson> LessonFinished = (a) => { };

        public LessonType LessonType { get { return LessonType.BOOSTER_SUPERPULL; } }

        /// <summary>
        /// Returns False at the first failed check. Example: spot id 104 with an EPIC fish gives
        /// True; id 102 with an EPIC fish, or id 104 with a non-EPIC fish, gives False.
        /// </summary>
        public override ActivationResult CanBeActivated()
        {
            if (gameplayModel.CatchFight == null)
                return ActivationResult.False;

            // Once the booster is unlocked, this check always returns False.
            if (boosterService.GetBooster(BoosterType.SUPERPULL).IsUnocked)
                return ActivationResult.False;

            SpotVO spotVO = gameplayModel.ActiveSpotVO;
            if (spotVO == null)
                return ActivationResult.False;

            if (spotVO.Definition.Id >= 103)
            {
                FishVO fishVO = gameplayModel.CatchFightFishVO;
                if (fishVO.Rarity == RarityEnum.EPIC)
                    return ActivationResult.True;
            }

            return ActivationResult.False;
        }

        public void StartLesson()
        {
            useBoosterSignal.Listen(OnUseBooster);
            catchFightStartedSignal.Listen(OnCatchFightStarted);
            popupWasClosedSignal.Listen(OnPopupWasClosed);

            ChangeLessonStep(LessonStep.SUPERPULL_INTRODUCTION);
        }

        /// <summary>
        /// Closing the catch mode popup advances from any step.
        /// </summary>
        private void OnPopupWasClosed(PopupWasClosedSignal.Parameter parameter)
        {
            if (parameter.ViewName == PopupNameEnum.CatchModePopup.ToString())
            {
                NextLessonStep();
            }
        }

        public void EndLesson()
        {
            useBoosterSignal.Unlisten(OnUseBooster);
            catchFightStartedSignal.Unlisten(OnCatchFightStarted);
            popupWasClosedSignal.Unlisten(OnPopupWasClosed);

            LessonFinished(this);
        }

        private void OnUseBooster(UseBoosterSignal.Parameter parameter)
        {
            switch (parameter.BoosterType)
            {
                case BoosterType.SUPERPULL:
                    NextLessonStep();
                    break;
            }
        }

        /// <summary>
        /// Advances on every catch fight start, with no step check.
        /// </summary>
        private void OnCatchFightStarted()
        {
            NextLessonStep();
        }

        protected override void OnLessonStepChanged()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SUPERPULL_INTRODUCTION:
                    ShowTutorialPanel();
                    break;

                // Pauses the fight before granting and unlocking one booster, so play is held
                // while the panel is shown; the unpause is sent on entering
                // SUPERPULL_ACTIVATE_BOOSTER_DONE.
                case LessonStep.SUPERPULL_ACTIVATE_BOOSTER:
                    pauseCatchFightSignal.Fire((new PauseCatchFightSignal.Parameter(true)));
                    boosterService.AddBooster(BoosterType.SUPERPULL, 1);
                    boosterService.UnlockBooster(BoosterType.SUPERPULL);
                    ShowTutorialPanel();
                    break;

                case LessonStep.SUPERPULL_ACTIVATE_BOOSTER_DONE:
                    pauseCatchFightSignal.Fire((new PauseCatchFightSignal.Parameter(false)));
                    break;

                case LessonStep.SUPERPULL_DONE:
                    EndLesson();
                    break;

            }
        }

        /// <summary>
        /// SUPERPULL_DONE has no case, so a call after the lesson has ended changes nothing.
        /// </summary>
        public void NextLessonStep()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SUPERPULL_INTRODUCTION:
                    ChangeLessonStep(LessonStep.SUPERPULL_START_CATCH);
                    break;

                case LessonStep.SUPERPULL_START_CATCH:
                    ChangeLessonStep(LessonStep.SUPERPULL_ACTIVATE_BOOSTER);
                    break;

                case LessonStep.SUPERPULL_ACTIVATE_BOOSTER:
                    ChangeLessonStep(LessonStep.SUPERPULL_ACTIVATE_BOOSTER_DONE);
                    break;

                case LessonStep.SUPERPULL_ACTIVATE_BOOSTER_DONE:
                    ChangeLessonStep(LessonStep.SUPERPULL_DONE);
                    break;
            }
        }
    }
}
