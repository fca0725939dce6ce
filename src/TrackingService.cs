/*
 * Sends gameplay and app events to analytics backends. TrackEvent sends an event id and a data
 * dictionary to both Unity Analytics and PlayFab, while some methods add GameAnalytics design
 * events or send to only one backend. Many event ids embed an argument such as a spot id or a
 * level, so each value becomes its own event. Player and currency numbers are read from the
 * injected services at the moment of each call. Initialize subscribes to pause changes so that a
 * pause leading to app exit logs a background event.
 */
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;
using Zenject;
using UnityEngine.Analytics;
using Fabric.Crashlytics;


namespace Briletec
{
	public class TrackingService : IInitializable
	{
		/// <summary>
		/// Supplies the play time, session count, XP, run count and tutorial state used in event
		/// data.
		/// </summary>
		[Inject] private PlayerService playerService;
		[Inject] private CurrencyService currencyService;
		/// <summary>
		/// Receives every PlayFab write made through PlayfabTracking.
		/// </summary>
		[Inject] private PlayFabService playFabService;
		[Inject] private ApplicationPauseStatusChangedSignal applicationPauseStatusChangedSignal;
		[Inject] private PopupWasOpenedSignal popupWasOpenedSignal;

		/// <summary>
		/// Ties the same PlayFab id to Unity Analytics, Crashlytics and GameAnalytics; a null or
		/// empty id leaves all three unchanged.
		/// </summary>
		public void SetPlayFabId(string playFabId)
		{
			if (string.IsNullOrEmpty(playFabId))
			{
				return;
			}

			Analytics.SetUserId(playFabId);
			Crashlytics.SetUserIdentifier(playFabId);
			GameAnalytics.SetCustomId(playFabId);
		}

		/// <summary>
		/// Shared path for most events: the same id and data go to Unity Analytics first, then to
		/// PlayFab, and null data is passed on as is.
		/// </summary>
		private void TrackEvent(string trackingEventId, Dictionary<string, object> eventData)
		{
			UnityTracking(trackingEventId, eventData);
			PlayfabTracking(trackingEventId, eventData);
		}

		private static void UnityTracking(string trackingEventId, IDictionary<string, object> eventData)
		{
			Analytics.CustomEvent(trackingEventId, eventData);
		}

		private void PlayfabTracking(string trackingEventId, Dictionary<string, object> eventData)
		{
			playFabService.WritePlayerEvent(trackingEventId, eventData);
		}

		/// <summary>
		/// These are design events without a value; the colons in their ids separate GameAnalytics
		/// hierarchy levels.
		/// </summary>
		private static void GameAnalyticsDesignEventTracking(string trackingEventId)
		{
			GameAnalytics.NewDesignEvent(trackingEventId);
		}

		private void GameAnalyticsDesignEventTracking(string trackingEventId, float eventValue)
		{
			GameAnalytics.NewDesignEvent(trackingEventId, eventValue);
		}

		private static void LogTrackingEvent(string trackingEventId, Dictionary<string, object> eventData)
		{
			var logText = "TrackingEvent: " + trackingEventId;
			if (eventData != null)
			{
				foreach (var keyValuePair in eventData)
				{
					logText += " " + keyValuePair.Key + ": " + keyValuePair.Value;
				}
			}
			Debug.LogWarning(logText);
		}

		/// <summary>
		/// Zenject calls this once after injection; pause tracking begins only from this point.
		/// </summary>
		public void Initialize()
		{
			applicationPauseStatusChangedSignal.Listen(OnApplicationPaused);
		}

		/// <summary>
		/// Only a pause flagged as the last one before exit is tracked; ordinary pauses and resumes
		/// are ignored.
		/// </summary>
		private void OnApplicationPaused(ApplicationPauseStatusChangedSignal.Parameter parameter)
		{
			if (parameter.IsPause && parameter.NextPauseIsExit)
			{
				TrackAppInBackground();
			}
		}

		/// <summary>
		/// Wraps the result in colons so it can sit between two id parts: "VideoView" plus ":Fail:"
		/// plus a placement id gives "VideoView:Fail:" followed by that id.
		/// </summary>
		private string GetSuccessOrFailString(bool success)
		{
			return success ? ":Success:" : ":Fail:";
		}

