/*
 * Android version of the notification service. Initialize loads the saved switch, reports a launch
 * that came from a notification, and clears what is showing. It then subscribes the base pause
 * handler, so that pausing schedules reminders and resuming clears them. Reminders are only
 * scheduled after RegisterForNotifications has been called. Every reminder goes through Schedule,
 * which turns a reminder type into its id and localized texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Briletec;
using Assets.SimpleAndroidNotifications;
using Zenject;
using UnityEngine;


namespace Briletec {
	public class AndroidLocalNotificationService : AbstractLocalNotificationService, ILocalNotificationService, IInitializable {
		
		[Inject] private TrackingService trackingService;
		[Inject] private CurrencyService currencyService;
		[Inject] private ShipService shipService;
		[Inject] private SpotService spotService;
		[Inject] private TimerService timerService;

		// Set from level 5 (InitGameSystemsStep, LevelUpHandler); until then a pause schedules nothing.
		private bool registered;


		public void Initialize () {
            // Loading comes first, so the enabled check in ScheduleLocalNotification sees the
            // saved value and not the default true.
            LoadSettings();
			// The launch callback is read before ClearAllLocalnotifications runs.
			CheckAppWasStartedByNotification();
			ClearAllLocalnotifications();
			
			// Subscribing last means no pause event reaches the service before its settings are
			// loaded.
			applicationPauseStatusChangedSignal.Listen(OnApplicationPaused);
		}

        public void RegisterForNotifications()
        {
            registered = true;
        }

		/// <summary>
		/// Each reminder whose case holds, with the delay the game's own timers give it; ScheduleLocalNotification
		/// skips them all while notifications are switched off.
		/// </summary>
		protected override void ScheduleReminders() {
			if (!registered) return;

			// The day reminders are always scheduled once registered, at 86400 and 604800 seconds.
			Schedule(LocalNotificationType.OneDayReminder, TimeSpan.FromDays(1).TotalSeconds);
			Schedule(LocalNotificationType.SevenDayReminder, TimeSpan.FromDays(7).TotalSeconds);

			CurrencyVO energy = currencyService.GetCurrency(CurrencyType.ENERGY);
			// Skipped when energy is already full; otherwise the notice fires when the refill
			// timer would finish.
			if (!energy.IsFull()) Schedule(LocalNotificationType.EnergyIsFull, energy.GetTimeSpanUntilCompleteRefill().TotalSeconds);

			// Ships whose catch waits to be collected have no fishing timer left.
			List<TimerVO> fishingTimers = shipService.GetBusyShips().Select(ship => timerService.GetTimer(shipService.GetFishgroundForShip(ship).TimerId)).Where(timer => timer != null).ToList();
			// The longest remaining timer is used, so the notice comes when the last busy ship is
			// done. For example, timers of 120 s and 300 s give a delay of 300 s.
			if (fishingTimers.Count > 0) Schedule(LocalNotificationType.ShipsReady, fishingTimers.Max(timer => timer.GetTimeLeft().TotalSeconds));

			// A ship sent now would be back after SHIP_SEND_TIME_IN_SECONDS.
			if (shipService.GetFreeShips().Count > 0 && spotService.GetFreeFishgrounds().Count > 0) Schedule(LocalNotificationType.ShipsLeftToSend, BalancingValues.SHIP_SEND_TIME_IN_SECONDS);
		}

		private void Schedule(LocalNotificationType type, double seconds) {
			// The enum value doubles as the notification id, and its name builds the text keys;
			// EnergyIsFull, for example, gives "LocalNotification_EnergyIsFull_Title". The cast to
			// int drops any fraction of a second, so 59.9 becomes 59.
			ScheduleLocalNotification((int)type, L10N.GetTextId("LocalNotification_" + type + "_Title"), L10N.GetTextId("LocalNotification_" + type + "_Message"), (int)seconds);
		}

		/*--- ILocalNotificationService Interface ------------------------------*/

		protected override void CheckAppWasStartedByNotification() {
			// A non-null callback means the app was opened from a notification; its id is passed
			// on to tracking.
			NotificationCallback callback = NotificationManager.GetNotificationCallback();
			if (callback != null) {
				trackingService.TrackAppStartFromNotification (callback.Id);
			}
		}
			
		public void ScheduleLocalNotification(int id, string title, string message, int seconds) {
            // While switched off, every request is dropped silently. This covers all reminders,
            // because they all come through here.
            if (!NotificationsEnabled) return;

			NotificationParams localNotification = new NotificationParams{
				Id = id,
				Delay = TimeSpan.FromSeconds(seconds),
				Title = title,
				Message = message,
				Ticker = message,
				Sound = false,
				Vibrate = true,
				Light = true,
				SmallIcon = NotificationIcon.Bell,
				SmallIconColor = Color.red,
				LargeIcon = "app_icon"
			};
			
			NotificationManager.SendCustom(localNotification);
		}

		public void CancelLocalNotification (int id) {
			Assets.SimpleAndroidNotifications.NotificationManager.Cancel (id);
		}



		/*--- Cancel all Local Notification ------------------------------------*/
		public override void CancelAllLocalnotifications ()	{
            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll ();
		}

		/*--- Clear Notifications from status bar ------------------------------*/
		public override void ClearAllLocalnotifications ()	{
            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll ();
		}
	}
}
