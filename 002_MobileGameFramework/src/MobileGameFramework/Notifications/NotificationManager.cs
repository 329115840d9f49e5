/*
 * Singleton that picks a notification handler for the current platform in Init and forwards
 * scheduling, cancelling and permission requests to it. FireOS shares the Android handler, and the
 * editor gets the empty iOS handler. Init must run first; before it, notificationHandler is null
 * and every forwarding call throws NullReferenceException.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MobileGameFramework.Notifications
{
    public class NotificationManager
    {
        public static NotificationManager instance { get { return _instance; } }
        private static readonly NotificationManager _instance = new NotificationManager();

        private NotificationManager() { }

        Dictionary<string, System.Func<INotificationHandler>> handler;
        INotificationHandler notificationHandler;

        public void Init()
        {
            handler = new Dictionary<string, System.Func<INotificationHandler>>();

            handler.Add(CurrentPlatform.IOS, HandlerCreator<NotificationHandlerIOS>.Create);
            handler.Add(CurrentPlatform.ANDROID, HandlerCreator<NotificationHandlerAndroid>.Create);
            handler.Add(CurrentPlatform.FIREOS, HandlerCreator<NotificationHandlerAndroid>.Create);
            handler.Add(CurrentPlatform.EDITOR, HandlerCreator<NotificationHandlerIOS>.Create);
            
            // Reads the platform at call time; MGFConfiguration calls Init after any Amazon
            // override.
            notificationHandler = handler[CurrentPlatform.instance.platform].Invoke();
        }

        public void ScheduleNotification(string title, string text, int notificationID, int delayInSeconds)
        {
            notificationHandler.ScheduleNotification(title, text, notificationID, delayInSeconds);
            // Logged after forwarding, so the log line is skipped if the handler throws.
            Debug.Log("Schedule: " + text);
        }

        public void CancelNotification(int notificationID)
        {
            notificationHandler.CancelNotification(notificationID);
        }

        public void RequestNotificationPermission()
        {
            notificationHandler.RequestNotificationPermission();
        }
    }
}
