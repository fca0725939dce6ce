/*
 * Local notification contract. It registers, schedules notifications by id with a delay in
 * seconds, cancels one or all of them, and toggles enabling with a change event. As a Zenject
 * IInitializable, it also exposes an Initialize method.
 */
using System;
using Zenject;

namespace Briletec
{
	public interface ILocalNotificationService : IInitializable
	{
		void RegisterForNotifications ();

		void ScheduleLocalNotification (int id, string title, string message, int seconds);

		void CancelLocalNotification (int id);

		void CancelAllLocalnotifications ();

		event Action<bool> NotificationEnableStatusChanged;
		bool NotificationsEnabled {
			get;
			set;
		}
		void ToggleLocalNotifications ();
	}
}
