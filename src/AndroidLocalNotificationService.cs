using System;
using Briletec;
using Assets.SimpleAndroidNotifications;
using Zenject;
using UnityEngine;


namespace Briletec {
	public class AndroidLocalNotificationService : AbstractLocalNotificationService, ILocalNotificationService, IInitializable {
		
		[Inject] private TrackingService trackingService;


		public void Initialize () {
            // Settings must load before anything is scheduled; otherwise the default true applies.
            LoadSettings();
			CheckAppWasStartedByNotification();
			// Tracking the launch notification must happen before everything is cleared, or its
			// callback could be lost.
			ClearAllLocalnotifications();
			
			applicationPauseStatusChangedSignal.Listen(OnApplicationPaused);
		}

        public void RegisterForNotifications()
        {

        }

		/*--- ILocalNotificationService Interface ------------------------------*/

		protected override void CheckAppWasStartedByNotification() {
			NotificationCallback callback = NotificationManager.GetNotificationCallback();
			if (callback != null) {
				trackingService.TrackAppStartFromNotification (callback.Id);
			}
		}
			
		public void ScheduleLocalNotification(int id, string title, string message, int seconds) {
            // While disabled, scheduling is silently skipped.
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
            // This library call is the same one used to cancel, so clearing also removes pending
            // scheduled notifications.
            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll ();
		}
	}
}
