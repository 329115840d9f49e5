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
}
