using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The start as `dotnet run --project example -- 1` runs it, through the example's scenes and player.</summary>
public class StartTests : StandInTest
{
	[Fact]
	public void StartButtonAppearsOnceThePlayFabHandlerLoadedTheProgress()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		var startScreen = Object.FindObjectOfType<StartScreen>();
		Assert.False(UserData.dataLoaded);
		// The start screen hides its start button and waits for the player's data.
		Host.Step();

		Assert.True(Host.StepUntil(() => startScreen.startButton.activeSelf, 10f));

		Assert.True(UserData.dataLoaded);
		Assert.Equal(6000, UserData.coins);
		Assert.False(startScreen.playerDataLoader.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void FirstLevelIsPlayedFromTheStartScreenToTheResultAndBackToTheMap()
	{
		if (RunInFreshApp()) return;
		Random.InitState(7);
		Scenes.Register();

		var result = Player.Play(1);
		Host.Quit();

		Assert.Empty(Host.exceptions);
		Assert.Null(result.refused);
		Assert.True(result.won);
		Assert.True(result.backOnMap);
		Assert.InRange(result.stars, 1, 3);
		Assert.True(result.nextUnlocked);
		Host.Reset();
		Assert.Equal(2, PlayerPrefs.GetInt(PlayerPrefsKeys.MaxUnlockedModuleID));
		Assert.StartsWith("1:" + result.stars + ";", PlayerPrefs.GetString(PlayerPrefsKeys.StarsForEachModule));
	}
}
