// The scenes that the code loads, built as the scene files would hold them (art is blank): the start
// screen with the objects that live across scenes, the map parts and the game scene, and the prefabs
// of every level as a level prefab holds them.
using System;
using System.Linq;
using System.Reflection;
using MobileGameFramework;
using MobileGameFramework.Achievements;
using MobileGameFramework.Ads;
using MobileGameFramework.Analytics;
using MobileGameFramework.Leaderboards;
using MobileGameFramework.PlatformString;
using MobileGameFramework.Purchase;
using UnityEngine;
using UnityEngine.StandIn;
using UnityEngine.UI;
using static SceneKit;

public static class Scenes
{
	/// <summary>The game's levels, each with a prefab and a dot on its map part (ten tracks of 18 a part), and its bonus levels (two tracks).</summary>
	public static int LevelCount => LevelSelection.levelAmount;
	public static int BonusLevelCount => LevelSelection.bonusTracksTotal * LevelSelection.levelsPerTrack;
	public static int LevelsPerMapPart => LevelSelection.levelsPerTrack * LevelSelection.tracksPerMapPart;
	public const string StartScreenName = "StartScreen";

	static GameObject[] levels, bonusLevels;

	/// <summary>Registers a builder for every scene that the code loads.</summary>
	public static void Register()
	{
		levels = Enumerable.Range(1, LevelCount).Select(id => LevelPrefab("Level" + id, id)).ToArray();
		bonusLevels = Enumerable.Range(1, BonusLevelCount).Select(id => LevelPrefab("BonusLevel" + id, id)).ToArray();
		Prefab<UICoin>("CoinPrefab").gameObject.AddComponent<Animator>();
		Prefab<AddCoinsLabel>("AddCoinsLabelPrefab");
		prefabs["HorseshoeSilverPrefab"] = prefabs["HorseshoeGoldPrefab"] = prefabs["SprintPrefab"] = Prefab<UIHorseshoeGame>("HorseshoeGamePrefab").gameObject;
		Prefab<UIHorseshoe>("HorseshoesPrefab");
		Prefab<UITrophy>("TrophyPrefab");
		Prefab<Image>("CardBlurPrefab");
		Host.RegisterScene(StartScreenName, BuildStartScreen);
		foreach (var map in LevelSelection.mapSceneNames) Host.RegisterScene(map, () => BuildMap(map));
		Host.RegisterScene(GameCore.GetGameSceneName(), BuildGame);
	}

	/// <summary>A small UI prefab (a flying coin, a label) that scripts instantiate.</summary>
	static T Prefab<T>(string name) where T : Component
	{
		var c = Host.CreatePrefab(name).AddComponent<T>();
		prefabs[name] = c.gameObject;
		return c;
	}

	static Camera MainCamera()
	{
		var camera = Obj("Main Camera").AddComponent<Camera>();
		camera.tag = "MainCamera";
		return camera;
	}

	static Fader SceneFader(Transform canvas)
	{
		var fader = Add<Fader>("Fader", canvas);
		fader.gameObject.AddComponent<Image>();
		return fader;
	}

	// ---- the start screen and what lives across scenes ----

