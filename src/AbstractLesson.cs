using Zenject;

namespace Briletec
{
    /// <summary>
    /// Base of the lessons: holds the current step and the tutorial overlays. The overlays belong
    /// to one step, so a step change closes them before the lesson reacts to its new step.
    /// </summary>
    public abstract class AbstractLesson
    {
        [Inject] protected DiContainer diContainer;
        [Inject] protected LessonService lessonService;
        [Inject] protected OpenOverlaySignal openOverlaySignal;
        [Inject] protected CloseOverlaySignal closeOverlaySignal;

        public LessonStep CurrentLessonStep { get; private set; }

        /// <summary>
        /// LessonService starts the first registered lesson that answers True.
        /// </summary>
        public virtual ActivationResult CanBeActivated()
        {
            return ActivationResult.True;
        }

        public void ChangeLessonStep(LessonStep lessonStep)
        {
            CurrentLessonStep = lessonStep;
            closeOverlaySignal.Fire(new CloseOverlaySignal.Parameter(OverlayNameEnum.TutorialCharOverlay));
            closeOverlaySignal.Fire(new CloseOverlaySignal.Parameter(OverlayNameEnum.TutorialGameplayBlockerOverlay));
            OnLessonStepChanged();
        }

        protected abstract void OnLessonStepChanged();

        /// <summary>
        /// Opens the tutorial character overlay, which shows the panel of the active lesson's
        /// current step.
        /// </summary>
        protected void ShowTutorialPanel()
        {
            openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.TutorialCharOverlay));
        }
    }
}
