using System.Linq;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using Xunit;

/// <summary>The popups of a race: the result, the lost race, the game menu and the horseshoe refill.</summary>
public class RacePopupTests : StandInTest
{
	static Button ButtonIn(Component popup, string name) => popup.GetComponentsInChildren<Button>(true).First(b => b.name == name);

	static int EmptyHorseshoes => Enumerable.Range(2, 8).Count(h => UserData.GetNumberOfHorseShoes(h) == 0);

	static string Coins(float price) => Mathf.RoundToInt(price).ToString("n0");

	/// <summary>Draws the whole stock and ends the race with every card on the board: no medal.</summary>
	static void LoseRace(GameUI ui)
	{
		var core = Object.FindObjectOfType<GameCore>();
		while (core.stock.Count > 0)
		{
			Player.Tap(core.stock[core.stock.Count - 1]);
			Host.StepSeconds(0.6f);
		}
		Assert.True(Host.Click(ui.endLevelButton1) || Host.Click(ui.endLevelButton2));
		Assert.True(Host.StepUntil(() => ui.gameLostPopup.gameObject.activeSelf));
	}

	/// <summary>Waits for the scene's next race (a new GameCore) and its deal.</summary>
	static GameUI NextRace(GameCore before)
	{
		Assert.True(Host.StepUntil(() => Object.FindObjectOfType<GameCore>() is GameCore core && core != before));
		var ui = Object.FindObjectOfType<GameUI>();
		Host.Step();
		Assert.True(Host.StepUntil(() => !ui.touchBlocker.activeSelf || ui.refillPopup.gameObject.activeSelf));
		return ui;
	}

