using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using MobileGameFramework.Analytics;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The interstitial after a race, the privacy consent popup and the ad networks it starts,
/// and the analytics of a race, run from the example's start screen.</summary>
public class AdsAndConsentTests : StandInTest
{
	/// <summary>A player at level 10 who finished one race since the last ad: the next finished race
	/// shows an interstitial, unless the player has made a purchase.</summary>
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void InterstitialFollowsARaceOnlyForAPlayerWithoutPurchase(bool hasMadePurchase)
	{
		if (RunInFreshApp(new object[] { hasMadePurchase })) return;
		Random.InitState(7);
		PlayerPrefs.SetInt(PlayerPrefsKeys.MaxUnlockedModuleID, 10);
		PlayerPrefs.SetInt(PlayerPrefsKeys.LevelCompleteCounter, 1);
		// The purchase flag, set by the test alone: the store stand-in never sells.
		if (hasMadePurchase) PlayerPrefs.SetInt(PlayerPrefsKeys.HasMadePurchase, 1);
		Scenes.Register();
		int closed = 0;
		MGF.ads.OnInterstitialAdClosedEvent += () => closed++;

		var result = Player.Play(9);

		Assert.True(result.won);
		Assert.True(result.backOnMap);
		Assert.Equal(hasMadePurchase ? 0 : 1, closed);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.LevelCompleteCounter));
		Assert.Contains(Host.log, line => line.StartsWith("Adjust: event " + AnalyticsHandlerAdjust.RACES_COMPLETED + " "));
		Assert.Empty(Host.exceptions);
	}

	/// <summary>The start screen of a player who is offline, so the consent handler waits; the consent
	/// popup opens as the region lookup opens it for a player in the EU.</summary>
	static ConsentPopup ConsentAsked()
	{
		Scenes.Register();
		Host.SetInternetReachability(NetworkReachability.NotReachable);
		Host.LoadScene(Scenes.StartScreenName);
		Host.Step(2);
		Assert.False(MGF.ads.IsUnskippableVideoAdReady());
		PrivacyConsentHandler.instance.ShowConsentPopup();
		var popup = PrivacyConsentHandler.instance.consentPopup;
		Assert.True(popup.gameObject.activeSelf);
		Assert.False(popup.closeButton.activeSelf);
		return popup;
	}

	static bool Press(GameObject holder, string button) => Host.Click(holder.transform.Find(button).GetComponent<Button>());

	[Fact]
	public void ConsentGivenIsSavedAndStartsTheAdNetworks()
	{
		if (RunInFreshApp()) return;
		var popup = ConsentAsked();

		Assert.True(Press(popup.contentHolder1, "YesButton"));
		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(PrivacyConsentHandler.UserConsentStates.ConsentGivenYes, PrivacyConsentHandler.instance.GetSavedUserConsentState());
		Assert.Contains("IronSource: consent True", Host.log);
		Host.Step(2);
		Assert.True(MGF.ads.IsUnskippableVideoAdReady());
		Assert.True(MGF.ads.IsInterstitialAdReady());

		// The next start, online, applies the saved answer: no popup, and only the country (never looked
		// up, as the player was offline) is asked for.
		Host.Quit();
		Host.Reset();
		Host.LoadScene(Scenes.StartScreenName);
		Host.Step(2);
		Assert.False(PrivacyConsentHandler.instance.consentPopup.gameObject.activeSelf);
		Assert.Contains("IronSource: consent True", Host.log);
		Assert.Contains("RequestLocationDataForLanguageSettings!", Host.log);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ConsentRefusedOnTheSecondScreenIsSavedAndTheAdsStillStart()
	{
		if (RunInFreshApp()) return;
		var popup = ConsentAsked();

		Assert.True(Press(popup.contentHolder1, "NoButton"));
		Assert.False(popup.contentHolder1.activeSelf);
		Assert.True(popup.contentHolder2.activeSelf);
		Assert.True(Press(popup.contentHolder2, "AgreeButton"));

		Assert.False(popup.gameObject.activeSelf);
		Assert.Equal(PrivacyConsentHandler.UserConsentStates.ConsentGivenNo, PrivacyConsentHandler.instance.GetSavedUserConsentState());
		Assert.Contains("IronSource: consent False", Host.log);
		Assert.Contains("AppsFlyer: tracking stopped", Host.log);
		Assert.DoesNotContain("GameAnalytics: initialised", Host.log);
		Host.Step(2);
		Assert.True(MGF.ads.IsUnskippableVideoAdReady());
		Assert.Empty(Host.exceptions);
	}

	/// <summary>The region lookup, answered on this machine for a player in China: no consent is asked, the
	/// country is saved, the game turns to Chinese and ironSource gets no consent call.</summary>
	[Fact]
	public void LookupOutsideTheEUSavesTheCountryAndChinaGetsChinese()
	{
		if (RunInFreshApp()) return;
		var lookup = new TcpListener(IPAddress.Loopback, 0);
		lookup.Start();
		System.Environment.SetEnvironmentVariable("STANDIN_WWW_HOST", "127.0.0.1:" + ((IPEndPoint)lookup.LocalEndpoint).Port);
		try
		{
			lookup.AcceptTcpClientAsync().ContinueWith(accepted =>
			{
				using var client = accepted.Result;
				var stream = client.GetStream();
				var request = new StreamReader(stream);
				while (!string.IsNullOrEmpty(request.ReadLine())) { }
				var body = Encoding.UTF8.GetBytes("{\"country_code\":\"CN\",\"location\":{\"is_eu\":false}}");
				stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
				stream.Write(body);
			});
			Scenes.Register();
			Host.LoadScene(Scenes.StartScreenName);
			Host.Step(2);
		}
		finally
		{
			System.Environment.SetEnvironmentVariable("STANDIN_WWW_HOST", null);
			lookup.Stop();
		}

		Assert.Equal(PrivacyConsentHandler.UserConsentStates.NotNeeded, PrivacyConsentHandler.instance.GetSavedUserConsentState());
		Assert.Equal("CN", PlayerPrefs.GetString(PlayerPrefsKeys.UserCountryCode));
		Assert.Equal("Chinese", I2.Loc.LocalizationManager.CurrentLanguage);
		Assert.DoesNotContain(Host.log, line => line.StartsWith("IronSource: consent"));
		Assert.Empty(Host.exceptions);
	}
}
