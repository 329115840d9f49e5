using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The map and the progress on it, from the start screen as the example builds it.</summary>
public class MapTests : StandInTest
{
	static Button ButtonOf(GameObject go) => go.GetComponent<Button>();

	static void WaitForMap(string scene)
	{
		Assert.True(Host.StepUntil(() => Player.SceneName == scene && Player.OnMap));
		Host.StepSeconds(2f);
	}

	[Fact]
	public void FinishedLevelShowsItsStarsPaysTheirCoinsAndUnlocksTheNextDot()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
		Player.OpenLevel(1);
		Random.InitState(7);
		Player.PressPlay();
		Assert.True(Player.PlayRace());
		int coinsAtResult = UserData.coins;
		Assert.False(UserData.IsModuleUnlocked(2));

		Player.BackToMap();

		int stars = UserData.starsInModules[1];
		int[] starCoins = { CoinAmounts.rewardRoundDone1Star, CoinAmounts.rewardRoundDone2Star, CoinAmounts.rewardRoundDone3Star };
		Assert.Equal(coinsAtResult + starCoins.Take(stars).Sum(), UserData.coins);
		var first = Player.Dot(1);
		Assert.Equal(new[] { true, stars > 1, stars > 2 }, new[] { first.star1.activeSelf, first.star2.activeSelf, first.star3.activeSelf });
		Assert.Equal(stars.ToString(), LevelSelection.instance.starsText.text);
		// The next dot is unlocked by its animation, and the marker walks there and opens its level.
		var next = Player.Dot(2);
		Assert.True(UserData.IsModuleUnlocked(2));
		Assert.True(next.dotBasic.activeSelf && ButtonOf(next.gameObject).enabled);
		var popup = LevelSelection.instance.gameOverPopup;
		Assert.True(popup.gameObject.activeSelf);
		Assert.Equal("2", popup.roundNumberText.text);

