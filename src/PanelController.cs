/*
 * Drives the panel layer from injected signals: single open, multi open, close-all, and a
 * visibility toggle. Listeners are added in the injected Init and removed in OnDestroy. Opening a
 * panel reuses a view already in the inherited list that matches its enum name, reactivating it if
 * needed. It loads the view from "ui" only when no match exists.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;


namespace Briletec {
    // *** Can show just one panel at a time ***
    public class PanelController : UILayerController<PanelView> {
        public CanvasGroup CanvasGroup;
        [Inject]
        private SetPanelControllerVisibleSignal setPanelControllerVisibleSignal;

        [Inject]
        public void Init() {
            setPanelControllerVisibleSignal.Listen(OnSetPanelControllerVisible);
            openPanelSignal.Listen(OnOpenPanelSignal);
            openPanelsSignal.Listen(OnOpenPanelsSignal);
            closeAllPanelSignal.Listen(OnCloseAllPanelSignal);
        }

        void OnDestroy() {
            setPanelControllerVisibleSignal.Unlisten(OnSetPanelControllerVisible);
            openPanelSignal.Unlisten(OnOpenPanelSignal);
            openPanelsSignal.Unlisten(OnOpenPanelsSignal);
            closeAllPanelSignal.Unlisten(OnCloseAllPanelSignal);
        }

        private void OnSetPanelControllerVisible( SetPanelControllerVisibleSignal.Parameter parameter ) {
            // Alpha 0 hides the panels visually but leaves them active, and this method changes no
            // other CanvasGroup setting.
            CanvasGroup.alpha = parameter.Visible ? 1 : 0;
        }

        // Panels
        private void OnOpenPanelSignal( OpenPanelSignal.Parameter parameter ) {
            OpenPanel(parameter.PanelNameEnum);
        }

        private void OnOpenPanelsSignal( List<PanelNameEnum> panelNameList ) {
            string[] panelNamesToIgnore = new string[panelNameList.Count];
            for ( int i = 0; i < panelNameList.Count; i++ ) {
                panelNamesToIgnore[i] = panelNameList[i].ToString();
            }
            // Every panel not named in the list is deactivated first, so listed panels that are
            // already open stay untouched. The rest are then opened or reactivated.
            DeactivateAllViewsBut(panelNamesToIgnore);

            panelNameList.ForEach(OpenPanel);
        }

        private void OpenPanel( PanelNameEnum panelNameEnum ) {
            PanelView panelView = viewList.Find(i => i.ViewName == panelNameEnum.ToString());
            if ( panelView == null ) {
                panelView = LoadUIView("ui", panelNameEnum.ToString());
                EnableUiView(panelView);
            }
            else if ( panelView.isActiveAndEnabled == false ) {
                panelView.gameObject.SetActive(true);
                EnableUiView(panelView);
            }
        }

        private void OnCloseAllPanelSignal() {
            DeactivateAllViews();
        }
    }
}
