using System;
using System.Reflection;
using MobileGameFramework;
using MobileGameFramework.Achievements;
using MobileGameFramework.Purchase;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The game's own classes that stand beside GameCore, run as the scenes join them.</summary>
public class OwnClassesTests : StandInTest
{
	/// <summary>The objects that live across scenes: the framework, the sounds and the cloud handler.</summary>
	static void BuildServices()
	{
		GameObject mgf = new GameObject("MGFConfiguration");
		MGFConfiguration configuration = mgf.AddComponent<MGFConfiguration>();
		configuration.IAP = configuration.Achievements = configuration.Notifications = true;
		mgf.GetComponent<PurchaseConfiguration>().productConfigurations = new[]
		{
			new ProductConfiguration { id = "coins1", GooglePlayID = "coins1", productType = ProductConfiguration.ProductType.Consumable },
			new ProductConfiguration { id = "subWeekly", GooglePlayID = "jc.weekly", productType = ProductConfiguration.ProductType.Subscription },
		};
		var achievements = new System.Collections.Generic.List<AchievementConfigurationData>();
		foreach (FieldInfo f in typeof(AchievementIDs).GetFields())
		{
			object value = f.GetValue(null);
			string id = value as string ?? (string)typeof(AchievementData).GetField("ID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(value);
			achievements.Add(new AchievementConfigurationData { id = id, idGoogle = id });
		}
		mgf.GetComponent<AchievementConfiguration>().achievementData = achievements.ToArray();

		GameObject sounds = new GameObject("SoundManager");
		sounds.AddComponent<SoundHandlerIOS>();
		sounds.AddComponent<SoundHandlerAndroid>();
		sounds.AddComponent<SoundManager>();
		foreach (string name in new[] { SoundManager.snd_button1, SoundManager.snd_coins, SoundManager.snd_menu_music, SoundManager.snd_race_ambient, SoundManager.snd_store_loop, SoundManager.snd_store_loop_end })
		{
			GameObject source = new GameObject(name);
			source.transform.SetParent(sounds.transform);
			source.AddComponent<AudioSource>();
		}

		new GameObject("PlayFabHandler").AddComponent<PlayFabHandler>();
	}

	static T Popup<T>(string name) where T : MonoBehaviour
	{
		GameObject popup = new GameObject(name);
		popup.SetActive(false);
		return popup.AddComponent<T>();
	}

	static Button ButtonFor(Transform parent, string name, UnityEngine.Events.UnityAction pressed)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent);
		go.AddComponent<Image>();
		Button button = go.AddComponent<Button>();
		button.onClick.AddListener(pressed);
		return button;
	}

	[Fact]
	public void StartButtonAppearsOnceThePlayFabHandlerLoadedTheProgress()
	{
		if (RunInFreshApp()) return;
		StartScreen startScreen = null;
		Host.Build(() =>
		{
			BuildServices();
			startScreen = new GameObject("StartScreen").AddComponent<StartScreen>();
			startScreen.fader = new GameObject("Fader").AddComponent<Fader>();
			startScreen.MapSceneNames = LevelSelection.mapSceneNames;
		});
		Assert.False(UserData.dataLoaded);

		Host.Step();

		Assert.True(UserData.dataLoaded);
		Assert.Equal(6000, UserData.coins);
		Assert.True(startScreen.startButton.activeSelf);
		Assert.False(startScreen.playerDataLoader.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MusicToggleSwitchesTheMusicOffAndIsKept()
	{
		if (RunInFreshApp()) return;
		OptionsPopup options = null;
		Host.Build(() =>
		{
			BuildServices();
			options = Popup<OptionsPopup>("OptionsPopup");
			options.musicButton = ButtonFor(options.transform, "MusicButton", options.MusicButtonPressed).gameObject.AddComponent<OnOffButton>();
			options.soundButton = ButtonFor(options.transform, "SoundButton", options.SoundButtonPressed).gameObject.AddComponent<OnOffButton>();
			options.notificationsButton = ButtonFor(options.transform, "NotificationsButton", options.NotificationsButtonPressed).gameObject.AddComponent<OnOffButton>();
		});
		Host.Step();
		AudioSource music = SoundManager.instance.LoopSound(SoundManager.snd_menu_music);
		options.Show();

		Assert.True(Host.Click(options.musicButton.GetComponent<Button>()));

		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn));
		Assert.Equal(0f, music.volume);
		Assert.Same(options.musicButton.OffSprite, options.musicButton.GetComponent<Image>().sprite);
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn));
		Assert.Empty(Host.exceptions);
		Host.Quit();
		Host.Reset();
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn));
	}

	[Fact]
	public void LoginRewardPaysDayOneOnceADay()
	{
		if (RunInFreshApp()) return;
		LoginRewardPopup loginReward = null;
		Host.Build(() =>
		{
			BuildServices();
			loginReward = Popup<LoginRewardPopup>("LoginRewardPopup");
			loginReward.days = new LoginRewardDay[7];
			for (int i = 0; i < 7; i++)
			{
				LoginRewardDay day = new GameObject("Day" + (i + 1)).AddComponent<LoginRewardDay>();
				day.transform.SetParent(loginReward.transform);
				new GameObject("Checkmark").transform.SetParent(day.dayFrameClaimed.transform);
				loginReward.days[i] = day;
			}
		});
		Host.Step();
		int coinUpdates = 0;

		loginReward.Show(() => coinUpdates++);
		Host.StepSeconds(1f);

		Assert.Equal(6000 + DailyRewardHandler.GetRewardIntsForLevel(1)[0], UserData.coins);
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress));
		Assert.Equal(1, coinUpdates);
		Assert.True(loginReward.days[0].dayFrameClaimed.activeSelf);

		loginReward.CloseButtonPressed();
		loginReward.Show(() => coinUpdates++);
		Host.StepSeconds(1f);

		Assert.Equal(6000 + DailyRewardHandler.GetRewardIntsForLevel(1)[0], UserData.coins);
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress));
		Assert.Equal(1, coinUpdates);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SubscriptionStaysInactiveAfterAnUnpaidPurchase()
	{
		if (RunInFreshApp()) return;
		GlobalStoreHandler store = null;
		Host.Build(() =>
		{
			BuildServices();
			store = new GameObject("GlobalStoreHandler").AddComponent<GlobalStoreHandler>();
			store.mainShop = Popup<CoinShop>("CoinShop");
			store.starterPackPopup = Popup<PackPopup>("StarterPackPopup");
			store.holidayPackPopup = Popup<PackPopup>("HolidayPackPopup");
			store.weekendPackPopup = Popup<PackPopup>("WeekendPackPopup");
			store.subscriptionPopup = Popup<Subscription>("SubscriptionPopup");
			store.subscriptionRewardPopup = Popup<SubscriptionRewardPopup>("SubscriptionRewardPopup");
			store.subscriptionPromoPopup = Popup<SubscriptionPromoPopup>("SubscriptionPromoPopup");
			store.subscriptionPopup.buyButtons = new[] { ButtonFor(store.subscriptionPopup.transform, "WeeklyButton", () => store.subscriptionPopup.BuyButtonPressed("subWeekly")) };
		});
		Host.StepSeconds(0.5f);
		Assert.True(MGF.purchase.isReady);
		Assert.False(SubscriptionHandler.IsSubscriptionActive());

		store.ShowSubscriptionPopup();
		Assert.True(Host.Click(store.subscriptionPopup.buyButtons[0]));
		Host.StepSeconds(1f);

		Assert.False(SubscriptionHandler.IsSubscriptionActive());
		Assert.True(SubscriptionHandler.SubscriptionRestore());
		Assert.False(SubscriptionHandler.IsSubscriptionActive());
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.SubIsActive));
		Assert.True(store.subscriptionPopup.gameObject.activeSelf);
		Assert.False(store.subscriptionRewardPopup.gameObject.activeSelf);
		Assert.False(store.purchaseInProcess);
		Assert.Empty(Host.exceptions);
	}
}
