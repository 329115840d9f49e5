using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The race (GameCore) on the example's game scene, reached from the start screen and the map as a player does.</summary>
public class GameCoreTests : StandInTest
{
	GameCore core;
	GameUI ui;

	/// <summary>A returning player with the tutorials done, golden horseshoes and one of each silver horseshoe, who starts the level from the map;
	/// a level already won with three stars opens with its challenge, and the player plays it.</summary>
	void StartLevel(int level, bool threeStars = false, int playerLevel = 1)
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.PlayerLevel, playerLevel);
		PlayerPrefs.SetInt(PlayerPrefsKeys.MaxUnlockedModuleID, level);
		foreach (var key in new[] { PlayerPrefsKeys.TutorialIntroDone, PlayerPrefsKeys.TutorialExtraCardsDone, PlayerPrefsKeys.TutorialPowerupsDone,
			PlayerPrefsKeys.TutorialRewindDone, PlayerPrefsKeys.TutorialDailyRewardDone, PlayerPrefsKeys.TutorialGameOverDone, PlayerPrefsKeys.TutorialSprintDone })
			PlayerPrefs.SetInt(key, 1);
		for (int h = 2; h <= 9; h++) PlayerPrefs.SetInt("HorseShoe" + h + "Amount", 1);
		if (threeStars) PlayerPrefs.SetString(PlayerPrefsKeys.StarsForEachModule, level + ":3;");
		Random.InitState(1);
		Scenes.Register();
		Host.LoadScene(Scenes.StartScreenName);
		Player.PressStart();
		UserData.AddWildCards(40);
		Assert.Null(Player.OpenLevel(level));
		Player.PressPlay();
		core = Object.FindObjectOfType<GameCore>();
		ui = Object.FindObjectOfType<GameUI>();
		if (threeStars) Assert.True(Host.StepUntil(() => !GameCore.canShowChallengePopupAtStart && Host.Click(ui.challengePopup.buttonPlay.GetComponent<Button>()), 30f), "the challenge");
		Assert.True(Host.StepUntil(() => !ui.touchBlocker.activeSelf, 30f), "the deal");
	}

	Card[] TopMatches() => core.board.Where(c => c.isOnTop && (c.cardType == CardType.Type.Standard || c.cardType == CardType.Type.Coins) && core.DoesCardMatchesWastePileTop(c)).ToArray();

	static void Tap(Card card)
	{
		Player.Tap(card);
		Host.StepSeconds(1f);
	}

	/// <summary>The golden horseshoe button: a wild card on the waste pile.</summary>
	void LayWildCard()
	{
		Assert.True(Host.Click(ui.wildcardButton.itemButton));
		Host.StepSeconds(1f);
	}

	/// <summary>Matches top cards one after another, laying a wild card where none matches.</summary>
	void MatchInARun(int cards)
	{
		for (int i = 0; i < cards; i++)
		{
			if (TopMatches().Length == 0) LayWildCard();
			Tap(TopMatches().First());
		}
	}

	/// <summary>Taps the stock until it is empty.</summary>
	void DrawAll()
	{
		while (core.stock.Count > 0) Tap(core.stock.Last());
	}

	[Fact]
	public void MatchingTopCardGoesToTheWastePileAndFreesTheCardItCovered()
	{
		if (RunInFreshApp()) return;
		StartLevel(4);
		var covered = core.board.First(c => !c.isOnTop && c.parents.All(p => p.isOnTop));

		foreach (var card in covered.parents.ToList())
		{
			if (!core.DoesCardMatchesWastePileTop(card)) LayWildCard();
			Tap(card);
			Assert.Same(card, core.wastePile.Last());
			Assert.DoesNotContain(card, core.board);
		}

		Assert.True(covered.isOnTop);
		Assert.True(covered.isFaceUp);
		Assert.Equal(26, core.board.Count);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void TappingACardThatDoesNotMatchOnlyCountsAsAWrongTap()
	{
		if (RunInFreshApp()) return;
		StartLevel(2, threeStars: true);
		MatchInARun(1);
		var wrong = core.board.First(c => c.isOnTop && c.cardType == CardType.Type.Standard && !core.DoesCardMatchesWastePileTop(c));
		var board = core.board.ToList();
		var wastePile = core.wastePile.ToList();
		var stock = core.stock.ToList();

		Tap(wrong);

		Assert.Equal(board, core.board);
		Assert.Equal(wastePile, core.wastePile);
		Assert.Equal(stock, core.stock);
		// The run of level 2's challenge (remove 8 cards in a run) goes on; the wrong tap is told once, by the tutorial.
		Assert.Equal(1, ChallengeHandler.instance.currentChallenge.currentQuantity);
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialWrongCardDone));
		Assert.True(ui.tutorialInfoBannerLarge.activeSelf);
		// The phone vibrates a warning.
		Assert.Equal(MoreMountains.NiceVibrations.HapticTypes.Warning, MoreMountains.NiceVibrations.MMVibrationManager.played.Last());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void DrawingMovesTheStockTopToTheWastePileAndEndsTheStreakWithItsPay()
	{
		if (RunInFreshApp()) return;
		StartLevel(4, playerLevel: 2);
		MatchInARun(5);
		int coins = UserData.coins;
		var top = core.stock.Last();
		int stock = core.stock.Count;

		Tap(top);

		Assert.Same(top, core.wastePile.Last());
		Assert.Equal(stock - 1, core.stock.Count);
		// Five cards in a streak pay, and the jockey of level 2 adds 20%.
		Assert.Equal(coins + 5 * CoinAmounts.rewardForStreakPerCard * 120 / 100, UserData.coins);

		// A new streak begins: four more cards pay nothing when it ends.
		MatchInARun(4);
		coins = UserData.coins;
		Tap(core.stock.Last());
		Assert.Equal(coins, UserData.coins);
		Host.StepSeconds(3f);
		Assert.Equal(UserData.coins.ToString("n0"), ui.coinCounter.coinsText.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ClearingTheBoardWinsGoldPaysTheStockLeftAndUnlocksTheNextLevel()
	{
		if (RunInFreshApp()) return;
		StartLevel(4);
		int coins = UserData.coins;
		int stock = core.stock.Count;

		MatchInARun(28);

		Assert.Empty(core.board);
		Assert.True(Host.StepUntil(() => ui.gameOverPopup.gameObject.activeSelf, 20f));
		Assert.Equal(3, UserData.starsInModules[4]);
		Assert.Equal(5, UserData.currActiveModule);
		Assert.Equal(coins + 28 * CoinAmounts.rewardForStreakPerCard + stock * CoinAmounts.rewardForUnusedStockCard, UserData.coins);
		Assert.Empty(core.stock);
		Assert.Contains("4:3;", PlayerPrefs.GetString(PlayerPrefsKeys.StarsForEachModule));
		Assert.Equal(5, PlayerPrefs.GetInt(PlayerPrefsKeys.MaxUnlockedModuleID));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void EndingTheRaceWithoutAMedalOpensTheLostPopup()
	{
		if (RunInFreshApp()) return;
		StartLevel(4);
		DrawAll();

		Assert.True(Host.Click(ui.endLevelButton1));
		Host.StepSeconds(1f);

		Assert.True(ui.gameLostPopup.gameObject.activeSelf);
		Assert.False(ui.gameOverPopup.gameObject.activeSelf);
		Assert.False(UserData.starsInModules.ContainsKey(4));
		Assert.Equal(4, UserData.currActiveModule);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void MedalsGoByTheCardsLeftAndEndingWithBronzeWinsOneStar()
	{
		if (RunInFreshApp()) return;
		StartLevel(4);
		MatchInARun(19);
		Assert.Equal("1", ui.cardsTillNextMedalText.text);
		MatchInARun(1);
		Assert.Equal("4", ui.cardsTillNextMedalText.text);
		DrawAll();

		Assert.True(Host.Click(ui.endLevelButton2));

		Assert.True(Host.StepUntil(() => ui.gameOverPopup.gameObject.activeSelf, 20f));
		Assert.False(ui.gameLostPopup.gameObject.activeSelf);
		Assert.Equal(1, UserData.starsInModules[4]);
		// The result's medal carries its tier's label.
		var medal = ui.gameOverPopup.medal1;
		Assert.True(medal.BronzeMedal.activeSelf);
		Assert.True(medal.BronzeText.activeSelf);
		Assert.False(medal.GoldText.activeSelf);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RewindTakesTheMatchBackAndChargesItsPrice()
	{
		if (RunInFreshApp()) return;
		StartLevel(4);
		var wasteTop = core.wastePile.Last();
		var card = TopMatches().First();
		var covered = card.children.ToList();
		int coins = UserData.coins;

		for (int rewind = 1; rewind <= 2; rewind++)
		{
			Tap(card);
			Assert.True(Host.Click(ui.rewindButton));
			Host.StepSeconds(1f);

			Assert.Contains(card, core.board);
			Assert.True(card.isOnTop);
			Assert.All(covered, c => Assert.Contains(card, c.parents));
			Assert.Same(wasteTop, core.wastePile.Last());
		}

		// The first rewind is free, the second costs its price; then nothing is left to rewind.
		Assert.Equal(coins - CoinAmounts.rewind2, UserData.coins);
		Assert.False(Host.Click(ui.rewindButton));
		Assert.Equal(coins - CoinAmounts.rewind2, UserData.coins);
		Host.StepSeconds(2f);
		Assert.Equal(UserData.coins.ToString("n0"), ui.coinCounter.coinsText.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void HorseshoesLayAPowerUpCardOfTheirValueOnTheWastePile()
	{
		if (RunInFreshApp()) return;
		StartLevel(4);
		var ace = core.board.FirstOrDefault(c => c.isOnTop && c.value == 14);
		Assert.NotNull(ace);

		Assert.True(Host.Click(ui.powerupButton.GetComponent<Button>()));
		Host.StepSeconds(1f);
		Assert.True(Host.Click(ui.powerUpPanel.powerupIcons[0].GetComponent<Button>()));
		Host.StepSeconds(1f);

		Assert.Equal(2, core.wastePile.Last().value);
		Assert.Equal(0, UserData.GetNumberOfHorseShoes(2));
		Assert.Equal(core.board.Where(c => c.isOnTop && (c.value == 3 || c.value == 14)), TopMatches());

		// An ace goes on a two; on a golden horseshoe (value 0) every card goes.
		Tap(ace);
		Assert.Same(ace, core.wastePile.Last());
		LayWildCard();
		Assert.Equal(0, core.wastePile.Last().value);
		Assert.Equal(core.board.Where(c => c.isOnTop), TopMatches());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PlusFiveCardsRefillsTheEmptyStock()
	{
		if (RunInFreshApp()) return;
		StartLevel(4);
		DrawAll();
		Assert.True(ui.addCardsButton.gameObject.activeSelf);

		Assert.True(Host.Click(ui.addCardsButton));
		Host.StepSeconds(1.5f);

		Assert.Equal(5, core.stock.Count);
		Assert.Equal("5", ui.cardsInStockText.text);
		Assert.False(ui.addCardsButton.gameObject.activeSelf);
		var top = core.stock.Last();
		Tap(top);
		Assert.Same(top, core.wastePile.Last());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void BombRemovesTheCardsItCovers()
	{
		if (RunInFreshApp()) return;
		StartLevel(3);
		var bomb = core.board.Single(c => c.cardType == CardType.Type.Bomb);
		var covered = bomb.children.ToList();
		var wasteTop = core.wastePile.Last();
		Assert.Equal(2, covered.Count);

		Tap(bomb);

		Assert.DoesNotContain(bomb, core.board);
		Assert.All(covered, c => Assert.DoesNotContain(c, core.board));
		Assert.Equal(25, core.board.Count);
		Assert.Same(wasteTop, core.wastePile.Last());
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RemovingEightCardsInARunCompletesTheChallengeOfLevelTwo()
	{
		if (RunInFreshApp()) return;
		StartLevel(2, threeStars: true);
		MatchInARun(7);
		Assert.False(UserData.IsChallengeFinished(2));

		MatchInARun(1);

		Assert.True(UserData.IsChallengeFinished(2));
		Assert.True(GameCore.challengeWasCompletedThisRound);
		Assert.True(Host.StepUntil(() => ui.challengePopup.gameObject.activeSelf && Host.Click(ui.challengePopup.buttonClose.GetComponent<Button>()), 5f));
		Host.StepSeconds(1f);
		MatchInARun(1);
		Assert.Equal(19, core.board.Count);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void ClearingTheBoardAfterTheLastStockCardBlocksTheEndButtonUntilTheResult()
	{
		if (RunInFreshApp()) return;
		StartLevel(4);
		DrawAll();

		MatchInARun(core.board.Count);

		Assert.True(ui.endLevelButton1.gameObject.activeSelf || ui.endLevelButton2.gameObject.activeSelf);
		Assert.True(ui.touchBlocker.activeSelf);
		Assert.True(Host.StepUntil(() => ui.gameOverPopup.gameObject.activeSelf, 20f));
		Assert.False(ui.touchBlocker.activeSelf);
		Assert.Empty(Host.exceptions);
	}
}