	static void BuildStartScreen()
	{
		MainCamera();
		var canvas = Obj("StartScreenCanvas").AddComponent<Canvas>().transform;
		var start = Add<StartScreen>("StartScreen", canvas);
		start.fader = SceneFader(canvas);
		start.MapSceneNames = LevelSelection.mapSceneNames;
		start.startButton = Obj("StartButton", canvas);
		start.facebookSyncHolder = Obj("FacebookSyncHolder", canvas);
		Obj("FacebookButton", start.facebookSyncHolder.transform).OnClick(start.FacebookLoginButtonPressed);
		start.facebookTextbubble = Obj("FacebookTextbubble", start.facebookSyncHolder.transform);

		var obb = Add<ObbAndPermissionCheck>("ObbAndPermissionCheck");
		obb.permissionPopup = Obj("PermissionPopup", canvas, false);
		obb.permissionPopup.OnClick(obb.OnGrantButtonPress);
		obb.permissionDeniedPopup = Obj("PermissionDeniedPopup", canvas, false);
		obb.permissionDeniedPopup.OnClick(obb.QuitButtonPressed);

		Add<PlayFabHandler>("PlayFabHandler");
		Configuration();
		Sounds();
		var store = Add<GlobalStoreHandler>("GlobalStoreHandler");
		store.storeCamera = Obj("StoreCamera", store.transform).AddComponent<Camera>();
		CoinShop(store.transform);
		var privacy = Add<PrivacyConsentHandler>("PrivacyConsentHandler");
		Add<NotificationTracker>("NotificationTracker");
		Add<HapticFeedbackController>("HapticFeedbackController");
		Add<NativeAdHandler>("NativeAdHandler");
		Finish();
		var club = store.subscriptionPopup;
		club.buyButtons = new[] { "subWeekly", "subMonthly", "subYearly" }.Select(id => Obj(id + "Button", club.contentHolder.transform).OnClick(() => club.BuyButtonPressed(id))).ToArray();
		Obj("JoinButton", store.subscriptionPromoPopup.contentHolder.transform).OnClick(store.subscriptionPromoPopup.JoinButtonPressed);
		var consent = privacy.consentPopup;
		Obj("YesButton", consent.contentHolder1.transform).OnClick(consent.YesButtonPressed);
		Obj("NoButton", consent.contentHolder1.transform).OnClick(consent.NoButtonPressed);
		Obj("AgreeButton", consent.contentHolder2.transform).OnClick(consent.AgreeButtonPressed);
		store.starterPackPopup.storeItemID = "starterPack";
		store.holidayPackPopup.storeItemID = "holidayPack";
		store.weekendPackPopup.storeItemID = "weekendPack";
	}

	/// <summary>The coin shop with its offer sections, glow animations and buy buttons (ids as BuyButtonPressed numbers them).</summary>
	static void CoinShop(Transform parent)
	{
		var shop = Add<CoinShop>("CoinShop", parent, false);
		shop.gameObject.AddComponent<FacebookFriendInvite>();
		shop.facebookLoginButton.OnClick(shop.LoginWithFacebookButtonPressed);
		Obj("CloseButton", shop.contentHolder.transform).OnClick(shop.CloseButtonPressed);
		Obj("RestoreButton", shop.restorePanel.transform).OnClick(shop.RestoreButtonPressed);
		Obj("CoinTargetPositionShop", shop.transform);
		var content = shop.contentHolder.transform;
		GameObject[] Objects(string name, int count) => Enumerable.Range(1, count).Select(i => Obj(name + i, content)).ToArray();
		GameObject[] Buttons(string name, int firstID, int count) =>
			Enumerable.Range(firstID, count).Select(id => { var b = Obj(name + (id - firstID + 1), content); b.OnClick(() => shop.BuyButtonPressed(id)); return b; }).ToArray();
		shop.initialOfferElements = Objects("InitialOffer", 4);
		foreach (var offer in shop.initialOfferElements) offer.SetActive(false);
		shop.allOfferElements = Objects("Offer", 4);
		shop.packElements = Objects("Pack", 4);
		shop.animations = Objects("Glow", 10).Select(go => go.AddComponent<Animator>()).ToArray();
		shop.coinsBuyButtons = Buttons("CoinsBuyButton", 0, 6);
		shop.horseshoesBuyButtons = Buttons("HorseshoesBuyButton", 6, 6);
		shop.packsBuyButtons = Buttons("PackBuyButton", 13, 4);
		shop.sprintBuyButtons = Buttons("SprintBuyButton", 17, 6);
		shop.allShopBuyButtons = shop.coinsBuyButtons.Concat(shop.horseshoesBuyButtons).Concat(shop.packsBuyButtons).Concat(shop.sprintBuyButtons)
			.Append(Buttons("RemoveAdsBuyButton", 12, 1)[0]).ToArray();
	}

