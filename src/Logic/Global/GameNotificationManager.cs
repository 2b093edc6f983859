using System;
using UnityEngine.iOS;

namespace Logic.Global
{
    /// <summary>
    /// Local notifications of the game, scheduled with the device's notification centre while the
    /// player has them on.
    /// </summary>
    public class GameNotificationManager : Singleton<GameNotificationManager>
    {

        private bool notificationsOn = true;

        public void StartNotification()
        {
            notificationsOn = true;
        }

        public void StopNotification()
        {
            notificationsOn = false;
            NotificationServices.CancelAllLocalNotifications();
        }

        /// <summary>
        /// Schedules the "free gift ready" notice the given number of seconds from now. It is the
        /// game's only notice, so it replaces whatever was scheduled before.
        /// </summary>
        public void SetFreeGiftNotification(float seconds)
        {
            if (!notificationsOn)
            {
                return;
            }
            NotificationServices.CancelAllLocalNotifications();
            LocalNotification notification = new LocalNotification();
            notification.fireDate = DateTime.Now.AddSeconds(seconds);
            notification.alertBody = "Your free gift is ready!";
            NotificationServices.ScheduleLocalNotification(notification);
        }
    }
}
