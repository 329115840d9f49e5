/*
 * Schedules the re-engagement notifications that NotificationTracker reports by id: ids 1 to 7 fire
 * 24, 48 and 72 hours and one, two, three and four weeks from now. Each call first cancels the ones
 * scheduled before, so they always count from the latest session. Nothing is scheduled while the
 * player has notifications off, and the 24 hour one is left out while the daily reward's own
 * notification is due.
 */
using I2.Loc;
using UnityEngine;

public class EngageNotifications
{
	private static int[] delaysInHours = new int[7] { 24, 48, 72, 168, 336, 504, 672 };

	public static void ScheduleNotifications()
	{
		for (int id = 1; id <= delaysInHours.Length; id++)
		{
			MGF.notifications.CancelNotification(id);
		}

		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsNotificationsOn) == 0)
		{
			return;
		}

		string title = LocalizationManager.GetTranslation("common_text_gameName");
		for (int id = 1; id <= delaysInHours.Length; id++)
		{
			if (id == 1 && DailyRewardHandler.WillFireNotification())
			{
				continue;
			}
			MGF.notifications.ScheduleNotification(title, LocalizationManager.GetTranslation("notification_text_engage" + id), id, delaysInHours[id - 1] * 3600);
		}
	}
}
