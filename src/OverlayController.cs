/*
 * Manages overlay views, several of which may be visible together, by reacting to open, close and
 * close-all signals. Listeners are registered on injection and released on destroy. Opening finds
 * a view by its enum name in the inherited view list, loads it from "ui" the first time, or
 * reactivates it if inactive, and a view that is already active is left alone. Closing only
 * deactivates views, so a later open reuses them.
 */
using UnityEngine;
using Zenject;


namespace Briletec {
    // *** Can show multiple views simultenious ***
    public class OverlayController : UILayerController<OverlayView> {
        [Inject]
        public void Init() {
            openOverlaySignal.Listen(OnShowOverlay);
            closeOverlaySignal.Listen(OnCloseOverlay);
            closeAllOverlaysSignal.Listen(OnCloseAllOverlays);
        }

        void OnDestroy() {
            openOverlaySignal.Unlisten(OnShowOverlay);
            closeOverlaySignal.Unlisten(OnCloseOverlay);
            closeAllOverlaysSignal.Unlisten(OnCloseAllOverlays);
        }

        private void OnShowOverlay( OpenOverlaySignal.Parameter parameter ) {
            OverlayView overlayView = this.viewList.Find(i => i.ViewName == parameter.OverlayNameEnum.ToString());
            if ( overlayView == null ) {
                overlayView = this.LoadUIView("ui", parameter.OverlayNameEnum.ToString());
                this.EnableUiView(overlayView);
            }
            else if ( overlayView.isActiveAndEnabled == false ) {
                overlayView.gameObject.SetActive(true);
                this.EnableUiView(overlayView);
            }
        }

        private void OnCloseOverlay( CloseOverlaySignal.Parameter parameter ) {
            foreach ( var overlayView in this.viewList ) {
                if ( overlayView.ViewName == parameter.OverlayNameEnum.ToString() && overlayView.gameObject.activeInHierarchy == true ) {
                    overlayView.gameObject.SetActive(false);
                }
            }
        }

        private void OnCloseAllOverlays() {
            foreach ( var overlayView in this.viewList ) {
                // Views flagged CloseExplicit survive close-all and are hidden only by a close
                // signal naming them.
                if ( overlayView.CloseExplicit ) {
                    continue;
                }

                if ( overlayView.gameObject.activeInHierarchy == true ) {
                    overlayView.gameObject.SetActive(false);
                }
            }
        }
    }
}
