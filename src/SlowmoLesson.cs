/*
 * Teaches the slow-motion booster during a catch fight. CanBeActivated always returns False, so
 * this check never lets the lesson start. Once started, it subscribes to booster use, catch fight
 * start and popup close, and walks the steps from SLOWMO_INTRODUCTION to SLOWMO_DONE. Entering the
 * activate step pauses the fight and grants and unlocks one booster. The next step resumes the
 * fight, and SLOWMO_DONE ends the lesson.
 */
using System;

namespace Briletec
{
    public class SlowmoLesson : AbstractLesson, ILesson
    {
        [Zenject.Inject] private UseBoosterSignal useBoosterSignal;
        [Zenject.Inject] private CatchFightStartedSignal catchFightStartedSignal;
        [Zenject.Inject] PauseCatchFightSignal pauseCatchFightSignal;
        [Zenject.Inject] PopupWasClosedSignal popupWasClosedSignal;

        [Zenject.Inject] BoosterService boosterService;

        public event System.Action<ILesson> LessonFinished = (a) => { };

        public LessonType LessonType { get { return LessonType.BOOSTER_SLOWMO; } }

        public override ActivationResult CanBeActivated()
        {
            return ActivationResult.False;
        }

        public void StartLesson()
        {
            useBoosterSignal.Listen(OnUseBooster);
            catchFightStartedSignal.Listen(OnCatchFightStarted);
            popupWasClosedSignal.Listen(OnPopupWasClosed);

            ChangeLessonStep(LessonStep.SLOWMO_INTRODUCTION);
        }

        public void EndLesson()
        {
            useBoosterSignal.Unlisten(OnUseBooster);
            catchFightStartedSignal.Unlisten(OnCatchFightStarted);
            popupWasClosedSignal.Unlisten(OnPopupWasClosed);

            LessonFinished(this);
        }

        /// <summary>
        /// Only a SLOWMO booster use advances; other booster types are ignored. No step check is
        /// made, so the use advances from any current step.
        /// </summary>
        private void OnUseBooster(UseBoosterSignal.Parameter parameter)
        {
            switch (parameter.BoosterType)
            {
                case BoosterType.SLOWMO:
                    NextLessonStep();
                    break;
            }
        }

        /// <summary>
        /// Advances on every catch fight start, whatever the current step.
        /// </summary>
        private void OnCatchFightStarted()
        {
            NextLessonStep();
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

        protected override void OnLessonStepChanged()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SLOWMO_INTRODUCTION:
                    ShowTutorialPanel();
                    break;

                // The pause is fired before the booster is added and unlocked, so the fight is
                // held while the panel asks for the booster; SLOWMO_ACTIVATE_BOOSTER_DONE sends
                // the matching unpause.
                case LessonStep.SLOWMO_ACTIVATE_BOOSTER:
                    pauseCatchFightSignal.Fire((new PauseCatchFightSignal.Parameter(true)));
                    boosterService.AddBooster(BoosterType.SLOWMO, 1);
                    boosterService.UnlockBooster(BoosterType.SLOWMO);
                    ShowTutorialPanel();
                    break;

                case LessonStep.SLOWMO_ACTIVATE_BOOSTER_DONE:
                    pauseCatchFightSignal.Fire((new PauseCatchFightSignal.Parameter(false)));
                    break;

                case LessonStep.SLOWMO_DONE:
                    EndLesson();
                    break;

            }
        }

        /// <summary>
        /// SLOWMO_DONE has no case, so extra events reaching this method after the end leave the
        /// step unchanged.
        /// </summary>
        public void NextLessonStep()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SLOWMO_INTRODUCTION:
                    ChangeLessonStep(LessonStep.SLOWMO_START_CATCH);
                    break;

                case LessonStep.SLOWMO_START_CATCH:
                    ChangeLessonStep(LessonStep.SLOWMO_ACTIVATE_BOOSTER);
                    break;

                case LessonStep.SLOWMO_ACTIVATE_BOOSTER:
                    ChangeLessonStep(LessonStep.SLOWMO_ACTIVATE_BOOSTER_DONE);
                    break;

                case LessonStep.SLOWMO_ACTIVATE_BOOSTER_DONE:
                    ChangeLessonStep(LessonStep.SLOWMO_DONE);
                    break;
            }
        }
    }
}
