using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Notifications = Assets.SimpleAndroidNotifications.NotificationManager;

/// <summary>The local notifications: the re-engagement ones scheduled on the map, and NotificationTracker's record of them.</summary>
public class NotificationTests : StandInTest
{
	static readonly int[] reengagement = { 1, 2, 3, 4, 5, 6, 7 };

	static void ToTheMap()
	{
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
		Player.ClosePopups();
	}

	[Fact]
	public void LeavingToTheMapSchedulesTheReengagementNotificationsOnlyWhileTheyAreOn()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();

		ToTheMap();

		Assert.Equal(new[] { 24, 48, 72, 168, 336, 504, 672.0 }, reengagement.Select(id => Notifications.Scheduled[id].Delay.TotalHours));
		Assert.All(reengagement, id => Assert.Contains(id + "$", PlayerPrefs.GetString(PlayerPrefsKeys.RegisteredNotifications)));

		Assert.True(Host.Click(GameObject.Find("MenuButton").GetComponent<Button>()));
		var options = LevelSelection.instance.optionsPopup;
		Assert.True(Host.Click(options.notificationsButton.GetComponent<Button>()));
		Assert.True(Host.Click(options.contentHolder.transform.Find("CloseButton").GetComponent<Button>()));
		Assert.DoesNotContain(reengagement, Notifications.Scheduled.ContainsKey);

		Host.PressKey(KeyCode.Escape);
		Assert.True(Host.StepUntil(() => Player.SceneName == Scenes.StartScreenName, 5f));
		ToTheMap();

		Assert.DoesNotContain(reengagement, Notifications.Scheduled.ContainsKey);
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsNotificationsOn));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DailyRewardNotificationDueLeavesOutTheTwentyFourHourOne()
	{
		if (RunInFreshApp()) return;
		ReturningPlayer.Saved(2, DateTime.Now.AddDays(-1));
		Scenes.Register();

		ToTheMap();

		Assert.Equal(3, PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress));
		Assert.Equal(TimeSpan.FromDays(1), Notifications.Scheduled[8].Delay);
		Assert.False(Notifications.Scheduled.ContainsKey(1));
		Assert.All(reengagement.Skip(1), id => Assert.True(Notifications.Scheduled.ContainsKey(id)));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TrackerDropsTheNotificationsDueAtTheNextStartAndKeepsTheOthers()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		ToTheMap();
		Host.Quit();
		Host.Reset();
		// The next start, a day later: the 24 hour notification is due.
		string saved = PlayerPrefs.GetString(PlayerPrefsKeys.RegisteredNotifications);
		PlayerPrefs.SetString(PlayerPrefsKeys.RegisteredNotifications,
			"1$" + DateTime.Now.AddMinutes(-5) + ";" + string.Concat(saved.Split(';').Where(entry => entry.Length > 0 && !entry.StartsWith("1$")).Select(entry => entry + ";")));

		Host.LoadScene(Scenes.StartScreenName);
		Host.Step();

		string kept = PlayerPrefs.GetString(PlayerPrefsKeys.RegisteredNotifications);
		Assert.DoesNotContain(kept.Split(';'), entry => entry.StartsWith("1$"));
		Assert.All(reengagement.Skip(1), id => Assert.Contains(id + "$", kept));
		Assert.False(Notifications.Scheduled.ContainsKey(1));
		Assert.True(Notifications.Scheduled.ContainsKey(2));
		Assert.Empty(Host.exceptions);
	}
}
