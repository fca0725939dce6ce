/*
 * Runs an optional equipment-upgrade tutorial as a five-step chain: OPEN, TYPE_DETAILS,
 * PART_DETAILS, UPGRADE_PART and COMPLETE. CanBeActivated gates it on player type, the map screen,
 * the current spot and the equipment set for that spot's environment, and returns True, False or
 * Never. StartLesson subscribes screen, popup and upgrade-result signals, whose handlers advance
 * the step when the expected screen, popup or successful upgrade appears. Every step shows a
 * tutorial panel on entry. EndLesson unsubscribes, closes all popups and raises LessonFinished,
 * leaving the level generator binding untouched.
 */
using System;
using Zenject;

namespace Briletec
{
    public class OptionalUpgradeLesson :
        AbstractLesson ,
        ILesson
    {
        [Inject] private UIModel                            uiModel;
        [Inject] private EquipmentService                   equipmentService;
        [Inject] private PlayerService                      playerService;
        [Inject] private SpotService                        spotService;
        [Inject] private OpenScreenSignal                   openScreenSignal;
        [Inject] private CloseAllPopupsSignal               closeAllPopupsSignal;
        [Inject] private OpenPopupSignal                    openPopupSignal;
        [Inject] private UpgradeEquipmentCardResultSignal   equipmentCardResultSignal;



        //-----------------------------------------------------------------------------------------------
        public LessonType LessonType => LessonType.OPTIONAL_UPGRADE;



        //-----------------------------------------------------------------------------------------------
        public event Action<ILesson> LessonFinished = delegate { };



        //-----------------------------------------------------------------------------------------------
        public override ActivationResult CanBeActivated()
        {
            // The checks run in order and the first failing one returns False; only the final
            // power check can return Never.
            if (playerService.IsTutorialPlayer())
            {
                return ActivationResult.False;
            }

            // The active screen is matched by comparing its ViewName string to the MapScreen enum
            // name.
            if (uiModel.ActiveScreen.ViewName != ScreenNameEnum.MapScreen.ToString())
            {
                return ActivationResult.False;
            }

            SpotVO spotVO = spotService.GetCurrentSpot();

            // Spot ids below 103 are rejected: 102 gives False, while 103 and above continue.
            if (spotVO.Definition.Id < 103)
            {
                return ActivationResult.False;
            }

            EnvironmentCategoryEnum environment = spotVO.Definition.EnvironmentCategory;

            // Without upgrades ready for the current spot's environment, the result is False.
            if (!equipmentService.HasUpgradesReadyForEnvironment(environment))
            {
                return ActivationResult.False;
            }

            EquipmentSetVO equipmentSetVO = equipmentService.GetEquipmentSetForEnvironment(environment);
            EquipmentSetStatsVO equipmentSetStatsVO = equipmentSetVO.GetEquipmentSetStats();

            // The power level of that same environment's equipment set decides the outcome: below
            // 12, for example 11.5, gives True, while 12 or more gives Never.
            if (equipmentSetStatsVO.GetEquipmentPowerLevel() < 12f)
            {
                return ActivationResult.True;
            }

            return ActivationResult.Never;
        }



        //-----------------------------------------------------------------------------------------------
        public void StartLesson()
        {
            // Subscriptions made here are removed in EndLesson; the lesson then starts at OPEN.
            openScreenSignal.Listen(OnOpenScreen);
            openPopupSignal.Listen(OnOpenPopup);
            equipmentCardResultSignal.Listen(OnUpgradeEquipmentCardResult);

            ChangeLessonStep(LessonStep.OPTIONAL_UPGRADE_OPEN);
        }



        //-----------------------------------------------------------------------------------------------
        public void EndLesson()
        {
            openScreenSignal.Unlisten(OnOpenScreen);
            openPopupSignal.Unlisten(OnOpenPopup);
            equipmentCardResultSignal.Unlisten(OnUpgradeEquipmentCardResult);
            closeAllPopupsSignal.Fire();

            LessonFinished(this);
        }



        //-----------------------------------------------------------------------------------------------
        private void OnOpenPopup(OpenPopupSignal.Parameter parameter)
        {
            // TYPE_DETAILS waits for the equipment type info popup and PART_DETAILS for the part
            // info popup, matching the order in NextLessonStep. An info popup opened out of that
            // order is ignored.
            switch (CurrentLessonStep)
            {
                case LessonStep.OPTIONAL_UPGRADE_OPEN_PART_DETAILS:
                    if (parameter.PopupNameEnum == PopupNameEnum.EquipmentPartInfoPopup)
                    {
                        NextLessonStep();
                    }
                break;

                case LessonStep.OPTIONAL_UPGRADE_OPEN_TYPE_DETAILS:
                    if (parameter.PopupNameEnum == PopupNameEnum.EquipmentTypeInfoPopup)
                    {
                        NextLessonStep();
                    }
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnOpenScreen(OpenScreenSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.OPTIONAL_UPGRADE_OPEN:
                    // Only opening the tackle box screen during OPEN advances the lesson, to
                    // TYPE_DETAILS.
                    if (parameter.ScreenNameEnum == ScreenNameEnum.TackleBoxScreen)
                    {
                        NextLessonStep();
                    }
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        private void OnUpgradeEquipmentCardResult(UpgradeEquipmentCardResultSignal.Parameter parameter)
        {
            // Failed upgrades are ignored in every step; a successful one moves UPGRADE_PART to
            // COMPLETE.
            if (!parameter.Success)
            {
                return;
            }

            switch (CurrentLessonStep)
            {
                case LessonStep.OPTIONAL_UPGRADE_UPGRADE_PART:
                    NextLessonStep();
                break;
            }
        }



        //---------------------------------------------------------------------------------------------------
        protected override void OnLessonStepChanged()
        {
            // All five steps show a tutorial panel on entry and do nothing else.
            switch (CurrentLessonStep)
            {
                case LessonStep.OPTIONAL_UPGRADE_OPEN:
                case LessonStep.OPTIONAL_UPGRADE_OPEN_TYPE_DETAILS:
                case LessonStep.OPTIONAL_UPGRADE_OPEN_PART_DETAILS:
                case LessonStep.OPTIONAL_UPGRADE_UPGRADE_PART:
                case LessonStep.OPTIONAL_UPGRADE_COMPLETE:
                    ShowTutorialPanel();
                break;
            }
        }



        //-----------------------------------------------------------------------------------------------
        public void NextLessonStep()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.OPTIONAL_UPGRADE_OPEN:
                    ChangeLessonStep(LessonStep.OPTIONAL_UPGRADE_OPEN_TYPE_DETAILS);
                break;

                case LessonStep.OPTIONAL_UPGRADE_OPEN_TYPE_DETAILS:
                    ChangeLessonStep(LessonStep.OPTIONAL_UPGRADE_OPEN_PART_DETAILS);
                break;

                case LessonStep.OPTIONAL_UPGRADE_OPEN_PART_DETAILS:
                    ChangeLessonStep(LessonStep.OPTIONAL_UPGRADE_UPGRADE_PART);
                break;

                case LessonStep.OPTIONAL_UPGRADE_UPGRADE_PART:
                    ChangeLessonStep(LessonStep.OPTIONAL_UPGRADE_COMPLETE);
                break;

                // No handler here advances COMPLETE, so the lesson ends only when NextLessonStep
                // is called directly while in COMPLETE.
                case LessonStep.OPTIONAL_UPGRADE_COMPLETE:
                    EndLesson();
                break;
            }
        }
    }
}
