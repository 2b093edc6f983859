using System;
using UnityEngine;

namespace Logic.Global
{
    /// <summary>
    /// Local notifications of the game. There is no device notification centre here, so a scheduled
    /// notification is kept as its due time.
    /// </summary>
    public class GameNotificationManager : Singleton<GameNotificationManager>
    {

        private bool notificationsOn = true;

        private DateTime? freeGiftNotificationTime;

        public void StartNotification()
        {
            notificationsOn = true;
        }

        public void StopNotification()
        {
            notificationsOn = false;
            freeGiftNotificationTime = null;
        }

        /// <summary>
        /// Schedules the "free gift ready" notice the given number of seconds from now, replacing
        /// an earlier one.
        /// </summary>
        public void SetFreeGiftNotification(float seconds)
        {
            if (!notificationsOn)
            {
                return;
            }
            freeGiftNotificationTime = DateTime.Now.AddSeconds(seconds);
            Debug.Log("Free gift notification at " + freeGiftNotificationTime.Value);
        }
    }
}
