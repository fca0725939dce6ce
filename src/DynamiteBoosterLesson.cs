/*
 * Runs a short dynamite-booster tutorial as a small step machine that walks DYNAMITE_START,
 * INTRODUCTION, ACTIVATE_BOOSTER and FINISHED. CanBeActivated decides eligibility from the active
 * spot. StartLesson swaps in a lesson level generator and subscribes to cell-opened and
 * booster-use signals, whose handlers call NextLessonStep. The step-change override does the
 * per-step work, and reaching FINISHED calls EndLesson, which restores the normal generator,
 * unsubscribes both handlers and raises LessonFinished. StartLesson and EndLesson must stay paired
 * so the binding and both subscriptions are undone.
 */
using System;
using Zenject;

namespace Briletec
{
    public class DynamiteBoosterLesson :
        AbstractLesson ,
        ILesson
    {
        [Inject] private UseBoosterSignal       useBoosterSignal;
        [Inject] private CellOpenedSignal       cellOpenedSignal;
        [Inject] private BoosterService         boosterService;
        [Inject] private GameplayModel          gameplayModel;



        //-----------------------------------------------------------------------------------------------
        public LessonType LessonType => LessonType.BOOSTER_DYNAMITE;



        //-----------------------------------------------------------------------------------------------
        public event Action<ILesson> LessonFinished;



        //-----------------------------------------------------------------------------------------------
        public override ActivationResult CanBeActivated()
        {
            // Activation needs an active spot; with none the lesson reports False.
            SpotVO spotVO = gameplayModel.ActiveSpotVO;

            if (spotVO == null)
            {
                return ActivationResult.False;
            }

            // Both conditions must hold: spot id 103 with a play counter of 2 or more. For
            // example, counter 1 gives False, counter 2 gives True, and any other spot id gives
            // False.
            if (spotVO.Definition.Id == 103 && spotVO.PlayCounter >= 2)
            {
                return ActivationResult.True;
            }

            return ActivationResult.False;
        }



        //-----------------------------------------------------------------------------------------------
        public void StartLesson()
        {
            // Rebind replaces the container's ILevelGenerator binding, so levels generated during
            // the lesson come from the lesson generator until EndLesson rebinds LevelGenerator.
            diContainer.Rebind<ILevelGenerator>().To<DynamiteLessonLevelGenerator>().AsSingle();

            // Opened cells advance the lesson in every step except the booster step, which only a
            // dynamite use moves on.
            cellOpenedSignal.Listen(OnCellOpened);
            useBoosterSignal.Listen(OnUseBooster);

            ChangeLessonStep(LessonStep.DYNAMITE_START);
        }



        //-----------------------------------------------------------------------------------------------
        public void EndLesson()
        {
            diContainer.Rebind<ILevelGenerator>().To<LevelGenerator>().AsSingle();

            cellOpenedSignal.Unlisten(OnCellOpened);
            useBoosterSignal.Unlisten(OnUseBooster);

            // The null-conditional invoke means ending with no subscriber does nothing.
            LessonFinished?.Invoke(this);
        }



        //-----------------------------------------------------------------------------------------------
        private void OnUseBooster(UseBoosterSignal.Parameter parameter)
        {
            // A dynamite use advances from whatever step is current, not only from
            // ACTIVATE_BOOSTER; other booster types are ignored.
            switch (parameter.BoosterType)
            {
                case BoosterType.DYNAMITE:
                    NextLessonStep();
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnCellOpened(CellOpenedSignal.Parameter parameter)
        {
            if (CurrentLessonStep == LessonStep.DYNAMITE_ACTIVATE_BOOSTER)
            {
                return;
            }

            NextLessonStep();
        }



        //---------------------------------------------------------------------------------------------------
        protected override void OnLessonStepChanged()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.DYNAMITE_INTRODUCTION:
                    ShowTutorialPanel();
                break;

                case LessonStep.DYNAMITE_ACTIVATE_BOOSTER:
                    // One dynamite is granted and the booster unlocked before the panel shows, so
                    // the player holds a dynamite whose use moves this step to FINISHED.
                    boosterService.AddBooster(BoosterType.DYNAMITE, 1);
                    boosterService.UnlockBooster(BoosterType.DYNAMITE);
                    ShowTutorialPanel();
                break;

                // FINISHED has no case in NextLessonStep, so once EndLesson has run, further step
                // requests change nothing.
                case LessonStep.DYNAMITE_FINISHED:
                    EndLesson();
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        public void NextLessonStep()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.DYNAMITE_START:
                    ChangeLessonStep(LessonStep.DYNAMITE_INTRODUCTION);
                break;

                case LessonStep.DYNAMITE_INTRODUCTION:
                    ChangeLessonStep(LessonStep.DYNAMITE_ACTIVATE_BOOSTER);
                break;

                case LessonStep.DYNAMITE_ACTIVATE_BOOSTER:
                    ChangeLessonStep(LessonStep.DYNAMITE_FINISHED);
                break;
            }
        }
    }
}
