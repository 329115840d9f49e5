using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

/// <summary>The level editor's scene: a designer places cards with their buttons, then plays the level.</summary>
public class LevelEditorTests : StandInTest
{
	[Fact]
	public void CardButtonsMoveFlipAndMirrorACard()
	{
		if (RunInFreshApp()) return;
		Scenes.Register();
		// The scene as the editor shows it before play: nothing has started.
		Host.Build(() => Scenes.BuildLevelEditor(5));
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
		Host.RegisterScene("LevelEditor", () => Scenes.BuildLevelEditor(5));
		// The services that live across scenes come up with the start screen.
		Host.LoadScene(Scenes.StartScreenName);
		Assert.True(Host.StepUntil(() => UserData.dataLoaded, 5f));

		Host.LoadScene("LevelEditor");
		Assert.True(Host.StepUntil(() => Player.SceneName == GameCore.GetGameSceneName(), 5f));
		var core = Object.FindObjectOfType<GameCore>();
		Assert.True(Host.StepUntil(() => core.board.Count > 0 && !Object.FindObjectOfType<GameUI>().touchBlocker.activeSelf, 10f));

		Assert.Equal("Level5", LevelEditor.debugSelectedLevel);
		Assert.Equal(5, GameCore.levelID);
		Assert.Equal(28, core.board.Count);
		Assert.True(Player.PlayRace());
		Assert.Empty(Host.exceptions);
	}
}
