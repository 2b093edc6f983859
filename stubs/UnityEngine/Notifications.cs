// Stand-in for the engine's local notifications (UnityEngine.iOS.NotificationServices and LocalNotification), the
// device's notification centre: nothing is shown; scheduled notifications are kept in memory and logged.
using System;
using System.Collections.Generic;

namespace UnityEngine.iOS
{
    public class LocalNotification
    {
        public DateTime fireDate;
        public string alertBody;
    }

    public static class NotificationServices
    {
        private static readonly List<LocalNotification> scheduled = new List<LocalNotification>();

        public static LocalNotification[] scheduledLocalNotifications
        {
            get { return scheduled.ToArray(); }
        }

        public static void ScheduleLocalNotification(LocalNotification notification)
        {
            scheduled.Add(notification);
            Debug.Log("Notification at " + notification.fireDate + ": " + notification.alertBody);
        }

        public static void CancelAllLocalNotifications()
        {
            scheduled.Clear();
        }
    }
}
