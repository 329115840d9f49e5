/*
 * Runs the daily login reward. The time of the last collection is kept in PlayerPrefs as a
 * sortable ISO string, and the current time is classed against it as same day, next day or missed
 * day. Collecting records that time from PlayFab server time when logged in and not fetching, or
 * else from the unbiased device clock, and also stores a flag naming the source.
 * ValidateDailyRewardLastTime uses the flag to rebase the stored time when the source changes, and
 * CanGetDailyBonus calls it before comparing. Collecting also reschedules a reminder whose fire
 * date is saved for WillFireNotification.
 */
using System;
using I2.Loc;
using MobileGameFramework.Analytics;
using UnityEngine;

public class DailyRewardHandler
{
	public static string DATE_IS_SAME_DAY = "DATE_IS_SAME_DAY";

	public static string DATE_IS_NEXT_DAY = "DATE_IS_NEXT_DAY";

	public static string USER_MISSED_A_DAY = "USER_MISSED_A_DAY";

	public static int maxPlayerLevel = 10;

	public static float[] streakBonusPerc = new float[10] { 0f, 20f, 30f, 40f, 50f, 60f, 70f, 80f, 90f, 100f };

	public static int[] coinsPerLevelUp = new int[10] { 0, 1000, 2000, 3000, 4000, 5000, 6000, 7000, 8000, 9000 };

	/// <summary>
	/// One day in seconds; used as the reminder delay and to compute its saved fire date.
	/// </summary>
	private static int secondsToWait = 86400;

	public static bool firstStartUp = true;

	public static bool useDebugDate = false;

	/// <summary>
	/// Read once from the unbiased clock when the class is first used; it replaces the stored and
	/// compared time while useDebugDate is set.
	/// </summary>
	public static DateTime debugDate = new DateTime(UnbiasedTime.Instance.Now().Ticks);

	/// <summary>
	/// Returns seven values, one per day. Days 1, 2, 3, 5 and 6 grow linearly with level, and days
	/// 4 and 7 are 1 to 3 by level band. Example, level 3: 1200, 1550, 2000, 2, 3600, 4500, 2.
	/// </summary>
	public static int[] GetRewardIntsForLevel(int playerLevel)
	{
		int[] rewards = new int[7];
		rewards[0] = 1000 + (playerLevel - 1) * 100;
		rewards[1] = 1250 + (playerLevel - 1) * 150;
		rewards[2] = 1500 + (playerLevel - 1) * 250;
		rewards[4] = 3000 + (playerLevel - 1) * 300;
		rewards[5] = 3500 + (playerLevel - 1) * 500;
		// Day 4 is 1 at level 1, 2 for levels 2 to 7, and 3 from level 8.
		if (playerLevel == 1)
		{
			rewards[3] = 1;
		}
		else if (playerLevel < 8)
		{
			rewards[3] = 2;
		}
		else
		{
			rewards[3] = 3;
		}
		if (playerLevel < 3)
		{
			rewards[6] = 1;
		}
		else
		{
			rewards[6] = 2;
		}
		return rewards;
	}