	/// <summary>MGFConfiguration with the services of the Android build and their configurations.</summary>
	static void Configuration()
	{
		var mgf = Add<MGFConfiguration>("MGFConfiguration");
		mgf.IAP = mgf.Achievements = mgf.Leaderboards = mgf.Ads = mgf.Notifications = mgf.Analytics = true;
		var go = mgf.gameObject;

		string[] consumables = { "coins1", "coins2", "coins3", "coins4", "coins5", "coins6", "wildcards1", "wildcards2", "wildcards3", "wildcards4", "wildcards5", "wildcards6",
			"sprints1", "sprints2", "sprints3", "sprints4", "sprints5", "sprints6", "promoPack", "superPack", "megaPack", "winnersPack", "starterPack", "holidayPack", "weekendPack" };
		ProductConfiguration Product(string id, ProductConfiguration.ProductType type) =>
			new ProductConfiguration { id = id, AppleAppStoreID = id, GooglePlayID = id, AmazonStoreID = id, productType = type };
		go.GetComponent<PurchaseConfiguration>().productConfigurations = consumables.Select(id => Product(id, ProductConfiguration.ProductType.Consumable))
			.Append(Product("removeAds", ProductConfiguration.ProductType.NonConsumable))
			.Concat(new[] { "subWeekly", "subMonthly", "subYearly" }.Select(id => Product(id, ProductConfiguration.ProductType.Subscription))).ToArray();

		var achievementIDs = typeof(AchievementIDs).GetFields(BindingFlags.Public | BindingFlags.Static).Select(f => f.GetValue(null))
			.Select(v => v as string ?? (string)typeof(AchievementData).GetField("ID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(v));
		go.GetComponent<AchievementConfiguration>().achievementData = achievementIDs
			.Select(id => new AchievementConfigurationData { id = id, idApple = id, idGoogle = id, idAmazon = id }).ToArray();
		go.GetComponent<LeaderboardConfiguration>().leaderboardData = new[] { new LeaderboardData { id = "higheststreak", idApple = "higheststreak", idGoogle = "higheststreak", idAmazon = "higheststreak" } };

		var ads = go.GetComponent<AdConfiguration>();
		ads.intersitialAd = new AdConfigurationData { iOSID = "interstitial", androidID = "interstitial", kindleFireID = "interstitial" };
		ads.unskippableVideoAd = new AdConfigurationData { iOSID = "rewarded", androidID = "rewarded", kindleFireID = "rewarded" };

		go.GetComponent<AnalyticsConfiguration>().serviceProvider = AnalyticsProvider.ServiceProvider.Adjust;
		string storeURL = "https://play.google.com/store/apps/details?id=" + Application.identifier;
		go.GetComponent<PlatformStringConfiguration>().stringData = new[] { new PlatformStringData { id = "storeURL", stringIOS = storeURL, stringAndroid = storeURL, stringFireOS = storeURL } };
	}

	/// <summary>SoundManager with its handlers and one child AudioSource per sound name.</summary>
	static void Sounds()
	{
		var sounds = Add<SoundManager>("SoundManager").gameObject;
		sounds.AddComponent<SoundHandlerIOS>();
		sounds.AddComponent<SoundHandlerAndroid>();
		foreach (var f in typeof(SoundManager).GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.Name.StartsWith("snd_")))
		{
			var name = (string)f.GetValue(null);
			Obj(name, sounds.transform).AddComponent<AudioSource>().clip = new AudioClip { name = name };
		}
	}

	// ---- the map parts ----

	static void BuildMap(string sceneName)
	{
		bool bonus = sceneName.Contains("Bonus");
		MainCamera();
		var canvas = Obj("LevelSelectionCanvas").AddComponent<Canvas>().transform;
		var prefabs = LevelPrefabs();

		var selection = Add<LevelSelection>("LevelSelection", canvas);
		selection.uiCanvas = canvas.GetComponent<Canvas>();
		selection.fader = SceneFader(canvas);
		selection.mapPart = Obj(bonus ? "MapBonusPart" : "MapPart", canvas);
		selection.mapPartContent = Obj("MapPartContent", selection.mapPart.transform);
		((RectTransform)selection.mapPartContent.transform).sizeDelta = new Vector2(200 * (LevelsPerMapPart + 2), 1920);
		selection.center = Obj("Center", canvas);
		selection.dailyRewardButton = Obj("DailyRewardButton", canvas);
		Obj("NewRewardNotification", selection.dailyRewardButton.transform);
		selection.playerPositionMarker = Obj("PlayerPositionMarker", selection.mapPartContent.transform);
		selection.playerPositionMarkerContent = Obj("Content", selection.playerPositionMarker.transform);
		selection.playerPositionMarkerContent.AddComponent<Animator>();
		selection.clubButton = Obj("ClubButton", canvas);
		selection.clubButton.AddComponent<Image>();
		selection.clubButton.OnClick(selection.SubscriptionButtonPressed);
		selection.trackNameHolder = Add<TrackNameHolder>("TrackNameHolder", canvas);
		selection.trackNameHolder.gameObject.AddComponent<Animator>();
		Obj("CoinShopButton", canvas).OnClick(selection.CoinShopButtonPressed);
		Obj("TravelLeftButton", canvas).OnClick(selection.TravelLeftButtonPressed);
		Obj("TravelRightButton", canvas).OnClick(selection.TravelRightButtonPressed);
		Obj("CoinTargetPosition", canvas);
		Obj("TrophyTargetPosition", canvas);
		Obj("ItemIconCanvas").AddComponent<Canvas>();
		selection.tutorialBonusPopup = Obj("TutorialBonusPopup", canvas, false);
		Obj("Holder", selection.tutorialBonusPopup.transform);

		LoginRewardPopup(canvas);
		var sponsorship = Add<SponsorshipUI>("SponsorshipUI", canvas);
		sponsorship.gameObject.OnClick(sponsorship.SponsorshipButtonPressed);
		Add<SponsorshipPopup>("SponsorshipPopup", canvas, false);
		var bar = Add<BottomBarMenu>("BottomBarMenu", canvas);
		bar.buttonMain = Obj("ButtonMain", bar.transform);
		bar.buttonBonus = Obj("ButtonBonus", bar.transform);
		bar.trophyText = Obj("TrophyAmountText", bar.transform).AddComponent<Text>();
		bar.buttonMainActiveGfx.AddComponent<Image>();
		bar.buttonBonusActiveGfx.AddComponent<Image>();

		// The dots of this map part, each under a track holder (a dot moves itself up to the map's content).
		int part = Array.IndexOf(LevelSelection.mapSceneNames, sceneName);
		int first = bonus ? 1 : part * LevelsPerMapPart + 1;
		int count = bonus ? BonusLevelCount : Math.Min(LevelsPerMapPart, LevelCount - first + 1);
		var track = Obj("Track", selection.mapPartContent.transform);
		for (int id = first; id < first + count; id++)
		{
			var dot = Add<LevelDot>("LevelDot" + id, track.transform);
			dot.tag = "MapDot";
			dot.ID = id;
			dot.isBonusLevel = bonus;
			dot.levelPrefabs = prefabs;
			dot.levelSelection = selection;
			dot.transform.localPosition = new Vector3(200 * (id - first + 1), 300 + 100 * (id % 3), 0);
			dot.gameObject.OnClick(dot.ModuleButtonPressed);
			dot.bubble.AddComponent<Button>();
			dot.dotBasic.AddComponent<Image>();
			dot.dotLocked.AddComponent<Image>();
			dot.bubbleIconHolder.AddComponent<Image>();
			if (id == 4) selection.levelDotItemTutorial = dot;
		}
		// At the ends of a map part, the buttons to the next and the part before.
		if (!bonus && first + count <= LevelCount) selection.nextMapPartButton.OnClick(() => selection.NextMapButtonPressed(LevelSelection.mapSceneNames[part + 1]));
		if (!bonus && part > 0) Obj("BackMapPartButton", selection.mapPartContent.transform).OnClick(() => selection.BackMapButtonPressed(LevelSelection.mapSceneNames[part - 1]));
		if (bonus)
		{
			// The bonus map's page backgrounds, six levels a page.
			var pages = Obj("PageBackgrounds", canvas).transform;
			Add<BonusLevelSelection>("BonusLevelSelection", canvas).backgroundImages = Enumerable.Range(1, BonusLevelCount / 6).Select(i => Obj("PageBackground" + i, pages).AddComponent<Image>()).ToList();
		}
		Finish();
		MapMenus(selection, canvas);
	}

	/// <summary>The map's menu button with the options popup, the achievements button with the hall of fame popup, and the rate-us popup's two steps.</summary>
	static void MapMenus(LevelSelection selection, Transform canvas)
	{
		Obj("MenuButton", canvas).OnClick(selection.MenuButtonPressed);
		var options = selection.optionsPopup;
		options.musicButton.gameObject.OnClick(options.MusicButtonPressed);
		options.soundButton.gameObject.OnClick(options.SoundButtonPressed);
		options.notificationsButton.gameObject.OnClick(options.NotificationsButtonPressed);
		Obj("CloseButton", options.contentHolder.transform).OnClick(options.CloseButtonPressed);
		selection.achievementsButtonImage.gameObject.OnClick(selection.AchievementsButtonPressed);
		var hall = selection.hallOfFamePopup;
		hall.achievementsButtonGPlay.OnClick(hall.AchievementsButtonPressed);
		hall.leaderboardsButtonGPlay.OnClick(hall.LeaderboardsButtonPressed);
		var rate = selection.rateUsPopup;
		Obj("YesButton", rate.step1.transform).OnClick(rate.YesButtonPressed);
		Obj("NotReallyButton", rate.step1.transform).OnClick(rate.NotReallyButtonPressed);
		Obj("OkSureButton", rate.step2.transform).OnClick(rate.OkSureButtonPressed);
		Obj("NoThanksButton", rate.step2.transform).OnClick(rate.NoThanksButtonPressed);
	}

	/// <summary>The daily reward popup with its seven days (day 4 and 7 are named so: their animation asks).</summary>
	static void LoginRewardPopup(Transform canvas)
	{
		var popup = Add<LoginRewardPopup>("LoginRewardPopup", canvas, false);
		popup.days = Enumerable.Range(1, 7).Select(i => Obj("Day" + i, popup.contentHolder.transform).AddComponent<LoginRewardDay>()).ToArray();
		foreach (var day in popup.days)
		{
			day.dayFrameClaimed = Obj("DayFrameClaimed", day.transform);
			Obj("Checkmark", day.dayFrameClaimed.transform);
			day.rewardText.AddComponent<TMPro.TextMeshProUGUI>();
		}
		Obj("CloseButton", popup.contentHolder.transform).OnClick(popup.CloseButtonPressed);
	}

	/// <summary>The horseshoe power-up panel with its eight icons (horseshoes 2 to 9) and the refill popup with its eight horseshoes.</summary>
	static void PowerUps(Transform canvas)
	{
		var panel = Add<PowerUpPanel>("PowerUpPanel", canvas);
		panel.backgroundImage.AddComponent<Image>();
		panel.refillHolder.OnClick(panel.RefillButtonPressed);
		panel.powerupIcons = Enumerable.Range(2, 8).Select(id =>
		{
			var icon = Obj("PowerUpIconBig" + id, panel.transform).AddComponent<PowerUpIconBig>();
			icon.PowerupID = id;
			icon.powerupPanel = panel;
			icon.gameObject.OnClick((UnityEngine.Events.UnityAction)Delegate.CreateDelegate(typeof(UnityEngine.Events.UnityAction), panel, "SelectPowerup" + id + "ButtonPressed"));
			icon.buyMenu.OnClick(icon.BuyButtonPressed);
			return icon;
		}).ToArray();

		var refill = Add<RefillPopup>("RefillPopup", canvas, false);
		refill.horseshoes = Enumerable.Range(2, 8).Select(id => Obj("RefillHorseshoe" + id, refill.horseshoeHolder.transform).AddComponent<RefillHorseshoe>()).ToArray();
		refill.alwaysRefillToggle.onValueChanged.AddListener(refill.AlwaysRefillButtonPressed);
		Obj("PlayButton", refill.contentHolder.transform).OnClick(refill.PlayButtonPressed);
	}

	/// <summary>The level editor's scene as a designer opens it: the editor with its play mode, and level
	/// prefabs placed in it under the prefab's name, their cards with their editor buttons.</summary>
	public static LevelEditor BuildLevelEditor(EditorPlayMode.Type playMode, params int[] placedLevels)
	{
		MainCamera();
		var editor = Obj("Editor").AddComponent<LevelEditor>();
		editor.playMode = playMode;
		foreach (int level in placedLevels)
		{
			var prefab = WithCards(level);
			var holder = UnityEngine.Object.Instantiate(prefab);
			holder.name = prefab.name;
			foreach (var card in holder.GetComponentsInChildren<LevelEditorCard>()) card.gameObject.AddComponent<LevelEditorCardButtons>();
		}
		return editor;
	}

	static LevelPrefabs LevelPrefabs()
	{
		var prefabs = Add<LevelPrefabs>("LevelPrefabs");
		for (int i = 0; i < levels.Length; i++) typeof(LevelPrefabs).GetField("level" + (i + 1)).SetValue(prefabs, levels[i]);
		for (int i = 0; i < bonusLevels.Length; i++) typeof(LevelPrefabs).GetField("bonus_level" + (i + 1)).SetValue(prefabs, bonusLevels[i]);
		return prefabs;
	}

	// ---- the game scene ----

	static void BuildGame()
	{
		MainCamera();
		var core = Add<GameCore>("GameCore");
		var builder = Share(core.gameObject.AddComponent<LevelBuilder>());
		builder.cardPrefab = CardPrefab();
		builder.stockTransform.position = new Vector3(-2f, -2f, 0);
		builder.wastePileTransform.position = new Vector3(0f, -2f, 0);
		core.fireworks = Enumerable.Range(0, 3).Select(i => Obj("Firework" + i, core.transform, false)).ToArray();
		foreach (var firework in core.fireworks)
		{
			firework.AddComponent<ParticleSystem>();
			firework.transform.localPosition = new Vector3(-3 + 3 * Array.IndexOf(core.fireworks, firework), 3f, 0);
		}
		var faces = Obj("CardFaces");
		faces.AddComponent<CardFaces>();
		faces.AddComponent<CardBacks>();
		LevelPrefabs();
		if (GameCore.levelID > 0 && GameCore.levelID <= levels.Length || GameCore.levelID > ChallengeHandler.bonusIDOffset) WithCards(GameCore.levelID);
		Obj("TouchInput").AddComponent<TouchInput>();
		foreach (var map in new[] { "Map1", "Map2", "Map3", "MapBonus" })
			foreach (var kind in new[] { "ODR", "Local" })
				Obj(map + "BackgroundImageHolder" + kind).AddComponent<BackgroundImages>().images = Sprites("background", 60);

		var canvas = Obj("GameUICanvas_Camera").AddComponent<Canvas>().transform;
		// The power-up panel starts active (GameUI's Start hides it) and its Start, which finds GameUI, runs first.
		PowerUps(canvas);
		var ui = Share(canvas.gameObject.AddComponent<GameUI>());
		Obj("GameUICanvas_Overlay").AddComponent<Canvas>();
		var fader = SceneFader(canvas);
		ui.fader = fader.gameObject;
		ui.BackgroundImage.AddComponent<Image>();
		ui.cardsTillNextMedalText.text = "0";
		ui.powerUpIcons = Enumerable.Range(2, 8).Select(v => Obj("PowerUpIcon" + v, canvas).AddComponent<PowerUpIcon>()).ToArray();
		ui.addCardsButton.onClick.AddListener(ui.MoreCardsButtonPressed);
		ui.dailyRewardButton.onClick.AddListener(ui.HorseIconPressed);
		ui.powerupButton.OnClick(ui.ShowOverlay);
		ui.endLevelButton1.onClick.AddListener(ui.EndGameButtonPressed);
		ui.endLevelButton2.onClick.AddListener(ui.EndGameButtonPressed);
		ui.moreCardsCoinButton.AddComponent<Image>();
		ui.moreCardsItemButton.AddComponent<Image>();
		ui.bronceMedalBig.AddComponent<Image>();
		foreach (var name in new[] { "CoinStartPositionStreak", "CoinTargetPosition", "HorseshoeTargetPosition", "HorseshoeTargetPositionGold", "SprintTargetPosition", "TrophyTargetPosition" })
			Obj(name, canvas);
		LoginRewardPopup(canvas);
		Add<ChallengeUI>("ChallengeUI", canvas);
		Add<GameOverPopup>("GameOverPopup", canvas, false).fader = fader;
		var lost = Add<GameLostPopup>("GameLostPopup", canvas, false);
		Obj("MapButton", lost.transform).OnClick(lost.MapButtonPressed);
		Obj("RetryButton", lost.transform).OnClick(lost.RetryButtonPressed);
		Add<QuitWarningPopup>("QuitWarningPopup", canvas, false);
		Finish();
		GameMenu(ui, canvas);
		ui.sprintButton.itemID = "sprint";
		ui.sprintButton.itemButton.onClick.AddListener(ui.SprintButtonPresssed);
		ui.wildcardButton.itemID = "wildcard";
		ui.wildcardButton.itemButton.onClick.AddListener(ui.WildcardButtonPressed);
	}

	/// <summary>The race's menu button, the game menu's and the quit warning's buttons, and the result popup's purse buttons.</summary>
	static void GameMenu(GameUI ui, Transform canvas)
	{
		Obj("MenuButton", canvas).OnClick(ui.MenuButtonPressed);
		var menu = ui.gameMenu;
		Obj("RestartButton", menu.transform).OnClick(menu.RestartButtonPressed);
		Obj("MainMenuButton", menu.transform).OnClick(menu.MainMenuButtonPressed);
		Obj("OptionsButton", menu.transform).OnClick(menu.OptionsButtonPressed);
		Obj("CloseButton", menu.transform).OnClick(menu.CloseButtonPressed);
		Obj("CloseButton", menu.OptionsPopup.contentHolder.transform).OnClick(menu.OptionsPopup.CloseButtonPressed);
		var quit = ui.quitWarningPopup;
		quit.quitButtonNoAd.OnClick(quit.QuitButtonPressed);
		Obj("CloseButton", quit.contentHolderNoAd.transform).OnClick(quit.CloseButtonPressed);
		var result = ui.gameOverPopup;
		result.purseButton.onClick.AddListener(result.ClaimPursePressed);
		result.replayPurseButton.onClick.AddListener(result.ReplayButtonPressed);
		Obj("GotItButton", result.purseOverlay.transform).OnClick(result.GotItPressed);
	}

	/// <summary>A card as the card prefab holds it: face and back sprites, highlights, the sprint effect,
	/// the streak blur and a collider of a card's size.</summary>
	static GameObject CardPrefab()
	{
		var prefab = Host.CreatePrefab("Card");
		var card = prefab.AddComponent<Card>();
		prefab.AddComponent<BoxCollider2D>().size = new Vector2(0.9f, 1.4f);
		card.face = Obj("Face", prefab.transform);
		card.face.AddComponent<SpriteRenderer>();
		card.back = Obj("Back", prefab.transform);
		card.back.AddComponent<SpriteRenderer>();
		card.sprintEffect = Obj("CardSprintEffect", prefab.transform, false);
		card.highlightFace = Obj("HighlightFace", prefab.transform, false);
		card.highlightFace.AddComponent<SpriteRenderer>();
		card.highlightBack = Obj("HighlightBack", prefab.transform, false);
		card.highlightBack.AddComponent<SpriteRenderer>();
		card.streakBlur = Obj("StreakBlur", prefab.transform, false);
		return prefab;
	}

	/// <summary>A level as its prefab holds it: a holder with the level's configuration, and its cards (WithCards).</summary>
	static GameObject LevelPrefab(string name, int id)
	{
		var holder = Host.CreatePrefab(name);
		var config = holder.AddComponent<LevelConfiguration>();
		config.bronceCardsLeft = 8;
		config.silverCardsLeft = 4;
		config.goldCardsLeft = 0;
		var special = Special(id);
		config.containsGoldCard = special == CardType.Type.Coins;
		config.containsWildCard = special == CardType.Type.FreeWildCard;
		config.containsSprintCard = special == CardType.Type.Sprint;
		return holder;
	}

	/// <summary>Some levels hold a special card in the bottom row, as designed levels do.</summary>
	static CardType.Type Special(int id) => id switch { 2 or 18 => CardType.Type.Coins, 3 => CardType.Type.Bomb, 5 => CardType.Type.ExtraCards, 6 => CardType.Type.FreeWildCard, 9 => CardType.Type.Sprint, _ => CardType.Type.Standard };

	/// <summary>The prefab of level id (a bonus level's id above ChallengeHandler.bonusIDOffset) with its 28 cards placed as tri-peaks, each row one step
	/// down in front of the row it covers (z 0.01 nearer), face down but the bottom row. They are placed when a scene first needs them, so that the start stays fast.</summary>
	public static GameObject WithCards(int id)
	{
		bool bonus = id > ChallengeHandler.bonusIDOffset;
		if (bonus) id -= ChallengeHandler.bonusIDOffset;
		var holder = bonus ? bonusLevels[id - 1] : levels[id - 1];
		if (holder.transform.childCount > 0) return holder;
		// Row by row from the peaks down: x of each card.
		float[][] rows =
		{
			new[] { -3f, 0f, 3f },
			new[] { -3.5f, -2.5f, -0.5f, 0.5f, 2.5f, 3.5f },
			Enumerable.Range(0, 9).Select(i => i - 4f).ToArray(),
			Enumerable.Range(0, 10).Select(i => i - 4.5f).ToArray(),
		};
		int n = 0;
		for (int r = 0; r < rows.Length; r++)
			foreach (var x in rows[r])
			{
				var card = Obj("Card" + (++n), holder.transform).AddComponent<LevelEditorCard>();
				card.transform.localPosition = new Vector3(x, 2f - 0.5f * r, 0.03f - 0.01f * r);
				// A covered card lies face down: turned half round its vertical axis.
				if (r < 3) card.transform.localEulerAngles = new Vector3(0, 180, 0);
				if (r == 3 && n == 24) card.cardType = Special(id);
			}
		return holder;
	}
}
