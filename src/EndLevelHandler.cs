/*
 * Reacts to a level end reason by blocking clicks and then, after a short DOTween delay, either
 * giving up the spot with retry or opening an end-of-level popup. Execute is the entry point and
 * takes an EndLevelSignal parameter. ShowLevelEndPopup picks the popup variant from the player's
 * level. For running out of items or tiles an overlay text is shown first and the give-up follows
 * one second later. Running out of turns waits half a second.
 */
using DG.Tweening;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class EndLevelHandler
    {
        [Inject] private LessonService lessonService;
        [Inject] private GiveUpSpotSignal giveUpSpotSignal;
        [Inject] private OpenPopupSignal openPopupSignal;
        [Inject] private ShowOverlayTextSignal showOverlayTextSignal;
        [Inject] private EnableClickBlockerSignal enableClickBlockerSignal;
        [Inject] private PlayerService playerService;

        [UsedImplicitly]
        public void Execute(EndLevelSignal.Parameter parameter)
        {
            // The click blocker is switched on before any branch, so input stays blocked through
            // the delays, and this handler does not switch it off.
            enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(true));

            switch (parameter.LevelEndReason)
            {
                case LevelEndReason.OUT_OF_TURNS:
                    // During the FIRST_SPOT_FREE_PLAY_3 lesson step no popup is shown, and the
                    // spot is given up with retry instead.
                    if (lessonService.CurrentLessonStep == LessonStep.FIRST_SPOT_FREE_PLAY_3)
                    {
                        // fire give up signal after a delay => win of first spot after last turn is used is possible
                        DOTween.Sequence()
                               .AppendInterval(0.5f)
                               .OnComplete(() => { giveUpSpotSignal.Fire(new GiveUpSpotSignal.Parameter(true)); });
                        break;
                    }

                    // => shows the level end popup directly 
                    DOTween.Sequence()
                            .PrependInterval(0.5f)
                            .OnComplete(() =>
                            {
                                ShowLevelEndPopup(parameter.LevelEndReason);
                            });

                    break;
                case LevelEndReason.NO_MORE_ITEMS:
                    showOverlayTextSignal.Fire(
                        new ShowOverlayTextSignal.Parameter(L10N.GetTextId("OverlayText_NoMoreItems"), Color.green));

                    // One second gives the overlay text time to be seen before the spot is given
                    // up with RetrySpot set to true.
                    DOTween.Sequence()
                            .PrependInterval(1f)
                            .OnComplete(() => { giveUpSpotSignal.Fire(new GiveUpSpotSignal.Parameter(true)); });
                    break;
                case LevelEndReason.NO_MORE_TILES:
                    showOverlayTextSignal.Fire(
                        new ShowOverlayTextSignal.Parameter(L10N.GetTextId("OverlayText_NoMovesPossible"), Color.green));

                    // Same flow as NO_MORE_ITEMS; only the overlay text differs.
                    DOTween.Sequence()
                            .PrependInterval(1f)
                            .OnComplete(() => { giveUpSpotSignal.Fire(new GiveUpSpotSignal.Parameter(true)); });
                    break;
            }
        }

        private void ShowLevelEndPopup(LevelEndReason levelEndReason)
        {
            // Players for whom IsAtLeastLevel(MinLevelBuyMoreMoves) holds get LevelEndPopup and
            // all others get LevelEndSimplePopup, both built from the same reason.
            if (playerService.IsAtLeastLevel(LevelRestrictions.MinLevelBuyMoreMoves))
            {
                openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.LevelEndPopup,
                    new LevelEndPopupProperties(levelEndReason)));
                return;
            }
            openPopupSignal.Fire(new OpenPopupSignal.Parameter(PopupNameEnum.LevelEndSimplePopup,
                new LevelEndPopupProperties(levelEndReason)));
        }
    }
}
