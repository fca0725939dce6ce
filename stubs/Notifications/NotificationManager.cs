// Stand-in for Simple Android Notifications (Assets.SimpleAndroidNotifications): keeps the scheduled notifications in a list.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Bell
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public class NotificationCallback
    {
        public int Id;
    }

    public static class NotificationManager
    {
        // Record for tests: the notifications scheduled and not cancelled.
        public static readonly List<NotificationParams> Scheduled = new List<NotificationParams>();

        static NotificationManager()
        {
            Engine.Resetting += Scheduled.Clear;
        }

        /// <summary>
        /// Nothing is ever shown: an entry stays in Scheduled whatever its Delay, whereas the
        /// plugin has Android post the notification once the delay passes.
        /// </summary>
        public static int SendCustom(NotificationParams notificationParams)
        {
            Scheduled.RemoveAll(n => n.Id == notificationParams.Id);
            Scheduled.Add(notificationParams);
            Debug.Log("Notification stand-in: scheduled " + notificationParams.Id + " in " + notificationParams.Delay + ": " + notificationParams.Title);
            return notificationParams.Id;
        }

        public static void Cancel(int id)
        {
            Scheduled.RemoveAll(n => n.Id == id);
        }

        public static void CancelAll()
        {
            Scheduled.Clear();
        }

        // No app was started from a notification.
        public static NotificationCallback GetNotificationCallback()
        {
            return null;
        }
    }
}
