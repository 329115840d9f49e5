/*
 * Notification handler whose three methods are empty; NotificationManager uses it for iOS and the
 * editor, so there scheduling, cancelling and permission requests have no effect.
 */
using UnityEngine;

namespace MobileGameFramework.Notifications
{
    public class NotificationHandlerIOS : INotificationHandler
    {
        public NotificationHandlerIOS()
        {
        
        }
        
        #region implemented abstract members of INotificationHandler
        
        public void ScheduleNotification(string title, string text, int notificationID, int delayInSeconds)
        {
        }

        public void CancelNotification(int notificationID)
        {
        }

        public void RequestNotificationPermission()
        {
        }

        #endregion
    }
}
