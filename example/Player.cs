// Plays as a user would, on the scenes that Scenes builds: the start button, the level's dot on the
// map (travelling to its map part), play on the level popup, then taps on matching top cards and the
// stock until the race ends, and from the result popup back to the map. Each step waits, frame by
// frame, for what the user would wait for on the screen.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using UnityEngine.UI;

public static class Player
{
	public class Result
	{
		public int level;
		/// <summary>Why the level was not played, or null.</summary>
		public string refused;
		/// <summary>The level's saved stars, which are its best medal: 1 bronze, 2 silver, 3 gold.</summary>
		public int stars;
		public int coinsBefore, coinsAfter, trophies;
		public bool won, backOnMap, nextUnlocked;
	}

	/// <summary>Where the player tells what it does (the example prints it; tests leave it null).</summary>
	public static System.Action<string> say;

	public static string SceneName => SceneManager.GetActiveScene().name;
	public static bool OnMap => LevelSelection.mapSceneNames.Contains(SceneName) && LevelSelection.instance != null;

	/// <summary>The whole path for one level, from the start screen to the map after the race.</summary>
	public static Result Play(int level)
	{
		var result = new Result { level = level };
		Host.LoadScene(Scenes.StartScreenName);
		PressStart();
		result.coinsBefore = UserData.coins;
		result.refused = OpenLevel(level) ?? PressPlay();
		if (result.refused != null) return result;
		result.won = PlayRace();
		BackToMap();
		result.backOnMap = OnMap;
		result.coinsAfter = UserData.coins;
		result.trophies = ChallengeHandler.instance.GetTrophyQuantity();
		result.stars = UserData.starsInModules.TryGetValue(level, out int stars) ? stars : 0;
		result.nextUnlocked = level > ChallengeHandler.bonusIDOffset ? ChallengeHandler.instance.GetMaxUnlockedModuleID() > level - ChallengeHandler.bonusIDOffset : UserData.currActiveModule > level;
		return result;
	}

	/// <summary>Waits for the start button (the player's data loaded) and presses it; the map loads.</summary>
	public static void PressStart()
	{
		var start = Object.FindObjectOfType<StartScreen>();
		Host.Step();
		Wait(() => start.startButton.activeInHierarchy, "the start button");
		say?.Invoke("presses start");
		Host.Click(start.startButton.GetComponent<Button>());
		Wait(() => OnMap, "the map");
		Host.StepSeconds(2f);
	}

	public static LevelDot Dot(int level) => Object.FindObjectsOfType<LevelDot>().FirstOrDefault(d => d.ID == level);

	/// <summary>Goes to the level's map part, presses the level's dot and waits for its popup; a message when the game has no such level or it is locked.</summary>
	public static string OpenLevel(int level)
	{
		int bonus = level - ChallengeHandler.bonusIDOffset;
		if (level < 1 || level > Scenes.LevelCount && (bonus < 1 || bonus > Scenes.BonusLevelCount))
			return "The game has no level " + level + " (it has levels 1 to " + Scenes.LevelCount + ", and bonus levels " + (ChallengeHandler.bonusIDOffset + 1) + " to " + (ChallengeHandler.bonusIDOffset + Scenes.BonusLevelCount) + ").";
		ClosePopups();
		while (Dot(level) == null) TravelTowards(level);
		say?.Invoke("presses the dot of level " + level);
		if (!Host.Click(Dot(level).GetComponent<Button>())) return "Level " + level + " is locked: finish level " + UserData.currActiveModule + " first.";
		var popup = LevelSelection.instance.gameOverPopup;
		Wait(() => popup.gameObject.activeSelf && (popup.playButton.isActiveAndEnabled || popup.playButton2.isActiveAndEnabled) || LevelSelection.instance.tutorialBonusPopup.activeSelf, "the level popup");
		// A locked bonus level answers with the bonus map's tutorial: trophies unlock it.
		if (LevelSelection.instance.tutorialBonusPopup.activeSelf)
			return "Bonus level " + bonus + " is locked: it asks " + ChallengeHandler.instance.GetRequiredTrophysForID(bonus) + " trophies, and there are " + ChallengeHandler.instance.GetTrophyQuantity() + ".";
		return null;
	}