	public static void SetCurrentDate()
	{
		// Acts only while firstStartUp is true, then clears it.
		if (firstStartUp)
		{
			firstStartUp = false;
			if (useDebugDate)
			{
				PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, debugDate.ToString("s"));
			}
			else
			{
				PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, CountdownHelper.GetCurrentTime().ToString("s"));
			}
		}
	}

	public static void DailyRewardCollected()
	{
		// The device clock is the fallback; server time replaces it only when logged in with no
		// time fetch in flight.
		DateTime now = UnbiasedTime.Instance.Now();
		bool fromPlayFab = false;
		if (PlayFabHandler.instance.isLoggedIn && !PlayFabHandler.instance.isFetchingTime)
		{
			now = PlayFabHandler.instance.GetRealTime();
			fromPlayFab = true;
		}
		if (useDebugDate)
		{
			PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, debugDate.ToString("s"));
		}
		else
		{
			PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, now.ToString("s"));
		}
		// The flag tells ValidateDailyRewardLastTime which clock produced the stored time.
		if (fromPlayFab)
		{
			PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardLastTimeFromPlayFab, 1);
		}
		else
		{
			PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardLastTimeFromPlayFab, 0);
		}
		ScheduleNotification();
	}

	public static void IncreasePlayerLevel()
	{
		// A missing key reads as 0, so the first call gives level 1; only levels 2 to 10 send an
		// analytics event.
		PlayerPrefs.SetInt(PlayerPrefsKeys.PlayerLevel, PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel) + 1);
		switch (PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel))
		{
		case 2:
			MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.Level_2_Horse_Jockey);
			break;
		case 3:
			MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.Level_3_Horse_Jockey);
			break;
		case 4:
			MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.Level_4_Horse_Jockey);
			break;
		case 5:
			MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.Level_5_Horse_Jockey);
			break;
		case 6:
			MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.Level_6_Horse_Jockey);
			break;
		case 7:
			MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.Level_7_Horse_Jockey);
			break;
		case 8:
			MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.Level_8_Horse_Jockey);
			break;
		case 9:
			MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.Level_9_Horse_Jockey);
			break;
		case 10:
			MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.Level_10_Horse_Jockey);
			break;
		}
	}

	public static void ResetDailyProgress()
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardProgress, 0);
	}

	public static void ValidateDailyRewardLastTime()
	{
		// Throws if the stored string is empty or unparsable; CanGetDailyBonus checks for empty
		// before calling.
		DateTime lastTime = DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.DailyRewardLastTime));
		DateTime now = UnbiasedTime.Instance.Now();
		float serverTimeOffset = PlayerPrefs.GetFloat(PlayerPrefsKeys.PlayFabServerTimeOffset);
		// On switching to server time, a device-based stored time from today or yesterday is
		// rebased so that relation still holds on the server clock. Older times are kept and only
		// the flag changes.
		if (PlayFabHandler.instance.isLoggedIn && !PlayFabHandler.instance.isFetchingTime)
		{
			if (PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardLastTimeFromPlayFab) == 1)
			{
				// Already server-based, so there is nothing to convert.
				return;
			}
			if (lastTime.DayOfYear == now.DayOfYear && lastTime.Year == now.Year)
			{
				PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, PlayFabHandler.instance.GetRealTime().ToString("s"));
			}
			else if (lastTime.AddDays(1.0).DayOfYear == now.DayOfYear && lastTime.AddDays(1.0).Year == now.Year)
			{
				// A collection from yesterday becomes exactly one day before server now, which
				// keeps it next-day.
				PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, PlayFabHandler.instance.GetRealTime().AddDays(-1.0).ToString("s"));
			}
			PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardLastTimeFromPlayFab, 1);
		}
		else
		{
			// Offline, only a server-based stored time needs rebasing onto the unbiased device
			// clock.
			if (PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardLastTimeFromPlayFab) != 1)
			{
				return;
			}
			if (lastTime.DayOfYear == DateTime.Now.DayOfYear && lastTime.Year == DateTime.Now.Year)
			{
				PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, now.ToString("s"));
			}
			else if (lastTime.AddDays(1.0).DayOfYear == DateTime.Now.AddSeconds(-1f * serverTimeOffset).DayOfYear && lastTime.AddDays(1.0).Year == DateTime.Now.AddSeconds(-1f * serverTimeOffset).Year)
			{
				PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, now.AddDays(-1.0).ToString("s"));
			}
			PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardLastTimeFromPlayFab, 0);
		}
	}

	public static string CanGetDailyBonus()
	{
		// No record yet counts as next day, so a fresh install can collect.
		if (PlayerPrefs.GetString(PlayerPrefsKeys.DailyRewardLastTime) == string.Empty)
		{
			return DATE_IS_NEXT_DAY;
		}
		ValidateDailyRewardLastTime();
		DateTime lastTime = DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.DailyRewardLastTime));
		DateTime currentTime = CountdownHelper.GetCurrentTime();
		if (useDebugDate)
		{
			currentTime = debugDate;
		}
		// A stored day later than today in the same year also counts as same day, so setting the
		// clock back within a year does not open a new reward.
		if ((lastTime.DayOfYear == currentTime.DayOfYear && lastTime.Year == currentTime.Year) || (lastTime.DayOfYear > currentTime.DayOfYear && lastTime.Year == currentTime.Year))
		{
			return DATE_IS_SAME_DAY;
		}
		if (lastTime.DayOfYear == currentTime.DayOfYear - 1 && lastTime.Year == currentTime.Year)
		{
			return DATE_IS_NEXT_DAY;
		}
		// Year rollover: a last time on the final day of a year and now on day 1 of the next year
		// is still next day.
		if (lastTime.AddDays(1.0).DayOfYear == 1)
		{
			if (currentTime.DayOfYear == 1 && lastTime.Year == currentTime.Year - 1)
			{
				return DATE_IS_NEXT_DAY;
			}
		}
		// Everything else, including any stored year other than this one outside the rollover, is
		// a missed day.
		return USER_MISSED_A_DAY;
	}

	public static void ScheduleNotification()
	{
		// Clears pending reminders 8 to 10 and the saved fire date before deciding whether to
		// schedule a new one.
		MGF.notifications.CancelNotification(8);
		MGF.notifications.CancelNotification(9);
		MGF.notifications.CancelNotification(10);
		PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardNotificationFireDate, string.Empty);
		if (WillScheduleNotification())
		{
			MGF.notifications.CancelNotification(1);
			// Progress 2 to 6 gives 5 down to 1 days left. Ids are 8, 9 and 10 for 3, 2 and 1 days
			// left, and 8 otherwise.
			int daysLeft = 7 - PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress);
			string message = LocalizationManager.GetTranslation("notification_text_jockeyLevel1").Replace("$x", daysLeft.ToString()).Replace("$y", (PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel) + 1).ToString());
			// A different translation key is used when exactly one day is left.
			if (daysLeft == 1)
			{
				message = LocalizationManager.GetTranslation("notification_text_jockeyLevel2").Replace("$x", daysLeft.ToString()).Replace("$y", (PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel) + 1).ToString());
			}
			int id = 8;
			if (daysLeft == 3)
			{
				id = 8;
			}
			else if (daysLeft == 2)
			{
				id = 9;
			}
			else if (daysLeft == 1)
			{
				id = 10;
			}
			// The reminder fires after one day, and RegisterNotification saves a matching fire
			// date from local time.
			MGF.notifications.ScheduleNotification(LocalizationManager.GetTranslation("common_text_gameName"), message, id, secondsToWait);
			RegisterNotification();
		}
		// Runs whether or not a reminder was scheduled.
		EngageNotifications.ScheduleNotifications();
	}

	public static bool WillScheduleNotification()
	{
		// True only below the max level and with progress from 2 to 6.
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel) != maxPlayerLevel && (PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress) == 2 || PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress) == 3 || PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress) == 4 || PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress) == 5 || PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress) == 6))
		{
			return true;
		}
		return false;
	}

	public static void RegisterNotification()
	{
		PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardNotificationFireDate, DateTime.Now.AddSeconds(secondsToWait).ToString("s"));
	}

	public static bool WillFireNotification()
	{
		// Empty means nothing is pending; ScheduleNotification clears the value on each call.
		if (PlayerPrefs.GetString(PlayerPrefsKeys.DailyRewardNotificationFireDate) == string.Empty)
		{
			return false;
		}
		DateTime fireDate = DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.DailyRewardNotificationFireDate));
		TimeSpan timeUntilFire = fireDate - DateTime.Now;
		// True while the fire date is still at least one whole second ahead of local time.
		if (Mathf.FloorToInt((float)timeUntilFire.TotalSeconds) > 0)
		{
			return true;
		}
		return false;
	}
}