		/// <summary>
		/// Goes to Unity Analytics and GameAnalytics only, not to PlayFab; the GameAnalytics id
		/// appends the step name after a colon.
		/// </summary>
		public void TrackAppLoading(AppLoadingStep step)
		{
			var eventData = new Dictionary<string, object>
			{
				{"Step", step.ToString()}
			};
			UnityTracking("AppLoading", eventData);
			GameAnalyticsDesignEventTracking($"AppLoading:{step}");
		}

		public void TrackAppStart()
		{
			TrackEvent("AppStart", null);
		}

		/// <summary>
		/// Takes the seconds since the level loaded and truncates them, so 3.9 becomes 3. The same
		/// integer is used as the data value and as the GameAnalytics event value.
		/// </summary>
		public void TrackAppLoadingTime()
		{
			var startupTime = (int)Time.timeSinceLevelLoad;
			var eventData = new Dictionary<string, object>
			{
				{"StartupTime", startupTime}
			};
			TrackEvent("AppLoadingTime", eventData);
			GameAnalyticsDesignEventTracking("AppLoadingTime", startupTime);
		}

		public void TrackOldVersion()
		{
			var eventData = new Dictionary<string, object>
			{
				{"VersionCode", VersionHelper.GetVersionCode(Application.version)}
			};
			TrackEvent("OldVersion", eventData);
		}

		/// <summary>
		/// The raw id is cast to InGameNotificationType, so an id with no matching member is
		/// written as its number.
		/// </summary>
		public void TrackAppStartFromNotification(int notificationId)
		{
			var eventData = new Dictionary<string, object>
			{
				{"Notification", ((InGameNotificationType)notificationId).ToString() }
			};
			TrackEvent("AppStartFromNotification", eventData);
		}

		public void TrackStartLesson(LessonType lessonType)
		{
			var eventData = new Dictionary<string, object>
			{
				{"LessonType", lessonType.ToString()}
			};
			TrackEvent("StartLesson", eventData);
			GameAnalyticsDesignEventTracking($"StartLesson:{lessonType}");
		}


		/// <summary>
		/// Goes to PlayFab and GameAnalytics only; Unity Analytics does not receive lesson steps.
		/// </summary>
		public void TrackLessonStep(LessonStep lessonStep)
		{
			var eventData = new Dictionary<string, object>
			{
				{"LessonStep", lessonStep.ToString()}
			};
			PlayfabTracking("LessonStep", eventData);
			GameAnalyticsDesignEventTracking($"LessonStep:{lessonStep}");
		}

		/// <summary>
		/// The PlayFab id splits on the outcome (CatchFish_Success or CatchFish_Fail).
		/// GameAnalytics gets CatchFish:Success or CatchFish:Fail with the difficulty as its value.
		/// </summary>
		public void TrackCatchFish(bool success, int fishId, int spotId, int size, float difficulty, bool usedSlowmo, bool usedsuperPull)
		{
			var trackingEventId = success ? "CatchFish_Success" : "CatchFish_Fail";
			var eventData = new Dictionary<string, object>
			{
				{"FishId", fishId},
				{"SpotId", spotId},
				{"Size", size},
				{"Difficulty", difficulty},
				{"UsedSlowmo", usedSlowmo},
				{"UsedSuperPull", usedsuperPull}
			};
			PlayfabTracking(trackingEventId, eventData);
			GameAnalyticsDesignEventTracking("CatchFish:" + (success ? "Success" : "Fail"), difficulty);
		}

		public void TrackRetryFish(bool buyRetry)
		{
			var eventData = new Dictionary<string, object>
			{
				{"BuyRetry", buyRetry}
			};
			PlayfabTracking("RetryFish", eventData);
		}

		/// <summary>
		/// Every run goes to Unity Analytics and PlayFab under a per-spot id such as RunStart_3.
		/// GameAnalytics gets the event only for non-tutorial players while TotalRuns is below 30,
		/// keyed by the run count, as in RunStart:5.
		/// </summary>
		public void TrackRunStart(int spotId, string castResult, int baitId)
		{
			var eventData = new Dictionary<string, object>
			{
				{"CastResult", castResult},
				{"BaitId", baitId}
			};
			TrackEvent($"RunStart_{spotId}", eventData);
			if (!playerService.IsTutorialPlayer() && playerService.TotalRuns < 30)
			{
				GameAnalyticsDesignEventTracking($"RunStart:{playerService.TotalRuns}");
			}
		}

