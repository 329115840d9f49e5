/*
 * Drives the scrollable level-selection map. On load it collects the map dots that belong to the
 * active map-part scene and restores the player marker on the last selected dot. It then plays
 * whatever progress, unlock or challenge animation was requested through the static flags, before
 * offering the daily reward or a bundle popup. Each LevelDot registers through
 * RegisterModuleButton, and LevelDotsInitDone runs only when the count reaches the number
 * collected in Awake, so Awake must fill levelDots first. Moving between dots goes through
 * MovePlayerMarkerToLevelDot, which saves the choice to PlayerPrefs, blocks touches during the hop
 * and can open the level popup. Every frame, Update refreshes the bundle countdown buttons and the
 * club button, and handles the Escape key and the music fade while a scene load is pending.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;





public class LevelSelection : MonoBehaviour
{
		/// <summary>
		/// Static request flags that survive scene loads, where -1 means nothing is requested.
		/// LevelDotsInitDone reads them to choose the arrival animation and popup, then resets each
		/// one to -1 so they fire only once.
		/// </summary>
		public static int showLevelDoneFirstTimeAnimationForID = -1;
		public static int showUnlockAnimationForID = -1;
		public static int showProgressStarAnimation = -1;
		public static int oldStarAmount = -1;
		public static int showChallengeCompletedAnimation = -1;
		public static int replayLevelWithID = -1;

		/// <summary>
		/// Direction flags read when the next map part loads, so it can center on that part's first
		/// or last dot. LevelDotsInitDone clears both.
		/// </summary>
		public static bool nextButtonWasPressed 	= false;
		public static bool backButtonWasPressed 	= false;
		public static bool fromStartScreen 		= false;
		public static bool justFinishedLastModule 	= false;
		public static bool levelStartedFromChallengePopup = false;
		

		/// <summary>
		/// levelAmount equals tracksTotal × levelsPerTrack (29 × 18). levelsPerTrack ×
		/// tracksPerMapPart gives 180 levels per map part, the divisor used throughout to find a
		/// level's part as (ID-1)/180, so ID 180 is in part 0 and ID 181 in part 1.
		/// </summary>
		public static int levelAmount = 522;
		public static int levelsPerTrack = 18;
		public static int tracksPerMapPart = 10;
		/// <summary>
		/// Index of the active scene in mapSceneNames, set in Awake. It is -1 if the scene is not
		/// listed, and 3 on the bonus scene.
		/// </summary>
		public static int currentMapPartID = -1;

		public static int tracksTotal 				= 29;
		public static int bonusTracksTotal 				= 2;

		/// <summary>
		/// The array index is the map part ID that the (ID-1)/180 formula produces for the first
		/// three entries.
		/// </summary>
		public static string[] mapSceneNames = new string[4] {"LevelSelection_Map_Part1","LevelSelection_Map_Part2","LevelSelection_Map_Part3","LevelSelection_Bonus_Map_Part1"};
		
		/// <summary>
		/// Bundle durations are passed as the active-time argument of
		/// CountdownHelper.GetRemainingSeconds, together with the stored start time under the
		/// matching PlayerPrefs key.
		/// </summary>
		public static int weekendBundleActiveTime 		= 172800;
		public static DayOfWeek weekendDayOne 			= DayOfWeek.Saturday;
		public static DayOfWeek weekendDayTwo 			= DayOfWeek.Sunday;

		public static int starterBundleActiveTime       = 432000;

		public static int holidayBundleActiveTime = 7 * 24 * 60 * 60; // 7 Tage
		/// <summary>
		/// The holiday button and popup appear only once CountdownHelper.GetCurrentTime reaches
		/// this value. Awake also writes it to PlayerPrefs as the holiday countdown start the first
		/// time no start is stored.
		/// </summary>
		public static DateTime holidayBundleStartTime = new DateTime(2018, 12, 22);

		/// <summary>
		/// Set by SwitchMapButtonPressed. While it is true, the next map load does not restart the
		/// menu music, and it is cleared at the end of LevelDotsInitDone.
		/// </summary>
		public static bool mapReloaded = false;
		

		[Header("Map...")]
		public GameObject mapPart;
		public GameObject mapPartContent;
		public Canvas uiCanvas;
		public Canvas itemIconCanvas;
		public GameObject center;
		public GameObject coinPrefab;
		public GameObject trophyPrefab;

		[Header("Popups...")]
		public OptionsPopup 			optionsPopup;
		public ChallengePopup 			challengePopup;
		public RateUsPopup 				rateUsPopup;
		public HallOfFamePopup 			hallOfFamePopup;
		public LoginRewardPopup			loginRewardPopup;
		public DownloadPopup 			downloadPopup;
		public GameOverPopup 			gameOverPopup;
		public SponsorshipPopup 		sponsorshipPopup;

		[Header("Tutorials...")]
		public GameObject tutorialHolder1;
		public GameObject tutorialHolderLarge1;
		public GameObject tutorialHolder2;
		public GameObject tutorialHolderLarge2;
		public GameObject tutorialArrow2;
		public GameObject tutorialHolder3;
		public GameObject tutorialHolderLarge3;
		public LevelDot levelDotItemTutorial;
		public GameObject firstLevelTutorialArrow;
		public GameObject firstLevelTutorialArrowBonus;
		public GameObject tutorialBonusPopup;
		public GameObject itemTutorialArrow;
		private Button travelLeftButton;
		private Button travelRightButton;

		[Header("UI-Buttons...")]
		public Image achievementsButtonImage;
		public Sprite googlePlayGamesButtonSprite;
		public GameObject dailyRewardButton;
		public GameObject nextMapPartButton;

		[Header("UI-Elements...")]
		public CoinCounter coinCounter;
		public TrackNameHolder trackNameHolder;
        public Text starsText;
		public LevelImageSwitcher playerIconLeft;
		public LevelImageSwitcher playerIconRight;
		public GameObject playerPositionMarker;
		public GameObject playerPositionMarkerContent;
		public BottomBarMenu bottomBarMenu;

		[Header("Packs...")]
		public GameObject holidayPackButton;
		public TMPro.TextMeshProUGUI holidayPackTimer;
		public GameObject weekendPackButton;
		public TMPro.TextMeshProUGUI weekendPackTimer;
		public GameObject starterPackButton;
		public TMPro.TextMeshProUGUI starterPackTimer;

		[Header("Jockey Club...")]
		public GameObject clubButton;
		public Sprite clubButtonNormalSprite;
		public Sprite clubButtonGlowSprite;
		public GameObject clubButtonSunburst;
		public TMPro.TextMeshProUGUI clubButtonText;


		[Header("Other...")]
		public Fader fader;
		public GameObject touchBlocker;
		public GameObject addCoinsLabelPrefab;

		public AssetLoaderODR assetLoader;
		
		public static bool loginRewardClaimable;

		/// <summary>
		/// Set once a scene change to the game or the title screen has begun. It disables the
		/// Escape handler and makes Update fade the menu music.
		/// </summary>
		private bool isLoadingLevel;
		public static string lastMapScene = null;
		private float musicLoopVolume;
		private int coinsToAddForAnimation;
		private float coinTickerTimeCounter = 0f;
		private int coinAmount;
		private IEnumerator changeBackgroundImageMethod;
		private GameObject currBackgroundImage;

		private List<LevelDot> levelDots;
        private List<LevelDot> bonusLevelDots;
		
		public static LevelSelection instance;

		private float loopStartDelay;
		private bool showDailyRewardPopup;
		private ChallengeHandler challengeHandler;

		/// <summary>
		/// Counts RegisterModuleButton calls. Only the total is compared with levelDots.Count, not
		/// which dots registered.
		/// </summary>
		private int levelDotCount;

		private LevelDot currentActiveLevelDot;
		/// <summary>
		/// Dots in the middle of a track, with IDs 9, 27, 45 and so on. UpdateTrackNameHolder uses
		/// them to find which track is centered on screen.
		/// </summary>
		private List<LevelDot> centerLevelDots;
		/// <summary>
		/// ID of the center dot whose track name is currently shown. It starts at 0, which matches
		/// no center dot, so the first update always writes the name.
		/// </summary>
		private int currentClosestCenterDot;
		/// <summary>
		/// World x of the map content in Awake, before any scrolling. ShowGetTrophies measures the
		/// scroll offset against it.
		/// </summary>
		private float contentHolderStartPosX;
		/// <summary>
		/// One-shot flag: the next ShowLevelPopupWithDelay clears it instead of opening the level
		/// popup, so a tutorial or rate-us popup is not covered.
		/// </summary>
		private bool dontShowLevelPopupAutomatically;

		/// <summary>
		/// True from a map switch until the next Awake. UpdateFastTravelButtons does nothing while
		/// it is set.
		/// </summary>
		public static bool levelSelectionIsLoading;

		/// <summary>
		/// Cached from PlayerPrefs by CheckBundleAvailability. Update hides the matching pack
		/// button while the flag is set.
		/// </summary>
		private bool hasPurchasedStarterBundle;
		private bool hasPurchasedHolidayBundle;
		private bool hasPurchasedWeekendBundle;

		/// <summary>
		/// Unity calls this with false on resume. If the daily bonus became due while the app was
		/// paused, the reward button's notification badge is switched on.
		/// </summary>
		private void OnApplicationPause(bool pause)
		{
			if(pause == false){
				if(DailyRewardHandler.DATE_IS_NEXT_DAY == DailyRewardHandler.CanGetDailyBonus()){
					GameObject notification = dailyRewardButton.transform.Find("NewRewardNotification").gameObject;
					if(notification.activeSelf == false){
						notification.SetActive(true);
					}
				}
			}
		}

        /// <summary>
        /// Track names are localization keys numbered from 1, so track ID 0 reads the key
        /// trackName1.
        /// </summary>
        public static string GetTrackName(int id)
		{
			return I2.Loc.LocalizationManager.GetTranslation("trackName" + (id+1));
		}

		private void Awake()
		{
			Application.targetFrameRate = 60;

			// Static reference to the most recently awakened instance.
			instance = this;

			levelSelectionIsLoading = false;

			// 0 means no dot has been selected yet, so the selection defaults to level 1.
			if(PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot) == 0){
				PlayerPrefs.SetInt(PlayerPrefsKeys.LastSelectedLevelDot, 1);
			}

			// The travel buttons are found by name in the scene. A renamed button makes Find
			// return null, and GetComponent then throws.
			travelLeftButton = GameObject.Find("TravelLeftButton").GetComponent<Button>();
			travelRightButton = GameObject.Find("TravelRightButton").GetComponent<Button>();

			travelLeftButton.gameObject.SetActive(false);
			travelRightButton.gameObject.SetActive(false);

			// Activating these popups here and deactivating them in Start lets their components
			// wake during the scene load while they stay hidden.
			challengePopup.gameObject.SetActive(true);
			gameOverPopup.gameObject.SetActive(true);

			sponsorshipPopup.gameObject.SetActive(false);

			if(firstLevelTutorialArrow)
				firstLevelTutorialArrow.SetActive(false);
			if(itemTutorialArrow)
				itemTutorialArrow.SetActive(false);
			if(firstLevelTutorialArrowBonus)
				firstLevelTutorialArrowBonus.SetActive(false);

			starterPackButton.SetActive(false);
			holidayPackButton.SetActive(false);
			weekendPackButton.SetActive(false);

            optionsPopup.Show();
            optionsPopup.Hide();


			levelStartedFromChallengePopup = false;

			fader.gameObject.SetActive(true);

			


			if (MobileGameFramework.CurrentPlatform.instance.platform != MobileGameFramework.CurrentPlatform.FIREOS)
			{
				achievementsButtonImage.sprite = googlePlayGamesButtonSprite;
			}

			

			if(!UserData.isInitialized)
				UserData.Init();

			contentHolderStartPosX = mapPartContent.transform.position.x;

			

			// Map part ID comes from the scene's position in mapSceneNames, not from the dots
			// themselves.
			currentMapPartID = Array.IndexOf(mapSceneNames, SceneManager.GetActiveScene().name);

			GameObject[] mapDotGos = GameObject.FindGameObjectsWithTag("MapDot");

			levelDots = new List<LevelDot>();


			// Keep only dots whose ID falls in this scene's map part; for example, ID 200 gives
			// 199/180 = 1, the second part. In a scene whose name contains Bonus, dots flagged
			// isBonusLevel are kept as well.
			foreach(GameObject go in mapDotGos)
			{
				if((go.GetComponent<LevelDot>().ID-1)/(LevelSelection.levelsPerTrack*LevelSelection.tracksPerMapPart) == currentMapPartID)
				{
					levelDots.Add(go.GetComponent<LevelDot>());
				}
				else if(SceneManager.GetActiveScene().name.Contains("Bonus") && go.GetComponent<LevelDot>().isBonusLevel)
				{
					levelDots.Add(go.GetComponent<LevelDot>());
				}
			}

			// The bonus map stays behind its tutorial popup until the trophy count reaches the
			// requirement for ID 1. Once it is unlocked, an unset bonus selection defaults to 1.
			if(mapPart.name.Contains("Bonus"))
			{
				if(ChallengeHandler.instance.GetTrophyQuantity() < ChallengeHandler.instance.GetRequiredTrophysForID(1))
				{
					ShowBonusMapTutorial();
				}
				else
				{
					HideBonusMapTutorial();

					if(PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDotBonus) == 0)
					{
						PlayerPrefs.SetInt(PlayerPrefsKeys.LastSelectedLevelDotBonus, 1);
					}
				}
			}


			// Total stars is the sum over every module entry, including bonus ones, of the stars
			// stored in UserData.
			int starsTotal = 0;
			foreach (KeyValuePair<int, int> pair in UserData.starsInModules)
			{
				starsTotal += pair.Value;
			}
			starsText.text = starsTotal.ToString();



			UpdateCoins();

			bool hasPlayedToday = false;
			// DateOfFirstSession must already hold a parseable date string, or DateTime.Parse
			// throws. The debug date replaces the unbiased clock when enabled.
			DateTime dateOfFirstSession = DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.DateOfFirstSession));
			DateTime now = UnbiasedTime.Instance.Now();

			if (DailyRewardHandler.useDebugDate) {
				now = DailyRewardHandler.debugDate;
			}


			// Played today means the very first session happened on the current calendar day, so
			// the day of year and the year must both match.
			if (dateOfFirstSession.DayOfYear == now.DayOfYear && dateOfFirstSession.Year == now.Year)
				hasPlayedToday = true;

			string rewardAvailable = DailyRewardHandler.CanGetDailyBonus();

			GameObject notification = dailyRewardButton.transform.Find("NewRewardNotification").gameObject;
			if(notification.activeSelf == true){
				notification.SetActive(false);
			}


            // Three outcomes. A first-day player whose next reward is due gets neither popup nor
            // button. When CanGetDailyBonus reports the same day, only the button shows, and only
            // after the daily reward tutorial is done. Otherwise the popup is queued for
            // LevelDotsInitDone and the button is shown.
            if (hasPlayedToday && rewardAvailable == DailyRewardHandler.DATE_IS_NEXT_DAY)
			{
				showDailyRewardPopup = false;
				dailyRewardButton.SetActive(false);
			}
			else if (rewardAvailable == DailyRewardHandler.DATE_IS_SAME_DAY)
			{
				showDailyRewardPopup = false;
				if(PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialDailyRewardDone) == 0)
				{
					dailyRewardButton.SetActive(false);
				}
				else
				{
					dailyRewardButton.SetActive(true);
				}
				
			}
			else
			{
				showDailyRewardPopup = true;
				dailyRewardButton.SetActive(true);
			}

			loopStartDelay = 4;

			// A maximum unlocked module of 19 (levelsPerTrack + 1) means all 18 levels of the
			// first track were passed, so that achievement is reported at 100.
			if(PlayerPrefs.GetInt(PlayerPrefsKeys.MaxUnlockedModuleID) >= levelsPerTrack+1)
			{
				MGF.achievements.UpdateAchievement(AchievementIDs.COMPLETE_TRACK_1, 100.0, false);
			}


			centerLevelDots = new List<LevelDot>();

			StartCoroutine(RequestNotificationPermission(1f));

			// The starter countdown starts the first time this runs with no stored start, and
			// nothing here restarts it later.
			if (PlayerPrefs.GetString(PlayerPrefsKeys.StarterBundleStartTime) == string.Empty)
			{
				CountdownHelper.SetTimer(PlayerPrefsKeys.StarterBundleStartTime);
			}

			// The holiday start is stored once, and the seen flag is reset with it so the
			// automatic offer can happen.
			if (PlayerPrefs.GetString(PlayerPrefsKeys.HolidayBundleStartTime) == string.Empty)
			{
				PlayerPrefs.SetString(PlayerPrefsKeys.HolidayBundleStartTime, holidayBundleStartTime.ToString());
				PlayerPrefs.SetInt(PlayerPrefsKeys.HasSeenHolidayBundle, 0);
			}

			CheckBundleAvailability();
		}


		public void OpenStarterPackPopup()
		{
			GlobalStoreHandler.instance.ShowStarterPackPopup(UpdateCoins);
		}

		/// <summary>
		/// After the daily reward popup closes, at most one bundle is offered. Holiday wins when
		/// its window is open, it is unseen and currActiveModule is at least 2. Weekend is checked
		/// only otherwise and also needs a stored weekend start.
		/// </summary>
		public void DailyRewardPopupClosed()
		{
			//holiday first, weekend second

			if (CountdownHelper.GetCurrentTime() >= holidayBundleStartTime && CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.HolidayBundleStartTime, holidayBundleActiveTime) > 0 && PlayerPrefs.GetInt(PlayerPrefsKeys.HasSeenHolidayBundle) == 0 && UserData.currActiveModule >= 2)
			{
				StartCoroutine(ShowHolidayPackPopupWithDelay(0.6f));
			}
			else if (PlayerPrefs.GetString(PlayerPrefsKeys.WeekendBundleStartTime) != string.Empty && CountdownHelper.GetCurrentTime() >= DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.WeekendBundleStartTime)) && CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.WeekendBundleStartTime, weekendBundleActiveTime) > 0 && PlayerPrefs.GetInt(PlayerPrefsKeys.HasSeenWeekendBundle) == 0 && UserData.currActiveModule >= 2)
			{
				StartCoroutine(ShowWeekendPackPopupWithDelay(0.6f));
			}
		}

		IEnumerator ShowHolidayPackPopupWithDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			OpenHolidayPackPopup();
		}

		IEnumerator ShowWeekendPackPopupWithDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			OpenWeekendPackPopup();
		}

		/// <summary>
		/// The bundle is marked seen before the popup opens, so each automatic offer happens once
		/// per window. UpdateCoins is handed over as the callback.
		/// </summary>
		public void OpenHolidayPackPopup()
		{
			PlayerPrefs.SetInt(PlayerPrefsKeys.HasSeenHolidayBundle, 1);
			GlobalStoreHandler.instance.ShowHolidayPackPopup(UpdateCoins);
		}

		public void OpenWeekendPackPopup()
		{
			PlayerPrefs.SetInt(PlayerPrefsKeys.HasSeenWeekendBundle, 1);
			GlobalStoreHandler.instance.ShowWeekendPackPopup(UpdateCoins);
		}


		
		/// <summary>
		/// Only reads the purchase flags. Update uses these cached values, so after a purchase this
		/// must run again before the matching button hides.
		/// </summary>
		public void CheckBundleAvailability()
		{
			// Check if bundles have been purchased
            hasPurchasedStarterBundle = PlayerPrefs.GetInt(PlayerPrefsKeys.HasPurchasedStarterBundle) == 1;
			hasPurchasedHolidayBundle  = PlayerPrefs.GetInt(PlayerPrefsKeys.HasPurchasedHolidayBundle) == 1;
			hasPurchasedWeekendBundle  = PlayerPrefs.GetInt(PlayerPrefsKeys.HasPurchasedWeekendBundle) == 1;
        }
		
		IEnumerator FadeOutWithDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			fader.FadeOut(0.5f);
		}

		IEnumerator RemoveTouchBlocker(float delay)
		{
			yield return new WaitForSeconds(delay);
			touchBlocker.SetActive(false);
		}
		
		public void StartIconTutorialWithDelay(float delay)
		{
			StartCoroutine(ShowIconTutorialWithDelay(delay));
		}
		
		/// <summary>
		/// The suppress flag is set before waiting, so a level popup scheduled during the delay is
		/// skipped.
		/// </summary>
		IEnumerator ShowIconTutorialWithDelay(float delay)
		{
			dontShowLevelPopupAutomatically = true;
			yield return new WaitForSeconds(delay);
			ShowIconTutorial();
		}

		IEnumerator ShowChallengeTutorial1WithDelay(float delay, LevelDot mb)
		{
			yield return new WaitForSeconds(delay);
			ShowChallengeTutorial1(mb);
		}

		IEnumerator ShowChallengeTutorial2WithDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			ShowChallengeTutorial2();
		}

		IEnumerator RequestNotificationPermission(float delay)
		{
			yield return new WaitForSeconds(delay);
			MGF.notifications.RequestNotificationPermission();
		}

		/// <summary>
		/// Stops race sounds still playing from the previous scene, schedules notifications, and
		/// hides the two popups that Awake activated.
		/// </summary>
		private void Start()
		{
			SoundManager.instance.StopSound(SoundManager.snd_galloping1);
			SoundManager.instance.StopSound(SoundManager.snd_galloping2);
			SoundManager.instance.StopSound(SoundManager.snd_galloping3);
			SoundManager.instance.StopSound(SoundManager.snd_race_ambient);

			EngageNotifications.ScheduleNotifications();

			challengePopup.gameObject.SetActive(false);
			gameOverPopup.gameObject.SetActive(false);
		}
		
		/// <summary>
		/// On the bonus map, an ID below bonusIDOffset is shifted up by the offset, so callers may
		/// pass either form. The search is linear over levelDots and returns null when no dot
		/// matches.
		/// </summary>
		private LevelDot GetLevelDotByID(int id)
		{
			if(mapPart.name.Contains("Bonus") && id < ChallengeHandler.bonusIDOffset){
				id = id + ChallengeHandler.bonusIDOffset;
			}


			foreach(LevelDot mb in levelDots)
			{
				if(mb.ID == id)
				{

					return mb;
				}
			}
			
			
			return null;
		}

		/// <summary>
		/// Runs once, after every dot has registered. It restores the selection, places the marker
		/// and centers the map, then picks the arrival animation or popup and clears all static
		/// request flags.
		/// </summary>
		private void LevelDotsInitDone()
		{
			// Sorting by y and reversing puts higher dots first. Making each one the last sibling
			// in turn draws lower dots above higher ones.
			levelDots = levelDots.OrderBy(levelDot => levelDot.transform.localPosition.y).ToList();
			levelDots.Reverse();

			foreach(LevelDot ld in levelDots)
			{
				ld.transform.SetAsLastSibling();
			}
			


			// The bonus map restores its own last selection. If that ID matches no dot, it falls
			// back to the first bonus level and saves that.
			if(mapPart.name.Contains("Bonus"))
			{
				currentActiveLevelDot = GetLevelDotByID(PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDotBonus));
				if(currentActiveLevelDot == null)
				{
					currentActiveLevelDot = GetLevelDotByID(ChallengeHandler.bonusIDOffset+1);
					PlayerPrefs.SetInt(PlayerPrefsKeys.LastSelectedLevelDotBonus, ChallengeHandler.bonusIDOffset+1);
				}
			}
			else
			{
				currentActiveLevelDot = GetLevelDotByID(PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot));
			}


			// center is reparented into the scrolling content while keeping its world position, so
			// CenterToLevelDotInstant reads its anchored x in content space.
			center.transform.SetParent(mapPartContent.transform, true);
			
			playerPositionMarker.SetActive(true);

			playerPositionMarker.transform.SetAsLastSibling();
			

			// On the bonus map the marker shows only once it is unlocked. Only then is it placed
			// on the current dot and the view centered there.
			if(mapPart.name.Contains("Bonus"))
			{

				if(ChallengeHandler.instance.GetTrophyQuantity() < ChallengeHandler.instance.GetRequiredTrophysForID(1))
				{
					playerPositionMarker.SetActive(false);
				}
				else
				{
					playerPositionMarker.SetActive(true);
				}

				UpdateFastTravelButtons();

				if(playerPositionMarker.activeSelf){
					playerPositionMarker.transform.localPosition = currentActiveLevelDot.transform.localPosition;
					CenterLevelDot(currentActiveLevelDot, false);
				}

			}
			else if((PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot)-1)/(levelsPerTrack*tracksPerMapPart) == currentMapPartID)
			{
				// The last selected dot is in this map part: put the marker on it, then choose
				// where to center.
				playerPositionMarker.transform.localPosition = currentActiveLevelDot.transform.localPosition;


				if(showChallengeCompletedAnimation != -1)
				{
					CenterLevelDot(GetLevelDotByID(showChallengeCompletedAnimation), false);

					float delayCreate = 3f;

					// With exactly one finished challenge, the marker walks on to the next dot
					// after 3 s. If the completed dot is the last of this part (180 × (part+1),
					// e.g. 180 for part 0), the marker hops onto the next-map-part button instead.
					if(ChallengeHandler.instance.GetAmountOfFinishedChallenges() == 1)
					{
						if(showChallengeCompletedAnimation != levelsPerTrack*tracksPerMapPart*(currentMapPartID+1))
						{
							MovePlayerMarkerToLevelDot(showChallengeCompletedAnimation+1, delayCreate);
						}
						else
						{
							GameObject buttonGo = nextMapPartButton;

							RCTweenObject rcTweenObject = new RCTweenObject(buttonGo.transform.localPosition.x, buttonGo.transform.localPosition.y, buttonGo.transform.localPosition.z, 0.5f, delayCreate, RCTween.EaseType_easeInOutQuad, true);
        					RCTween.MoveTo(playerPositionMarker, rcTweenObject);

							playerPositionMarkerContent.GetComponent<Animator>().enabled = false;
							float startHeight = playerPositionMarkerContent.transform.localPosition.y;

							// The hop raises the marker content 140 units over 0.25 s and drops it
							// back over the next 0.25 s. Its Animator stays off until
							// PlayerMarkerMoveComplete turns it back on, so it does not fight the
							// tween.
							RCTweenObject rcTweenObject1 = new RCTweenObject(playerPositionMarkerContent.transform.localPosition.x, playerPositionMarkerContent.transform.localPosition.y + 140, playerPositionMarkerContent.transform.localPosition.z, 0.25f, delayCreate, RCTween.EaseType_easeOutQuad, true);
        					RCTweenObject rcTweenObject2 = new RCTweenObject(playerPositionMarkerContent.transform.localPosition.x, startHeight, playerPositionMarkerContent.transform.localPosition.z, 0.25f, delayCreate + 0.25f, RCTween.EaseType_easeInQuad, true);
							RCTween.MoveTo(playerPositionMarkerContent, rcTweenObject1);
							RCTween.MoveTo(playerPositionMarkerContent, rcTweenObject2);

							StartCoroutine(PlayerMarkerMoveComplete(delayCreate + 0.5f));
						}
					}
				}
				else if(backButtonWasPressed)
				{
					// Arriving through the back button centers on the last dot of this part;
					// arriving through next centers on the first.
					CenterLevelDot(GetLevelDotByID(levelsPerTrack*tracksPerMapPart*(currentMapPartID+1)), false);
				}
				else if(nextButtonWasPressed)
				{
					CenterLevelDot(GetLevelDotByID(levelsPerTrack*tracksPerMapPart*currentMapPartID + 1), false);
				}
				else
				{
					CenterLevelDot(currentActiveLevelDot, false);
				}
			}
			else
			{

				
				// The last selected dot belongs to another part, so the marker is hidden. For part
				// 1 (IDs 181–360), progress below 360 shows the start of the map, and progress of
				// 360 or more centers dot 360.
				playerPositionMarker.SetActive(false);
				
				if(UserData.currActiveModule <= (currentMapPartID)*levelsPerTrack*tracksPerMapPart)
				{
					mapPartContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, mapPartContent.GetComponent<RectTransform>().anchoredPosition.y);
				}
				else if(UserData.currActiveModule < (currentMapPartID+1)*levelsPerTrack*tracksPerMapPart)
				{
					mapPartContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, mapPartContent.GetComponent<RectTransform>().anchoredPosition.y);
				}
				else
				{
					CenterLevelDot(GetLevelDotByID(levelsPerTrack*tracksPerMapPart*(currentMapPartID+1)), false);
				}
			}

			// Consumed here so that a later reload of the same part does not reuse them.
			nextButtonWasPressed = false;
			backButtonWasPressed = false;
			

			
			UpdateFastTravelButtons();
			UpdateTrackNameHolder();


			// Menu music restarts from silence and fades up over 1 s, except after a map switch or
			// when arriving from the start screen.
			if(mapReloaded == false && fromStartScreen == false)
			{
				SoundManager.instance.LoopSound(SoundManager.snd_menu_music);
				SoundManager.instance.ChangeVolumeSound(SoundManager.snd_menu_music, 0);
				SoundManager.instance.FadeSound(SoundManager.snd_menu_music, 1f, 1f);
			}
			
			
			

			// Holiday is checked first. When its window is open but already seen, the weekend
			// offer is not considered on this load.
			bool showHolidayPackPopup = false;
			bool showWeekendPackPopup = false;
			if (CountdownHelper.GetCurrentTime() >= holidayBundleStartTime
			    && CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.HolidayBundleStartTime,holidayBundleActiveTime) > 0
			   ){
				if (PlayerPrefs.GetInt(PlayerPrefsKeys.HasSeenHolidayBundle) == 0 
				    && UserData.currActiveModule >= 2
				   ){
					showHolidayPackPopup = true;
				}
			} else if (PlayerPrefs.GetString(PlayerPrefsKeys.WeekendBundleStartTime) != string.Empty 
			           && CountdownHelper.GetCurrentTime() >= DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.WeekendBundleStartTime)) 
			           && CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.WeekendBundleStartTime, weekendBundleActiveTime) > 0 
			           && PlayerPrefs.GetInt(PlayerPrefsKeys.HasSeenWeekendBundle) == 0 
			           && UserData.currActiveModule >= 2
			          ){
				showWeekendPackPopup = true;
			}



			// Priority on arrival: pending progress animations, then a level replay, then the
			// daily reward (only when coming from the start screen), then the holiday offer, then
			// the weekend offer.
			if(showUnlockAnimationForID != -1 || showProgressStarAnimation != -1 || showLevelDoneFirstTimeAnimationForID != -1)
			{
				if(SceneManager.GetActiveScene().name.Contains("Bonus")){
					// On the bonus map, touches are blocked for 3 s while the animations play.
					touchBlocker.SetActive(true);
					StartCoroutine(RemoveTouchBlocker(3f));
				}

				ShowLevelDotProgressAnimation(1f);

				// Unlocking level 4 triggers the icon tutorial 3 s later.
				if(showUnlockAnimationForID == 4)
					StartIconTutorialWithDelay(3f);

				travelLeftButton.gameObject.SetActive(false);
				travelRightButton.gameObject.SetActive(false);

				if(showDailyRewardPopup)
				{
					StartCoroutine(ShowShowDailyRewardPopupWithDelay(3f));
					showDailyRewardPopup = false;
				}



			}
			else if(replayLevelWithID != -1)
			{
				StartCoroutine(ShowLevelPopupWithDelay(replayLevelWithID, 1f));
			}
			else if(showDailyRewardPopup == true && fromStartScreen == true)
			{
				// showProgressStarAnimation is already -1 in this branch. The longer 2.5 s delay
				// is therefore used only while a challenge-completed animation is pending.
				if(showProgressStarAnimation == -1 && showChallengeCompletedAnimation == -1)
				{
					StartCoroutine(ShowShowDailyRewardPopupWithDelay(0.5f));
					showDailyRewardPopup = false;
				}
				else
				{
					StartCoroutine(ShowShowDailyRewardPopupWithDelay(2.5f));
					showDailyRewardPopup = false;
				}
			}
			else if(showHolidayPackPopup)
			{
				if(showProgressStarAnimation == -1 && showChallengeCompletedAnimation == -1)
				{
					StartCoroutine(ShowHolidayPackPopupWithDelay(0.5f));
				}
				else
				{
					StartCoroutine(ShowHolidayPackPopupWithDelay(2.5f));
				}
			}
			else if(showWeekendPackPopup)
			{
				if(showProgressStarAnimation == -1 && showChallengeCompletedAnimation == -1)
				{
					StartCoroutine(ShowWeekendPackPopupWithDelay(0.5f));
				}
				else
				{
					StartCoroutine(ShowWeekendPackPopupWithDelay(2.5f));
				}
			}
			
			if(fromStartScreen)
				fromStartScreen = false;
			
			// Every request flag is reset even if it was not used, so nothing carries over to the
			// next map load.
			mapReloaded = false;
			showLevelDoneFirstTimeAnimationForID = -1;
			showUnlockAnimationForID = -1;
			showProgressStarAnimation = -1;
			oldStarAmount = -1;
			showChallengeCompletedAnimation = -1;
			justFinishedLastModule = false;
			replayLevelWithID = -1;

		}

		/// <summary>
		/// Plays the star animation on the dot just finished: currActiveModule-1, unless
		/// showProgressStarAnimation names another dot. All follow-up steps are scheduled as
		/// offsets from the delay argument.
		/// </summary>
		private void ShowLevelDotProgressAnimation(float delay)
		{
			LevelDot mb = GetLevelDotByID(UserData.currActiveModule-1);

			if(showProgressStarAnimation != -1){
				mb = GetLevelDotByID(showProgressStarAnimation);
			}

			mb.ShowStarProgressAnimation(oldStarAmount, delay);

			// A dot with the full star count also plays its challenge unlock animation 2.5 s after
			// the stars.
			if(UserData.starsInModules[mb.ID] == SponsorshipHandler.starsPerLevel && currentMapPartID < ChallengeHandler.bonusIDOffset){
				mb.ShowChallengeUnlockAnimation(delay + 2.5f);
			}

			if(replayLevelWithID == -1)
			{
				if(showUnlockAnimationForID != -1 || showLevelDoneFirstTimeAnimationForID != -1)
				{
					if(UserData.currActiveModule <= LevelSelection.levelAmount)
					{
						// Within this part (for part 0: unlock ID not 181 and currActiveModule at
						// most 180), the marker walks to the newly active dot at delay + 1.5 and
						// its popup opens at delay + 4. Unlocking level 4 adds 3 s so the icon
						// tutorial comes first.
						if(showUnlockAnimationForID != LevelSelection.levelsPerTrack*LevelSelection.tracksPerMapPart*(currentMapPartID+1)+1 && UserData.currActiveModule <= LevelSelection.levelsPerTrack*LevelSelection.tracksPerMapPart*(currentMapPartID+1))
						{
							if(showUnlockAnimationForID == 4)
								delay += 3f;

							if (!SceneManager.GetActiveScene().name.Contains("Bonus")) {
								MovePlayerMarkerToLevelDot(UserData.currActiveModule, delay + 1.5f);
								StartCoroutine(ShowLevelPopupWithDelay(UserData.currActiveModule, delay + 4f));

							}
						}
						else
						{
							// When unlocking the first level of the next part or moving past this
							// part, the unlock is recorded as done and saved as the last selected
							// dot, so the next part opens on it. The marker then hops onto the
							// next-map-part button 2 s later.
							UserData.ModuleUnlockedAnimationDone(showUnlockAnimationForID, true);
							PlayerPrefs.SetInt(PlayerPrefsKeys.LastSelectedLevelDot, showUnlockAnimationForID);
							delay += 2f;
							GameObject buttonGo = nextMapPartButton;
							RCTweenObject rcTweenObject = new RCTweenObject(buttonGo.transform.localPosition.x, buttonGo.transform.localPosition.y, buttonGo.transform.localPosition.z, 0.5f, delay, RCTween.EaseType_easeInOutQuad, true);
							RCTween.MoveTo(playerPositionMarker, rcTweenObject);

							playerPositionMarkerContent.GetComponent<Animator>().enabled = false;
							float startHeight = playerPositionMarkerContent.transform.localPosition.y;
							RCTweenObject rcTweenObject1 = new RCTweenObject(playerPositionMarkerContent.transform.localPosition.x, playerPositionMarkerContent.transform.localPosition.y + 140, playerPositionMarkerContent.transform.localPosition.z, 0.25f, delay, RCTween.EaseType_easeOutQuad, true);
							RCTweenObject rcTweenObject2 = new RCTweenObject(playerPositionMarkerContent.transform.localPosition.x, startHeight, playerPositionMarkerContent.transform.localPosition.z, 0.25f, delay + 0.25f, RCTween.EaseType_easeInQuad, true);
							RCTween.MoveTo(playerPositionMarkerContent, rcTweenObject1);
							RCTween.MoveTo(playerPositionMarkerContent, rcTweenObject2);

							StartCoroutine(PlayerMarkerMoveComplete(delay + 0.5f));
						}
					}
				}
			}
			
			// A replayed level's popup opens 2.5 s after the base delay, which includes any
			// increase made above.
			if(replayLevelWithID != -1)
			{
				StartCoroutine(ShowLevelPopupWithDelay(replayLevelWithID, delay + 2.5f));
			}

			// The newly unlocked dot plays its unlock animation 2 s after the base delay, except
			// the first dot of the next part, which is not on this map.
			if(showUnlockAnimationForID != -1 && showUnlockAnimationForID != LevelSelection.levelsPerTrack*LevelSelection.tracksPerMapPart*(currentMapPartID+1)+1){
				StartCoroutine(UnlockNewDotWithDelay(GetLevelDotByID(UserData.currActiveModule), delay + 2));
			}
		}

		/// <summary>
		/// Saves the target as the last selected dot, under the bonus key when in a bonus scene,
		/// and makes it current. It then hops the marker there horizontally, blocks touches for the
		/// whole move, and optionally opens the level popup at the end.
		/// </summary>
		private void MovePlayerMarkerToLevelDot(int targetLevelID, float delay, bool startLevel = false)
		{
			if(SceneManager.GetActiveScene().name.Contains("Bonus")){
				PlayerPrefs.SetInt(PlayerPrefsKeys.LastSelectedLevelDotBonus, targetLevelID);
			}else{
			PlayerPrefs.SetInt(PlayerPrefsKeys.LastSelectedLevelDot, targetLevelID);
			}

			touchBlocker.SetActive(true);
			
			LevelDot mb = GetLevelDotByID(targetLevelID);
			currentActiveLevelDot = mb;
			
			// A hidden marker is placed 1000 units above the target and dropped onto it over 0.5
			// s. Its x already matches the dot, so the horizontal hop below is skipped.
			if(playerPositionMarker.activeSelf == false)
			{
				playerPositionMarker.SetActive(true);
				playerPositionMarker.transform.localPosition = new Vector3(mb.transform.localPosition.x, mb.transform.localPosition.y + 1000, mb.transform.localPosition.z);
				
				RCTweenObject rcTweenObject = new RCTweenObject(mb.transform.localPosition.x, mb.transform.localPosition.y, mb.transform.localPosition.z, 0.5f, delay, RCTween.EaseType_easeOutQuad, true);
				RCTween.MoveTo(playerPositionMarker, rcTweenObject);

				travelLeftButton.gameObject.SetActive(false);
				travelRightButton.gameObject.SetActive(false);
			}
			
			// Hop time scales with horizontal distance at 700 units per second, clamped to 0.5–1.5
			// s. For example, 200 units gives 0.29, raised to 0.5, and 1400 units gives 2.0, cut
			// to 1.5.
			float distance = Mathf.Abs(playerPositionMarker.transform.localPosition.x - mb.transform.localPosition.x);
			float durationFloat = distance/700.0f;
			durationFloat = Mathf.Max(durationFloat, 0.5f);
			durationFloat = Mathf.Min(durationFloat, 1.5f);

			// Touches stay blocked 0.5 s beyond the end of the move.
			StartCoroutine(RemoveTouchBlocker(durationFloat + delay + 0.5f));
			
			// With no horizontal distance the marker is already in place, so only the popup opens,
			// and it opens immediately when startLevel is set.
			if(distance > 0.001)
			{
				if(startLevel)
				{
					// The popup delay does not include the delay argument; LevelDotSelected passes
					// 0.
					StartCoroutine(ShowLevelPopupWithDelay(targetLevelID, durationFloat + 0.1f));
				}

				RCTweenObject rcTweenObject = new RCTweenObject(mb.transform.localPosition.x, mb.transform.localPosition.y, mb.transform.localPosition.z, durationFloat, delay, RCTween.EaseType_easeInOutQuad, true);
				RCTween.MoveTo(playerPositionMarker, rcTweenObject);

				playerPositionMarkerContent.GetComponent<Animator>().enabled = false;
				float startHeight = playerPositionMarkerContent.transform.localPosition.y;
				// The vertical bounce uses half the hop time to rise 140 units and half to fall
				// back, so it lands exactly when the horizontal move ends.
				RCTweenObject rcTweenObject1 = new RCTweenObject(playerPositionMarkerContent.transform.localPosition.x, playerPositionMarkerContent.transform.localPosition.y + 140, playerPositionMarkerContent.transform.localPosition.z, durationFloat/2, delay, RCTween.EaseType_easeOutQuad, true);
				RCTweenObject rcTweenObject2 = new RCTweenObject(playerPositionMarkerContent.transform.localPosition.x, startHeight, playerPositionMarkerContent.transform.localPosition.z, durationFloat/2, delay + durationFloat/2, RCTween.EaseType_easeInQuad, true);
				RCTween.MoveTo(playerPositionMarkerContent, rcTweenObject1);
				RCTween.MoveTo(playerPositionMarkerContent, rcTweenObject2);

				StartCoroutine(PlayerMarkerMoveComplete(delay + durationFloat));
			}else if(startLevel)
			{
				StartCoroutine(ShowLevelPopupWithDelay(targetLevelID, 0f));
			}

		}

		IEnumerator UnlockNewDotWithDelay(LevelDot levelDot, float delay){
			yield return new WaitForSeconds(delay);
			levelDot.ShowUnlockAnimation();
		}
		
		/// <summary>
		/// A tap on a dot walks the marker there and then opens that level's popup.
		/// </summary>
		public void LevelDotSelected(int levelDotID)
		{
			MovePlayerMarkerToLevelDot(levelDotID, 0.0f, true);
		}
		
		/// <summary>
		/// The popup is not opened again if it is already active. Touches are released 0.3 s after
		/// the popup is requested.
		/// </summary>
		IEnumerator ShowLevelPopupWithDelay(int ID, float delay)
		{
			yield return new WaitForSeconds(delay);
			
			if(dontShowLevelPopupAutomatically)
			{
				dontShowLevelPopupAutomatically = false;
			}
			else
			{
				StartCoroutine(RemoveTouchBlocker(0.3f));
				if(gameOverPopup.gameObject.activeSelf == false){
					gameOverPopup.Show(ID, true);
				}
			}
		}

		/// <summary>
		/// Restores the marker's idle Animator after a tweened hop and hides both travel buttons.
		/// </summary>
		IEnumerator PlayerMarkerMoveComplete(float delay)
		{
			yield return new WaitForSeconds(delay);
			travelLeftButton.gameObject.SetActive(false);
			travelRightButton.gameObject.SetActive(false);

			playerPositionMarkerContent.GetComponent<Animator>().enabled = true;
			
		}

		/// <summary>
		/// With animation, the method snaps to the target once to measure the clamped x, puts the
		/// content back at its start x, and tweens there over 1 s. Without animation, it just
		/// snaps.
		/// </summary>
		private void CenterLevelDot(LevelDot levelDot, bool doAnimation)
		{
			float posOnContainer = levelDot.GetComponent<RectTransform>().anchoredPosition.x - Mathf.Abs(center.GetComponent<RectTransform>().anchoredPosition.x);
			posOnContainer = Mathf.Max(posOnContainer, 0);

			float targetPos = 0;

			if(doAnimation)
			{
				float startPosX = mapPartContent.transform.localPosition.x;
				CenterToLevelDotInstant(levelDot);
				targetPos = mapPartContent.transform.localPosition.x;
				targetPos = Math.Min(targetPos, 0);
				mapPartContent.transform.localPosition = new Vector3(startPosX, mapPartContent.transform.localPosition.y, mapPartContent.transform.localPosition.z);

				RCTweenObject rcTweenObject = new RCTweenObject(targetPos, mapPartContent.transform.localPosition.y, mapPartContent.transform.localPosition.z, 1f, 0, RCTween.EaseType_easeInOutQuad, true);
        		RCTween.MoveTo(mapPartContent, rcTweenObject);

			}
			else
			{
				CenterToLevelDotInstant(levelDot);
			}
		}

		/// <summary>
		/// Scrolls the content so the dot lines up with center, clamped so the map never scrolls
		/// past either edge. Example: dot x 1500 and center x -500 give 1000, so the target is
		/// -1000. With content width 3000 and canvas width 1100, the floor is -1900, so -1000
		/// stands. A dot at x 200 gives -300, and the target is clamped to 0.
		/// </summary>
		private void CenterToLevelDotInstant(LevelDot levelDot)
		{
			float posOnContainer = levelDot.GetComponent<RectTransform>().anchoredPosition.x - Mathf.Abs(center.GetComponent<RectTransform>().anchoredPosition.x);

			float targetPos = -posOnContainer;

			targetPos = Mathf.Max(targetPos, -(mapPartContent.GetComponent<RectTransform>().rect.width - uiCanvas.gameObject.GetComponent<RectTransform>().rect.width));
			targetPos = Math.Min(targetPos, 0);

			// The clamped value is multiplied by the content's local x scale before it is written
			// to anchoredPosition.
			mapPartContent.GetComponent<RectTransform>().anchoredPosition = new Vector2(targetPos * mapPartContent.GetComponent<RectTransform>().transform.localScale.x, mapPartContent.GetComponent<RectTransform>().anchoredPosition.y);

		}
		
		
		/// <summary>
		/// Each dot reports itself here. IDs that are a multiple of 9 but not of 18 (9, 27, 45…)
		/// are the ninth dot of their track and become center dots. When the count reaches
		/// levelDots.Count, initialization completes once.
		/// </summary>
		public void RegisterModuleButton (LevelDot levelDot)
		{
			levelDotCount++;

			if(levelDot.ID%(LevelSelection.levelsPerTrack/2) == 0 && levelDot.ID%(LevelSelection.levelsPerTrack) != 0)
			{
				centerLevelDots.Add(levelDot);
			}

			
			if(levelDotCount == levelDots.Count)
			{
				LevelDotsInitDone();
			}
			
		}

        /// <summary>
        /// Bonus dots are gathered in a separately created list on first use.
        /// </summary>
        public void RegisterBonusModuleButton(LevelDot moduleButton)
        {
            if (bonusLevelDots == null)
            {
                bonusLevelDots = new List<LevelDot>();
            }
            bonusLevelDots.Add(moduleButton);
        }

        public void PlayerLeveledUp()
        {
            playerIconLeft.UpdateImage();
            playerIconRight.UpdateImage();
        }
		
		/// <summary>
		/// Sets the counter straight to the stored coin total. It is passed as the refresh callback
		/// to the store and reward popups.
		/// </summary>
		public void UpdateCoins()
		{
			coinCounter.SetCoinAmount(UserData.coins);
		}

		public void UpdateCoinsCountingUp(int coins){

			coinCounter.AddCoins(coins, 0.8f, 1f);
		}
		
		
		/// <summary>
		/// Runs every frame and polls the escape key, the music fade, the three bundle timers, the
		/// subscription restore and the club button state.
		/// </summary>
		void Update()
		{

 			// Escape returns to the title screen only while no load is in progress and none of the
 			// listed popups is open.
 			if (!isLoadingLevel && Input.GetKeyDown(KeyCode.Escape) && 
 				loginRewardPopup.gameObject.activeSelf == false &&
				hallOfFamePopup.gameObject.activeSelf == false && 
				GlobalStoreHandler.instance.mainShop.gameObject.activeSelf == false &&
				rateUsPopup.gameObject.activeSelf == false && 
				optionsPopup.gameObject.activeSelf == false && 
				downloadPopup.gameObject.activeSelf == false &&
				challengePopup.gameObject.activeSelf == false &&
				gameOverPopup.gameObject.activeSelf == false &&
				sponsorshipPopup.gameObject.activeSelf == false &&
				GlobalStoreHandler.instance.starterPackPopup.gameObject.activeSelf == false &&
				GlobalStoreHandler.instance.holidayPackPopup.gameObject.activeSelf == false &&
				GlobalStoreHandler.instance.weekendPackPopup.gameObject.activeSelf == false)
			{
				LoadTitleScreen();
			}
			
			if (isLoadingLevel)
			{
				// The music falls by 0.035 per frame, so starting from 1.0 it reaches zero after
				// about 29 frames. The volume is applied only when music is enabled in the
				// options.
				if(musicLoopVolume>0)
				{
					musicLoopVolume -= 0.035f;
					if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1)
						SoundManager.instance.ChangeVolumeSound(SoundManager.snd_menu_music, musicLoopVolume);
				}
			}



			// The starter button shows with a live countdown while its window is open and it has
			// not been bought. Otherwise it is hidden, and the timer reads 00:00:00.
			if (CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.StarterBundleStartTime,starterBundleActiveTime) > 0 && !hasPurchasedStarterBundle)
			{
				starterPackButton.SetActive(true);
				starterPackTimer.text = FormatTime(CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.StarterBundleStartTime,starterBundleActiveTime));
			}
			else
			{
				starterPackButton.SetActive(false);
				starterPackTimer.text = FormatTime(0);
			}


			if (CountdownHelper.GetCurrentTime() >= holidayBundleStartTime && CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.HolidayBundleStartTime,holidayBundleActiveTime) > 0 && !hasPurchasedHolidayBundle)
			{
				holidayPackButton.SetActive(true);
				holidayPackTimer.text = FormatTime(CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.HolidayBundleStartTime,holidayBundleActiveTime));
			}
			else
			{
				holidayPackButton.SetActive(false);
				holidayPackTimer.text = FormatTime(0);
			}

			DateTime currentTime = CountdownHelper.GetCurrentTime();
			DayOfWeek currentDay = currentTime.DayOfWeek;

			if (currentDay == weekendDayOne || currentDay == weekendDayTwo) {
				if (!hasPurchasedWeekendBundle) {
					// The start is midnight of Saturday: on Sunday the date moves back one day, so
					// both weekend days share a single start.
					DateTime wiggedTime = new DateTime (currentTime.Year, currentTime.Month, currentTime.Day);
					if (currentDay == weekendDayTwo){
						wiggedTime = wiggedTime.AddDays (-1);
					}

					if (PlayerPrefs.GetString(PlayerPrefsKeys.WeekendBundleStartTime) == string.Empty){
						PlayerPrefs.SetString(PlayerPrefsKeys.WeekendBundleStartTime, wiggedTime.ToString());
					}

					// The weekend button only appears while time remains. If the window has ended,
					// the button keeps whatever state it had.
					if(CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.WeekendBundleStartTime,weekendBundleActiveTime) > 0){
						weekendPackButton.SetActive(true);
						weekendPackTimer.text = FormatTime(CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.WeekendBundleStartTime,weekendBundleActiveTime));
					}
				} else {
					weekendPackButton.SetActive(false);
					weekendPackTimer.text = FormatTime(0);
				}
			} else {
				weekendPackButton.SetActive(false);
				weekendPackTimer.text = FormatTime(0);

				// On any weekday the stored weekend start and the seen and purchased flags are
				// cleared, so the next weekend begins fresh.
				if (PlayerPrefs.GetString(PlayerPrefsKeys.WeekendBundleStartTime) != string.Empty && currentDay != weekendDayOne && currentDay != weekendDayTwo) {
					PlayerPrefs.SetString(PlayerPrefsKeys.WeekendBundleStartTime, string.Empty);

					PlayerPrefs.SetInt(PlayerPrefsKeys.HasSeenWeekendBundle, 0);
					PlayerPrefs.SetInt(PlayerPrefsKeys.HasPurchasedWeekendBundle, 0);
				}
			}

			// The subscription restore is retried every frame until it returns true.
			if (!triedSubRestore){
				triedSubRestore = SubscriptionHandler.SubscriptionRestore();
			}

			// The club button has three states: no active subscription, rewards claimable (glow
			// sprite and sunburst), or subscribed with nothing to claim.
			if (!SubscriptionHandler.IsSubscriptionActive(string.Empty)){
				clubButton.GetComponent<Image>().sprite = clubButtonNormalSprite;
				clubButtonSunburst.SetActive(false);
				clubButtonText.text = I2.Loc.LocalizationManager.GetTranslation("club_text_jockeyClub");
			} else if(JockeyClubClaimable()){
				clubButton.GetComponent<Image>().sprite = clubButtonGlowSprite;
				clubButtonSunburst.SetActive(true);
				clubButtonText.text = I2.Loc.LocalizationManager.GetTranslation("club_text_claimRewards");
			}else{
				clubButton.GetComponent<Image>().sprite = clubButtonNormalSprite;
				clubButtonSunburst.SetActive(false);
				clubButtonText.text = I2.Loc.LocalizationManager.GetTranslation("club_text_clubRewards");
			}
		}

		private bool triedSubRestore;

		/// <summary>
		/// Scrolling refreshes the travel buttons and the track name, and shows the name holder.
		/// </summary>
		public void OnMapScroll(Vector2 vector)
		{
			UpdateFastTravelButtons();
			UpdateTrackNameHolder();
			
			trackNameHolder.Show();
		}

		/// <summary>
		/// Picks the center dot whose world x is nearest 0 and rewrites the holder only when that
		/// dot changes. An empty centerLevelDots list makes the first line throw.
		/// </summary>
		void UpdateTrackNameHolder(){
			LevelDot closestdot = centerLevelDots[0];
			float closestDistance = float.MaxValue;

			foreach(var centerDot in centerLevelDots){
				float distance = Mathf.Abs(centerDot.transform.position.x);
				if(closestDistance > distance){
					closestdot = centerDot;
					closestDistance = distance;
				}
			}

			if(currentClosestCenterDot != closestdot.ID){
				currentClosestCenterDot = closestdot.ID;
				ChangeTrackNameHolder(currentClosestCenterDot);
			}
		}

		/// <summary>
		/// Turns a center dot ID into a zero-based track index. For ID 27 the loop stops at 2 (36 ≥
		/// 27), minus 1 gives 1, so the holder shows track 2. Bonus IDs first drop the offset, and
		/// the offset is added back for the star lookups.
		/// </summary>
		void ChangeTrackNameHolder(int levelID)
		{
			bool isBonusMap = false;
			if(levelID >= ChallengeHandler.bonusIDOffset){
				isBonusMap = true;
				levelID -= ChallengeHandler.bonusIDOffset;
			}

			int trackId = 0;
			while(trackId * LevelSelection.levelsPerTrack < levelID)
			{
				trackId ++;
			}
			trackId --;

			if(isBonusMap){

				string bonusTrack = I2.Loc.LocalizationManager.GetTranslation("map_text_bonusTrack");
				// Stars are shown as earned over levelsPerTrack × starsPerLevel for the track.
				trackNameHolder.SetData(GetTrackName(trackId), bonusTrack + " " + ((trackId + 1)), SponsorshipHandler.GetStarsForTrack(trackId+ChallengeHandler.bonusIDOffset) + "/" + (LevelSelection.levelsPerTrack*SponsorshipHandler.starsPerLevel), SponsorshipHandler.IsTrackCompleted(trackId+ChallengeHandler.bonusIDOffset));
			}else{

				string track = I2.Loc.LocalizationManager.GetTranslation("map_text_track");
				trackNameHolder.SetData(GetTrackName(trackId), track +" " + ((trackId + 1)), SponsorshipHandler.GetStarsForTrack(trackId) + "/" + (LevelSelection.levelsPerTrack*SponsorshipHandler.starsPerLevel), SponsorshipHandler.IsTrackCompleted(trackId));
			}
		}

		/// <summary>
		/// Fades to the start screen and then behaves like LoadLevel: it starts the music fade and
		/// blocks touches.
		/// </summary>
		void LoadTitleScreen()
		{
			StartScreen.fromLevelSelection = true;
			fader.FadeIn(0.25f, "StartScreen", false);
			
			musicLoopVolume = 1.0f;
			isLoadingLevel = true;
			touchBlocker.SetActive(true);
		}

        /// <summary>
        /// Integer division keeps whole units. 3725 seconds gives 3725/3600 = 1, (3725/60) % 60 = 2
        /// and 3725 % 60 = 5, so the result is 01:02:05.
        /// </summary>
        string FormatTime(int seconds)
        {
            string hours = Mathf.Floor(seconds / 3600).ToString("00");
            string minutes = Mathf.Floor((seconds / 60) % 60).ToString("00");
            string seconds1 = Mathf.Floor(seconds % 60).ToString("00");

            return hours + ":" + minutes + ":" + seconds1;
        }

		public void ShowRateUsPopup(float delay)
		{
			StartCoroutine(ShowRateUsPopupWithDelay(delay));
		}

		/// <summary>
		/// The suppress flag is set before waiting, so a pending level popup does not cover the
		/// rate-us popup.
		/// </summary>
		IEnumerator ShowRateUsPopupWithDelay(float delay)
		{
			dontShowLevelPopupAutomatically = true;
			yield return new WaitForSeconds(delay);
			rateUsPopup.Show();
		}

		/// <summary>
		/// The marker's Animator is turned off while a tutorial arrow shows.
		/// </summary>
		public void ShowFirstLevelTutorialArrow(){
			firstLevelTutorialArrow.SetActive(true);

			playerPositionMarkerContent.GetComponent<Animator>().enabled = false;
		}

		public void ShowFirstLevelTutorialArrowBonus(){
			firstLevelTutorialArrowBonus.SetActive(true);
			playerPositionMarkerContent.GetComponent<Animator>().enabled = false;
		}

		public void ShowItemTutorialArrow(){
			itemTutorialArrow.SetActive(true);
			playerPositionMarkerContent.GetComponent<Animator>().enabled = false;
		}


		/// <summary>
		/// Shows at most one travel button, pointing toward the player marker or toward the map
		/// part that holds the last selected dot.
		/// </summary>
		public void UpdateFastTravelButtons()
		{
			if(levelSelectionIsLoading){
				return;
			}

			if(mapPart.name.Contains("Bonus"))
			{

				// On the bonus map both buttons hide while the marker is hidden or on screen.
				// Otherwise a marker at positive world x shows the right button and any other
				// position shows the left one.
				if(playerPositionMarker.activeSelf == false || playerPositionMarker.GetComponent<RectTransform>().IsVisibleFrom(Camera.main))
				{

					travelLeftButton.gameObject.SetActive(false);
					travelRightButton.gameObject.SetActive(false);
				}
				else if(playerPositionMarker.transform.position.x > 0)
				{

					travelLeftButton.gameObject.SetActive(false);
					travelRightButton.gameObject.SetActive(true);
				}
				else
				{

					travelLeftButton.gameObject.SetActive(true);
					travelRightButton.gameObject.SetActive(false);
				}



			}
			else if((PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot)-1)/(LevelSelection.levelsPerTrack*LevelSelection.tracksPerMapPart) < currentMapPartID)
			{
				// The saved dot lies in an earlier part (e.g. ID 100 is in part 0 while part 1 is
				// shown), so the left button shows. A later part shows the right one.
				travelLeftButton.gameObject.SetActive(true);
				travelRightButton.gameObject.SetActive(false);
			}
			else if((PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot)-1)/(LevelSelection.levelsPerTrack*LevelSelection.tracksPerMapPart) > currentMapPartID)
			{
				travelLeftButton.gameObject.SetActive(false);
				travelRightButton.gameObject.SetActive(true);
			}
			else if(playerPositionMarker.GetComponent<RectTransform>().IsVisibleFrom(Camera.main))
			{
				// In the same part, both buttons hide while the marker is visible. Otherwise the
				// sign of its world x picks the side.
				travelLeftButton.gameObject.SetActive(false);
				travelRightButton.gameObject.SetActive(false);
			}
			else if(playerPositionMarker.transform.position.x > 0)
			{
				travelLeftButton.gameObject.SetActive(false);
				travelRightButton.gameObject.SetActive(true);
			}
			else
			{
				travelLeftButton.gameObject.SetActive(true);
				travelRightButton.gameObject.SetActive(false);
			}
			
		}
		
		/// <summary>
		/// Starts the fade into the game scene, starts the music fade-out in Update, and blocks
		/// further input.
		/// </summary>
		public void LoadLevel()
		{

			fader.FadeIn(0.5f, GameCore.GetGameSceneName());
			musicLoopVolume = 1.0f;
			isLoadingLevel = true;
			touchBlocker.SetActive(true);
			
		}

		/// <summary>
		/// Touches are blocked for 0.5 s while the challenge popup opens.
		/// </summary>
		public void OpenChallengePopup(int level){
			touchBlocker.SetActive(true);
			StartCoroutine(RemoveTouchBlocker(0.5f));
			challengePopup.Show(level, true);
		}

		/// <summary>
		/// The tablet holder is activated on tablets and the large holder elsewhere. Each one is
		/// faded in from transparent and slides down 0.5 units back to the position captured before
		/// the Translate.
		/// </summary>
		public void ShowIconTutorial()
		{
			dontShowLevelPopupAutomatically = true;

			tutorialHolder1.SetActive (MobileGameFramework.CurrentPlatform.instance.device == MobileGameFramework.CurrentPlatform.TABLET);


			tutorialHolderLarge1.SetActive(MobileGameFramework.CurrentPlatform.instance.device != MobileGameFramework.CurrentPlatform.TABLET);
			
			ColorTool.SetAlpha(tutorialHolderLarge1, 0);
			RCTween.FadeIn(tutorialHolderLarge1, 0.25f, 0, "linear", 1);
			RCTweenObject rcTweenObject = new RCTweenObject(tutorialHolderLarge1.transform.position.x, tutorialHolderLarge1.transform.position.y, tutorialHolderLarge1.transform.position.z, 0.25f, 0, RCTween.EaseType_easeInOutQuad, false);
			tutorialHolderLarge1.transform.Translate(0, 0.5f, 0);
			RCTween.MoveTo(tutorialHolderLarge1, rcTweenObject);
			
			ColorTool.SetAlpha(tutorialHolder1, 0);
			RCTween.FadeIn(tutorialHolder1, 0.25f, 0, "linear", 1);
			RCTweenObject rcTweenObject1 = new RCTweenObject(tutorialHolder1.transform.position.x, tutorialHolder1.transform.position.y, tutorialHolder1.transform.position.z, 0.25f, 0, RCTween.EaseType_easeInOutQuad, false);
			tutorialHolder1.transform.Translate(0, 0.5f, 0);
			RCTween.MoveTo(tutorialHolder1, rcTweenObject1);

			levelDotItemTutorial.ShowItemTutorialArrow();
		}

		public void CheckForChallenge1Tutorial(float delay, LevelDot mb)
		{
			// Runs at most once, because the done flag is saved before the tutorial shows. It is
			// skipped while unlocking level 4 or 11, and for dot 1.
			if(PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialChallenge1Done) != 1 && showUnlockAnimationForID != 4 && showUnlockAnimationForID != 11 && mb.ID != 1){
				touchBlocker.SetActive(true);
				PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialChallenge1Done, 1);
				dontShowLevelPopupAutomatically = true;
				StartCoroutine(ShowChallengeTutorial1WithDelay(delay, mb));
			}
			
		}

		public void CheckForChallenge2Tutorial(float delay){
			// Runs at most once. It saves its done flag and sends the analytics event before the
			// tutorial appears.
			if(PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialChallenge2Done) != 1)
			{
				touchBlocker.SetActive(true);
				PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialChallenge2Done, 1);
				dontShowLevelPopupAutomatically = true;
				MGF.analytics.TrackEvent(MobileGameFramework.Analytics.AnalyticsHandlerAdjust.CHALLENGE_TUTORIAL_COMPLETE);
				StartCoroutine(ShowChallengeTutorial2WithDelay(delay));
			}
		}

		void ShowChallengeTutorial1(LevelDot levelDot)
		{
			// The marker Animator is stopped, and touches blocked by CheckForChallenge1Tutorial
			// are released 0.25 s after the holders start fading in.
			playerPositionMarkerContent.GetComponent<Animator>().enabled = false;
			tutorialHolder2.SetActive (MobileGameFramework.CurrentPlatform.instance.device == MobileGameFramework.CurrentPlatform.TABLET);


			tutorialHolderLarge2.SetActive(MobileGameFramework.CurrentPlatform.instance.device != MobileGameFramework.CurrentPlatform.TABLET);
			
			ColorTool.SetAlpha(tutorialHolderLarge2, 0);
			RCTween.FadeIn(tutorialHolderLarge2, 0.25f, 0, "linear", 1);
			RCTweenObject rcTweenObject = new RCTweenObject(tutorialHolderLarge2.transform.position.x, tutorialHolderLarge2.transform.position.y, tutorialHolderLarge2.transform.position.z, 0.25f, 0, RCTween.EaseType_easeInOutQuad, false);
			tutorialHolderLarge2.transform.Translate(0, 0.5f, 0);
			RCTween.MoveTo(tutorialHolderLarge2, rcTweenObject);
			
			ColorTool.SetAlpha(tutorialHolder2, 0);
			RCTween.FadeIn(tutorialHolder2, 0.25f, 0, "linear", 1);
			RCTweenObject rcTweenObject1 = new RCTweenObject(tutorialHolder2.transform.position.x, tutorialHolder2.transform.position.y, tutorialHolder2.transform.position.z, 0.25f, 0, RCTween.EaseType_easeInOutQuad, false);
			tutorialHolder2.transform.Translate(0, 0.5f, 0);
			RCTween.MoveTo(tutorialHolder2, rcTweenObject1);

			levelDot.ShowTutorialArrowChallenge();
			
			StartCoroutine(RemoveTouchBlocker(0.25f));
		}

		void ShowChallengeTutorial2()
		{
			// Same fade and slide pattern as the other tutorials, plus an arrow that only fades.
			tutorialHolder3.SetActive (MobileGameFramework.CurrentPlatform.instance.device == MobileGameFramework.CurrentPlatform.TABLET);

			tutorialHolderLarge3.SetActive(MobileGameFramework.CurrentPlatform.instance.device != MobileGameFramework.CurrentPlatform.TABLET);
			

			tutorialArrow2.SetActive(true);
			
			ColorTool.SetAlpha(tutorialArrow2, 0);
			RCTween.FadeIn(tutorialArrow2, 0.25f, 0, "linear", 1);
			
			ColorTool.SetAlpha(tutorialHolderLarge3, 0);
			RCTween.FadeIn(tutorialHolderLarge3, 0.25f, 0, "linear", 1);
			RCTweenObject rcTweenObject = new RCTweenObject(tutorialHolderLarge3.transform.position.x, tutorialHolderLarge3.transform.position.y, tutorialHolderLarge3.transform.position.z, 0.25f, 0, RCTween.EaseType_easeInOutQuad, false);
			tutorialHolderLarge3.transform.Translate(0, 0.5f, 0);
			RCTween.MoveTo(tutorialHolderLarge3, rcTweenObject);
			
			ColorTool.SetAlpha(tutorialHolder3, 0);
			RCTween.FadeIn(tutorialHolder3, 0.25f, 0, "linear", 1);
			RCTweenObject rcTweenObject1 = new RCTweenObject(tutorialHolder3.transform.position.x, tutorialHolder3.transform.position.y, tutorialHolder3.transform.position.z, 0.25f, 0, RCTween.EaseType_easeInOutQuad, false);
			tutorialHolder3.transform.Translate(0, 0.5f, 0);
			RCTween.MoveTo(tutorialHolder3, rcTweenObject1);
			
			StartCoroutine(RemoveTouchBlocker(0.25f));
		}

		public void HideChallengeTutorial2()
		{
			tutorialHolder3.SetActive(false);
			tutorialHolderLarge3.SetActive(false);
			tutorialArrow2.SetActive(false);
		}

		public void ShowBonusMapTutorial()
		{
			// The inner Holder is set to zero scale first, so ScaleIn grows it over 0.5 s.
			tutorialBonusPopup.SetActive(true);
			tutorialBonusPopup.transform.Find("Holder").localScale = new Vector3(0,0,0);
			RCTween.ScaleIn(tutorialBonusPopup.transform.Find("Holder").gameObject, 0.5f, 0f, RCTween.EaseType_easeOutBack);
		}

		public void HideBonusMapTutorial(){
			tutorialBonusPopup.SetActive(false);
		}
		
		public void RateUsClosed()
		{
		}
		
		
		public void OpenCoinShop(bool showLoadingScreen = true)
		{
			touchBlocker.SetActive(true);
			StartCoroutine(RemoveTouchBlocker(0.5f));

			GlobalStoreHandler.instance.ShowMainShop(UpdateCoins);
			if(showLoadingScreen)
				GlobalStoreHandler.instance.ShowLoader();
		}
		
		public void NextMapButtonPressed(string mapName)
		{
			// Sets the direction flag before loading, so the next part centers on its first dot.
			nextButtonWasPressed = true;
			
			SwitchMapButtonPressed(mapName);
		}
		
		public void BackMapButtonPressed(string mapName)
		{
			backButtonWasPressed = true;
			
			SwitchMapButtonPressed(mapName);
		}
		
		/// <summary>
		/// Common path for changing map part. It blocks the travel buttons and touches, marks the
		/// reload so the music keeps playing, and fades into the named scene.
		/// </summary>
		public void SwitchMapButtonPressed(string mapName)
		{
			levelSelectionIsLoading = true;

			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			
			mapReloaded = true;
			
			fader.FadeIn(0.5f, mapName);
			musicLoopVolume = 1.0f;
			
			touchBlocker.SetActive(true);
		}

		/// <summary>
		/// Finds the scene for a level ID by stepping through blocks of 180. ID 200 misses 1–180 at
		/// index 0 and falls in 181–360 at index 1, so the result is LevelSelection_Map_Part2. IDs
		/// above bonusIDOffset return mapSceneNames[2].
		/// </summary>
		private string GetMapPartIdOfLevelId(int levelID){
			if(levelID > ChallengeHandler.bonusIDOffset){
				return mapSceneNames[2];
			}else {
			
				int index = 0;  

				int min = 1;   
				int max = (LevelSelection.levelsPerTrack * LevelSelection.tracksPerMapPart); 
				while(true){
					min = index*(LevelSelection.levelsPerTrack * LevelSelection.tracksPerMapPart) + 1;
					max = (index+1)*(LevelSelection.levelsPerTrack * LevelSelection.tracksPerMapPart); 
					if(levelID>= min && levelID<=max){
						return mapSceneNames[index];
					}
					index++;
				}
			}
		}

		public void TravelLeftButtonPressed()
		{

			SoundManager.instance.PlaySound(SoundManager.snd_button1);

			// In a bonus scene, or when the saved dot is in this scene, the map scrolls to the
			// current dot. Otherwise the part holding the saved dot is loaded.
			if(SceneManager.GetActiveScene().name.Contains("Bonus")){
			}
			else 
			if(GetMapPartIdOfLevelId(PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot)) != SceneManager.GetActiveScene().name)
			{
				SwitchMapButtonPressed(GetMapPartIdOfLevelId(PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot)));
				return;
			}

			CenterLevelDot(currentActiveLevelDot, true);
		}
		
		public void TravelRightButtonPressed()
		{
			SoundManager.instance.PlaySound(SoundManager.snd_button1);

			// Same rule as TravelLeftButtonPressed.
			if(SceneManager.GetActiveScene().name.Contains("Bonus")){
			}
			else 
			if(GetMapPartIdOfLevelId(PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot)) != SceneManager.GetActiveScene().name)
			{
				SwitchMapButtonPressed(GetMapPartIdOfLevelId(PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot)));
				return;
			}

			CenterLevelDot(currentActiveLevelDot, true);

		}
		

		
		public void CoinShopButtonPressed()
		{
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			touchBlocker.SetActive(true);
			StartCoroutine(RemoveTouchBlocker(0.5f));
			GlobalStoreHandler.instance.ShowMainShop(UpdateCoins);
		}

        public void HorseshoeShopButtonPressed()
        {
            SoundManager.instance.PlaySound(SoundManager.snd_button1);
            touchBlocker.SetActive(true);
            StartCoroutine(RemoveTouchBlocker(0.5f));
            // The two extra arguments to ShowMainShop pick a different opening state from the coin
            // shop.
            GlobalStoreHandler.instance.ShowMainShop(UpdateCoins, false, true);
        }
		
		public void MenuButtonPressed()
		{
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			optionsPopup.Show();

		}
		
		public void DownloadPanelPressed()
		{
		}
		
		public void ClaimGiftButtonPressed()
		{
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			touchBlocker.SetActive(true);
			StartCoroutine(RemoveTouchBlocker(0.5f));
			GlobalStoreHandler.instance.ShowMainShop(UpdateCoins);
		}
		
		public void AchievementsButtonPressed()
		{
			SoundManager.instance.PlaySound(SoundManager.snd_button1);

			// Without an authenticated social user, a login is requested and the hall of fame
			// opens from its callback.
			if (Social.Active.localUser.authenticated)
			{
				hallOfFamePopup.Show();
			}
			else
			{
				MGF.achievements.Login(PlayerLoggedIn);
			}
		}
		
		void PlayerLoggedIn()
		{
			hallOfFamePopup.Show();
		}

		public void StarterPackButtonPressed()
		{
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			OpenStarterPackPopup();
		}

		public void HolidayPackButtonPressed(){
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			OpenHolidayPackPopup();
		}

		public void WeekendPackButtonPressed(){
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			OpenWeekendPackPopup();
		}
			
		public void SubscriptionButtonPressed(){
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			// The popup is chosen by the stored subscription flag, not by the live check used in
			// Update.
			if(PlayerPrefs.GetInt(PlayerPrefsKeys.SubIsActive) == 1){
				GlobalStoreHandler.instance.ShowSubscriptionRewardsPopup();
			}else{
				GlobalStoreHandler.instance.ShowSubscriptionPromoPopup();
			}
		}

        public void ShowGetCoinsLabel(int amount, Vector3 position, bool playSound = true)
        {
            // Coins are credited and saved through AddCoins before any visuals. Ten coin icons and
            // a label are then spawned on uiCanvas, with the given position used as local canvas
            // coordinates.
            AddCoins(amount);
			if (playSound)
				SoundManager.instance.PlaySound(SoundManager.snd_coins);

			Vector3 spawnPos = WorldToCanvasPosition(uiCanvas.GetComponent<RectTransform>(), Camera.main, position);
			spawnPos = position;
			
			for(int i = 0; i < 10; i++)
			{
				GameObject coinGO = Instantiate(coinPrefab, spawnPos, Quaternion.identity, uiCanvas.transform);
				coinGO.GetComponent<RectTransform>().localPosition = spawnPos;
			}

            GameObject popupGO = Instantiate(addCoinsLabelPrefab, spawnPos, Quaternion.identity, uiCanvas.transform);
			popupGO.GetComponent<RectTransform>().localPosition = spawnPos;
            popupGO.GetComponent<AddCoinsLabel>().coinsAmount = amount;
        }

/// <summary>
/// With a centered pivot, a point in the middle of the view maps to (0, 0): (0.5, 0.5) × (1100,
/// 500) = (550, 250), minus (550, 250).
/// </summary>
public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position) {
    //Vector position (percentage from 0 to 1) considering camera size.
    //For example (0,0) is lower left, middle is (0.5,0.5)
    Vector2 canvasPosition = camera.WorldToViewportPoint(position);

    //Calculate position considering our percentage, using our canvas size
    //So if canvas size is (1100,500), and percentage is (0.5,0.5), current value will be (550,250)
    canvasPosition.x *= canvas.sizeDelta.x;
    canvasPosition.y *= canvas.sizeDelta.y;

    //The result is ready, but, this result is correct if canvas recttransform pivot is 0,0 - left lower corner.
    //If the pivot is different, the result is shifted by the pivot offset.
    canvasPosition.x -= canvas.sizeDelta.x * canvas.pivot.x;
    canvasPosition.y -= canvas.sizeDelta.y * canvas.pivot.y;

    return canvasPosition;
}

        /// <summary>
        /// Animates the counter, adds to the stored total, then saves.
        /// </summary>
        public void AddCoins(int amount) {
		coinCounter.AddCoins(amount, 1f, 0.5f);
		UserData.AddCoins(amount);
		UserData.SavePlayerProgress();
		}

		/// <summary>
		/// Only animates the counter and saves; the stored total is not changed here.
		/// </summary>
		public void AddCoinsToCoinCounter(int amount){
			coinCounter.AddCoins(amount, 1f, 0.5f, true);
			UserData.SavePlayerProgress();
		}

		public void RemoveCoins(int amount)
		{
			coinCounter.RemoveCoins(amount);
		}

        public void CreateCoins(int coinIconAmount, Vector3 position)
        {
            // Each icon waits a random 0–1 s, so the coins appear staggered.
            for (int i = 0; i < coinIconAmount; i++)
            {
                StartCoroutine(CreateCoinWithDelay(UnityEngine.Random.Range(0f, 1f), position));
            }
        }

        IEnumerator CreateCoinWithDelay(float delay, Vector3 position)
        {
            yield return new WaitForSeconds(delay);

            Vector3 startPos = new Vector3(0, 0, 0);
            GameObject coinGO = Instantiate(coinPrefab, startPos, Quaternion.identity, itemIconCanvas.transform);
			// The world position is converted to itemIconCanvas coordinates and jittered by up to
			// ±100 in x and ±40 in y. Each coin then flies to the object named CoinTargetPosition
			// with no spread or end delay.
			Vector2 transformedPos = WorldToCanvasPosition(itemIconCanvas.GetComponent<RectTransform>(), Camera.main, position);
            startPos.x = transformedPos.x + UnityEngine.Random.Range(-100f, 100f);
            startPos.y = transformedPos.y + UnityEngine.Random.Range(-40f, 40f);
            coinGO.GetComponent<RectTransform>().anchoredPosition = startPos;
            coinGO.GetComponent<UICoin>().spread = 0f;
			coinGO.GetComponent<UICoin>().endDelay = 0f;
            coinGO.GetComponent<UICoin>().targetPosGOName = "CoinTargetPosition";
        }

		public void ShowGetTrophies(int amount, Vector3 position, bool playSound = true)
        {
			// Shifts x by how far the content has scrolled since Awake. With a start x of 0 and a
			// current x of -300, x moves by -300 before conversion to canvas space.
			position.x += Mathf.Abs(contentHolderStartPosX) - Mathf.Abs(mapPartContent.transform.position.x);
            Vector3 canvasPos = WorldToCanvasPosition(uiCanvas.GetComponent<RectTransform>(), Camera.main, position);


            for (int i = 0; i < amount; i++)
            {
                
                GameObject trophyGO = Instantiate(trophyPrefab, canvasPos, Quaternion.identity, uiCanvas.transform);
                trophyGO.GetComponent<RectTransform>().localPosition = canvasPos;
            }

            StartCoroutine(CheckForChallengeAchievements());
        }

        /// <summary>
        /// Trophy achievements are updated 1 s after the trophy icons spawn.
        /// </summary>
        IEnumerator CheckForChallengeAchievements()
        {
            yield return new WaitForSeconds(1f);
            TrophiesAchievements.UpdateTrophiesAchievement();
        }

        /// <summary>
        /// Same linear search as GetLevelDotByID, but without the bonus ID shift, so bonus callers
        /// must pass the full ID.
        /// </summary>
        public LevelDot GetModuleButtonWithID(int id)
        {
            foreach (LevelDot mb in levelDots)
            {
                if (mb.ID == id)
                {

                    return mb;
                }
            }

            return null;
        }

		
		public void DailyRewardButtonPressed()
		{
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			ShowDailyRewardPopup();
		}

		public void ShowDailyRewardPopup()
		{
			loginRewardPopup.Show(UpdateCoins);
		}
		
		/// <summary>
		/// Opens the reward popup after the delay and plays the purse sound with it.
		/// </summary>
		IEnumerator ShowShowDailyRewardPopupWithDelay(float delay)
		{
			yield return new WaitForSeconds(delay);
			ShowDailyRewardPopup();
			SoundManager.instance.PlaySound(SoundManager.snd_get_purse);
		}

		/// <summary>
		/// True when either the daily or the weekly claim countdown, measured from the stored
		/// last-claim times, has run out.
		/// </summary>
		bool JockeyClubClaimable(){
			if(CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.SubscriptionDailyLastClaimed, 86000) <= 0 || CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.SubscriptionWeeklyLastClaimed, 602000) <= 0){
				return true;
			}

			return false;
		}
}
