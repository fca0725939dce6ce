/*
 * Drives popups from signals: an open request reuses or loads the named popup, shows it on top and
 * reports it opened; close-all asks each active popup to close; every popup-closed notice recounts
 * popups on UIModel, restores the panels of the remaining fullscreen popup or of the active
 * screen, and moves the closed view to the back. Init registers the three listeners and OnDestroy
 * removes the same three.
 */
using System;
using System.Linq;
using Zenject;

namespace Briletec
{
    public class PopupController : UILayerController<PopupView>
    {
        [Inject] private PopupWasOpenedSignal popupWasOpenedSignal;
        [Inject] private PopupWasClosedSignal popupWasClosedSignal;
        [Inject] private EnableClickBlockerSignal enableClickBlockerSignal;

        [Inject]
        public void Init()
        {
            openPopupSignal.Listen(OnOpenPopupSignal);
            closeAllPopupsSignal.Listen(OnCloseAllPopups);
            popupWasClosedSignal.Listen(OnPopupWasClosed);
        }

        private void OnDestroy()
        {
            openPopupSignal.Unlisten(OnOpenPopupSignal);
            closeAllPopupsSignal.Unlisten(OnCloseAllPopups);
            popupWasClosedSignal.Unlisten(OnPopupWasClosed);
        }

        private void OnOpenPopupSignal(OpenPopupSignal.Parameter parameter)
        {
            var viewToOpen = viewList.Find(i => i.ViewName == parameter.PopupNameEnum.ToString());

            if (viewToOpen == null)
            {
                viewToOpen = LoadUIView("ui", parameter.PopupNameEnum.ToString());
                EnablePopup(viewToOpen, parameter.PopupProperties);
            }
            else if (!viewToOpen.isActiveAndEnabled)
            {
                // An already active popup keeps its old properties, yet the counts are refreshed
                // and the opened signal still fires below.
                EnablePopup(viewToOpen, parameter.PopupProperties);
            }

            UpdatePopupCount();
            popupWasOpenedSignal.Fire(new PopupWasOpenedSignal.Parameter(parameter.PopupNameEnum, viewToOpen.IsFullscreenPopup));
        }

        private void OnCloseAllPopups()
        {
            CloseAllPopups();
        }

        private void CloseAllPopups()
        {
            foreach (var view in viewList)
            {
                if (view != null && view.isActiveAndEnabled)
                {
                    // Close defers deactivation by a frame, so these views still count as active
                    // at the recount below; the counts settle as each closed signal arrives.
                    view.Close();
                }
            }
            UpdatePopupCount();
        }

        private void EnablePopup(PopupView viewToOpen, IPopupProperties properties)
        {
            enableClickBlockerSignal.Fire(new EnableClickBlockerSignal.ClickBlockerProperties(false));

            viewToOpen.gameObject.SetActive(true);
            viewToOpen.transform.SetAsLastSibling();

            viewToOpen.EnableView();
            viewToOpen.EnableChildViews();
            viewToOpen.SetProperties(properties);

            // Only fullscreen popups replace the shown panels.
            if (viewToOpen.IsFullscreenPopup)
            {
                openPanelsSignal.Fire(viewToOpen.ActivePanels);
            }
        }

        private void OnPopupWasClosed(PopupWasClosedSignal.Parameter parameter)
        {
            UpdatePopupCount();
            // Relies on uiModel.ActiveScreen, which ScreensController sets.
            if (uiModel.ActiveFullscreenPopups == 0)
            {
                openPanelsSignal.Fire(uiModel.ActiveScreen.ActivePanels);
            }
            else
            {
                // The list is never empty here, because ActiveFullscreenPopups was just counted
                // with the same test. The last match in viewList order, not sibling order,
                // supplies the panels.
                var activePopups = viewList.FindAll(v => v.isActiveAndEnabled && v.IsFullscreenPopup);
                var lastActivePopup = activePopups[activePopups.Count - 1];
                openPanelsSignal.Fire(lastActivePopup.ActivePanels);
            }

            var viewToClose = viewList.Find(i => i.ViewName == parameter.ViewName);
            viewToClose.transform.SetAsFirstSibling();
        }

        private void UpdatePopupCount()
        {
            // Counts are recomputed from scratch, so reopening an active popup leaves them
            // unchanged.
            uiModel.ActivePopups = viewList.FindAll(v => v.isActiveAndEnabled).Count;
            uiModel.ActiveFullscreenPopups = viewList.Count(v => v.isActiveAndEnabled && v.IsFullscreenPopup);
        }
    }
}