		/// <summary>
		/// GameAnalytics gets the success rate as the value of a per-spot event, such as
		/// RunEnd:3:SuccessRate for spot 3.
		/// </summary>
		public void TrackRunEnd(int spotId, float successRate, int xp, int sc, bool doubleReward)
		{
			var eventData = new Dictionary<string, object>
			{
				{"SuccessRate", successRate},
				{"Xp", xp},
				{"Sc", sc},
				{"Double", doubleReward}
			};
			TrackEvent($"RunEnd_{spotId}", eventData);
			GameAnalyticsDesignEventTracking($"RunEnd:{spotId}:SuccessRate", successRate);
		}

		public void TrackOutOfMoves(bool buyMoreMoves)
		{
			var eventData = new Dictionary<string, object>
			{
				{"BuyMoreMoves", buyMoreMoves}
			};
			TrackEvent("OutOfMoves", eventData);
		}

		/// <summary>
		/// Records play time, session count and the SC and HC balances as they are at the time of
		/// the call; the level goes into both event ids.
		/// </summary>
		public void TrackLevelUp(int level)
		{
			var eventData = new Dictionary<string, object>
			{
				{"PlayTime", playerService.TotalPlayTime},
				{"Sessions", playerService.TotalSessionCount},
				{"Sc", currencyService.GetCurrency(CurrencyType.SC).Amount},
				{"Hc", currencyService.GetCurrency(CurrencyType.HC).Amount}
			};
			TrackEvent($"LevelUp_{level}", eventData);
			GameAnalyticsDesignEventTracking($"LevelUp:{level}");
		}

		/// <summary>
		/// Sends the same values as the level-up event plus the current XP, under a per-spot id.
		/// </summary>
		public void TrackUnlockSpot(int spotId)
		{
			var eventData = new Dictionary<string, object>
			{
				{"PlayTime", playerService.TotalPlayTime},
				{"Sessions", playerService.TotalSessionCount},
				{"Sc", currencyService.GetCurrency(CurrencyType.SC).Amount},
				{"Hc", currencyService.GetCurrency(CurrencyType.HC).Amount},
				{"Xp", playerService.Xp}
			};
			TrackEvent($"UnlockSpot_{spotId}", eventData);
			GameAnalyticsDesignEventTracking($"UnlockSpot:{spotId}");
		}

		public void TrackBuyProduct(string productDefinitionProductId)
		{
			var eventData = new Dictionary<string, object>
			{
				{"ProductId", productDefinitionProductId}
			};
			TrackEvent("BuyProduct", eventData);
		}

		public void TrackUseBooster(string boosterType)
		{
			var eventData = new Dictionary<string, object>
			{
				{"BoosterType", boosterType}
			};
			TrackEvent("UseBooster", eventData);
		}

		/// <summary>
		/// Equipment, fish and ship upgrades all send Id and Level data but use separate event ids.
		/// </summary>
		public void TrackUpgradeEquipment(int id, int level)
		{
			var eventData = new Dictionary<string, object>
			{
				{"Id", id},
				{"Level", level}
			};
			TrackEvent("UpgradeEquipment", eventData);
		}

		public void TrackUpgradeFish(int id, int level)
		{
			var eventData = new Dictionary<string, object>
			{
				{"Id", id},
				{"Level", level}
			};
			TrackEvent("UpgradeFish", eventData);
		}

		public void TrackUpgradeShip(int id, int level)
		{
			var eventData = new Dictionary<string, object>
			{
				{"Id", id},
				{"Level", level}
			};
			TrackEvent("UpgradeShip", eventData);
		}


		public void TrackOpenShop(string target)
		{
			var eventData = new Dictionary<string, object>
			{
				{"Target", target}
			};
			TrackEvent("OpenShop", eventData);
		}

