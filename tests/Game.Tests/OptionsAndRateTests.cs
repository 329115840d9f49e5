using System;
using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The options popup's music and sounds, the sound manager across scenes, and the rate-us popup.</summary>
public class OptionsAndRateTests : StandInTest
{
	static OptionsPopup Options => LevelSelection.instance.optionsPopup;
	static AudioSource MenuMusic => SoundManager.instance.transform.Find(SoundManager.snd_menu_music).GetComponent<AudioSource>();

	static void ToTheMap()
	{
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
		Player.ClosePopups();
		Assert.True(Host.Click(GameObject.Find("MenuButton").GetComponent<Button>()));
	}

	static void Press(OnOffButton button) => Assert.True(Host.Click(button.GetComponent<Button>()));

	[Fact]
	public void MusicAndSoundsSwitchedOffStayOffAfterARestartAndComeBackOn()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		ToTheMap();

		Press(Options.musicButton);
		Press(Options.soundButton);

		Assert.Equal(0f, MenuMusic.volume);
		Assert.Equal(0f, SoundManager.instance.GetGlobalVolumeForSound(SoundManager.snd_button1));
		Assert.Same(Options.musicButton.OffSprite, Options.musicButton.GetComponent<Image>().sprite);
		Host.Quit();
		Host.Reset();
		Host.LoadScene(Scenes.StartScreenName);
		Host.Step();
		Assert.True(MenuMusic.isPlaying);
		Assert.Equal(0f, MenuMusic.volume);
		Assert.Equal(0f, SoundManager.instance.GetGlobalVolumeForSound(SoundManager.snd_button1));

		Player.PressStart();
		Assert.True(Host.Click(GameObject.Find("MenuButton").GetComponent<Button>()));
		Assert.Same(Options.soundButton.OffSprite, Options.soundButton.GetComponent<Image>().sprite);
		Press(Options.musicButton);
		Press(Options.soundButton);

		Assert.Equal(1f, MenuMusic.volume);
		Assert.Equal(1f, SoundManager.instance.GetGlobalVolumeForSound(SoundManager.snd_button1));
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn));
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void StartScreenLoadedAgainKeepsTheFirstSoundManagerAlone()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Host.Step();
		var first = SoundManager.instance;

		// Loaded again, its own SoundManager gives way to the first one and is not kept for the next scene.
		Host.LoadScene(Scenes.StartScreenName);
		Host.LoadScene(Scenes.StartScreenName);

		Assert.Equal(2, UnityEngine.Object.FindObjectsOfType<SoundManager>().Length);
		Host.Step();
		Assert.Same(first, UnityEngine.Object.FindObjectsOfType<SoundManager>().Single());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RateUsAfterLevelTenLeadsToTheStoreFromThePlatformStrings()
	{
		if (RunInFreshApp()) return;
		UnityEngine.Random.InitState(7);
		ReturningPlayer.Saved(1, DateTime.Now);
		PlayerPrefs.SetString(PlayerPrefsKeys.StarsForEachModule, string.Concat(Enumerable.Range(1, 9).Select(id => id + ":2;")));
		PlayerPrefs.SetInt(PlayerPrefsKeys.MaxUnlockedModuleID, 10);
		Scenes.Register();

		var result = Player.Play(10);

		var rate = LevelSelection.instance.rateUsPopup;
		Assert.True(result.nextUnlocked);
		Assert.True(rate.gameObject.activeSelf);
		Assert.True(Host.Click(rate.step1.transform.Find("YesButton").GetComponent<Button>()));
		Assert.True(rate.step2.activeSelf);
		Assert.True(Host.Click(rate.step2.transform.Find("OkSureButton").GetComponent<Button>()));
		Assert.False(rate.gameObject.activeSelf);
		Assert.Equal(new[] { "https://play.google.com/store/apps/details?id=" + Application.identifier }, Host.openedURLs);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RateUsDeclinedAtEitherStepOpensNoStore()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
		var rate = LevelSelection.instance.rateUsPopup;
		Button Step(GameObject step, string button) => step.transform.Find(button).GetComponent<Button>();

		LevelSelection.instance.ShowRateUsPopup(0f);
		Host.Step(2);
		Assert.True(Host.Click(Step(rate.step1, "NotReallyButton")));
		Assert.False(rate.gameObject.activeSelf);

		LevelSelection.instance.ShowRateUsPopup(0f);
		Host.Step(2);
		Assert.True(Host.Click(Step(rate.step1, "YesButton")));
		Assert.True(Host.Click(Step(rate.step2, "NoThanksButton")));
		Assert.False(rate.gameObject.activeSelf);
		Assert.Empty(Host.openedURLs);
		Assert.Empty(Host.exceptions);
	}
}
