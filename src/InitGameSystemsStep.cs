/*
 * Brings the game services up from balancing data and the active save game in one synchronous
 * pass. Most services get their definitions first and are then filled from the savegame observer
 * and registered with it. The observer is started only after every registration. The quest,
 * notification, achievement and fishground checks run after that, once all services hold their
 * data. Registering for push notifications comes last and depends on the loaded player level.
 */
using Zenject;
using Briletec.Persistence;

namespace Briletec
{
	public class InitGameSystemsStep : AStep
	{
		[Inject]
		private SavegameDataObserver savegameDataObserver;
		[Inject]
		private SaveGameModel saveGameModel;
		[Inject]
		private ILocalNotificationService localNotificationService;
		[Inject]
		private FishService fishService;
		[Inject]
		private EquipmentService equipmentService;
		[Inject]
		private GachaBoxService gachaBoxService;
		[Inject]
		private TimerService timerService;
		[Inject]
		private BoosterService boosterService;
		[Inject]
		private CurrencyService currencyService;
		[Inject]
		private PlayerService playerService;
		[Inject]
		private SpotService spotService;
		[Inject]
		private QuestService questService;
		[Inject]
		private TimedQuestService timedQuestService;
		[Inject]
		private TimedQuestGenerator timedQuestGenerator;
		[Inject]
		private ShipService shipService;
		[Inject]
		private FeatureNotificationService featureNotificationService;
		[Inject]
		private ActivityChestService activityChestService;
		[Inject]
		private LessonService lessonService;
		[Inject]
		private AchievementService achievementService;
		[Inject]
		private AchievementObserverService achievementObserverService;
		[Inject]
		private SpecialEventsService specialEventsService;
		[Inject]
		private ShopService shopService;
		[Inject]
		private BalancingDefinitions balancingDefinitions;
		[Inject]
		private InGameNotificationService inGameNotificationService;

