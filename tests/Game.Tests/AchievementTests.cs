using System;
using System.Collections.Generic;
using System.Linq;
using MobileGameFramework;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>Achievements reported through MGF.achievements to the platform's social service, and the hall of fame popup.</summary>
public class AchievementTests : StandInTest
{
	static List<(string id, double progress)> Reported => GooglePlayGames.PlayGamesPlatform.Instance.reportedProgress;

	static double Last(string id) => Reported.Last(r => r.id == id).progress;

	[Fact]
	public void FirstLevelReportsItsStarsTracksAndCardStreak()
	{
		if (RunInFreshApp()) return;
		UnityEngine.Random.InitState(7);
		Scenes.Register();

		var result = Player.Play(1);

		Assert.True(result.won);
		Assert.Equal(result.stars, Last("achievement32"));
		Assert.Equal(0, Last("achievement6"));
		Assert.Equal(100, Last("achievement43"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TrackAchievementsCountTheTracksCompletedNotTheLevels()
	{
		if (RunInFreshApp()) return;
		ReturningPlayer.Saved(1, DateTime.Now);
		PlayerPrefs.SetInt(PlayerPrefsKeys.MaxUnlockedModuleID, 37);
		PlayerPrefs.SetString(PlayerPrefsKeys.UnlockedModules, string.Concat(Enumerable.Range(1, 37).Select(id => id + ";")));
		Scenes.Register();

		Host.LoadScene(Scenes.StartScreenName);
		Host.Step();

		Assert.Equal(40, Last("achievement6"));
		Assert.Equal(20, Last("achievement7"));
		Assert.Equal(10, Last("achievement42"));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ConsumableCountsAddUpFromTheSavedCountAndStopAtTheWhole()
	{
		if (RunInFreshApp()) return;
		PlayerPrefs.SetFloat("achievement29", 0.6f);
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Host.Step();

		for (int i = 0; i < 3; i++) ConsumeablesAchievements.UpdateRewindsAchievements();

		Assert.Equal(new[] { 80, 100, 100.0 }, Reported.Where(r => r.id == "achievement29").Select(r => r.progress));
		Assert.Equal(2, Last("achievement31"));
		Assert.Equal(100, Last("achievement11"));
		var unknown = Assert.Throws<ArgumentException>(() => MGF.achievements.UpdateAchievement("noSuchAchievement", 100));
		Assert.Contains("AchievementConfiguration", unknown.Message);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HallOfFameAsksForSignInAndOpensTheAchievementsAndLeaderboards()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
		Player.ClosePopups();
		var hall = LevelSelection.instance.hallOfFamePopup;

		// Not signed in: the button asks the platform to sign in, which it refuses, so the popup stays closed.
		int signIns = Host.log.Count(line => line == "Play Games: no account signed in");
		Assert.True(Host.Click(LevelSelection.instance.achievementsButtonImage.GetComponent<Button>()));
		Assert.False(hall.gameObject.activeSelf);
		Assert.Equal(signIns + 1, Host.log.Count(line => line == "Play Games: no account signed in"));

		// Signed in, the popup shows the Google Play pair, each opening its screen and closing the popup.
		hall.Show();
		Assert.False(hall.achievementsButtonAmazon.activeSelf);
		Assert.True(Host.Click(hall.achievementsButtonGPlay.GetComponent<Button>()));
		Assert.False(hall.gameObject.activeSelf);
		Assert.Contains("Play Games: not signed in, no achievements UI", Host.log);
		hall.Show();
		Assert.True(Host.Click(hall.leaderboardsButtonGPlay.GetComponent<Button>()));
		Assert.False(hall.gameObject.activeSelf);
		Assert.Contains("Play Games: not signed in, no leaderboard UI", Host.log);
		Assert.Empty(Host.exceptions);
	}
}