	[Fact]
	public void ResultOfATracksLastLevelPaysItsPurseAndReplaysTheLevel()
	{
		if (RunInFreshApp()) return;
		PlayerProgress.Set(18, 2);
		var ui = PlayerProgress.StartRace(18, 1);
		Assert.True(Player.PlayRace());
		var popup = ui.gameOverPopup;
		Assert.True(Host.StepUntil(() => popup.purseButton.transform.localScale.x >= 1f));
		Assert.False(popup.nextButton.gameObject.activeSelf);
		int coins = UserData.coins;

		Assert.True(Host.Click(popup.purseButton));
		Host.StepSeconds(1.5f);
		Assert.Equal(coins + SponsorshipHandler.GetPurseForStars(SponsorshipHandler.GetStarsForTrack(0), 0), UserData.coins);
		Assert.True(SponsorshipHandler.HasGotPurseForTrackID(0));
		Host.Click(ButtonIn(popup.purseOverlay.transform, "GotItButton"));
		Assert.True(popup.nextButton.gameObject.activeSelf);

		// A second tap before the map loads counts nothing more.
		Assert.True(Host.Click(popup.replayButton));
		Host.Click(popup.replayButton);
		Assert.Equal(1, PlayerPrefs.GetInt(PlayerPrefsKeys.LevelCompleteCounter));
		Assert.True(Host.StepUntil(() => Player.OnMap));
		Host.StepSeconds(1f);
		var levelPopup = LevelSelection.instance.gameOverPopup;
		Assert.True(Host.StepUntil(() => levelPopup.gameObject.activeSelf, 10f));
		Assert.Equal("18", levelPopup.roundNumberText.text);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void LostRaceIsRetriedForCoinsOrLeftForTheMap()
	{
		if (RunInFreshApp()) return;
		PlayerProgress.Set(3, 2);
		var ui = PlayerProgress.StartRace(2, 1);
		LoseRace(ui);
		int coins = UserData.coins;

		Host.Click(ButtonIn(ui.gameLostPopup, "RetryButton"));
		Assert.Equal(coins - CoinAmounts.costsPerLevel, UserData.coins);
		ui = NextRace(Object.FindObjectOfType<GameCore>());
		LoseRace(ui);
		Host.Click(ButtonIn(ui.gameLostPopup, "MapButton"));
		Assert.True(Host.StepUntil(() => Player.OnMap));
		Assert.Equal(coins - CoinAmounts.costsPerLevel, UserData.coins);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void GameMenuRestartsForCoinsOpensTheShopWithoutAndQuitsAfterTheWarning()
	{
		if (RunInFreshApp()) return;
		PlayerProgress.Set(3, 2);
		PlayerProgress.Coins(2 * CoinAmounts.costsPerLevel);
		var ui = PlayerProgress.StartRace(2, 1);
		var canvas = ui.transform;
		var menu = ui.gameMenu;

		Assert.True(Host.Click(ButtonIn(canvas, "MenuButton")));
		Host.StepSeconds(0.5f);
		Assert.True(menu.gameObject.activeSelf);
		Host.Click(ButtonIn(menu, "OptionsButton"));
		Assert.True(menu.OptionsPopup.gameObject.activeSelf);
		Host.Click(ButtonIn(menu.OptionsPopup, "CloseButton"));
		Host.Click(ButtonIn(menu, "RestartButton"));
		Assert.Equal(0, UserData.coins);
		ui = NextRace(Object.FindObjectOfType<GameCore>());

		// No coins left: the restart opens the coin shop instead.
		var core = Object.FindObjectOfType<GameCore>();
		Host.Click(ButtonIn(ui.transform, "MenuButton"));
		Host.StepSeconds(0.5f);
		Host.Click(ButtonIn(ui.gameMenu, "RestartButton"));
		Host.StepSeconds(1f);
		var shop = GlobalStoreHandler.instance.mainShop;
		Assert.True(shop.gameObject.activeSelf);
		Assert.Same(core, Object.FindObjectOfType<GameCore>());
		Host.Click(ButtonIn(shop, "CloseButton"));

		Host.Click(ButtonIn(ui.gameMenu, "MainMenuButton"));
		Assert.True(ui.quitWarningPopup.gameObject.activeSelf);
		Host.Click(ui.quitWarningPopup.quitButtonNoAd.GetComponent<Button>());
		Assert.True(Host.StepUntil(() => Player.OnMap));
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void RefillPopupSellsTheEmptyHorseshoesGivesOneForAVideoAndKeepsAlwaysRefill()
	{
		if (RunInFreshApp()) return;
		PlayerProgress.Set(3, 2);
		PlayerProgress.Horseshoes(1, 1, 1, 1, 1, 0, 0, 0);
		var ui = PlayerProgress.StartRace(2, 1);
		var refill = ui.refillPopup;
		Assert.True(refill.gameObject.activeSelf);
		float discount = (100f - CoinAmounts.powerupRefillPopupDiscount) / 100f;
		Assert.Equal(Coins(3 * CoinAmounts.powerup1 * discount), refill.refillPriceText.text);

		Assert.True(Host.Click(refill.videoButton));
		Host.StepSeconds(1.5f);
		Assert.Equal(2, EmptyHorseshoes);
		Assert.Equal(Coins(2 * CoinAmounts.powerup1 * discount), refill.refillPriceText.text);

		refill.alwaysRefillToggle.isOn = true;
		int coins = UserData.coins;
		Host.Click(ButtonIn(refill, "PlayButton"));
		Host.StepSeconds(1.5f);
		Assert.Equal(coins - Mathf.RoundToInt(2 * CoinAmounts.powerup1 * discount), UserData.coins);
		Assert.Equal(0, EmptyHorseshoes);
		Assert.False(refill.gameObject.activeSelf);

		// A horseshoe played, then the race restarted: the popup refills it at once, as chosen.
		Assert.True(Host.StepUntil(() => !ui.touchBlocker.activeSelf));
		Host.Click(ui.powerupButton.GetComponent<Button>());
		Host.StepSeconds(1f);
		Host.Click(ui.powerUpPanel.powerupIcons[0].GetComponent<Button>());
		Host.StepSeconds(1f);
		Assert.Equal(1, EmptyHorseshoes);
		Host.Click(ButtonIn(ui.transform, "MenuButton"));
		Host.StepSeconds(0.5f);
		Host.Click(ButtonIn(ui.gameMenu, "RestartButton"));
		ui = NextRace(Object.FindObjectOfType<GameCore>());
		Assert.True(ui.refillPopup.alwaysRefillToggle.isOn);
		Assert.True(ui.refillPopup.refillOnButton.gameObject.activeSelf);
		Host.Click(ButtonIn(ui.refillPopup, "PlayButton"));
		Assert.Equal(0, EmptyHorseshoes);
		Assert.Empty(Host.exceptions);
	}

	[Fact]
	public void PowerUpPanelRefillChargesTheEmptyHorseshoesLessItsDiscount()
	{
		if (RunInFreshApp()) return;
		PlayerProgress.Set(3, 2);
		PlayerProgress.Horseshoes(1, 1, 1, 1, 1, 0, 0, 0);
		var ui = PlayerProgress.StartRace(2, 1);
		Host.Click(ButtonIn(ui.refillPopup, "PlayButton"));
		Assert.True(Host.StepUntil(() => !ui.touchBlocker.activeSelf));
		Host.Click(ui.powerupButton.GetComponent<Button>());
		Host.StepSeconds(1f);

		var panel = ui.powerUpPanel;
		int price = Mathf.RoundToInt(3 * CoinAmounts.powerup1 * (100 - CoinAmounts.powerupRefillDiscount) / 100f);
		Assert.Equal(price.ToString("n0"), panel.refillPriceText.text);
		int coins = UserData.coins;
		Host.Click(panel.refillHolder.GetComponent<Button>());
		Assert.Equal(coins - price, UserData.coins);
		Assert.Equal(0, EmptyHorseshoes);
	}

	[Fact]
	public void RefillPopupCallsItsCloseActionWhenItCloses()
	{
		if (RunInFreshApp()) return;
		PlayerProgress.Set(3, 2);
		PlayerProgress.Horseshoes(1, 1, 1, 1, 1, 1, 1, 0);
		var ui = PlayerProgress.StartRace(2, 1);
		int closed = 0;
		ui.refillPopup.Show(GameCore.levelID, false, () => closed++);

		Host.Click(ButtonIn(ui.refillPopup, "PlayButton"));
		Assert.False(ui.refillPopup.gameObject.activeSelf);
		Assert.Equal(1, closed);
	}
}
