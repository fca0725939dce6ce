/*
 * Registers the gameplay services and signals in a Zenject container. It binds one shared
 * LevelGenerator behind ILevelGenerator and one GameplayModel, and it declares the gameplay signal
 * types. It also routes each fired EndLevelSignal to EndLevelHandler.Execute.
 */
using Briletec.Grid;
using UnityEngine;
using Zenject;

namespace Briletec
{
    public class GameplayInstaller : Installer<GameplayInstaller>
    {
        public override void InstallBindings()
        {
            // AsSingle gives every consumer of ILevelGenerator the same LevelGenerator instance.
            Container.Bind<ILevelGenerator>().To<LevelGenerator>().AsSingle();
            
            Container.Bind<GameplayModel>().AsSingle();
            
            // SIGNALS
            Container.DeclareSignal<InitSpotSignal>();
            Container.DeclareSignal<StartLevelSignal>();
            Container.DeclareSignal<GiveUpSpotSignal>();
            Container.DeclareSignal<LevelSummarySignal>();
            
            Container.DeclareSignal<ClickTileSignal>();
            Container.DeclareSignal<CellOpenedSignal>();
            Container.DeclareSignal<CollectItemSignal>();
            Container.DeclareSignal<LevelItemCollectedSignal>();
            Container.DeclareSignal<LevelItemRevealedSignal>();
            
            Container.DeclareSignal<PauseCatchFightSignal>();
            Container.DeclareSignal<CatchModeHitStateChangedSignal>();
            Container.DeclareSignal<CatchModeTutorialPauseSignal>();
            Container.DeclareSignal<CatchModeTutorialHitAndContinueSignal>();
            
            // HANDLER
            Container.DeclareSignal<EndLevelSignal>();
            // One EndLevelHandler instance receives the parameter of every EndLevelSignal that is
            // fired.
            Container.BindSignal<EndLevelSignal.Parameter, EndLevelSignal>().To<EndLevelHandler>(x => x.Execute).AsSingle();
            
            Container.DeclareSignal<StartCatchModeSignal>();
        }
    }
}
