using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;
using Notifications = Assets.SimpleAndroidNotifications.NotificationManager;

/// <summary>The sponsorship on the map: every two hours the purse for the stars of the tracks whose purse was claimed.</summary>
public class SponsorshipTests : StandInTest
{
	static SponsorshipUI UI => UnityEngine.Object.FindObjectOfType<SponsorshipUI>();
	static SponsorshipPopup Popup => LevelSelection.instance.sponsorshipPopup;

	/// <summary>A player back on the map (the daily reward already claimed today) with these levels played for these stars.</summary>
	static void ToTheMapHaving(int levels, Func<int, int> stars, string pursesClaimed)
	{
		ReturningPlayer.Saved(1, DateTime.Now);
		PlayerPrefs.SetString(PlayerPrefsKeys.StarsForEachModule, string.Concat(Enumerable.Range(1, levels).Select(id => id + ":" + stars(id) + ";")));
		PlayerPrefs.SetInt(PlayerPrefsKeys.MaxUnlockedModuleID, levels + 1);
		PlayerPrefs.SetString(PlayerPrefsKeys.GotPurseForTrack, pursesClaimed);
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
	}

	static bool Press(GameObject button)
	{
		bool pressed = Host.Click(button.GetComponent<Button>());
		Host.StepSeconds(1f);
		return pressed;
	}

	[Fact]
	public void SponsorshipStaysLockedUntilTrackOneIsPlayed()
	{
		if (RunInFreshApp()) return;
		ToTheMapHaving(17, id => 3, string.Empty);

		Assert.True(Press(UI.gameObject));

		Assert.False(Popup.gameObject.activeSelf);
		Assert.True(UI.NotAvailableHolder.activeSelf);
		Assert.Equal("sponsorship_text_unlocksIn1Level", UI.notAvailableText.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SponsorshipPaysTheStarsOfTheClaimedTracksOnceThenWaitsTwoHours()
	{
		if (RunInFreshApp()) return;
		// Track 1 with all 54 stars and its purse claimed; track 2 played too, its purse not claimed.
		ToTheMapHaving(36, id => id <= 18 ? 3 : 2, "0,");
		Assert.True(UI.AvailableHolder.activeSelf);

		Assert.True(Press(UI.gameObject));
		Assert.True(Popup.gameObject.activeSelf);
		Assert.Equal(400.ToString("N0"), Popup.coinText.text);
		Assert.Equal("54/" + 29 * 54, Popup.starsText.text);
		Assert.True(Press(Popup.claimButton));

		Assert.False(Popup.gameObject.activeSelf);
		Assert.Equal(6400, UserData.coins);
		Assert.Equal(TimeSpan.FromHours(2), Notifications.Scheduled[100].Delay);
		Assert.Contains(("achievement38", 20.0), GooglePlayGames.PlayGamesPlatform.Instance.reportedProgress);
		Assert.True(UI.NotAvailableHolder.activeSelf);
		Assert.Matches("^(2:00:00|1:59:5[0-9])$", UI.timerText.text);

		Assert.True(Press(UI.gameObject));
		Assert.False(Popup.claimButton.activeSelf);
		Assert.True(Press(Popup.comebackLaterButton));
		Assert.False(Popup.gameObject.activeSelf);
		Assert.Equal(6400, UserData.coins);
		Assert.Empty(Host.exceptions);
	}

	/// <summary>Two tracks' purses claimed: the memo tells of more than one track. The claim, made while the
	/// device had another language, still counts down once the language is changed back.</summary>
	[Fact]
	public void MemoCountsTheClaimedPursesAndTheWaitOutlastsALanguageChange()
	{
		if (RunInFreshApp()) return;
		ToTheMapHaving(36, id => 3, "0,1,");
		Assert.True(Press(UI.gameObject));
		Assert.Equal("sponsorship_text_xCompletedTracks", Popup.memoText.text);

		var language = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try { Assert.True(Host.Click(Popup.claimButton.GetComponent<Button>())); }
		finally { CultureInfo.CurrentCulture = language; }
		Host.StepSeconds(1f);

		Assert.True(Press(UI.gameObject));
		Assert.True(Popup.comebackLaterButton.activeSelf);
		Assert.False(Popup.claimButton.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ClaimComesBackWhenTheTimerRunsOutAndSchedulesNoNotificationWhileThoseAreOff()
	{
		if (RunInFreshApp()) return;
		PlayerPrefs.SetString(PlayerPrefsKeys.LastTimeGotSponsorship, DateTime.Now.AddHours(-1).ToString());
		ToTheMapHaving(18, id => 2, "0,");
		PlayerPrefs.SetInt(PlayerPrefsKeys.OptionsNotificationsOn, 0);
		Assert.True(Press(UI.gameObject));
		Assert.True(Popup.comebackLaterButton.activeSelf);
		Assert.False(Popup.claimButton.activeSelf);
		Assert.True(Press(Popup.comebackLaterButton));

		// The popup, opened again once the timer ran out, offers the claim.
		PlayerPrefs.SetString(PlayerPrefsKeys.LastTimeGotSponsorship, DateTime.Now.AddHours(-2).ToString());
		Assert.True(Press(UI.gameObject));

		Assert.False(Popup.comebackLaterButton.activeSelf);
		Assert.True(Press(Popup.claimButton));
		Assert.Equal(6000 + 266, UserData.coins);
		Assert.False(Notifications.Scheduled.ContainsKey(100));
		Assert.Empty(Host.exceptions);
	}
}
