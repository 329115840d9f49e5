using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>A player who has played before, as PlayerPrefs hold it when the app starts again: the first start's
/// defaults, the jockey level and the daily reward's progress with the time of its last claim.</summary>
static class ReturningPlayer
{
	public static void Saved(int dailyProgress, DateTime lastClaim, int jockeyLevel = 1)
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.NumberOfStarts, 5);
		PlayerPrefs.SetInt(PlayerPrefsKeys.NumberOfStarts2_0, 5);
		PlayerPrefs.SetInt(PlayerPrefsKeys.CoinAmount, 6000);
		foreach (var option in new[] { PlayerPrefsKeys.OptionsMusicOn, PlayerPrefsKeys.OptionsSoundOn, PlayerPrefsKeys.OptionsNotificationsOn })
			PlayerPrefs.SetInt(option, 1);
		PlayerPrefs.SetString(PlayerPrefsKeys.DateOfFirstSession, DateTime.Now.AddDays(-20).ToString());
		PlayerPrefs.SetInt(PlayerPrefsKeys.PlayerLevel, jockeyLevel);
		PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardProgress, dailyProgress);
		PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, lastClaim.ToString());
	}
}

/// <summary>The daily login reward as the map offers it when the player comes back.</summary>
public class DailyRewardTests : StandInTest
{
	static LoginRewardPopup Popup => LevelSelection.instance.loginRewardPopup;

	static void ToTheMap()
	{
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
	}

	[Fact]
	public void PlayerBackTheNextDayGetsTheNextDayOnceFromThePopupOnTheMap()
	{
		if (RunInFreshApp()) return;
		ReturningPlayer.Saved(2, DateTime.Now.AddDays(-1));

		ToTheMap();

		Assert.True(Popup.gameObject.activeSelf);
		Assert.Equal(6000 + DailyRewardHandler.GetRewardIntsForLevel(1)[2], UserData.coins);
		Assert.Equal(3, PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress));
		Assert.Equal(DateTime.Now.Date, DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.DailyRewardLastTime)).Date);
		Assert.True(Popup.days[1].dayFrameClaimed.activeSelf);
		Assert.Equal(1500.ToString("N0"), Popup.days[2].rewardText.GetComponent<TMPro.TextMeshProUGUI>().text);

		Player.ClosePopups();
		Assert.True(Host.Click(LevelSelection.instance.dailyRewardButton.GetComponent<Button>()));
		Host.StepSeconds(1f);

		Assert.True(Popup.gameObject.activeSelf);
		Assert.Equal(6000 + DailyRewardHandler.GetRewardIntsForLevel(1)[2], UserData.coins);
		Assert.Equal(3, PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void CanGetDailyBonusTellsTheSameDayTheNextDayAndAMissedDay()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Host.Step();
		string After(DateTime lastClaim)
		{
			PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, lastClaim.ToString());
			return DailyRewardHandler.CanGetDailyBonus();
		}

		PlayerPrefs.SetString(PlayerPrefsKeys.DailyRewardLastTime, string.Empty);
		Assert.Equal(DailyRewardHandler.DATE_IS_NEXT_DAY, DailyRewardHandler.CanGetDailyBonus());
		Assert.Equal(DailyRewardHandler.DATE_IS_SAME_DAY, After(DateTime.Now.Date));
		Assert.Equal(DailyRewardHandler.DATE_IS_NEXT_DAY, After(DateTime.Now.AddDays(-1)));
		Assert.Equal(DailyRewardHandler.USER_MISSED_A_DAY, After(DateTime.Now.AddDays(-2)));
		Assert.Equal(DailyRewardHandler.USER_MISSED_A_DAY, After(DateTime.Now.AddYears(-1)));

		// A claim timed by the server, read while signed out: still the next day, now kept in the device's time.
		PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardLastTimeFromPlayFab, 1);
		Assert.Equal(DailyRewardHandler.DATE_IS_NEXT_DAY, After(DateTime.Now.AddDays(-1)));
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardLastTimeFromPlayFab));

		// A claim made while the device had another language still reads as today's once it is changed back.
		var language = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { DailyRewardHandler.DailyRewardCollected(); }
		finally { CultureInfo.CurrentCulture = language; }
		Assert.Equal(DailyRewardHandler.DATE_IS_SAME_DAY, DailyRewardHandler.CanGetDailyBonus());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MissedDayStartsTheWeekOverAtDayOne()
	{
		if (RunInFreshApp()) return;
		ReturningPlayer.Saved(5, DateTime.Now.AddDays(-3));

		ToTheMap();

		Assert.True(Popup.gameObject.activeSelf);
		Assert.Equal(6000 + DailyRewardHandler.GetRewardIntsForLevel(1)[0], UserData.coins);
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress));
		Assert.False(Popup.days[1].dayFrameClaimed.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Theory]
	[InlineData(1, 2)]
	[InlineData(10, 10)]
	public void SeventhDayPaysExtraCardsRaisesTheJockeyLevelUpToTheTopAndStartsTheWeekOver(int level, int levelAfter)
	{
		if (RunInFreshApp(new object[] { level, levelAfter })) return;
		ReturningPlayer.Saved(6, DateTime.Now.AddDays(-1), level);
		PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, 2);

		ToTheMap();

		Assert.Equal(2 + DailyRewardHandler.GetRewardIntsForLevel(level)[6], PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards));
		Assert.Equal(6000, UserData.coins);
		Assert.Equal(levelAfter, PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel));
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress));
		var jockeyLevel5 = GooglePlayGames.PlayGamesPlatform.Instance.reportedProgress.Last(r => r.id == "achievement36");
		Assert.Equal(Math.Min(100, levelAfter * 20), jockeyLevel5.progress);
		Host.StepSeconds(3f);
		Assert.All(Popup.days, day => Assert.True(day.dayFrameBasic.activeSelf));
		Assert.Empty(Host.exceptions);
	}
}