		/// <summary>
		/// Reordering is risky: the later checks read state that the earlier lines load, and the
		/// observer starts only after every service is registered.
		/// </summary>
		protected override void Execute()
		{
			// PersistentModels should be initialized first so that autosave can function correctly
			savegameDataObserver.AddPersistentModel<TimerServicePO>(timerService);

			// The timer service takes no definitions and is registered before it is filled, like
			// the lesson, achievement, special events and shop services further down. The other
			// services are filled before they are registered.
			savegameDataObserver.FillPersistentModel<TimerServicePO>(timerService);

			fishService.InitDefinitions(balancingDefinitions.FishDefinitionList, balancingDefinitions.FishCardUpgradeDefinitionList, balancingDefinitions.FishUpgradeDefinitionList);

			savegameDataObserver.FillPersistentModel<FishServicePO>(fishService);
			savegameDataObserver.AddPersistentModel<FishServicePO>(fishService);

			equipmentService.InitDefinitions(balancingDefinitions.EquipmentDefinitionList, balancingDefinitions.EquipmentCardUpgradeDefinitionList, balancingDefinitions.EquipmentUpgradeDefinitionList);

			savegameDataObserver.FillPersistentModel<EquipmentServicePO>(equipmentService);
			savegameDataObserver.AddPersistentModel<EquipmentServicePO>(equipmentService);

			boosterService.InitDefinitions();

			savegameDataObserver.FillPersistentModel<BoosterServicePO>(boosterService);
			savegameDataObserver.AddPersistentModel<BoosterServicePO>(boosterService);

			playerService.InitDefinitions(balancingDefinitions.PlayerLevelDefinitionList);

			savegameDataObserver.FillPersistentModel<PlayerServicePO>(playerService);
			savegameDataObserver.AddPersistentModel<PlayerServicePO>(playerService);

			currencyService.InitDefinitions();

			savegameDataObserver.FillPersistentModel<CurrencyServicePO>(currencyService);
			savegameDataObserver.AddPersistentModel<CurrencyServicePO>(currencyService);

			spotService.InitDefinitions(balancingDefinitions.SpotDefinitionList);

			// Spots are read straight from the active save game as two separate persistent
			// objects. Each is applied only if present, the second after the first. Unlike most
			// services, spotService is not registered with the observer here.
			SpotServicePO spots1Model = saveGameModel.ActiveSaveGame.GetPersistentObject<SpotServicePO>();
			if (spots1Model != null)
			{
				spotService.FillFromSpotDictionary(spots1Model.Spots);
			}
			SpotServiceSecondPO spots2model = saveGameModel.ActiveSaveGame.GetPersistentObject<SpotServiceSecondPO>();
			if (spots2model != null)
			{
				spotService.FillFromSpotDictionary(spots2model.Spots);
			}

			questService.InitDefinitions(balancingDefinitions.SpotQuestDefinitionList);

			savegameDataObserver.FillPersistentModel<QuestServicePO>(questService);
			savegameDataObserver.AddPersistentModel<QuestServicePO>(questService);

			timedQuestService.InitDefinitions();

			savegameDataObserver.FillPersistentModel<TimedQuestServicePO>(timedQuestService);
			savegameDataObserver.AddPersistentModel<TimedQuestServicePO>(timedQuestService);

			// The timed quest generator and the gacha boxes only receive definitions; neither gets
			// a persistent model here.
			timedQuestGenerator.InitDefinitions(balancingDefinitions.DailyChallengeDefinitionList, balancingDefinitions.DailyQuestDefinitionList, balancingDefinitions.WeeklyQuestDefinitionList);

			gachaBoxService.InitDefinitions(balancingDefinitions.GachaBoxDefinitionList);

			// Ship upgrades come from their own balancing list. The ship service is then filled
			// and registered like the others.
			shipService.InitDefinitions(balancingDefinitions.ShipUpgradeDefinitionList);

			savegameDataObserver.FillPersistentModel<ShipServicePO>(shipService);
			savegameDataObserver.AddPersistentModel<ShipServicePO>(shipService);

			activityChestService.InitDefinitions();

			savegameDataObserver.FillPersistentModel<ActivityChestServicePO>(activityChestService);
			savegameDataObserver.AddPersistentModel<ActivityChestServicePO>(activityChestService);

			// The lesson service takes no definitions, only its persistent model.
			savegameDataObserver.AddPersistentModel<LessonServicePO>(lessonService);
			savegameDataObserver.FillPersistentModel<LessonServicePO>(lessonService);

			achievementService.InitDefinitions();
			savegameDataObserver.AddPersistentModel<AchievementServicePO>(achievementService);
			savegameDataObserver.FillPersistentModel<AchievementServicePO>(achievementService);

			specialEventsService.InitDefinitions();
			savegameDataObserver.AddPersistentModel<SpecialEventsServicePO>(specialEventsService);
			savegameDataObserver.FillPersistentModel<SpecialEventsServicePO>(specialEventsService);

			shopService.InitDefinitions();
			savegameDataObserver.AddPersistentModel<ShopServicePO>(shopService);
			savegameDataObserver.FillPersistentModel<ShopServicePO>(shopService);

			// All Services done
			savegameDataObserver.Start();

			// Check for Events after all services are finished and autosave is started---
			timedQuestService.CheckTimedQuests();

			// Check for Notifications After all services are Running
			// Achievements require quest service initialisation and gives the first quest a notification, so make sure it is initialised
			featureNotificationService.InitialNotificationsCheck();

			achievementObserverService.InitialAchievementsCheck();

			spotService.InitialFishgroundCheck();

			// In-game notifications start only after every check above has run.
			inGameNotificationService.Start();

			// Players below LevelRestrictions.MinLevelForPushNotifications are not registered for
			// local notifications during this startup. The level comes from the player data filled
			// above.
			if (playerService.IsAtLeastLevel(LevelRestrictions.MinLevelForPushNotifications))
			{
				localNotificationService.RegisterForNotifications();
			}
		}
	}
}
