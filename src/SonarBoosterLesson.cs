/*
 * Teaches the sonar booster on a level built by SonarLessonLevelGenerator. It can be activated
 * only on the spot whose definition id is 102, once that spot has been played at least twice.
 * StartLesson swaps the level generator, subscribes to cell openings and booster use, and enters
 * SONAR_START. The steps run SONAR_START, SONAR_INTRODUCTION, SONAR_ACTIVATE_BOOSTER and
 * SONAR_FINISHED. The last one calls EndLesson, which restores LevelGenerator, unsubscribes and
 * raises LessonFinished.
 */
namespace Briletec
{
    public class SonarBoosterLesson : AbstractLesson, ILesson
    {
        [Zenject.Inject] private UseBoosterSignal useBoosterSignal;
        [Zenject.Inject] private CellOpenedSignal cellOpenedSignal;

        [Zenject.Inject] BoosterService boosterService;
        [Zenject.Inject] GameplayModel gameplayModel;

        public LessonType LessonType { get { return LessonType.BOOSTER_SONAR; } }

        public event System.Action<ILesson> LessonFinished;

        /// <summary>
        /// Example: id 102 with PlayCounter 1 gives False, and PlayCounter 2 or more gives True.
        /// Any other id, or no active spot, gives False.
        /// </summary>
        public override ActivationResult CanBeActivated()
        {
            SpotVO spotVO = gameplayModel.ActiveSpotVO;
            if (spotVO == null)
                return ActivationResult.False;
            
            if (spotVO.Definition.Id == 102 && spotVO.PlayCounter >= 2) 
                return ActivationResult.True;

            return ActivationResult.False;
        }

        public void StartLesson()
        {
            diContainer.Rebind<ILevelGenerator>().To<SonarLessonLevelGenerator>().AsSingle();
            cellOpenedSignal.Listen(SonarOnCellOpened);
            useBoosterSignal.Listen(OnUseBooster);

            ChangeLessonStep(LessonStep.SONAR_START);
        }

        public void EndLesson()
        {
            // cleanup
            diContainer.Rebind<ILevelGenerator>().To<LevelGenerator>().AsSingle();
            cellOpenedSignal.Unlisten(SonarOnCellOpened);
            useBoosterSignal.Unlisten(OnUseBooster);

            LessonFinished.NullSafeInvoke(this);
        }

        /// <summary>
        /// A SONAR use advances from any step; other boosters are ignored.
        /// </summary>
        private void OnUseBooster(UseBoosterSignal.Parameter parameter)
        {
            switch (parameter.BoosterType)
            {
                case BoosterType.SONAR:
                    NextLessonStep();
                    break;
            }
        }

        /// <summary>
        /// Every opened cell advances, with no step check, so a cell opened during
        /// SONAR_ACTIVATE_BOOSTER also finishes the lesson.
        /// </summary>
        private void SonarOnCellOpened(CellOpenedSignal.Parameter parameter)
        {
            NextLessonStep();
        }

        protected override void OnLessonStepChanged()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SONAR_INTRODUCTION:
                    ShowTutorialPanel();
                    break;

                // The booster is granted and unlocked on entry, before the panel that asks the
                // player to use it.
                case LessonStep.SONAR_ACTIVATE_BOOSTER:
                    boosterService.AddBooster(BoosterType.SONAR, 1);
                    boosterService.UnlockBooster(BoosterType.SONAR);
                    ShowTutorialPanel();
                    break;

                case LessonStep.SONAR_FINISHED:
                    EndLesson();
                    break;

            }
        }

        public void NextLessonStep()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SONAR_START:
                    ChangeLessonStep(LessonStep.SONAR_INTRODUCTION);
                    break;

                case LessonStep.SONAR_INTRODUCTION:
                    ChangeLessonStep(LessonStep.SONAR_ACTIVATE_BOOSTER);
                    break;

                case LessonStep.SONAR_ACTIVATE_BOOSTER:
                    ChangeLessonStep(LessonStep.SONAR_FINISHED);
                    break;
            }
        }
    }
}
