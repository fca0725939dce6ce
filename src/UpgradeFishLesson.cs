/*
 * Tutorial for upgrading a fish, offered only while the aquarium screen is active. Starting
 * subscribes to the fish-upgrade result and popup signals and enters UPGRADE_FISH_OPEN_AQUARIUM.
 * Opening the fish info popup and then a successful fish card upgrade each advance one step. The
 * first step and the final COMPLETE step advance only on a direct NextLessonStep call, and from
 * COMPLETE that call ends the lesson. The tutorial panel is shown on every step.
 */
using System;
using Briletec;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class UpgradeFishLesson : AbstractLesson, ILesson
    {
        [Inject] private UIModel uiModel;
        [Inject] private FishService fishService;
        [Inject] private UpgradeFishCardResultSignal upgradeFishCardResultSignal;
        [Inject] private OpenPopupSignal openPopupSignal;

    	public LessonType LessonType => LessonType.UPGRADE_FISH;

        public event Action<ILesson> LessonFinished = (a) => { };
        
        /// <summary>
        /// Returns False rather than Never outside the aquarium, so LessonService keeps the lesson
        /// and tries again on a later check.
        /// </summary>
        public override ActivationResult CanBeActivated()
        {
            // Compares the active screen's view name with the enum's string form.
            if(uiModel.ActiveScreen.ViewName != ScreenNameEnum.AquariumScreen.ToString())
            {
                return ActivationResult.False;
            }

            return ActivationResult.True;
        }

    	public void StartLesson() 
        {
            upgradeFishCardResultSignal.Listen(OnUpgradeFishCardResult);
            openPopupSignal.Listen(OnOpenPopup);

            ChangeLessonStep(LessonStep.UPGRADE_FISH_OPEN_AQUARIUM);
    	}

        public void EndLesson()
        {
            upgradeFishCardResultSignal.Unlisten(OnUpgradeFishCardResult);
            openPopupSignal.Unlisten(OnOpenPopup);

            LessonFinished(this);
        }

        private void OnUpgradeFishCardResult(UpgradeFishCardResultSignal.Parameter parameter)
        {
            // Failed upgrades are ignored and the step stays at UPGRADE.
            if (!parameter.Success)
            {
                return;
            }

            switch (CurrentLessonStep)
            {
                case LessonStep.UPGRADE_FISH_UPGRADE:
                    NextLessonStep();
                    break;
            }
        }

        /// <summary>
        /// Only FishInfoPopup during the details step advances; other popups are ignored.
        /// </summary>
        private void OnOpenPopup(OpenPopupSignal.Parameter parameter)
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.UPGRADE_FISH_OPEN_FISH_DETAILS:
                    if (parameter.PopupNameEnum == PopupNameEnum.FishInfoPopup)
                    {
                        NextLessonStep();
                    }
                    break;
            }
        }

        protected override void OnLessonStepChanged()
        {
            switch (CurrentLessonStep)
            {
                case LessonStep.UPGRADE_FISH_OPEN_AQUARIUM:
                case LessonStep.UPGRADE_FISH_OPEN_FISH_DETAILS:
                case LessonStep.UPGRADE_FISH_UPGRADE:
                case LessonStep.UPGRADE_FISH_COMPLETE:
                    ShowTutorialPanel();
                    break;
            }
        }

        /// <summary>
        /// Fixed chain of steps; a call during any other step does nothing.
        /// </summary>
        public void NextLessonStep()
        {
            switch(CurrentLessonStep)
            {
                case LessonStep.UPGRADE_FISH_OPEN_AQUARIUM:
                    ChangeLessonStep(LessonStep.UPGRADE_FISH_OPEN_FISH_DETAILS);
                    break;

                case LessonStep.UPGRADE_FISH_OPEN_FISH_DETAILS:
                    ChangeLessonStep(LessonStep.UPGRADE_FISH_UPGRADE);
                    break;

                case LessonStep.UPGRADE_FISH_UPGRADE:
                    ChangeLessonStep(LessonStep.UPGRADE_FISH_COMPLETE);
                    break;

                case LessonStep.UPGRADE_FISH_COMPLETE:
                    EndLesson();
                    break;
            }
        }
    }
}
