/*
 * Zenject installer for the UI layer. It binds a single UIModel shared within the container and
 * declares the screen, popup, panel, overlay and effect signals that UI components inject, listen
 * to and fire.
 */
using Zenject;


namespace Briletec {
    public class UIInstaller : Installer<UIInstaller>
    {
        public override void InstallBindings()
        {
            // UI
            Container.Bind<UIModel>().AsSingle();
            
            // Signals
            Container.DeclareSignal<OpenScreenSignal>();
            
            Container.DeclareSignal<OpenPopupSignal>();
            Container.DeclareSignal<PopupWasOpenedSignal>();
            Container.DeclareSignal<CloseAllPopupsSignal>();
            Container.DeclareSignal<PopupWasClosedSignal>();
            Container.DeclareSignal<FullscreenPopupCountChangedSignal>();
            
            // These panel signals are injected by PanelController, which resolves them only once
            // they are declared here.
            Container.DeclareSignal<SetPanelControllerVisibleSignal>();
            Container.DeclareSignal<OpenPanelSignal>();
            Container.DeclareSignal<OpenPanelsSignal>();
            Container.DeclareSignal<CloseAllPanelSignal>();
            
            // Overlay signals are listened to by OverlayController, and close-all skips overlays
            // marked CloseExplicit.
            Container.DeclareSignal<OpenOverlaySignal>();
            Container.DeclareSignal<CloseOverlaySignal>();
            Container.DeclareSignal<CloseAllOverlaysSignal>();
            
            
            Container.DeclareSignal<FullscreenDialogHeaderSignalChanged>();
            
            Container.DeclareSignal<BackButtonSignal>();
            // Fired by PopupBackgroundView with the owning popup's view name.
            Container.DeclareSignal<TapOnPopupBackgroundSignal>();
            Container.DeclareSignal<FullscreenFadeSignal>();
            
            Container.DeclareSignal<ShowOverlayTextSignal>();
            Container.DeclareSignal<EnableClickBlockerSignal>();
            Container.DeclareSignal<ShowVignetteSignal>();
            Container.DeclareSignal<ShowOverlayParticleSignal>();
        }
    }
}
