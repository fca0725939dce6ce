/*
 * Keeps an on/off switch for local notifications in PlayerPrefs and turns app pause changes into
 * scheduling or clearing calls. LoadSettings must run before the flag reflects the saved choice.
 * OnApplicationPaused takes the injected pause signal's parameter. ScheduleReminders,
 * CancelAllLocalnotifications and ClearAllLocalnotifications do nothing here, so only an override
 * gives them an effect.
 */
using System;
using Zenject;
using UnityEngine;

namespace Briletec {
	public abstract class AbstractLocalNotificationService  {
		
		private const string PlayerPrefsId = "PP_LocalNotificationEnabled"; 

		[Inject] protected ApplicationPauseStatusChangedSignal applicationPauseStatusChangedSignal; 

		public event Action<bool> NotificationEnableStatusChanged = delegate { };
		private bool notificationsEnabled = true; 
		
		public bool NotificationsEnabled {
			get {return notificationsEnabled;}
			set {
				// Switching off also cancels pending notifications; listeners are told on every
				// assignment, even when the value did not change.
				notificationsEnabled = value; 
				
				// remove all pending notifications
				if(!notificationsEnabled) {
					CancelAllLocalnotifications();
				}

				SaveSettings(); 
				NotificationEnableStatusChanged(notificationsEnabled); 
			}
		}


		protected virtual void CheckAppWasStartedByNotification() { }

		protected void OnApplicationPaused(ApplicationPauseStatusChangedSignal.Parameter parameter) {
			// On pause, the reminders are scheduled; on resume, notifications still shown are cleared.
			if(!parameter.IsPause) {
				ClearAllLocalnotifications();
			} else {
				ScheduleReminders();
			}
		}

		protected virtual void ScheduleReminders() { }

		public void ToggleLocalNotifications() {
			NotificationsEnabled = !NotificationsEnabled;
		}


		protected void LoadSettings() {
			// A missing key reads as 1, so notifications start enabled until the player turns them
			// off.
			notificationsEnabled = PlayerPrefs.GetInt(PlayerPrefsId, 1) == 1;
		}

		private void SaveSettings() {
			PlayerPrefs.SetInt (PlayerPrefsId, notificationsEnabled? 1 : 0);
		}
			

		public virtual void CancelAllLocalnotifications() {}

		public virtual void ClearAllLocalnotifications() {}

		
	}
}
