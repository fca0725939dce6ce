/*
 * Runs a scripted tutorial on a second fishing spot as a linear step machine. StartLesson swaps in
 * a lesson-specific level generator, subscribes handlers to gameplay and UI signals, sends the
 * player to the spot returned for 100, fires the cast mini-game and enters SECOND_SPOT_CAST. Each
 * handler advances through NextLessonStep only from the steps it is meant for. OnLessonStepChanged
 * reacts to the new step by showing a tutorial panel or a gameplay blocker overlay. Reaching
 * SECOND_SPOT_DONE calls EndLesson, which restores the default generator, removes every handler
 * and raises LessonFinished.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Briletec
{
    public class SecondSpotLesson : AbstractLesson, ILesson
    {
        [Inject] private OpenGachaBoxSignal openGachaBoxSignal;
        [Inject] private StartCastMiniGameSignal startCastMiniGameSignal;
        [Inject] private GenerateLevelResultSignal generateLevelResultSignal;		
        [Inject] private StartCatchModeSignal startCatchModeSignal;
        [Inject] private CatchFishResultSignal  catchFishResultSignal;
        [Inject] private OpenPopupSignal openPopupSignal;
        [Inject] private LevelItemRevealedSignal levelItemRevealedSignal;		
        [Inject] private PopupWasClosedSignal popupWasClosedSignal;
        [Inject] private GoToSpotSignal goToSpotSignal;

        [Inject] private SpotService spotService;

        /// <summary>
        /// Raised at the end of EndLesson; it has no initializer, so it is raised through
        /// NullSafeInvoke rather than called directly.
        /// </summary>
        public event System.Action<ILesson> LessonFinished;

        public LessonType LessonType { get { return LessonType.SECOND_SPOT; } }

        public void StartLesson()
        {
            // The rebinding happens before the spot change and cast signals are fired, and
            // EndLesson rebinds LevelGenerator, so the lesson generator stays bound only while
            // this lesson runs.
            diContainer.Rebind<ILevelGenerator>().To<SecondSpotLessonLevelGenerator>().AsSingle();

            // Handlers are subscribed before any signal is fired; each one needs a matching
            // Unlisten in EndLesson, or it keeps receiving signals after the lesson ends.
            openGachaBoxSignal.Listen(OnOpenGachaBox);
            generateLevelResultSignal.Listen(OnGenerateLevel);			
            startCatchModeSignal.Listen(OnStartCatchMode);
            catchFishResultSignal.Listen(OnCatchFishResult);
            openPopupSignal.Listen(OnOpenPopup);
            levelItemRevealedSignal.Listen(OnLevelItemRevealed);
            popupWasClosedSignal.Listen(OnPopupWasClosed);

            var spot100VO = spotService.GetSpot(100);
            goToSpotSignal.Fire(spot100VO);

            startCastMiniGameSignal.Fire();

            // The step is set last; OnGenerateLevel advances only when a level result arrives
            // while the step is SECOND_SPOT_CAST.
            ChangeLessonStep(LessonStep.SECOND_SPOT_CAST);
        }

        public void EndLesson()
        {
            // cleanup
            diContainer.Rebind<ILevelGenerator>().To<LevelGenerator>().AsSingle();

            openGachaBoxSignal.Unlisten(OnOpenGachaBox);
            generateLevelResultSignal.Unlisten(OnGenerateLevel);
            startCatchModeSignal.Unlisten(OnStartCatchMode);
            catchFishResultSignal.Unlisten(OnCatchFishResult);
            openPopupSignal.Unlisten(OnOpenPopup);
            levelItemRevealedSignal.Unlisten(OnLevelItemRevealed);
            popupWasClosedSignal.Unlisten(OnPopupWasClosed);

            LessonFinished.NullSafeInvoke(this);
        }

        /// <summary>
        /// The reward-box signal only counts during SECOND_SPOT_COLLECT_QUEST_REWARD; in any other
        /// step it is ignored.
        /// </summary>
        private void OnOpenGachaBox(OpenGachaBoxSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SECOND_SPOT_COLLECT_QUEST_REWARD:
                    NextLessonStep();
                    break;
            }
        }

        /// <summary>
        /// A generated level ends the cast step; level results in later steps leave the step
        /// unchanged.
        /// </summary>
        private void OnGenerateLevel(GeneratedLevel generatedLevel)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SECOND_SPOT_CAST:
                    NextLessonStep();
                    break;
            }
        }

        /// <summary>
        /// Entering catch mode is the action both select steps wait for; the fish passed in is not
        /// inspected.
        /// </summary>
        private void OnStartCatchMode(FishLevelItem fishLevelItem)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SECOND_SPOT_FISH_1_SELECT:
                case LessonStep.SECOND_SPOT_BOSSFISH_SELECT:
                    NextLessonStep();
                    break;
            }
        }

        /// <summary>
        /// Unlike the other handlers, this one does not check the step, so any successful catch
        /// advances from whatever step is current. A failed catch closes the tutorial character
        /// overlay and shows the current step's panel again, leaving the step as it is.
        /// </summary>
        private void OnCatchFishResult(CatchFishResultSignal.CatchFishResultVO catchFishResultVO)
        {
            if (catchFishResultVO.Success)
            {
                NextLessonStep();
            } else
            {
                closeOverlaySignal.Fire(new CloseOverlaySignal.Parameter(OverlayNameEnum.TutorialCharOverlay));
                ShowTutorialPanel();
            }
        }

        private void OnOpenPopup(OpenPopupSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SECOND_SPOT_OPEN_QUEST_LIST:
                    // Only the spot details popup counts here; other popups opened during
                    // SECOND_SPOT_OPEN_QUEST_LIST are ignored.
                    if (parameter.PopupNameEnum == PopupNameEnum.SpotDetailsPopup)
                    {
                        NextLessonStep();
                    }
                    break;
            }
        }

        private void OnPopupWasClosed(PopupWasClosedSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SECOND_SPOT_OPEN_REWARD_BOX:
                    // Popup closures are reported by view name, so the enum value is compared
                    // through its string form.
                    if (parameter.ViewName == PopupNameEnum.OpenBoxPopup.ToString())
                    {
                        NextLessonStep();
                    }
                    break;
            }
        }



        private void OnLevelItemRevealed(ILevelItem levelItem)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SECOND_SPOT_FREE_PLAY_1:
                case LessonStep.SECOND_SPOT_FREE_PLAY_2:
                    // Only revealed fish count; other level items leave the free-play step
                    // running. The fish's tile position is stored on lessonService before
                    // advancing, so it is already set when the next select step is entered.
                    if (levelItem is FishLevelItem)
                    {
                        lessonService.TilePosToHighlight = levelItem.Pos;
                        NextLessonStep();
                    }
                    break;
            }
        }

        /// <summary>
        /// Runs the entry action for the step just set. Instructional steps show a panel, both
        /// free-play steps open a gameplay blocker overlay, SECOND_SPOT_OPEN_REWARD_BOX does
        /// nothing, and SECOND_SPOT_DONE ends the lesson.
        /// </summary>
        protected override void OnLessonStepChanged()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SECOND_SPOT_CAST:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SECOND_SPOT_FREE_PLAY_1:
                    openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.TutorialGameplayBlockerOverlay));
                    break;

                case LessonStep.SECOND_SPOT_FISH_1_SELECT:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SECOND_SPOT_FISH_1_CATCH:
                        ShowTutorialPanel();
                    break;

                case LessonStep.SECOND_SPOT_FREE_PLAY_2:
                    openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.TutorialGameplayBlockerOverlay));
                    break;

                case LessonStep.SECOND_SPOT_BOSSFISH_SELECT:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SECOND_SPOT_BOSSFISH_CATCH:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SECOND_SPOT_BOSSFISH_LOST:
                case LessonStep.SECOND_SPOT_OPEN_QUEST_LIST:
                case LessonStep.SECOND_SPOT_COLLECT_QUEST_REWARD:
                    ShowTutorialPanel();
                    break;

                // No panel on this step; the lesson waits in OnPopupWasClosed for the open-box
                // popup to close.
                case LessonStep.SECOND_SPOT_OPEN_REWARD_BOX:
                    break;
                case LessonStep.SECOND_SPOT_OPEN_REWARD_BOX_OPEND:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SECOND_SPOT_DONE:
                    EndLesson();
                    break;
            }
        }

        /// <summary>
        /// Maps each step to its successor in a fixed chain from SECOND_SPOT_CAST to
        /// SECOND_SPOT_DONE. SECOND_SPOT_DONE and steps outside this lesson have no case, so
        /// calling it then changes nothing. Example: SECOND_SPOT_FISH_1_CATCH moves to
        /// SECOND_SPOT_FREE_PLAY_2.
        /// </summary>
        public void NextLessonStep()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SECOND_SPOT_CAST:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_FREE_PLAY_1);
                    break;
                case LessonStep.SECOND_SPOT_FREE_PLAY_1:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_FISH_1_SELECT);
                    break;
                case LessonStep.SECOND_SPOT_FISH_1_SELECT:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_FISH_1_CATCH);
                    break;
                case LessonStep.SECOND_SPOT_FISH_1_CATCH:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_FREE_PLAY_2);
                    break;
                case LessonStep.SECOND_SPOT_FREE_PLAY_2:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_BOSSFISH_SELECT);
                    break;
                case LessonStep.SECOND_SPOT_BOSSFISH_SELECT:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_BOSSFISH_CATCH);
                    break;
                case LessonStep.SECOND_SPOT_BOSSFISH_CATCH:                    
                    ChangeLessonStep(LessonStep.SECOND_SPOT_BOSSFISH_LOST);
                    break;
                case LessonStep.SECOND_SPOT_BOSSFISH_LOST:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_OPEN_QUEST_LIST);
                    break;
                case LessonStep.SECOND_SPOT_OPEN_QUEST_LIST:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_COLLECT_QUEST_REWARD);
                    break;
                case LessonStep.SECOND_SPOT_COLLECT_QUEST_REWARD:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_OPEN_REWARD_BOX);
                    break;
                case LessonStep.SECOND_SPOT_OPEN_REWARD_BOX:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_OPEN_REWARD_BOX_OPEND);
                    break;
                case LessonStep.SECOND_SPOT_OPEN_REWARD_BOX_OPEND:
                    ChangeLessonStep(LessonStep.SECOND_SPOT_DONE);
                    break;

            }
        }
    }
}
