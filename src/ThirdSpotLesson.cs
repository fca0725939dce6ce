/*
 * Scripted third-spot run. StartLesson rebinds ILevelGenerator to ThirdSpotLessonLevelGenerator,
 * so levels generated during the lesson use the scripted layout. It then subscribes to gameplay
 * signals, closes the spot and enters THIRD_SPOT_OPEN. Each signal handler advances only from its
 * own step: cast start, level generation, revealing a fish, entering catch mode, a successful
 * catch, and closing the box popup after the level-up. Entering DONE ends the lesson. Ending
 * restores LevelGenerator, unsubscribes, shows the panel controller, raises LessonFinished and
 * opens the unlock popup for spot 101.
 */
using Briletec;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class ThirdSpotLesson : AbstractLesson, ILesson
    {
        [Inject] private CloseSpotSignal closeSpotSignal;
        [Inject] private OpenPopupSignal openPopupSignal;
        [Inject] private SpotService spotService;
        [Inject] private SetPanelControllerVisibleSignal setPanelControllerVisibleSignal;
        [Inject] private PlayerService playerService;
        [Inject] private StartCastMiniGameSignal startCastMiniGameSignal;
        [Inject] private GenerateLevelResultSignal generateLevelResultSignal;
        [Inject] private StartCatchModeSignal startCatchModeSignal;
        [Inject] private CatchFishResultSignal catchFishResultSignal;
        [Inject] private LevelItemRevealedSignal levelItemRevealedSignal;
        [Inject] private PopupWasClosedSignal popupWasClosedSignal;

        public LessonType LessonType => LessonType.THIRD_SPOT;

        public event System.Action<ILesson> LessonFinished = (a) => { };

        public void StartLesson()
        {
            // Rebound as a singleton for the lesson's duration; EndLesson binds LevelGenerator
            // back.
            diContainer.Rebind<ILevelGenerator>().To<ThirdSpotLessonLevelGenerator>().AsSingle();
            startCastMiniGameSignal.Listen(OnStartCastMinigame);
            generateLevelResultSignal.Listen(OnGenerateLevel);
            startCatchModeSignal.Listen(OnStartCatchMode);
            catchFishResultSignal.Listen(OnCatchFishResult);
            levelItemRevealedSignal.Listen(OnLevelItemRevealed);
            popupWasClosedSignal.Listen(OnPopupWasClosed);
            
            closeSpotSignal.Fire();
            // OPEN has no signal handler, so leaving it takes a direct NextLessonStep call.
            ChangeLessonStep(LessonStep.THIRD_SPOT_OPEN);
        }

        public void EndLesson()
        {
            diContainer.Rebind<ILevelGenerator>().To<LevelGenerator>().AsSingle();
            startCastMiniGameSignal.Unlisten(OnStartCastMinigame);
            generateLevelResultSignal.Unlisten(OnGenerateLevel);
            startCatchModeSignal.Unlisten(OnStartCatchMode);
            catchFishResultSignal.Unlisten(OnCatchFishResult);
            levelItemRevealedSignal.Unlisten(OnLevelItemRevealed);
            popupWasClosedSignal.Unlisten(OnPopupWasClosed);

            // Makes the panel controller visible again once the lesson is over.
            setPanelControllerVisibleSignal.Fire(new SetPanelControllerVisibleSignal.Parameter(true));

            // LessonFinished comes first, so LessonService clears the active lesson and rechecks
            // lessons before the unlock popup opens.
            LessonFinished(this);
            openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.UnlockSpotPopup, new UnlockSpotPopupProperties(spotService.GetSpot(101))));
        }

        private void OnPopupWasClosed(PopupWasClosedSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.THIRD_SPOT_LEVEL_UP:
                    // Compares the closed view's name with the enum's string form.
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
                case LessonStep.THIRD_SPOT_FREE_PLAY_1:
                    if (levelItem is FishLevelItem)
                    {
                        // The fish tile position is stored before advancing, so it is already set
                        // when the select step begins.
                        lessonService.TilePosToHighlight = levelItem.Pos;
                        NextLessonStep();
                    }
                    break;
            }
        }

        private void OnGenerateLevel(GeneratedLevel generatedLevel)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.THIRD_SPOT_CAST:
                    NextLessonStep();
                    break;
            }
        }

        private void OnStartCastMinigame()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.THIRD_SPOT_START:
                    NextLessonStep();
                    break;
            }
        }

        private void OnStartCatchMode(FishLevelItem fishLevelItem)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.THIRD_SPOT_BOSSFISH_SELECT:
                    NextLessonStep();
                    break;
            }
        }

        /// <summary>
        /// Checks no step: any successful catch calls NextLessonStep, which moves on from whatever
        /// step is current. A failure closes the tutorial character overlay and shows the panel
        /// again for the same step.
        /// </summary>
        private void OnCatchFishResult(CatchFishResultSignal.CatchFishResultVO catchFishResultVO)
        {
            if (catchFishResultVO.Success)
            {
                NextLessonStep();
            }
            else
            {
                closeOverlaySignal.Fire(new CloseOverlaySignal.Parameter(OverlayNameEnum.TutorialCharOverlay));
                ShowTutorialPanel();
            }
        }

        protected override void OnLessonStepChanged()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.THIRD_SPOT_OPEN:
                case LessonStep.THIRD_SPOT_START:
                case LessonStep.THIRD_SPOT_CAST:
                    ShowTutorialPanel();
                    break;

                case LessonStep.THIRD_SPOT_FREE_PLAY_1:
                    // Free play opens a gameplay blocker overlay instead of a tutorial panel.
                    openOverlaySignal.Fire(new OpenOverlaySignal.Parameter(OverlayNameEnum.TutorialGameplayBlockerOverlay));
                    break;

                case LessonStep.THIRD_SPOT_BOSSFISH_SELECT:
                case LessonStep.THIRD_SPOT_BOSSFISH_CATCH:
                case LessonStep.THIRD_SPOT_BOSSFISH_WON:
                    ShowTutorialPanel();
                    break;
                
                case LessonStep.THIRD_SPOT_LEVEL_UP:
                    // Adds exactly the missing XP, e.g. Xp 340 with XpForNextLevel 500 adds 160,
                    // reaching the next level.
                    playerService.AddXp(playerService.XpForNextLevel - playerService.Xp);
                    break;

                case LessonStep.THIRD_SPOT_DONE:
                    // Entering DONE ends the lesson right away, so NextLessonStep has no case for
                    // DONE.
                    EndLesson();
                    break;
            }
        }

        /// <summary>
        /// Fixed chain of steps; a call in any unlisted step does nothing.
        /// </summary>
        public void NextLessonStep()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.THIRD_SPOT_OPEN:
                    ChangeLessonStep(LessonStep.THIRD_SPOT_START);
                    break;

                case LessonStep.THIRD_SPOT_START:
                    ChangeLessonStep(LessonStep.THIRD_SPOT_CAST);
                    break;

                case LessonStep.THIRD_SPOT_CAST:
                    ChangeLessonStep(LessonStep.THIRD_SPOT_FREE_PLAY_1);
                    break;

                case LessonStep.THIRD_SPOT_FREE_PLAY_1:
                    ChangeLessonStep(LessonStep.THIRD_SPOT_BOSSFISH_SELECT);
                    break;

                case LessonStep.THIRD_SPOT_BOSSFISH_SELECT:
                    ChangeLessonStep(LessonStep.THIRD_SPOT_BOSSFISH_CATCH);
                    break;

                case LessonStep.THIRD_SPOT_BOSSFISH_CATCH:
                    ChangeLessonStep(LessonStep.THIRD_SPOT_BOSSFISH_WON);
                    break;

                case LessonStep.THIRD_SPOT_BOSSFISH_WON:
                    ChangeLessonStep(LessonStep.THIRD_SPOT_LEVEL_UP);
                    break;

                case LessonStep.THIRD_SPOT_LEVEL_UP:
                    ChangeLessonStep(LessonStep.THIRD_SPOT_DONE);
                    break;
            }
        }
    }
}
