/*
 * Overlay that blocks gameplay input during a tutorial; any click on it plays the locked sound and
 * shows a red tutorial-active message. Awake sets its view name and sets CloseExplicit.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Briletec
{
    public class TutorialGameplayBlockerOverlayView : OverlayView, IPointerClickHandler
    {
        [Inject] private ShowOverlayTextSignal showOverlayTextSignal;

        private void Awake()
        {
            viewName = OverlayNameEnum.TutorialGameplayBlockerOverlay.ToString();

            CloseExplicit = true;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            soundService.PlaySfx(SoundId.UI_Locked);
            
            showOverlayTextSignal.Fire(new ShowOverlayTextSignal.Parameter(L10N.GetTextId("TutorialActive"), Color.red));
        }
    }
}
