/*
 * Drives the first-spot tutorial as a long linear step machine, from FIRST_SPOT_INTRODUCTION
 * through three free-play phases and two guided fish catches to FIRST_SPOT_DONE. StartLesson swaps
 * in a lesson level generator, subscribes ten gameplay signals, closes and recentres the spot and
 * enters the first step. Each handler checks CurrentLessonStep and calls NextLessonStep only for
 * the event the current step waits for. The step-change override shows panels, toggles the click
 * blocker and resumes the paused catch mode. Chosen tiles go to the shared lessonService for
 * highlighting. Advancing past DONE calls EndLesson, which undoes the binding and every
 * subscription.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class FirstSpotLesson :
        AbstractLesson ,
        ILesson
    {
        [Inject] private CloseSpotSignal                    closeSpotSignal;
        [Inject] private CenterSpotSignal                   centerSpotSignal;
        [Inject] private CellOpenedSignal                   cellOpenedSignal;
        [Inject] private StartCastMiniGameSignal            startCastMiniGameSignal;
        [Inject] private StartCatchModeSignal               startCatchModeSignal;
        [Inject] private CatchFishResultSignal              catchFishResultSignal;
        [Inject] private InitSpotSignal                     initSpotSignal;
        [Inject] private LevelItemRevealedSignal            levelItemRevealedSignal;
        [Inject] private GenerateLevelResultSignal          generateLevelResultSignal;
        [Inject] private OpenPopupSignal                    openPopupSignal;
        [Inject] private CatchModeHitStateChangedSignal     catchModeHitStateChangedSignal;
        [Inject] private CatchModeTutorialPauseSignal       catchModeTutorialPauseSignal;
        [Inject] private CatchModeTutorialHitAndContinueSignal catchModeTutorialHitAndContinueSignal;
        [Inject] private EnableClickBlockerSignal           enableClickBlockerSignal;
        [Inject] private CatchFightStartedSignal            catchFightStartedSignal;



        //-----------------------------------------------------------------------------------------------
        public LessonType LessonType => LessonType.FIRST_SPOT;



        //-----------------------------------------------------------------------------------------------
        public event Action<ILesson> LessonFinished;



        //-----------------------------------------------------------------------------------------------
        public void StartLesson()
        {
            // Lesson levels come from the first-spot generator until EndLesson rebinds the normal
            // LevelGenerator.
            diContainer.Rebind<ILevelGenerator>().To<FirstSpotLessonLevelGenerator>().AsSingle();

            // Each Listen here has a matching Unlisten in EndLesson; adding a handler means adding
            // both.
            cellOpenedSignal.Listen(OnCellOpend);
            startCastMiniGameSignal.Listen(OnStartCastMinigame);
            startCatchModeSignal.Listen(OnStartCatchMode);
            catchFishResultSignal.Listen(OnCatchFishResult);
            initSpotSignal.Listen(OnInitSpot);
            levelItemRevealedSignal.Listen(OnLevelItemRevealed);
            generateLevelResultSignal.Listen(OnGenerateLevel);
            openPopupSignal.Listen(OnOpenPopup);
            catchModeHitStateChangedSignal.Listen(OnCatchModeHitStateChanged);
            catchFightStartedSignal.Listen(OnCatchFightStarted);

            // The spot is closed and recentred with the fixed parameters given here before the
            // first step is entered.
            closeSpotSignal.Fire();
            centerSpotSignal.Fire(new CenterSpotSignal.Parameter(100, -1));

            // INTRODUCTION is entered last, after all subscriptions are in place.
            ChangeLessonStep(LessonStep.FIRST_SPOT_INTRODUCTION);
        }



        //-----------------------------------------------------------------------------------------------
        public void EndLesson()
        {
            // Restores the normal generator binding before unsubscribing and notifying listeners.
            diContainer.Rebind<ILevelGenerator>().To<LevelGenerator>().AsSingle();

            cellOpenedSignal.Unlisten(OnCellOpend);
            startCastMiniGameSignal.Unlisten(OnStartCastMinigame);
            startCatchModeSignal.Unlisten(OnStartCatchMode);
            catchFishResultSignal.Unlisten(OnCatchFishResult);
            initSpotSignal.Unlisten(OnInitSpot);
            levelItemRevealedSignal.Unlisten(OnLevelItemRevealed);
            generateLevelResultSignal.Unlisten(OnGenerateLevel);
            openPopupSignal.Unlisten(OnOpenPopup);
            catchModeHitStateChangedSignal.Unlisten(OnCatchModeHitStateChanged);
            catchFightStartedSignal.Unlisten(OnCatchFightStarted);

            // The null-conditional invoke means ending with no subscriber does nothing.
            LessonFinished?.Invoke(this);
        }



        //-----------------------------------------------------------------------------------------------
        private void OnCatchFightStarted()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_WAIT:
                    // During the first-hit wait, the click-blocker signal is fired with its first
                    // flag true. The pause steps later fire it with false, and FIRST_HIT_CONTINUE
                    // fires it with true again.
                    enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(true, 0f, false));
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnCatchModeHitStateChanged(CatchModeHitStateChangedSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_WAIT:
                case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_CONTINUE:
                    // Only a Full reel hit counts. In FIRST_HIT_WAIT it leads to FIRST_HIT_PAUSE,
                    // and in FIRST_HIT_CONTINUE it leads to SECOND_HIT_PAUSE.
                    if (parameter.ReelHitResult == ReelHitResult.Full)
                    {
                        // The pause and the advance run 0.1 seconds later through a DOTween
                        // delayed call. The step was checked when the signal arrived, so
                        // NextLessonStep advances from whatever step is current once the delay
                        // ends.
                        DOVirtual.DelayedCall(0.1f, () =>
                        {
                            catchModeTutorialPauseSignal.Fire();
                            NextLessonStep();
                        });
                    }
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnOpenPopup(OpenPopupSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.FIRST_SPOT_FISH_1_SECOND_HIT_CONTINUE:
                case LessonStep.FIRST_SPOT_FISH_2_CATCH:
                    // Only the catch-successful popup counts. From SECOND_HIT_CONTINUE it moves to
                    // FISH_1_RESULT, and from FISH_2_CATCH it moves to FISH_2_RESULT.
                    if (parameter.PopupNameEnum == PopupNameEnum.CatchSuccessfulPopup)
                    {
                        NextLessonStep();
                    }
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnGenerateLevel(GeneratedLevel generatedLevel)
        {
            switch (CurrentLessonStep)
            {
                // A level-generation result during CAST moves the lesson to CAST_DONE; results in
                // other steps are ignored.
                case LessonStep.FIRST_SPOT_CAST:
                    NextLessonStep();
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnCellOpend(CellOpenedSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.FIRST_SPOT_CAST_DONE:
                    // Picks one adjacent interactable tile at random for the next step to
                    // highlight. The integer Random.Range excludes its upper bound, so with 3
                    // tiles the index is 0, 1 or 2, and the list must not be empty.
                    lessonService.TilePosToHighlight = parameter.AdjacentInteractableTiles[UnityEngine.Random.Range(0, parameter.AdjacentInteractableTiles.Count)];
                    NextLessonStep();
                break;

                case LessonStep.FIRST_SPOT_TAP:
                    NextLessonStep();
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnStartCastMinigame()
        {
            switch (CurrentLessonStep)
            {
                // Only START reacts; a cast mini-game started in any other step is ignored.
                case LessonStep.FIRST_SPOT_START:
                    NextLessonStep();
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnStartCatchMode(FishLevelItem fishLevelItem)
        {
            switch (CurrentLessonStep)
            {
                // Both fish-select steps advance when catch mode starts, to FISH_1_CATCH or
                // FISH_2_CATCH respectively.
                case LessonStep.FIRST_SPOT_FISH_1_SELECT:
                case LessonStep.FIRST_SPOT_FISH_2_SELECT:
                    NextLessonStep();
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnCatchFishResult(CatchFishResultSignal.CatchFishResultVO catchFishResultVO)
        {
            // Unlike the other handlers, this one has no step check: any successful catch advances
            // the current step. It is the only handler that leaves FISH_1_RESULT (to FREE_PLAY_2)
            // or FISH_2_RESULT (to FREE_PLAY_3).
            if (catchFishResultVO.Success)
            {
                NextLessonStep();
            }
            else
            {
                // On a failed catch the step stays the same; the tutorial character overlay is
                // closed and the current step's panel is shown again.
                closeOverlaySignal.Fire(new CloseOverlaySignal.Parameter(OverlayNameEnum.TutorialCharOverlay));
                ShowTutorialPanel();
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnInitSpot()
        {
            // Re-initialising the spot during FREE_PLAY_3 moves the lesson to DONE.
            if (CurrentLessonStep == LessonStep.FIRST_SPOT_FREE_PLAY_3)
            {
                NextLessonStep();
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnLevelItemRevealed(ILevelItem levelItem)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.FIRST_SPOT_FREE_PLAY_1:
                case LessonStep.FIRST_SPOT_FREE_PLAY_2:
                    // Only fish items count. The revealed fish's position becomes the highlight
                    // target and the lesson moves to FISH_1_SELECT or FISH_2_SELECT, while other
                    // revealed items leave the step unchanged.
                    switch (levelItem)
                    {
                        case FishLevelItem fishLevelItem:
                            lessonService.TilePosToHighlight = fishLevelItem.Pos;
                            NextLessonStep();
                        break;
                    }
                break;
            }
        }



        //---------------------------------------------------------------------------------------------------
        protected override void OnLessonStepChanged()
        {
            // Steps without a case here, such as CAST_DONE, FISH_1_FIRST_HIT_WAIT and
            // FISH_2_RESULT, change no UI on entry. FREE_PLAY_1 has an empty case, so it shows no
            // panel either.
            switch (CurrentLessonStep)
            {
                case LessonStep.FIRST_SPOT_INTRODUCTION:
                case LessonStep.FIRST_SPOT_OPEN:
                case LessonStep.FIRST_SPOT_START:
                    ShowTutorialPanel();
                break;

                case LessonStep.FIRST_SPOT_CAST:
                    ShowTutorialPanel();
                break;

                case LessonStep.FIRST_SPOT_TAP:
                    ShowTutorialPanel();
                break;

                case LessonStep.FIRST_SPOT_FREE_PLAY_1:
                break;

                case LessonStep.FIRST_SPOT_FREE_PLAY_2:
                case LessonStep.FIRST_SPOT_FREE_PLAY_3:
                    ShowTutorialPanel();
                break;

                case LessonStep.FIRST_SPOT_FISH_1_SELECT:
                case LessonStep.FIRST_SPOT_FISH_1_RESULT:
                    ShowTutorialPanel();
                break;

                case LessonStep.FIRST_SPOT_FISH_1_CATCH:
                    ShowTutorialPanel();
                break;

                case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_PAUSE:
                    // Each pause step fires the click-blocker signal with its first flag false
                    // before showing its panel, the opposite of the value fired when catch mode
                    // resumes.
                    enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false, 0f, false));
                    ShowTutorialPanel();
                break;

                case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_CONTINUE:
                    enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(true, 0f, false));
                    // FIRST_HIT_CONTINUE sets the blocker flag back to true and sends
                    // hit-and-continue; the next Full hit then leads to SECOND_HIT_PAUSE.
                    catchModeTutorialHitAndContinueSignal.Fire();
                break;

                case LessonStep.FIRST_SPOT_FISH_1_SECOND_HIT_PAUSE:
                    enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false, 0f, false));
                    ShowTutorialPanel();
                break;

                case LessonStep.FIRST_SPOT_FISH_1_SECOND_HIT_CONTINUE:
                    // SECOND_HIT_CONTINUE sends hit-and-continue without firing the blocker
                    // signal; the catch-successful popup then ends this phase.
                    catchModeTutorialHitAndContinueSignal.Fire();
                break;

                case LessonStep.FIRST_SPOT_FISH_2_SELECT:
                case LessonStep.FIRST_SPOT_FISH_2_CATCH:
                    ShowTutorialPanel();
                break;

                case LessonStep.FIRST_SPOT_DONE:
                    ShowTutorialPanel();
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        public void NextLessonStep()
        {
            // Advances along one fixed chain in which each step has a single successor.
            // INTRODUCTION and OPEN are matched by no handler here, so they advance only through a
            // direct call or a successful catch result.
            switch (CurrentLessonStep)
            {
                case LessonStep.FIRST_SPOT_INTRODUCTION:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_OPEN);
                break;

                case LessonStep.FIRST_SPOT_OPEN:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_START);
                break;

                case LessonStep.FIRST_SPOT_START:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_CAST);
                break;

                case LessonStep.FIRST_SPOT_CAST:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_CAST_DONE);
                break;

                case LessonStep.FIRST_SPOT_CAST_DONE:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_TAP);
                break;

                case LessonStep.FIRST_SPOT_TAP:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FREE_PLAY_1);
                break;

                // FREE_PLAY_1 and FREE_PLAY_2 each end at a revealed fish and lead to that fish's
                // select step.
                case LessonStep.FIRST_SPOT_FREE_PLAY_1:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_1_SELECT);
                break;

                case LessonStep.FIRST_SPOT_FISH_1_SELECT:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_1_CATCH);
                break;

                // FISH_1_CATCH leads into the WAIT, PAUSE and CONTINUE steps, which repeat for two
                // hits before FISH_1_RESULT.
                case LessonStep.FIRST_SPOT_FISH_1_CATCH:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_WAIT);
                break;

                case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_WAIT:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_PAUSE);
                break;

                case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_PAUSE:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_CONTINUE);
                break;

                case LessonStep.FIRST_SPOT_FISH_1_FIRST_HIT_CONTINUE:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_1_SECOND_HIT_PAUSE);
                break;

                case LessonStep.FIRST_SPOT_FISH_1_SECOND_HIT_PAUSE:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_1_SECOND_HIT_CONTINUE);
                break;

                case LessonStep.FIRST_SPOT_FISH_1_SECOND_HIT_CONTINUE:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_1_RESULT);
                break;

                case LessonStep.FIRST_SPOT_FISH_1_RESULT:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FREE_PLAY_2);
                break;

                case LessonStep.FIRST_SPOT_FREE_PLAY_2:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_2_SELECT);
                break;

                case LessonStep.FIRST_SPOT_FISH_2_SELECT:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_2_CATCH);
                break;

                case LessonStep.FIRST_SPOT_FISH_2_CATCH:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FISH_2_RESULT);
                break;

                case LessonStep.FIRST_SPOT_FISH_2_RESULT:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_FREE_PLAY_3);
                break;

                case LessonStep.FIRST_SPOT_FREE_PLAY_3:
                    ChangeLessonStep(LessonStep.FIRST_SPOT_DONE);
                break;

                // Advancing past DONE ends the lesson; any step not listed here leaves the step
                // unchanged.
                case LessonStep.FIRST_SPOT_DONE:
                    EndLesson();
                break;
            }
        }
    }
}