		Host.Click(popup.closeButton);
		Assert.False(Host.Click(ButtonOf(Player.Dot(3).gameObject)));
		Host.StepSeconds(3f);
		Assert.False(popup.gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MapPartsAreTravelledByTheirButtonsAndTheBottomBar()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
		var names = LevelSelection.mapSceneNames;
		Assert.Equal(names[0], Player.SceneName);
		Assert.EndsWith(" 1", LevelSelection.instance.trackNameHolder.trackNumText.text);

		Assert.True(Host.Click(ButtonOf(LevelSelection.instance.nextMapPartButton)));
		WaitForMap(names[1]);
		// The player's dot lies on the part before: the left button leads back to it.
		var canvas = LevelSelection.instance.uiCanvas.transform;
		Assert.False(canvas.Find("TravelRightButton").gameObject.activeSelf);
		Assert.EndsWith(" 11", LevelSelection.instance.trackNameHolder.trackNumText.text);
		Assert.True(Host.Click(ButtonOf(canvas.Find("TravelLeftButton").gameObject)));
		WaitForMap(names[0]);

		var bar = LevelSelection.instance.bottomBarMenu;
		Assert.False(ButtonOf(bar.buttonMain).interactable);
		Assert.True(Host.Click(ButtonOf(bar.buttonBonus)));
		WaitForMap(names[3]);
		bar = LevelSelection.instance.bottomBarMenu;
		Assert.False(ButtonOf(bar.buttonBonus).interactable);
		Assert.True(Host.Click(ButtonOf(bar.buttonMain)));
		WaitForMap(names[0]);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BonusLevelsUnlockByTrophiesAndAreRacedOnTheBonusMap()
	{
		if (RunInFreshApp()) return;
		// Ten trophies: the challenges of levels 1 to 8 (one each) and of level 10 (two).
		PlayerProgress.Set(11, 3, "1;2;3;4;5;6;7;8;10;");
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
		Host.Click(ButtonOf(LevelSelection.instance.bottomBarMenu.buttonBonus));
		WaitForMap(LevelSelection.mapSceneNames[3]);

		int offset = ChallengeHandler.bonusIDOffset;
		Assert.Equal("1", Player.Dot(offset + 1).levelText.text);
		var locked = Player.Dot(offset + 2);
		Assert.Equal("20", locked.levelText.text);
		Assert.Equal("560", Player.Dot(offset + 16).levelText.text);
		Assert.True(Host.Click(ButtonOf(locked.gameObject)));
		Assert.True(LevelSelection.instance.tutorialBonusPopup.activeSelf);
		Assert.False(LevelSelection.instance.gameOverPopup.gameObject.activeSelf);
		LevelSelection.instance.HideBonusMapTutorial();

		Assert.Null(Player.OpenLevel(offset + 1));
		Random.InitState(3);
		Player.PressPlay();
		Assert.True(Player.PlayRace());
		Player.BackToMap();

		Assert.Equal(LevelSelection.mapSceneNames[3], Player.SceneName);
		Assert.InRange(UserData.starsInModules[offset + 1], 1, 3);
		Assert.True(Player.Dot(offset + 1).star1.activeSelf);
		// The bonus map shows the page of the level just raced.
		Assert.True(Object.FindObjectOfType<BonusLevelSelection>().backgroundImages[0].gameObject.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TheLastLevelOfATrackCountsTheCollectedCardsOfItsOwnTrack()
	{
		if (RunInFreshApp()) return;
		// The coin card of track 1 was collected on level 2; level 18 holds one too.
		PlayerProgress.Set(19, 2);
		PlayerPrefs.SetString(PlayerPrefsKeys.CollectedCoinCards, "2;");
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();

		Assert.False(Player.Dot(18).bubble.activeSelf);
	}

	/// <summary>A save of the old map, where one old level made three of today's, started anew: each level's
	/// finished challenge, a bonus level's included, passes to its three levels.</summary>
	[Fact]
	public void OldSaveKeepsTheFinishedChallengesOfItsLevelsAndBonusLevels()
	{
		if (RunInFreshApp()) return;
		PlayerPrefs.SetInt(PlayerPrefsKeys.NumberOfStarts, 3);
		PlayerPrefs.SetString(PlayerPrefsKeys.StarsForEachModule, "1:3;100001:2");
		PlayerPrefs.SetInt(PlayerPrefsKeys.ChallengeFinished + 1, 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.ChallengeFinished + 100001, 1);
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Host.Step();

		Assert.Equal("1:3;2:3;3:3;100001:2;100002:2;100003:2", PlayerPrefs.GetString(PlayerPrefsKeys.StarsForEachModule));
		foreach (int level in new[] { 1, 2, 3, 100001, 100002, 100003 })
			Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.ChallengeFinished + level));
	}
}

/// <summary>A player's saved progress, set before the start screen loads where playing there would take long:
/// the levels before <c>reached</c> won with these stars, those challenges finished, the tutorials done and every horseshoe in stock.</summary>
static class PlayerProgress
{
	public static void Set(int reached, int stars, string finishedChallenges = "")
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.MaxUnlockedModuleID, reached);
		PlayerPrefs.SetInt(PlayerPrefsKeys.LastSelectedLevelDot, reached);
		PlayerPrefs.SetString(PlayerPrefsKeys.StarsForEachModule, string.Concat(Enumerable.Range(1, reached - 1).Select(id => id + ":" + stars + ";")));
		PlayerPrefs.SetString(PlayerPrefsKeys.FinishedChallenges, finishedChallenges);
		foreach (var tutorial in new[] { PlayerPrefsKeys.TutorialIntroDone, PlayerPrefsKeys.TutorialExtraCardsDone, PlayerPrefsKeys.TutorialPowerupsDone, PlayerPrefsKeys.TutorialRewindDone,
			PlayerPrefsKeys.TutorialWrongCardDone, PlayerPrefsKeys.TutorialGameOverDone, PlayerPrefsKeys.TutorialDailyRewardDone, PlayerPrefsKeys.TutorialChallenge1Done, PlayerPrefsKeys.TutorialChallenge2Done })
			PlayerPrefs.SetInt(tutorial, 1);
		Horseshoes(1, 1, 1, 1, 1, 1, 1, 1);
	}

	/// <summary>From the start screen to the race of this level, as far as the deal (the deal drawn from this seed); the race's UI.</summary>
	public static GameUI StartRace(int level, int seed)
	{
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
		Assert.Null(Player.OpenLevel(level));
		Random.InitState(seed);
		Player.PressPlay();
		return Object.FindObjectOfType<GameUI>();
	}

	/// <summary>A returning player's saved coins (a first start would give the starting coins instead).</summary>
	public static void Coins(int coins)
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.NumberOfStarts, 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.NumberOfStarts2_0, 1);
		PlayerPrefs.SetString(PlayerPrefsKeys.DateOfFirstSession, System.DateTime.Now.ToString());
		PlayerPrefs.SetInt(PlayerPrefsKeys.CoinAmount, coins);
	}

	/// <summary>The horseshoes 2 to 9 in stock.</summary>
	public static void Horseshoes(params int[] amounts)
	{
		string[] keys = { PlayerPrefsKeys.HorseShoe2Amount, PlayerPrefsKeys.HorseShoe3Amount, PlayerPrefsKeys.HorseShoe4Amount, PlayerPrefsKeys.HorseShoe5Amount,
			PlayerPrefsKeys.HorseShoe6Amount, PlayerPrefsKeys.HorseShoe7Amount, PlayerPrefsKeys.HorseShoe8Amount, PlayerPrefsKeys.HorseShoe9Amount };
		for (int i = 0; i < keys.Length; i++) PlayerPrefs.SetInt(keys[i], amounts[i]);
	}
}
