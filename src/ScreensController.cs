/*
 * Opens screens on request. Every other active screen is hidden by name, then the requested screen
 * is reused or loaded and enabled. Enabling records it as UIModel.ActiveScreen, closes all popups
 * and opens its panels before its own enable hooks run.
 */
namespace Briletec
{
    public class ScreensController : UILayerController<ScreenView>
    {
        [Zenject.Inject]
        public void Init()
        {
            openScreenSignal.Listen(OnOpenScreenSignal);
        }

        private void OnDestroy()
        {
            openScreenSignal.Unlisten(OnOpenScreenSignal);
        }

        private void OnOpenScreenSignal(OpenScreenSignal.Parameter parameter)
        {
            // If the requested screen is already active, it stays active and nothing further runs.
            DeactivateAllViewsBut(new[] {parameter.ScreenNameEnum.ToString()});

            var viewToOpen = viewList.Find(i => i.ViewName == parameter.ScreenNameEnum.ToString());

            if (viewToOpen == null)
            {
                viewToOpen = LoadUIView("ui", parameter.ScreenNameEnum.ToString());
                EnableScreen(viewToOpen, parameter.ScreenProperties);
            }
            else if (!viewToOpen.isActiveAndEnabled)
            {
                // A cached screen was hidden earlier, so it is reactivated first.
                viewToOpen.gameObject.SetActive(true);
                EnableScreen(viewToOpen, parameter.ScreenProperties);
            }
        }

        private void EnableScreen(ScreenView viewToOpen, IScreenProperties properties)
        {
            uiModel.ActiveScreen = viewToOpen;
            closeAllPopupsSignal.Fire();
            openPanelsSignal.Fire(viewToOpen.ActivePanels);

            viewToOpen.EnableView();
            viewToOpen.EnableChildViews();
            viewToOpen.SetProperties(properties);
        }
    }
}
