/*
 * Registers the meta game's object graph in a Zenject container: one shared instance of each
 * service, the signals its classes exchange, and a handler class for each command signal. A
 * service that needs a startup step or per-frame work is bound again to IInitializable or
 * ITickable. Because AsSingle yields one instance per concrete type, Zenject calls Initialize once
 * after the container is built, and Tick every frame, on the same object that other classes get
 * injected. A handler runs when its signal fires and receives the signal's parameter in Execute.
 */
using Zenject;

namespace Briletec
{
    /// <summary>
    /// Binds the meta game: its services, its signals and their handlers.
    /// </summary>
    public class MetaGameInstaller : Installer<MetaGameInstaller>
    {
        /// <summary>
        /// Zenject calls this while it sets up the container. Bindings are lazy by default, so no
        /// service is built until something resolves it. For the IInitializable and ITickable ones,
        /// that happens when Zenject's managers collect them.
        /// </summary>
        public override void InstallBindings()
        {
            // SERVICES
            Container.Bind<BalancingDefinitions>().AsSingle();
            // This is one shared save model: every class that injects SaveGameModel gets this same
            // instance, including the observer and both savers below.
            Container.Bind<SaveGameModel>().AsSingle();
            Container.Bind<SavegameDataObserver>().AsSingle();
            // This is a second contract for the same SavegameDataObserver. Zenject calls its
            // Initialize once the container is built, and AsSingle keeps it the object bound just
            // above.
            Container.Bind<IInitializable>().To<SavegameDataObserver>().AsSingle();
            Container.Bind<LocalSaveGameSaver>().AsSingle();
            // The local saver gets both a startup call and a call every frame, and all three of
            // its bindings resolve to one object.
            Container.Bind<IInitializable>().To<LocalSaveGameSaver>().AsSingle();
            Container.Bind<ITickable>().To<LocalSaveGameSaver>().AsSingle();
            // The PlayFab saver is only ticked and has no Initialize step, unlike the local saver.
            Container.Bind<PlayFabSaveGameSaver>().AsSingle();
            Container.Bind<ITickable>().To<PlayFabSaveGameSaver>().AsSingle();

            Container.Bind<TimerService>().AsSingle();
            // Ticking TimerService every frame is what lets it advance without a coroutine or a
            // MonoBehaviour.
            Container.Bind<ITickable>().To<TimerService>().AsSingle();
            Container.Bind<CurrencyService>().AsSingle();
            Container.Bind<ITickable>().To<CurrencyService>().AsSingle();
            Container.Bind<PlayerService>().AsSingle();
            // From PlayerService down to the timed quest observer, each service gets one
            // Initialize call at startup and no per-frame call.
            Container.Bind<IInitializable>().To<PlayerService>().AsSingle();
            Container.Bind<ProductService>().AsSingle();
            Container.Bind<IInitializable>().To<ProductService>().AsSingle();
            Container.Bind<ShopService>().AsSingle();
            Container.Bind<IInitializable>().To<ShopService>().AsSingle();
            Container.Bind<AchievementObserverService>().AsSingle();
            Container.Bind<IInitializable>().To<AchievementObserverService>().AsSingle();
            Container.Bind<TimedQuestObserverService>().AsSingle();
            Container.Bind<IInitializable>().To<TimedQuestObserverService>().AsSingle();

            // The services from here on have no startup or per-frame hook. Each is created the
            // first time something injects it and is reused afterwards.
            Container.Bind<FishService>().AsSingle();
            Container.Bind<EquipmentService>().AsSingle();
            Container.Bind<BoosterService>().AsSingle();
            Container.Bind<SpotService>().AsSingle();
            Container.Bind<QuestService>().AsSingle();
            Container.Bind<TimedQuestService>().AsSingle();
            Container.Bind<TimedQuestGenerator>().AsSingle();
            Container.Bind<GachaBoxService>().AsSingle();
            Container.Bind<ShipService>().AsSingle();
            Container.Bind<ActivityChestService>().AsSingle();
            Container.Bind<CollectablesService>().AsSingle();
            Container.Bind<LessonService>().AsSingle();
            Container.Bind<AchievementService>().AsSingle();
            Container.Bind<SpecialEventFactory>().AsSingle();
            Container.Bind<SpecialEventsService>().AsSingle();
            Container.Bind<LeaderboardService>().AsSingle();
            Container.Bind<FeatureNotificationService>().AsSingle();
            Container.Bind<InGameNotificationService>().AsSingle();

            // SIGNALS
            Container.DeclareSignal<UpdateEverySecondSignal>();
            // Nothing is bound to the signals in this group inside this installer. They reach only
            // classes that inject the signal and Listen to it, as PlayerProfilePopupView does with
            // AchievementUpdatedSignal, and are fired by whoever injects them.
            Container.DeclareSignal<TimerFinishedSignal>();
            Container.DeclareSignal<CurrencyUpdatedSignal>();
            Container.DeclareSignal<PlayerUpdatedSignal>();
            Container.DeclareSignal<LeaderBoardScoreChangedSignal>();
            Container.DeclareSignal<NotificationUpdateSignal>();
            Container.DeclareSignal<ProductGrantedSignal>();
            Container.DeclareSignal<FishUpdatedSignal>();
            Container.DeclareSignal<EquipmentUpdatedSignal>();
            Container.DeclareSignal<EquipmentSetUpdatedSignal>();
            Container.DeclareSignal<BoosterUpdatedSignal>();
            Container.DeclareSignal<SpotUpdatedSignal>();
            Container.DeclareSignal<SpotQuestUpdatedSignal>();
            Container.DeclareSignal<FishgroundUpdatedSignal>();
            Container.DeclareSignal<ShipUpdatedSignal>();
            Container.DeclareSignal<AchievementUpdatedSignal>();
            Container.DeclareSignal<ActivityChestUpdatedSignal>();
            Container.DeclareSignal<TimedChestUpdatedSignal>();
            Container.DeclareSignal<TimedQuestItemUpdatedSignal>();
            Container.DeclareSignal<TimedQuestListUpdatedSignal>();
            Container.DeclareSignal<TimedQuestServiceUpdatedSignal>();
            Container.DeclareSignal<TimedShopOffersUpdatedSignal>();
            Container.DeclareSignal<SpecialEventsUpdatedSignal>();
            Container.DeclareSignal<CollectableReadyToSpawnSignal>();
            Container.DeclareSignal<CollectCollectableSignal>();
            Container.DeclareSignal<CenterSpotSignal>();
            Container.DeclareSignal<CatchFightStartedSignal>();
            Container.DeclareSignal<CatchFishResultSignal>();
            Container.DeclareSignal<GenerateLevelResultSignal>();
            Container.DeclareSignal<BuyMoreMovesResultSignal>();
            Container.DeclareSignal<UpgradeEquipmentCardResultSignal>();
            Container.DeclareSignal<UpgradeFishCardResultSignal>();
            Container.DeclareSignal<UpgradeShipResultSignal>();

            // HANDLERS
            Container.DeclareSignal<GoToSpotSignal>();
            // Each command signal is declared right before its handler binding. DeclareSignal
            // makes the signal injectable, so it can be fired. The first type argument of
            // BindSignal must be the signal's parameter type, which the lambda passes to Execute.
            // AsSingle builds the handler once and reuses it for every fire.
            Container.BindSignal<SpotVO, GoToSpotSignal>().To<GoToSpotSignal.Handler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<CloseSpotSignal>();
            // A signal without a parameter uses the one-argument BindSignal form, so its Execute
            // takes no argument.
            Container.BindSignal<CloseSpotSignal>().To<CloseSpotSignal.Handler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<OpenSpotDetailPopupSignal>();
            Container.BindSignal<SpotVO, OpenSpotDetailPopupSignal>().To<OpenSpotDetailPopupHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<UnlockSpotSignal>();
            // Unlocking a spot and unlocking a fishground are separate commands, each carrying its
            // own nested Parameter class.
            Container.BindSignal<UnlockSpotSignal.Parameter, UnlockSpotSignal>().To<UnlockSpotHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<UnlockFishgroundSignal>();
            Container.BindSignal<UnlockFishgroundSignal.Parameter, UnlockFishgroundSignal>().To<UnlockFishgroundHandler>(x => x.Execute).AsSingle();

            Container.DeclareSignal<StartCastMiniGameSignal>();
            Container.BindSignal<StartCastMiniGameSignal>().To<StartCastMiniGameHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<GenerateLevelSignal>();
            // A new handler each time, so it gets the ILevelGenerator bound at that moment: the
            // lessons rebind ILevelGenerator to their tutorial generators and back.
            Container.BindSignal<GenerateLevelSignal.Parameter, GenerateLevelSignal>().To<GenerateLevelHandler>(x => x.Execute).AsTransient();
            // Because these handlers are AsSingle, any state a handler keeps in fields carries
            // over from one fire to the next. Only GenerateLevelHandler above is rebuilt each
            // time.
            Container.DeclareSignal<BuyMoreMovesSignal>();
            Container.BindSignal<BuyMoreMovesSignal>().To<BuyMoreMovesHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<UseBoosterSignal>();
            Container.BindSignal<UseBoosterSignal.Parameter, UseBoosterSignal>().To<UseBoosterHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<CatchModeResultSignal>();
            Container.BindSignal<CatchModeResultSignal.Parameter, CatchModeResultSignal>().To<CatchModeResultHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<CatchFishSignal>();
            Container.BindSignal<CatchFishSignal.Parameter, CatchFishSignal>().To<CatchFishHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<LevelUpSignal>();
            Container.BindSignal<LevelUpSignal>().To<LevelUpHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<CheckShowRatingPopupSignal>();
            Container.BindSignal<CheckShowRatingPopupSignal>().To<CheckShowRatingPopupHandler>(x => x.Execute).AsSingle();

            Container.DeclareSignal<BuyProductSignal>();
            // Buying and paying are separate commands. One takes the whole ProductDefinition, the
            // other only a ProductPrice.
            Container.BindSignal<ProductDefinition, BuyProductSignal>().To<BuyProductHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<PayPriceSignal>();
            Container.BindSignal<ProductPrice, PayPriceSignal>().To<PayPriceHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<OpenGachaBoxSignal>();
            Container.BindSignal<OpenGachaBoxSignal.Parameter, OpenGachaBoxSignal>().To<OpenGachaBoxHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<ClaimQuestRewardSignal>();
            Container.BindSignal<QuestVO, ClaimQuestRewardSignal>().To<ClaimQuestRewardHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<SellMarketItemSignal>();
            // The handler gets the MarketItemVO object itself, whose IsComplete turns true once
            // SellCounter reaches SellLimit.
            Container.BindSignal<MarketItemVO, SellMarketItemSignal>().To<SellMarketItemHandler>(x => x.Execute).AsSingle();

            Container.DeclareSignal<UpgradeFishCardSignal>();
            // Fish and equipment upgrades share the CollectionCardVO parameter type but use
            // separate signals and handlers, so firing the wrong signal with a card would send it
            // to the other handler.
            Container.BindSignal<CollectionCardVO, UpgradeFishCardSignal>().To<UpgradeFishCardHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<UpgradeEquipmentCardSignal>();
            Container.BindSignal<CollectionCardVO, UpgradeEquipmentCardSignal>().To<UpgradeEquipmentCardHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<UpgradeShipSignal>();
            Container.BindSignal<ShipVO, UpgradeShipSignal>().To<UpgradeShipHandler>(x => x.Execute).AsSingle();

            Container.DeclareSignal<FishgroundSendShipSignal>();
            // Sending a ship needs a Parameter object. Collecting and both skips below take only
            // the FishgroundVO.
            Container.BindSignal<FishgroundSendShipSignal.Parameter, FishgroundSendShipSignal>().To<FishgroundSendShipHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<FishgroundCollectShipSignal>();
            Container.BindSignal<FishgroundVO, FishgroundCollectShipSignal>().To<FishgroundCollectShipHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<FishgroundSkipFishingSignal>();
            Container.BindSignal<FishgroundVO, FishgroundSkipFishingSignal>().To<FishgroundSkipFishingHandler>(x => x.Execute).AsSingle();
            Container.DeclareSignal<FishgroundSkipRecoverySignal>();
            Container.BindSignal<FishgroundVO, FishgroundSkipRecoverySignal>().To<FishgroundSkipRecoveryHandler>(x => x.Execute).AsSingle();
        }
    }
}
