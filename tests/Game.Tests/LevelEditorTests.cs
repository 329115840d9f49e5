using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The level editor's scene: a designer places cards with their buttons, then plays the level in the editor's play mode.</summary>
public class LevelEditorTests : StandInTest
{
	/// <summary>The start screen brings up the services that live across scenes; then the editor's scene, as this builds it, is opened.</summary>
	static void OpenEditor(System.Action build)
	{
		Host.RegisterScene("LevelEditor", build);
		Host.LoadScene(Scenes.StartScreenName);
		Assert.True(Host.StepUntil(() => UserData.dataLoaded, 5f));
		Host.LoadScene("LevelEditor");
	}

	static GameCore DealtRace()
	{
		Assert.True(Host.StepUntil(() => Player.SceneName == GameCore.GetGameSceneName(), 5f));
		var core = Object.FindObjectOfType<GameCore>();
		Assert.True(Host.StepUntil(() => core.board.Count > 0 && !Object.FindObjectOfType<GameUI>().touchBlocker.activeSelf, 10f));
		return core;
	}

	[Fact]
	public void CardButtonsMoveFlipAndMirrorACard()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		// The scene as the editor shows it before play: nothing has started.
		Host.Build(() => Scenes.BuildLevelEditor(EditorPlayMode.Type.Manualplay, 5));
		var card = GameObject.Find("Card20").GetComponent<LevelEditorCardButtons>();
		var t = card.transform;
		Vector3 start = t.position;

		card.Left();
		card.Up();
		card.MoveUp();
		Assert.True(start + new Vector3(-0.5f, 0.4f, -0.01f) == t.position);
		card.Right();
		card.Down();
		card.MoveDown();
		card.Right();
		Assert.True(start + new Vector3(0.5f, 0f, 0f) == t.position);

		t.eulerAngles = new Vector3(0, 0, 20);
		card.Flip();
		Assert.Equal(180f, Mathf.Round(t.eulerAngles.y));
		Assert.Equal(340f, Mathf.Round(t.eulerAngles.z));
		card.Mirror();
		Assert.Equal(180f, Mathf.Round(t.eulerAngles.y));
		Assert.Equal(20f, Mathf.Round(t.eulerAngles.z));
		Assert.Equal(-(start.x + 0.5f), t.position.x, 4);
		card.Flip();
		Assert.Equal(0f, Mathf.Round(t.eulerAngles.y));
		Assert.Equal(340f, Mathf.Round(t.eulerAngles.z));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EditorPlaysTheSelectedLevelInTheGameScene()
	{
		if (RunInFreshApp()) return;
		Random.InitState(7);
		Scenes.Register();
		OpenEditor(() => Scenes.BuildLevelEditor(EditorPlayMode.Type.Manualplay, 5));
		var core = DealtRace();

		Assert.Equal("Level5", LevelEditor.debugSelectedLevel);
		Assert.Equal(5, GameCore.levelID);
		Assert.Equal(28, core.board.Count);
		Assert.True(Player.PlayRace());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MatchAllCardsLetsEveryTopCardOnTheWastePile()
	{
		if (RunInFreshApp()) return;
		Random.InitState(7);
		Scenes.Register();
		OpenEditor(() => Scenes.BuildLevelEditor(EditorPlayMode.Type.Manualplay, 5).matchAllCards = true);
		var core = DealtRace();
		int top = core.wastePile.Last().value;
		var card = core.board.First(c => c.isOnTop && c.cardType == CardType.Type.Standard && Mathf.Abs(c.value - top) != 1 && Mathf.Abs(c.value - top) != 12);

		Player.Tap(card);
		Host.StepSeconds(1f);

		Assert.Same(card, core.wastePile.Last());
		// The layout is cleared by hand, whatever the deal.
		Assert.True(Player.PlayRace());
		Assert.Equal(3, UserData.starsInModules[5]);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void AutoplayRacesTheLevelItsRunsTimesAndLogsItsCardsLeft()
	{
		if (RunInFreshApp()) return;
		Random.InitState(7);
		Scenes.Register();
		// Only a cleared board wins a medal: a run with cards left is lost.
		var configuration = Scenes.WithCards(5).GetComponent<LevelConfiguration>();
		configuration.bronceCardsLeft = configuration.silverCardsLeft = 0;
		OpenEditor(() => Scenes.BuildLevelEditor(EditorPlayMode.Type.Autoplay, 5).runsPerLevel = 3);

		Assert.True(Host.StepUntil(() => Host.log.Any(l => l.StartsWith("Autoplay Level5: ")), 120f));

		Assert.True(LevelEditor.autoPlay);
		// The lost runs count too.
		Assert.Equal(3, GameCore.autoPlaySessions);
		Assert.InRange(GameCore.autoPlayCardsLeft, 1, 3 * 28);
		Assert.Matches(@"^Autoplay Level5: 3 runs, \d+\.\d\d cards left on average; bronze at 0: one more \d, two more \d, one less 0, two less 0$", Host.log.Single(l => l.StartsWith("Autoplay")));
		Assert.Equal((GameCore.autoPlayCardsLeft / 3f).ToString("0.00"), Host.log.Single(l => l.StartsWith("Autoplay")).Split(", ")[1].Split(' ')[0]);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void SearchForErrorsClearsEveryPlacedLevelAndLogsTheOneWhoseSpecialCardsDisagreeWithItsConfiguration()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		// Level 6 holds a wild card that its configuration forgets.
		Scenes.WithCards(6).GetComponent<LevelConfiguration>().containsWildCard = false;
		OpenEditor(() => Scenes.BuildLevelEditor(EditorPlayMode.Type.SearchForErrors, 5, 6));

		Assert.True(Host.StepUntil(() => UserData.starsInModules.ContainsKey(6), 60f));
		Host.StepSeconds(3f);

		Assert.Equal(new[] { "Level5", "Level6" }, LevelEditor.allSelectedLevels);
		Assert.True(LevelEditor.checkLevelErrors);
		// Every card matches: both boards are cleared for gold.
		Assert.Equal(3, UserData.starsInModules[5]);
		Assert.Equal(3, UserData.starsInModules[6]);
		Assert.Equal("Error: SearchForErrors Level6: 1 special cards (gold 0, wild 1, sprint 0) disagree with its configuration (gold False, wild False, sprint False)",
			Host.log.Single(l => l.Contains("SearchForErrors")));
		Assert.Empty(Host.exceptions);
	}
}
