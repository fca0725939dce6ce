/*
 * Runs the ship tutorial as a linear step machine. CanBeActivated allows it only when the ship
 * feature is enabled and the map screen is active. StartLesson subscribes to popup and fishground
 * signals, fires CenterSpotSignal and enters SHIP_INTRODUCTION. Handlers advance the step only
 * when the current step expects their signal, and OnLessonStepChanged shows the matching tutorial
 * panel. Reaching SHIP_DONE calls EndLesson, which unsubscribes and raises LessonFinished.
 */
using System;

namespace Briletec
{
    public class ShipLesson : AbstractLesson, ILesson
    {
        [Zenject.Inject] private UIModel uiModel;
        [Zenject.Inject] private ShipService shipService;

        [Zenject.Inject] private CenterSpotSignal centerSpotSignal;
        [Zenject.Inject] private OpenPopupSignal openPopupSignal;
        [Zenject.Inject] private PopupWasClosedSignal popupWasClosedSignal;
        [Zenject.Inject] FishgroundSendShipSignal fishgroundSendShipSignal;
        [Zenject.Inject] FishgroundCollectShipSignal fishgroundCollectShipSignal;

        /// <summary>
        /// Initialized to a no-op handler, so EndLesson can raise it directly without a null check.
        /// </summary>
        public event System.Action<ILesson> LessonFinished = (a) => { };

        public LessonType LessonType { get { return LessonType.SHIP; } }

        /// <summary>
        /// Both checks must pass. The screen is compared by view name against the enum's string
        /// form. Example: with the feature enabled but another screen active, the result is
        /// ActivationResult.False.
        /// </summary>
        public override ActivationResult CanBeActivated()
        {
            if (!shipService.IsShipFeatureEnabled())
                return ActivationResult.False;

            if (uiModel.ActiveScreen.ViewName != ScreenNameEnum.MapScreen.ToString())
                return ActivationResult.False;

            return ActivationResult.True;
        }

        public void StartLesson()
        {
            openPopupSignal.Listen(OnOpenPopup);
            popupWasClosedSignal.Listen(OnPopupWasClosed);
            fishgroundSendShipSignal.Listen(OnFishgroundSendShip);
            fishgroundCollectShipSignal.Listen(OnFishgroundCollectShip);

            // Fired before SHIP_INTRODUCTION is entered, so it runs ahead of the first tutorial
            // panel.
            centerSpotSignal.Fire(new CenterSpotSignal.Parameter(102, -1));

            ChangeLessonStep(LessonStep.SHIP_INTRODUCTION);
        }

        public void EndLesson()
        {
            openPopupSignal.Unlisten(OnOpenPopup);
            popupWasClosedSignal.Unlisten(OnPopupWasClosed);
            fishgroundSendShipSignal.Unlisten(OnFishgroundSendShip);
            fishgroundCollectShipSignal.Unlisten(OnFishgroundCollectShip);

            LessonFinished(this);
        }

        /// <summary>
        /// Collecting a ship completes SHIP_SKIP; the fishground passed in is not checked.
        /// </summary>
        private void OnFishgroundCollectShip(FishgroundVO fishgroundVO)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SHIP_SKIP:
                    NextLessonStep();
                    break;
            }
        }

        /// <summary>
        /// SHIP_SKIP_DONE shows no panel; during it the lesson waits for the ship reward popup,
        /// identified by its view name, to close.
        /// </summary>
        private void OnPopupWasClosed(PopupWasClosedSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SHIP_SKIP_DONE:
                    if (parameter.ViewName == PopupNameEnum.CollectShipRewardPopup.ToString())
                    {
                        NextLessonStep();
                    }
                    break;
            }
        }

        /// <summary>
        /// Sending a ship completes SHIP_SEND_FISHING, whichever fishground it is sent to.
        /// </summary>
        private void OnFishgroundSendShip(FishgroundSendShipSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SHIP_SEND_FISHING:
                    NextLessonStep();
                    break;
            }
        }

        /// <summary>
        /// Two steps wait on popups: SHIP_OPEN_SEND_POPUP needs the ship selection popup, and
        /// SHIP_OPEN_SKIP_POPUP needs the skip popup. Any other popup, or the right popup during
        /// another step, is ignored.
        /// </summary>
        private void OnOpenPopup(OpenPopupSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SHIP_OPEN_SEND_POPUP:
                    if (parameter.PopupNameEnum == PopupNameEnum.SelectShipPopup)
                    {
                        NextLessonStep();
                    }
                    break;
                case LessonStep.SHIP_OPEN_SKIP_POPUP:
                    if (parameter.PopupNameEnum == PopupNameEnum.SkipFishgroundPopup)
                    {
                        NextLessonStep();
                    }
                    break;
            }
        }

        /// <summary>
        /// Every step except SHIP_SKIP_DONE shows its tutorial panel on entry; SHIP_DONE ends the
        /// lesson instead.
        /// </summary>
        protected override void OnLessonStepChanged()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SHIP_INTRODUCTION:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SHIP_OPEN_SEND_POPUP:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SHIP_SEND_FISHING:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SHIP_IS_FISHING:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SHIP_OPEN_SKIP_POPUP:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SHIP_SKIP:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SHIP_SKIP_DONE:
                    break;

                case LessonStep.SHIP_SEND_MORE_LATER:
                    ShowTutorialPanel();
                    break;

                case LessonStep.SHIP_DONE:
                    EndLesson();
                    break;

            }
        }

        /// <summary>
        /// Fixed successor chain: INTRODUCTION, OPEN_SEND_POPUP, SEND_FISHING, IS_FISHING,
        /// OPEN_SKIP_POPUP, SKIP, SKIP_DONE, SEND_MORE_LATER, DONE. SHIP_DONE has no case, so a
        /// call after the end changes nothing. No handler in this class reacts during
        /// SHIP_INTRODUCTION, SHIP_IS_FISHING or SHIP_SEND_MORE_LATER, so leaving those steps takes
        /// a direct call to this public method.
        /// </summary>
        public void NextLessonStep()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.SHIP_INTRODUCTION:
                    ChangeLessonStep(LessonStep.SHIP_OPEN_SEND_POPUP);
                    break;

                case LessonStep.SHIP_OPEN_SEND_POPUP:
                    ChangeLessonStep(LessonStep.SHIP_SEND_FISHING);
                    // send now
                    break;

                case LessonStep.SHIP_SEND_FISHING:
                    ChangeLessonStep(LessonStep.SHIP_IS_FISHING);
                    // wait time, menu is open, catch now
                    break;

                case LessonStep.SHIP_IS_FISHING:
                    ChangeLessonStep(LessonStep.SHIP_OPEN_SKIP_POPUP);
                    break;

                case LessonStep.SHIP_OPEN_SKIP_POPUP:
                    ChangeLessonStep(LessonStep.SHIP_SKIP);
                    // wait for skip ready, menu open, click recall
                    break;

                case LessonStep.SHIP_SKIP:
                    ChangeLessonStep(LessonStep.SHIP_SKIP_DONE);
                    break;

                case LessonStep.SHIP_SKIP_DONE:
                    ChangeLessonStep(LessonStep.SHIP_SEND_MORE_LATER);
                    break;

                case LessonStep.SHIP_SEND_MORE_LATER:
                    ChangeLessonStep(LessonStep.SHIP_DONE);
                    break;

            }
        }
    }
}
