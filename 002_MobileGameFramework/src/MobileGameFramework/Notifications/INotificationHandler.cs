namespace MobileGameFramework.Notifications
{
    public interface INotificationHandler
    {
        void ScheduleNotification(string title, string text, int notificationID, int delayInSeconds);
        void CancelNotification(int notificationID);
        void RequestNotificationPermission();
    }
}
