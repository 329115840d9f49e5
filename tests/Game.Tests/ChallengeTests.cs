using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The challenges of levels with three stars (ChallengeHandler's table), raced from the map.</summary>
public class ChallengeTests : StandInTest
{
	[Fact]
	public void ThreeStarLevelOpensItsChallengeWhoseCompletionPaysTrophiesAndUnlocksABonusLevel()
	{
		if (RunInFreshApp()) return;
		// Nine trophies: the challenges of levels 1 and 3 to 8 (one each) and of level 10 (two).
		PlayerProgress.Set(12, 3, "1;3;4;5;6;7;8;10;");
		var ui = PlayerProgress.StartRace(2, 3);
		Assert.True(ui.challengePopup.gameObject.activeSelf);
		Assert.True(ui.challengePopup.buttonPlay.activeSelf);

		Assert.True(Player.PlayRace());
		Assert.Contains(2, UserData.finishedChallenges);
		Assert.Contains("2;", PlayerPrefs.GetString(PlayerPrefsKeys.FinishedChallenges));
		Assert.Equal(10, ChallengeHandler.instance.GetTrophyQuantity());

		Player.BackToMap();
		Assert.True(Player.Dot(2).wingHolder.activeSelf);
		var bar = LevelSelection.instance.bottomBarMenu;
		Assert.Equal("10", bar.trophyText.text);
		// Ten trophies reach the first bonus level: the bonus button shows its bubble.
		Assert.True(bar.notificationBubble.activeSelf);
		Assert.Equal(1, ChallengeHandler.instance.GetMaxUnlockedModuleID());
		// The map reports the trophies to the first challenges achievement.
		Host.StepSeconds(1.5f);
		Assert.Equal(100, GooglePlayGames.PlayGamesPlatform.Instance.reportedProgress.Last(r => r.id == "achievement16").progress);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LevelWithoutThreeStarsIsRacedWithoutItsChallenge()
	{
		if (RunInFreshApp()) return;
		PlayerProgress.Set(3, 2);
		var ui = PlayerProgress.StartRace(2, 1);
		Assert.False(ui.challengePopup.gameObject.activeSelf);
		Assert.False(ui.transform.Find("ChallengeUI").gameObject.activeSelf);

		Assert.True(Player.PlayRace());
		Assert.Empty(UserData.finishedChallenges);
	}

	[Fact]
	public void WrongCardFailsTheNeverTapWrongCardChallenge()
	{
		if (RunInFreshApp()) return;
		PlayerProgress.Set(18, 3);
		var ui = PlayerProgress.StartRace(17, 1);
		Host.Click(ui.challengePopup.buttonPlay.GetComponent<Button>());
		Assert.True(Host.StepUntil(() => !ui.touchBlocker.activeSelf));
		var core = Object.FindObjectOfType<GameCore>();
		Player.Tap(core.board.First(c => c.isOnTop && c.cardType == CardType.Type.Standard && !core.DoesCardMatchesWastePileTop(c)));
		Host.StepSeconds(1f);
		Assert.True(Object.FindObjectOfType<ChallengeUI>().checkbox_cross.activeSelf);

		Assert.True(Player.PlayRace());
		Assert.DoesNotContain(17, UserData.finishedChallenges);
	}

	[Fact]
	public void TimedChallengeCountsTheCardsRemovedWithinItsSeconds()
	{
		if (RunInFreshApp()) return;
		PlayerProgress.Set(5, 3);
		var ui = PlayerProgress.StartRace(4, 1);
		var challengeUI = Object.FindObjectOfType<ChallengeUI>();
		Assert.True(challengeUI.uiTimer_group.gameObject.activeSelf && challengeUI.challengeCounter_group.gameObject.activeSelf);

		Assert.True(Player.PlayRace());
		Assert.Contains(4, UserData.finishedChallenges);
		Assert.True(challengeUI.icon_trophy.activeSelf);
	}

	[Fact]
	public void SameValueInStreakCountsNothingBeforeTheFirstMatch()
	{
		if (RunInFreshApp()) return;
		PlayerProgress.Set(29, 3);
		var ui = PlayerProgress.StartRace(28, 1);
		Host.Click(ui.challengePopup.buttonPlay.GetComponent<Button>());
		Assert.True(Host.StepUntil(() => !ui.touchBlocker.activeSelf));

		// A streak reported before any card was matched in it.
		ChallengeHandler.instance.SetCurrentStreakNum(1);
		Assert.Equal(0, ChallengeHandler.instance.currentChallenge.currentQuantity);
	}
}
