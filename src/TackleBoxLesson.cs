/*
 * Tutorial for the tackle box. Starting subscribes to screen, popup and upgrade-result signals,
 * fires closeSpotSignal, and enters TACKLE_BOX_OPEN. Opening the tackle box screen, then the type
 * info popup, then the part info popup, then a successful equipment card upgrade each advance one
 * step. The tutorial panel is shown on every step. From the final COMPLETE step only a direct
 * NextLessonStep call, such as from LessonService, ends the lesson. Ending removes the listeners
 * and raises LessonFinished.
 */
using Briletec;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class TackleBoxLesson : AbstractLesson, ILesson
    {
        [Inject] private CloseSpotSignal closeSpotSignal;
        [Inject] private OpenScreenSignal openScreenSignal;
        [Inject] private OpenPopupSignal openPopupSignal;
        [Inject] private UpgradeEquipmentCardResultSignal equipmentCardResultSignal;

        public LessonType LessonType => LessonType.TACKLE_BOX;

        /// <summary>
        /// Starts with an empty handler, so raising the event needs no null check.
        /// </summary>
        public event System.Action<ILesson> LessonFinished = (a) => { };
    	
    	/// <summary>
    	/// Listeners are attached before the first step is set, so the screen opened in response to
    	/// that step is matched.
    	/// </summary>
    	public void StartLesson ()
        {
    		openScreenSignal.Listen(OnOpenScreen);
            openPopupSignal.Listen(OnOpenPopup);
            equipmentCardResultSignal.Listen(OnUpgradeEquipmentCardResult);

            closeSpotSignal.Fire();
            ChangeLessonStep(LessonStep.TACKLE_BOX_OPEN);
        }

        public void EndLesson()
        {
            openScreenSignal.Unlisten(OnOpenScreen);
            openPopupSignal.Unlisten(OnOpenPopup);
            equipmentCardResultSignal.Unlisten(OnUpgradeEquipmentCardResult);

            // Raised after unsubscribing, so LessonService can start another lesson without this
            // one still reacting to signals.
            LessonFinished(this);
        }

        /// <summary>
        /// Each step accepts only its own popup: the rod step waits for EquipmentTypeInfoPopup, the
        /// ring step for EquipmentPartInfoPopup.
        /// </summary>
        private void OnOpenPopup(OpenPopupSignal.Parameter parameter)
        {
            switch(CurrentLessonStep)
            {
                case LessonStep.TACKLE_BOX_OPEN_RING_DETAILS:
                    if (parameter.PopupNameEnum == PopupNameEnum.EquipmentPartInfoPopup)
                    {
                        NextLessonStep();
                    }
                    break;

                case LessonStep.TACKLE_BOX_OPEN_ROD_DETAILS:
                    if (parameter.PopupNameEnum == PopupNameEnum.EquipmentTypeInfoPopup)
                    {
                        NextLessonStep();
                    }
                    break;
            }
        }

        private void OnOpenScreen(OpenScreenSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.TACKLE_BOX_OPEN:
                    if(parameter.ScreenNameEnum == ScreenNameEnum.TackleBoxScreen)
                    {
                        NextLessonStep();
                    }
                    break;
            }
        }

        private void OnUpgradeEquipmentCardResult(UpgradeEquipmentCardResultSignal.Parameter parameter)
        {
            // Failed upgrades leave the step unchanged, so the player must retry.
            if(!parameter.Success)
            {
                return;
            }

            switch (CurrentLessonStep)
            {
                case LessonStep.TACKLE_BOX_UPGRADE_RINGS:
                    NextLessonStep();
                    break;
            }
        }

        protected override void OnLessonStepChanged()
        {
            switch(CurrentLessonStep)
            {
                case LessonStep.TACKLE_BOX_OPEN:
                case LessonStep.TACKLE_BOX_OPEN_ROD_DETAILS:
                case LessonStep.TACKLE_BOX_OPEN_RING_DETAILS:
                case LessonStep.TACKLE_BOX_UPGRADE_RINGS:
                case LessonStep.TACKLE_BOX_UPGRADE_RINGS_COMPLETE:
                    ShowTutorialPanel();
                    break;
            }
        }

        /// <summary>
        /// Steps advance in a fixed chain; a call during any other step does nothing.
        /// </summary>
        public void NextLessonStep()
        {
            switch(CurrentLessonStep)
            {
                case LessonStep.TACKLE_BOX_OPEN:
                    ChangeLessonStep(LessonStep.TACKLE_BOX_OPEN_ROD_DETAILS);
                    break;

                case LessonStep.TACKLE_BOX_OPEN_ROD_DETAILS:
                    ChangeLessonStep(LessonStep.TACKLE_BOX_OPEN_RING_DETAILS);
                    break;

                case LessonStep.TACKLE_BOX_OPEN_RING_DETAILS:
                    ChangeLessonStep(LessonStep.TACKLE_BOX_UPGRADE_RINGS);
                    break;

                case LessonStep.TACKLE_BOX_UPGRADE_RINGS:
                    ChangeLessonStep(LessonStep.TACKLE_BOX_UPGRADE_RINGS_COMPLETE);
                    break;

                case LessonStep.TACKLE_BOX_UPGRADE_RINGS_COMPLETE:
                    EndLesson();
                    break;
            }
        }
    }
}
