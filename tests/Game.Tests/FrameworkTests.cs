using System;
using Assets.SimpleAndroidNotifications;
using GooglePlayGames;
using MobileGameFramework;
using MobileGameFramework.Achievements;
using MobileGameFramework.Ads;
using MobileGameFramework.Analytics;
using MobileGameFramework.Leaderboards;
using MobileGameFramework.PlatformString;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The framework's managers as MGFConfiguration starts them from its configuration components on Android.</summary>
public class FrameworkTests : StandInTest
{
	/// <summary>The scene's MGFConfiguration with its configuration components, and the consent handler that starts the ads.</summary>
	static void StartScene()
	{
		PlayerPrefs.SetString("PrivacyConsentGiven", "NotNeeded");
		PlayerPrefs.SetString(PlayerPrefsKeys.UserCountryCode, "DE");
		Host.Build(() =>
		{
			GameObject go = new GameObject("MGFConfiguration");
			MGFConfiguration mgf = go.AddComponent<MGFConfiguration>();
			mgf.Achievements = mgf.Leaderboards = mgf.Ads = mgf.Notifications = mgf.Analytics = true;
			AdConfiguration ads = go.GetComponent<AdConfiguration>();
			ads.intersitialAd.androidID = ads.unskippableVideoAd.androidID = "appKeyAndroid";
			AnalyticsConfiguration analytics = go.GetComponent<AnalyticsConfiguration>();
			analytics.serviceProvider = AnalyticsProvider.ServiceProvider.Adjust;
			analytics.adjustObject = Host.CreatePrefab("Adjust");
			analytics.gameAnalyticsObject = Host.CreatePrefab("GameAnalytics");
			go.GetComponent<LeaderboardConfiguration>().leaderboardData = new[] { new LeaderboardData { id = "higheststreak", idApple = "streak.ios", idGoogle = "streak.google", idAmazon = "streak.amazon" } };
			go.GetComponent<AchievementConfiguration>().achievementData = new[] { new AchievementConfigurationData { id = AchievementIDs.COMPLETE_TRACK_1, idApple = "track1.ios", idGoogle = "track1.google", idAmazon = "track1.amazon" } };
			go.GetComponent<PlatformStringConfiguration>().stringData = new[] { new PlatformStringData { id = "storeURL", stringIOS = "itms-apps://game", stringAndroid = "market://details?id=game", stringFireOS = "amzn://apps/android?p=game" } };

			new GameObject("PrivacyConsentHandler").AddComponent<PrivacyConsentHandler>().consentPopup = new GameObject("ConsentPopup").AddComponent<ConsentPopup>();
		});
		Host.StepSeconds(0.5f);
	}

	[Fact]
	public void TrackEventReachesTheConfiguredAdjustHandler()
	{
		if (RunInFreshApp()) return;
		StartScene();
		Assert.NotNull(GameObject.Find("Adjust(Clone)"));
		Assert.Null(GameObject.Find("GameAnalytics(Clone)"));

		MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.RACES_COMPLETED);

		Assert.Contains(Host.log, line => line.StartsWith("Adjust: ") && line.Contains(AnalyticsHandlerAdjust.RACES_COMPLETED));
		Assert.Throws<ArgumentException>(() => MGF.analytics.TrackEvent(string.Empty));
	}

	[Fact]
	public void SubmitScoreReachesPlayGamesUnderTheGoogleID()
	{
		if (RunInFreshApp()) return;
		StartScene();
		Assert.Throws<ArgumentException>(() => MGF.leaderboards.SubmitScore("unknown", 12));

		MGF.leaderboards.SubmitScore("higheststreak", 12);

		Assert.Same(PlayGamesPlatform.Instance, Social.Active);
		Assert.Equal(("streak.google", 12L), PlayGamesPlatform.Instance.reportedScores[PlayGamesPlatform.Instance.reportedScores.Count - 1]);
	}

	[Fact]
	public void ScheduledNotificationKeepsItsDelayUntilCancelled()
	{
		if (RunInFreshApp()) return;
		StartScene();

		MGF.notifications.ScheduleNotification("Title", "Your purse is ready", 100, 3600);
		Assert.Equal(TimeSpan.FromSeconds(3600), NotificationManager.Scheduled[100].Delay);

		MGF.notifications.CancelNotification(100);
		Assert.False(NotificationManager.Scheduled.ContainsKey(100));
	}

	[Fact]
	public void PlatformStringIsTheAndroidOne()
	{
		if (RunInFreshApp()) return;
		StartScene();

		Assert.Equal("market://details?id=game", MGF.platformString.GetString("storeURL"));
		Assert.Throws<ArgumentException>(() => MGF.platformString.GetString("unknown"));
	}

	[Fact]
	public void UpdateAchievementReportsThePercentage()
	{
		if (RunInFreshApp()) return;
		StartScene();

		MGF.achievements.UpdateAchievement(AchievementIDs.COMPLETE_TRACK_1, 100.0, false);

		Assert.Equal(("track1.google", 100.0), PlayGamesPlatform.Instance.reportedProgress[PlayGamesPlatform.Instance.reportedProgress.Count - 1]);
	}
}
