using System;
using System.Linq;
using MobileGameFramework.Purchase;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The coin shop, the pack popups and the jockey club, opened from the map of the example.
/// The store stand-in answers every purchase unpaid.</summary>
public class ShopTests : StandInTest
{
	static LevelSelection ToMap()
	{
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
		Player.ClosePopups();
		return LevelSelection.instance;
	}

	static bool Click(GameObject go) => Host.Click(go.GetComponent<Button>());

	static bool Press(string name) => Click(GameObject.Find(name));

	static GlobalStoreHandler Store => GlobalStoreHandler.instance;

	/// <summary>The seconds that a countdown text (hours:minutes:seconds) shows.</summary>
	static int Seconds(string countdown) => countdown.Split(':').Select(int.Parse).Aggregate((total, part) => total * 60 + part);

	[Fact]
	public void CoinShopOpensWithItsOffersAndACoinPackBoughtEndsUnpaid()
	{
		if (RunInFreshApp()) return;
		ToMap();
		var shop = Store.mainShop;
		int coins = UserData.coins;

		Assert.True(Press("CoinShopButton"));
		Host.StepSeconds(1f);
		Assert.True(shop.gameObject.activeSelf);
		Assert.Equal(new[] { true, true, true, false }, shop.initialOfferElements.Select(o => o.activeSelf));
		Assert.All(shop.allOfferElements, o => Assert.False(o.activeSelf));
		Assert.True(shop.removeAdsPanel.activeSelf);
		Assert.True(Click(shop.coinsBuyButtons[0]));
		Assert.True(Store.loader.activeSelf);
		Assert.True(Store.purchaseInProcess);
		Host.StepSeconds(1f);
		Assert.Contains("Store: purchase of coins1 not paid", Host.log);
		Assert.False(Store.loader.activeSelf);
		Assert.False(Store.purchaseInProcess);
		Assert.Equal(coins, UserData.coins);
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.HasMadePurchase));
		Assert.True(shop.removeAdsPanel.activeSelf);

		// Restoring on Android finds nothing to restore.
		Assert.True(Click(shop.restorePanel.transform.Find("RestoreButton").gameObject));
		Host.Step();
		Assert.False(Store.loader.activeSelf);
		Assert.True(shop.removeAdsPanel.activeSelf);
		Assert.Equal(coins, UserData.coins);

		Assert.True(Click(shop.moreOffersButton));
		Assert.All(shop.allOfferElements, o => Assert.True(o.activeSelf));
		Assert.All(shop.initialOfferElements, o => Assert.False(o.activeSelf));
		Assert.False(shop.restorePanel.activeSelf);

		Assert.True(Click(shop.contentHolder.transform.Find("CloseButton").gameObject));
		Assert.False(shop.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RewardedVideoInTheShopPaysItsCoinsCountingUp()
	{
		if (RunInFreshApp()) return;
		ToMap();
		var shop = Store.mainShop;
		int coins = UserData.coins;
		Assert.True(Press("CoinShopButton"));
		Host.StepSeconds(1f);

		Assert.True(Click(shop.videoButton));
		Assert.Equal(0f, Time.timeScale);
		Host.Step(5);
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(coins + CoinAmounts.rewardRewardedVideo, UserData.coins);
		// The counter shows the old amount first, then counts up to the new one.
		Assert.Equal(string.Format("{0:n0}", coins), shop.coinCounter.coinsText.text);
		Host.StepSeconds(1f);
		int shown = int.Parse(shop.coinCounter.coinsText.text.Replace(",", ""));
		Assert.InRange(shown, coins + 1, coins + CoinAmounts.rewardRewardedVideo - 1);
		Host.StepSeconds(1.5f);
		Assert.Equal(string.Format("{0:n0}", UserData.coins), shop.coinCounter.coinsText.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FacebookBonusIsRefusedWhileNotLoggedIn()
	{
		if (RunInFreshApp()) return;
		ToMap();
		var shop = Store.mainShop;
		int coins = UserData.coins;
		Assert.True(Press("CoinShopButton"));
		Assert.True(shop.friendInviteCoins.activeSelf);
		Assert.False(shop.friendInviteButton.activeSelf);

		Assert.True(Click(shop.facebookLoginButton));
		Host.StepSeconds(1f);
		Assert.Equal(coins, UserData.coins);
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.UserGotLoginCoins));
		Assert.True(shop.friendInviteCoins.activeSelf);
		Assert.True(shop.facebookLoginButton.GetComponent<Button>().interactable);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PackPopupsCountDownAndTheirBuyEndsUnpaid()
	{
		if (RunInFreshApp()) return;
		// A player in the holiday pack's week: it started a day ago.
		PlayerPrefs.SetString(PlayerPrefsKeys.HolidayBundleStartTime, DateTime.Now.AddDays(-1).ToString());
		var map = ToMap();
		int coins = UserData.coins;

		Assert.True(Click(map.starterPackButton));
		var starter = Store.starterPackPopup;
		Host.Step();
		Assert.InRange(Seconds(starter.countdownText.text), LevelSelection.starterBundleActiveTime - 60, LevelSelection.starterBundleActiveTime);
		Assert.True(Host.Click(starter.buyButton));
		Host.StepSeconds(1f);
		Assert.True(starter.gameObject.activeSelf);
		Assert.False(Store.loader.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.HasPurchasedStarterBundle));
		Assert.True(Host.Click(starter.closeButton));
		Assert.True(map.starterPackButton.activeSelf);

		Assert.True(Click(map.holidayPackButton));
		Host.Step();
		Assert.InRange(Seconds(Store.holidayPackPopup.countdownText.text), LevelSelection.holidayBundleActiveTime - 86400 - 60, LevelSelection.holidayBundleActiveTime - 86400);
		Assert.True(Host.Click(Store.holidayPackPopup.buyButton));
		Host.StepSeconds(1f);
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.HasPurchasedHolidayBundle));
		Assert.True(Host.Click(Store.holidayPackPopup.closeButton));

		// The weekend pack is offered on Saturdays and Sundays only, by the machine's clock.
		bool weekend = DateTime.Now.DayOfWeek == DayOfWeek.Saturday || DateTime.Now.DayOfWeek == DayOfWeek.Sunday;
		Assert.Equal(weekend, map.weekendPackButton.activeSelf);
		if (weekend)
		{
			Assert.True(Click(map.weekendPackButton));
			Host.Step();
			int left = (int)(DateTime.Today.AddDays(DateTime.Today.DayOfWeek == DayOfWeek.Saturday ? 2 : 1) - DateTime.Now).TotalSeconds;
			Assert.InRange(Seconds(Store.weekendPackPopup.countdownText.text), left - 60, left + 1);
			Assert.True(Host.Click(Store.weekendPackPopup.buyButton));
			Host.StepSeconds(1f);
			Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.HasPurchasedWeekendBundle));
		}

		Assert.Equal(coins, UserData.coins);
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.HasMadePurchase));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void JockeyClubJoinedFromThePromoStaysInactiveUnpaid()
	{
		if (RunInFreshApp()) return;
		var map = ToMap();

		Assert.True(Click(map.clubButton));
		Assert.True(Store.subscriptionPromoPopup.gameObject.activeSelf);
		Assert.True(Press("JoinButton"));
		Assert.False(Store.subscriptionPromoPopup.gameObject.activeSelf);
		var club = Store.subscriptionPopup;
		Assert.True(club.gameObject.activeSelf);

		Assert.True(Host.Click(club.buyButtons[0]));
		Assert.True(Store.loader.activeSelf);
		Host.StepSeconds(1f);
		Assert.Contains("Store: purchase of subWeekly not paid", Host.log);
		Assert.True(club.gameObject.activeSelf);
		Assert.False(Store.subscriptionRewardPopup.gameObject.activeSelf);
		Assert.False(Store.loader.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.SubPurchaseIsMadeByUser));
		Assert.False(SubscriptionHandler.IsSubscriptionActive());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ClubRewardsPayOnceADayToAMember()
	{
		if (RunInFreshApp()) return;
		var map = ToMap();
		int coins = UserData.coins;
		// A member, made so by the test: the store stand-in sells no subscription.
		PlayerPrefs.SetInt(PlayerPrefsKeys.SubIsActive, 1);
		PlayerPrefs.SetString(PlayerPrefsKeys.SubActiveId, "subWeekly");
		PlayerPrefs.SetString(PlayerPrefsKeys.SubExpirationDate, DateTime.UtcNow.AddDays(3).ToString());
		Assert.True(Click(map.clubButton));
		var rewards = Store.subscriptionRewardPopup;
		Assert.True(rewards.gameObject.activeSelf);
		Assert.True(Host.Click(rewards.dailyClaimButton));
		Assert.Equal(coins + rewards.dailyRewardCoins, UserData.coins);
		Host.Step();
		Assert.False(Host.Click(rewards.dailyClaimButton));
		Assert.StartsWith("23:53:", rewards.dailyTimerText.text);
		Assert.Equal(coins + rewards.dailyRewardCoins, UserData.coins);

		// Once the membership has run out, nothing more is paid.
		Assert.True(rewards.weeklyClaimButton.interactable);
		PlayerPrefs.SetString(PlayerPrefsKeys.SubExpirationDate, DateTime.UtcNow.AddMinutes(-1).ToString());
		Host.Step();
		Assert.False(Host.Click(rewards.weeklyClaimButton));
		Assert.Equal(coins + rewards.dailyRewardCoins, UserData.coins);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ClosingTheShopPlaysNoGlow()
	{
		if (RunInFreshApp()) return;
		ToMap();
		var shop = Store.mainShop;
		Assert.True(Press("CoinShopButton"));
		Host.StepSeconds(0.2f);
		Assert.All(shop.animations, a => Assert.Equal(0f, a.speed));

		Assert.True(Click(shop.contentHolder.transform.Find("CloseButton").gameObject));
		Assert.All(shop.animations, a => Assert.Equal(0f, a.speed));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StoreThatDoesNotListAProductStillSellsTheOthers()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		// The holiday pack has no Google Play id out of season: the store does not list it.
		var configuration = UnityEngine.Object.FindObjectOfType<PurchaseConfiguration>();
		configuration.productConfigurations.First(p => p.id == "holidayPack").GooglePlayID = "";
		MGF.purchase.Init(configuration);
		Host.StepSeconds(0.5f);

		Assert.Empty(Host.exceptions);
		Assert.True(MGF.purchase.isReady);
		Assert.Throws<ArgumentException>(() => MGF.purchase.GetPurchaseProduct("holidayPack"));
		Assert.Equal("weekendPack", MGF.purchase.GetPurchaseProduct("weekendPack").id);
		Assert.Equal(ProductConfiguration.ProductType.Subscription, MGF.purchase.GetPurchaseProduct("subYearly").productType);
	}
}