	/// <summary>One step to the level's map: the bottom bar between the main and the bonus map, the buttons at a map part's ends between its parts.</summary>
	static void TravelTowards(int level)
	{
		var selection = LevelSelection.instance;
		int part = System.Array.IndexOf(LevelSelection.mapSceneNames, SceneName);
		int target = level > ChallengeHandler.bonusIDOffset ? 3 : (level - 1) / Scenes.LevelsPerMapPart;
		say?.Invoke("travels to " + LevelSelection.mapSceneNames[target]);
		if (target == 3) Host.Click(selection.bottomBarMenu.buttonBonus.GetComponent<Button>());
		else if (part == 3) Host.Click(selection.bottomBarMenu.buttonMain.GetComponent<Button>());
		else if (target > part) Host.Click(selection.nextMapPartButton.GetComponent<Button>());
		else if (target < part) Host.Click(selection.mapPartContent.transform.Find("BackMapPartButton").GetComponent<Button>());
		Wait(() => SceneName != LevelSelection.mapSceneNames[part] && OnMap, "the map");
		Host.StepSeconds(2f);
	}

	/// <summary>Presses play on the level popup and waits until the race has started (the touch blocker is gone); a message when the coins don't pay for it.</summary>
	public static string PressPlay()
	{
		var popup = LevelSelection.instance.gameOverPopup;
		say?.Invoke("presses play");
		int coins = UserData.coins;
		Host.Click(popup.playButton.isActiveAndEnabled ? popup.playButton : popup.playButton2);
		Wait(() => SceneName == GameCore.GetGameSceneName() || GlobalStoreHandler.instance.mainShop.gameObject.activeSelf, "the race");
		if (SceneName != GameCore.GetGameSceneName()) return "Level " + popup.roundNumberText.text + " costs " + CoinAmounts.costsPerLevel + " coins to play, and there are " + coins + ": the game opened the coin shop.";
		var ui = Object.FindObjectOfType<GameUI>();
		Host.Step();
		Wait(() => !ui.touchBlocker.activeSelf || ui.challengePopup.gameObject.activeSelf || ui.refillPopup.gameObject.activeSelf, "the deal");
		return null;
	}

	/// <summary>Taps a matching top card where there is one, else the stock, else ends the race; true when it was won.</summary>
	public static bool PlayRace()
	{
		var core = Object.FindObjectOfType<GameCore>();
		var ui = Object.FindObjectOfType<GameUI>();
		int cards = 0, draws = 0;
		for (int moves = 0; moves < 300; moves++)
		{
			if (ui.gameOverPopup.gameObject.activeSelf || ui.gameLostPopup.gameObject.activeSelf) break;
			if (ui.refillPopup.gameObject.activeSelf)
			{
				// The refill popup before the race: play on with the horseshoes as they are (or refilled, when always-refill is on).
				Host.Click(ui.refillPopup.contentHolder.transform.Find("PlayButton").GetComponent<Button>());
				Host.StepSeconds(1.2f);
				continue;
			}
			if (!ui.challengePopup.gameObject.activeSelf && !Wait(() => !ui.touchBlocker.activeSelf || ui.gameOverPopup.gameObject.activeSelf || ui.gameLostPopup.gameObject.activeSelf, null, 10f)) break;
			if (ui.challengePopup.gameObject.activeSelf)
			{
				// The challenge popup (at the start, or when the challenge is completed): go on racing.
				Wait(() => Host.Click(ui.challengePopup.buttonClose.GetComponent<Button>()) || Host.Click(ui.challengePopup.buttonPlay.GetComponent<Button>()), "the challenge popup's button", 5f);
				Host.StepSeconds(0.6f);
				continue;
			}
			if (FollowTutorial(ui))
			{
				Host.StepSeconds(1f);
				continue;
			}
			var card = core.board.Where(c => c.isOnTop && core.DoesCardMatchesWastePileTop(c)).OrderBy(c => c.transform.position.z).FirstOrDefault();
			if (card != null) { Tap(card); cards++; }
			else if (core.stock.Count > 0) { Tap(core.stock[core.stock.Count - 1]); draws++; }
			else if (core.board.Count > 0 && (Host.Click(ui.endLevelButton1) || Host.Click(ui.endLevelButton2)))
			{
				say?.Invoke("ends the race with " + core.board.Count + " cards left");
				break;
			}
			Host.StepSeconds(0.6f);
		}
		say?.Invoke("tapped " + cards + " matching cards and the stock " + draws + " times");
		Wait(() => ui.gameOverPopup.gameObject.activeSelf || ui.gameLostPopup.gameObject.activeSelf, "the result");
		Host.StepSeconds(3f);
		return ui.gameOverPopup.gameObject.activeSelf;
	}

