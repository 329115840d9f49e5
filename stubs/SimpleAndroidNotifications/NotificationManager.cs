// Stand-in for the Simple Android Notifications plugin (Assets.SimpleAndroidNotifications): keeps
// the scheduled notifications, so a caller can see them, until they are cancelled; nothing is
// shown, and the app was not opened from a notification.
using System;
using System.Collections.Generic;
using Assets.SimpleAndroidNotifications.Data;
using Assets.SimpleAndroidNotifications.Internal;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
	public static class NotificationManager
	{
		/// <summary>The scheduled notifications by id.</summary>
		public static readonly Dictionary<int, NotificationParams> Scheduled = new Dictionary<int, NotificationParams>();

		public static int SendCustom(NotificationParams notificationParams)
		{
			Scheduled[notificationParams.Id] = notificationParams;
			return notificationParams.Id;
		}

		public static void Cancel(int id)
		{
			Scheduled.Remove(id);
		}

		/// <summary>The notification the app was opened from: none here.</summary>
		public static NotificationCallback GetNotificationCallback()
		{
			return null;
		}
	}
}

namespace Assets.SimpleAndroidNotifications.Data
{
	public class NotificationParams
	{
		public int Id;
		public TimeSpan Delay;
		public string Title;
		public string Message;
		public string Ticker;
		public bool Sound;
		public bool Vibrate;
		public Color SmallIconColor;
		public string LargeIcon;
		public Enums.NotificationIcon SmallIcon;
		public Enums.NotificationExecuteMode ExecuteMode;
		public Enums.NotificationImportance Importance;
		public string CallbackData;
	}
}

namespace Assets.SimpleAndroidNotifications.Enums
{
	public enum NotificationIcon { Bell }

	public enum NotificationExecuteMode { Inexact }

	public enum NotificationImportance { Max }
}

namespace Assets.SimpleAndroidNotifications.Internal
{
	public class NotificationCallback
	{
		public string Data;
	}
}