		/// <summary>
		/// Sends no data; the quest category is part of both ids.
		/// </summary>
		public void TrackTimedQuestComplete(TimedQuestCategoryEnum timedQuestCategory)
		{
			TrackEvent($"TimedQuestComplete_{timedQuestCategory}", null);
			GameAnalyticsDesignEventTracking($"TimedQuestComplete:{timedQuestCategory}");
		}

		/// <summary>
		/// The Unity Analytics and PlayFab id uses the GetAchievement_ prefix, and the
		/// GameAnalytics id uses UnlockAchievement:. Both are followed by the achievement id.
		/// </summary>
		public void TrackCompleteAchievement(AchievementId achievementId)
		{
			var eventData = new Dictionary<string, object>
			{
				{"PlayTime", playerService.TotalPlayTime},
				{"Sessions", playerService.TotalSessionCount}
			};
			TrackEvent($"GetAchievement_{achievementId}", eventData);
			GameAnalyticsDesignEventTracking($"UnlockAchievement:{achievementId}");
		}

		public void TrackOpenScreen(string sreenName)
		{
			var eventData = new Dictionary<string, object>
			{
				{"SreenName", sreenName}
			};
			TrackEvent("OpenScreen", eventData);
		}

		/// <summary>
		/// Both chest kinds share the CollectRetentionChest: prefix in GameAnalytics.
		/// </summary>
		public void TrackCollectActivityChest()
		{
			TrackEvent("CollectActivityChest", null); ;
			GameAnalyticsDesignEventTracking("CollectRetentionChest:ActivityChest");
		}

		public void TrackCollectTimedChest()
		{
			TrackEvent("CollectTimedChest", null);
			GameAnalyticsDesignEventTracking("CollectRetentionChest:TimedChest");
		}

		public void TrackShipCollect(int spotId)
		{
			var eventData = new Dictionary<string, object>
			{
				{"SpotId", spotId}
			};
			TrackEvent("ShipCollect", eventData); ;
		}

		public void TrackShipSend(int spotId)
		{
			var eventData = new Dictionary<string, object>
			{
				{"SpotId", spotId}
			};
			TrackEvent("ShipSend", eventData);
		}

		/// <summary>
		/// Zero or negative prices are not tracked, so free skips never appear.
		/// </summary>
		public void TrackSkipFishing(int price)
		{
			if (price <= 0)
			{
				return;
			}
			var eventData = new Dictionary<string, object>
			{
				{"Price", price}
			};
			TrackEvent("CollectSkipFishing", eventData);
		}

		/// <summary>
		/// Follows the same price rule as TrackSkipFishing.
		/// </summary>
		public void TrackSkipFishgroundRecover(int price)
		{
			if (price<= 0)
			{
				return;
			}
			var eventData = new Dictionary<string, object>
			{
				{"Price", price}
			};
			TrackEvent("SkipFishgroundRecover", eventData);
		}

		/// <summary>
		/// Goes to PlayFab only, and only when an energy currency exists; otherwise nothing is
		/// recorded.
		/// </summary>
		public void TrackAppInBackground()
		{
			var energyCurrency = currencyService.GetCurrency(CurrencyType.ENERGY);
			if (energyCurrency != null)
			{
				var eventData = new Dictionary<string, object>
				{
					{"Energy", energyCurrency.Amount},
				};
				PlayfabTracking("AppInBackground", eventData);
			}
		}

		public void TrackRatingToStore(bool rate)
		{
			var eventData = new Dictionary<string, object>
			{
				{"Rate", rate},
			};
			TrackEvent("RatingToStore", eventData);
		}

		public void TrackRatingFeedback(bool giveFeedback)
		{
			var eventData = new Dictionary<string, object>
			{
				{"GiveFeedback", giveFeedback},
			};
			TrackEvent("RatingFeedback", eventData);
		}

		public void TrackShareApp()
		{
			TrackEvent("ShareApp", null);
		}

		public void TrackShareFish(int fishId)
		{
			var eventData = new Dictionary<string, object>
			{
				{"FishId", fishId},
			};
			TrackEvent("ShareFish", eventData);
		}

		public void TrackGameCenterAvailability(bool hasGameCenter)
		{
			var eventData = new Dictionary<string, object>
			{
				{"HasGameCenter", hasGameCenter},
			};
			TrackEvent("GameCenterAvailability", eventData);
		}

