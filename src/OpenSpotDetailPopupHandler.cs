/*
 * Decides what tapping a spot does, based on the current lesson step. Two tutorial steps go
 * straight into the spot and advance the lesson, two ship steps ignore the tap, and at any other
 * step the spot details popup opens when the spot allows it.
 */
using UnityEngine;
using Zenject;

namespace Briletec
{
	public class OpenSpotDetailPopupSignal : Signal<SpotVO, OpenSpotDetailPopupSignal>
	{
	}
	
	public class OpenSpotDetailPopupHandler
	{
		[Inject] private LessonService lessonService;
		[Inject] private SoundService soundService;
		[Inject] private GoToSpotSignal goToSpotSignal;
		[Inject] private OpenScreenSignal openScreenSignal;
		[Inject] private ShowOverlayTextSignal showOverlayTextSignal;

		public void Execute(SpotVO spotVO)
		{
			switch (lessonService.CurrentLessonStep)
			{
				case LessonStep.FIRST_SPOT_OPEN:
				case LessonStep.THIRD_SPOT_OPEN:
					ExecuteTutorial(spotVO);
					break;
				
				case LessonStep.SHIP_OPEN_SEND_POPUP:
				case LessonStep.SHIP_OPEN_SKIP_POPUP:
					// Don't open popup do nothing
					return;
				
				default:
					ExecuteNormal(spotVO);
					break;
			}
		}

		public void ExecuteNormal(SpotVO spotVO)
		{
			// Details open only for an unlocked spot whose unlock box was collected; otherwise a
			// locked sound plays and a red overlay text names the condition that failed.
			if (spotVO.IsUnlocked)
			{
				if (spotVO.UnlockBoxCollected)
				{
					openScreenSignal.Fire(new OpenScreenSignal.Parameter(ScreenNameEnum.PopupScreen, new PopupScreenProperties(PopupNameEnum.SpotDetailsPopup, new SpotDetailsPopupProperties(spotVO, false))));
				}
				else
				{
					soundService.PlaySfx(SoundId.UI_Locked);
					showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("OverlayText_OpenGiftFirst"), Color.red));
				}
			}
			else
			{
				soundService.PlaySfx(SoundId.UI_Locked);
				showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("OverlayText_SpotIsLocked"), Color.red));
			}
		}
		
		

		public void ExecuteTutorial(SpotVO spotVO)
		{
			// Skips the lock check, the gift check and the popup so the tutorial enters the spot
			// directly; the lesson then moves one step on.
			goToSpotSignal.Fire(spotVO);
			lessonService.NextLessonStep();
		}
	}
}
