/*
 * Android notification handler built on SimpleAndroidNotifications; NotificationManager uses it
 * for Android and FireOS. Each schedule call builds one parameter set, sends it, and records the
 * ID and delay with NotificationTracker. Cancelling passes the same integer ID to the library, so
 * callers must reuse the ID they scheduled with. Permission requests do nothing here.
 */
using UnityEngine;
using Assets.SimpleAndroidNotifications;
using Assets.SimpleAndroidNotifications.Data;

namespace MobileGameFramework.Notifications
{
    public class NotificationHandlerAndroid : INotificationHandler
    {
        public NotificationHandlerAndroid()
        {

        }

        #region implemented abstract members of INotificationHandler

        public void ScheduleNotification(string title, string text, int notificationID, int delayInSeconds)
        {
            Debug.Log("ScheduleNotification: " + text + " / " + notificationID + " / " + delayInSeconds);

            // The delay counts from now, e.g. 3600 gives one hour. The small-icon color is RGB
            // 230, 20, 0 scaled to 0..1. Message and Ticker both show the text, and CallbackData
            // carries the ID as a string.
            NotificationParams notificationParams = new NotificationParams
            {
                Id = notificationID,
                Delay = System.TimeSpan.FromSeconds(delayInSeconds),
                Title = title,
                Message = text,
                Ticker = text,
                Sound = true,
                Vibrate = true,
                SmallIconColor = new Color(230 / 255f, 20 / 255f, 0 / 255f),
                LargeIcon = "app_icon",
                SmallIcon = Assets.SimpleAndroidNotifications.Enums.NotificationIcon.Bell,
                ExecuteMode = Assets.SimpleAndroidNotifications.Enums.NotificationExecuteMode.Inexact,
                Importance = Assets.SimpleAndroidNotifications.Enums.NotificationImportance.Max,
                CallbackData = notificationID.ToString()
            };

            Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(notificationParams);
            
            // Recorded only after the send call has returned.
            NotificationTracker.RegisterNotification(notificationID, delayInSeconds);
        }

        public void CancelNotification(int notificationID)
        {
            Debug.Log("CancelNotification: " + notificationID);

            Assets.SimpleAndroidNotifications.NotificationManager.Cancel(notificationID);
        }

        public void RequestNotificationPermission()
        {
            
        }

        #endregion
    }
}