		public void TrackGooglePlayAvailability(bool hasGooglePlay)
		{
			var eventData = new Dictionary<string, object>
			{
				{"HasGooglePlay", hasGooglePlay},
			};
			TrackEvent("TrackGooglePlayAvailability", eventData);
		}

		public void TrackAskNameChange(bool accept)
		{
			var eventData = new Dictionary<string, object>
			{
				{"Accept", accept},
			};
			TrackEvent("AskNameChange", eventData);
		}

		/// <summary>
		/// Uses one id per event type, made of SpecialEventComplete_ plus the type name; the
		/// success flag goes in the data.
		/// </summary>
		public void TrackSpecialEventComplete(SpecialEventType specialEventType, bool success)
		{
			var trackingEventId = $"SpecialEventComplete_{specialEventType}";
			var eventData = new Dictionary<string, object>
			{
				{"Success", success},
				{"PlayTime", playerService.TotalPlayTime},
				{"Sessions", playerService.TotalSessionCount},
			};
			TrackEvent(trackingEventId, eventData);
		}

		/// <summary>
		/// The GameAnalytics id joins the outcome and the placement, so each placement has its own
		/// success and fail events.
		/// </summary>
		public void TrackVideoView(string placementId, bool success)
		{
			var eventData = new Dictionary<string, object>
			{
				{"PlacementId", placementId},
				{"Success", success},
			};
			TrackEvent("VideoView", eventData);
			GameAnalyticsDesignEventTracking($"VideoView{GetSuccessOrFailString(success)}{placementId}");
		}

		/// <summary>
		/// The day string becomes part of the id, as in RetainedUser_ followed by that string;
		/// energy is read from the currency service at call time.
		/// </summary>
		public void TrackRetainedUser(string day, int successRate, int currentSpotId, int totalRuns)
		{
			var trackingEventId = $"RetainedUser_{day}";
			var eventData = new Dictionary<string, object>
			{
				{"PlayTime", playerService.TotalPlayTime},
				{"Sessions", playerService.TotalSessionCount},
				{"SuccessRate", successRate},
				{"CurrentSpotId", currentSpotId},
				{"TotalRuns", totalRuns},
				{"Energy", currencyService.GetCurrency(CurrencyType.ENERGY).Amount}
			};
			TrackEvent(trackingEventId, eventData);
		}

		/// <summary>
		/// Goes to Unity Analytics only, with the operating system and device model attached.
		/// </summary>
		public void TrackTimeout(string timeoutName)
		{
			var eventData = new Dictionary<string, object>
			{
				{"TimeoutName", timeoutName},
				{"Os", SystemInfo.operatingSystem},
				{"Device", SystemInfo.deviceModel},
			};
			UnityTracking("TimeoutEvent", eventData);
		}

		/// <summary>
		/// The stack trace is read inside the try, so a null exception or a Crashlytics failure is
		/// caught and dropped instead of reaching the caller.
		/// </summary>
		public void TrackException(string exceptionName, System.Exception exception)
		{
			try
			{
				Crashlytics.RecordCustomException("CustomException", exceptionName, exception.StackTrace);
			}
			catch (System.Exception)
			{
				
			}
			
		}

		public void TrackLogin(LoginMethod method, bool success)
		{
		}

		/// <summary>
		/// Sends a GameAnalytics resource event for currency spent; the enum names are passed as
		/// the currency, item type and item id strings.
		/// </summary>
		public void TrackCurrenyFlowSink(RessourceFlowCurrency currency, int amount, RessourceFlowItemType itemType, RessourceFlowItemId itemId)
		{
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Sink, currency.ToString(), amount, itemType.ToString(), itemId.ToString());
		}

		/// <summary>
		/// Does the same for currency gained, using the Source flow type.
		/// </summary>
		public void TrackCurrenyFlowSource(RessourceFlowCurrency currency, int amount, RessourceFlowItemType itemType, RessourceFlowItemId itemId)
		{
			GameAnalytics.NewResourceEvent(GAResourceFlowType.Source, currency.ToString(), amount, itemType.ToString(), itemId.ToString());
		}
	}
}