	/// <summary>Does what a tutorial's arrow or an open panel asks for: the power-ups (picks the horseshoe
	/// the arrow points at, or one in stock, buying it when the coins pay for it), rewind, the daily reward; true when it pressed something.</summary>
	public static bool FollowTutorial(GameUI ui)
	{
		var panel = ui.powerUpPanel;
		if (panel.gameObject.activeSelf)
		{
			bool affordable(PowerUpIconBig i) => i.isActive || UserData.coins >= i.GetPrice();
			var buying = panel.powerupIcons.FirstOrDefault(i => i.buyMenu.activeSelf && affordable(i));
			if (buying != null) return Say("buys horseshoe " + buying.PowerupID) && Host.Click(buying.buyMenu.GetComponent<Button>());
			var icon = panel.powerupIcons.FirstOrDefault(i => i.tutorialArrow.activeSelf && affordable(i)) ?? panel.powerupIcons.FirstOrDefault(i => i.isActive);
			if (icon != null && Host.Click(icon.GetComponent<Button>())) return Say("picks horseshoe " + icon.PowerupID);
			say?.Invoke("closes the power-ups");
			panel.BackgroundTouched();
			return true;
		}
		if (ui.loginRewardPopup.gameObject.activeSelf) return Host.Click(ui.loginRewardPopup.contentHolder.transform.Find("CloseButton").GetComponent<Button>());
		if (ui.isPowerupTutorial && ui.tutorialArrowPowerups.activeSelf) return Say("opens the power-ups") && Host.Click(ui.powerupButton.GetComponent<Button>());
		if (ui.waitingForTutorialRewind) return Say("presses rewind") && Host.Click(ui.rewindButton);
		if (ui.waitingForTutorialDailyReward) return Say("presses the daily reward") && Host.Click(ui.dailyRewardButton);
		return false;
	}

	static bool Shown(Component c) => c.gameObject.activeInHierarchy && c.transform.localScale.x >= 1f;

	static bool Say(string what)
	{
		say?.Invoke(what);
		return true;
	}

	/// <summary>A finger on the card: the touch lands at the card's place on the screen.</summary>
	public static void Tap(Card card) => Host.Tap(Camera.main.WorldToScreenPoint(card.transform.position));

	/// <summary>From the result popup (next, or the map button; a track's purse due is claimed first) or the lost popup back to the map.</summary>
	public static void BackToMap()
	{
		var ui = Object.FindObjectOfType<GameUI>();
		if (ui.gameOverPopup.gameObject.activeSelf)
		{
			var popup = ui.gameOverPopup;
			say?.Invoke("presses next on the result popup");
			// The buttons grow in once the stars and their coins are shown: a user presses one that can be seen.
			if (Wait(() => Shown(popup.nextButton) || Shown(popup.nextButton2) || Shown(popup.purseButton), "the result popup's buttons", 10f) && Shown(popup.purseButton))
			{
				say?.Invoke("claims the track's purse");
				Host.Click(popup.purseButton);
				Host.StepSeconds(4f);
				Host.Click(popup.purseOverlay.transform.Find("GotItButton").GetComponent<Button>());
			}
			Wait(() => Shown(popup.nextButton) && Host.Click(popup.nextButton) || Shown(popup.nextButton2) && Host.Click(popup.nextButton2), "the result popup's next button", 10f);
		}
		else
		{
			say?.Invoke("presses the map button on the lost popup");
			Host.Click(ui.gameLostPopup.transform.Find("MapButton").GetComponent<Button>());
		}
		Wait(() => OnMap, "the map");
		Host.StepSeconds(8f);
	}

	/// <summary>Closes what opened by itself on the map (the daily reward), as a user would before choosing a level.</summary>
	public static void ClosePopups()
	{
		var selection = LevelSelection.instance;
		if (selection.loginRewardPopup.gameObject.activeSelf) Host.Click(selection.loginRewardPopup.contentHolder.transform.Find("CloseButton").GetComponent<Button>());
		Host.StepSeconds(1f);
	}

	static bool Wait(System.Func<bool> condition, string what, float seconds = 60f)
	{
		if (Host.StepUntil(condition, seconds)) return true;
		if (what != null) throw new System.TimeoutException("Waited " + seconds + " s for " + what + " in scene " + SceneName + ".");
		return false;
	}
}
