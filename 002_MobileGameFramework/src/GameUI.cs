/*
 * Drives the in-level interface of a card game. It handles the buttons for rewind, five extra
 * cards, power-ups, sprint, wildcard, shops and menu, plus the Android back key. It mirrors
 * GameCore state into medals, counters and coin text, and runs the scripted tutorial steps.
 * GameCore is looked up by name in Start, and the two call each other: this class asks it to
 * rewind, add cards or toggle input, and it calls back here for medals, streaks, game over and
 * popups. Most popups and shops opened here disable board input first, and PopupClosed chains
 * queued popups before input comes back. Persistent progress sits in UserData and PlayerPrefs
 * flags, while per-level purchase counters are fields reset in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Random=UnityEngine.Random;
using Facebook.Unity;
using MobileGameFramework;
using MobileGameFramework.Analytics;

/// <summary>
/// Public fields are scene references assigned on the component; the public methods are entry
/// points for GameCore or UI events, and the private ones are helpers and coroutines.
/// </summary>
public class GameUI : MonoBehaviour {

    /// <summary>
    /// Static, so it keeps its value across scene loads; ShowGameOverPopup sets it to true and
    /// nothing here resets it.
    /// </summary>
    public static bool finishedALevelThisSession = false;

    public Button rewindButton;
    public Button addCardsButton;
    public Button endLevelButton1;
    public Button endLevelButton2;
    public Text cardsTillNextMedalText;
    public TextMeshProUGUI cardsInStockText;
    public Text coinsTotalText;
    public TextMeshProUGUI priceForRewindText;
    public TextMeshProUGUI priceForExtraCardsText;
    public Text remainingExtraStockCardText;
    public GameObject goldMedalBig;
    public GameObject silverMedalBig;
    public GameObject bronceMedalBig;
    public GameObject cardMedalHolder;
    public GameObject goldMedalSmall;
    public GameObject silverMedalSmall;
    public GameObject bronceMedalSmall;
    public GameObject stockCardCounter;
    public GameObject totalCoinsIcon;
    public GameObject medalStartPosition;
    public PowerUpIcon[] powerUpIcons;
    public PowerUpPanel powerUpPanel;
    public GameObject AddCoinsLabelPrefab;
    public GameObject CoinPrefab;
    public GameObject HorseshoeSilverPrefab;
    public GameObject HorseshoeGoldPrefab;
    public GameObject SprintPrefab;
    public GameObject CardBlurPrefab;
    public GameObject OverlayCanvas;
    public StreakPanel streakPanel;
    public GameObject EndGamePanel;
    public GameOverPopup gameOverPopup;
    public GameMenu gameMenu;
    public GameObject fader;
    public GameObject horseMedalImage1;
    public GameObject horseMedalImage2;
    public GameObject streakParticles3;
    public GameObject streakParticles4;
    public GameObject tutorialArrowMedal;
    public GameObject tutorialArrowRewind;
    public GameObject tutorialArrowPowerups;
    public GameObject tutorialArrowStack;
    public GameObject tutorialArrowCard1;
    public GameObject tutorialArrowCard2;
    public GameObject tutorialArrowDailyReward;
    public GameObject tutorialArrowSprint;
    public GameObject tutorialInfoBanner;
    public GameObject tutorialInfoBannerLarge;
    public GameObject tutorialFader;
    public TextMeshProUGUI tutorialInfoText;
    public TextMeshProUGUI tutorialInfoTextLarge;
    public GameObject rewindPricePanel;
    public GameObject powerupButton;
    public GameObject powerupIconPanel;
    public GameObject touchBlocker;
    public CoinCounter coinCounter;
    public GiftReminderPopup giftReminderPopup;
    public QuitWarningPopup quitWarningPopup;
    public LoginRewardPopup loginRewardPopup;
    public Button dailyRewardButton;
    public GameObject BackgroundImage;
    public RefillPopup refillPopup;
    public ChallengePopup challengePopup;
    public GameLostPopup gameLostPopup;
    public GameObject rewindCoinIcon;
    public GameObject rewindItemIcon;
    public GameObject moreCardsCoinButton;
    public GameObject moreCardsItemButton;
    public SpecialItemButton sprintButton;
    public SpecialItemButton wildcardButton;
    public Text remainingSprints;

    /// <summary>
    /// True from ShowTutorialRewind until the next rewind press calls RewindTutorialDone.
    /// </summary>
    public bool waitingForTutorialRewind { get; private set; }

    /// <summary>
    /// True while the daily-reward tutorial waits for HorseIconPressed.
    /// </summary>
    public bool waitingForTutorialDailyReward { get; private set; }

    /// <summary>
    /// True during the power-up tutorial; ShowOverlay passes it to powerUpPanel.Show, and the first
    /// CardMatched call clears it.
    /// </summary>
    public bool isPowerupTutorial { get; private set; }

    /// <summary>
    /// Found by scene object name in Start, so anything that calls into it must run after Start.
    /// </summary>
    private GameCore gameCore;
    /// <summary>
    /// Number of coin-paid rewinds this level. It indexes both the price table in GetRewindPrice
    /// and the analytics bucket; purchased and free tutorial rewinds don't advance it.
    /// </summary>
    private int rewindButtonPressedAmount;
    /// <summary>
    /// Same role for the +5 cards purchase: coin purchases advance it, consumed purchased items
    /// don't.
    /// </summary>
    private int extraCardsPurchaseAmount;
    /// <summary>
    /// Medal index last passed to ChangePlayersMedal; 0 selects endLevelButton1, and any other
    /// value selects endLevelButton2.
    /// </summary>
    private int currPlayerMedalID;
    private int coinsToAddForAnimation;
    private int coinsPerAnimationUpdate = 4;
    private float coinTickerTimeCounter;
    private int coinAmount;
    /// <summary>
    /// On-screen and parked positions of the end-game panel, both captured in Start; the parked one
    /// is 200 units lower.
    /// </summary>
    private Vector3 EndGamePanelInPos;
    private Vector3 EndGamePanelOutPos;
    /// <summary>
    /// Localised once when the component is created. The indices are fixed by the Show* tutorial
    /// methods: 0 tap card, 1/9 medals for tablet/phone, 2 stack, 3/8 power-ups for tablet/phone, 4
    /// rewind, 5 extra cards, 6 wrong card, 7 second power-up step, 10 daily reward, 11 sprint.
    /// Entries 8 and 9 turn literal backslash-n pairs into real line breaks.
    /// </summary>
    private string[] tutorialTexts = new string[]{I2.Loc.LocalizationManager.GetTranslation("tutorial_text_tapCard"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_clearMore1"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_tapStack"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_freeCoins1"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_missedCard"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_plus5"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_playCards"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_freeHorseshoes"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_freeCoins2").Replace("\\n", "\n"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_clearMore2").Replace("\\n", "\n"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_loginRewards"), I2.Loc.LocalizationManager.GetTranslation("tutorial_text_sprint")};
    /// <summary>
    /// Suppresses the number bounce on the first UpdateMedals call, which only writes the starting
    /// count.
    /// </summary>
    private bool isFirstMedalUpdate = true;
    /// <summary>
    /// Set by EndGameButtonPressed; the coin-shop and menu handlers check it and do nothing once
    /// the player has ended the level.
    /// </summary>
    public bool gameEnded;
    /// <summary>
    /// Count shown beside the stock by AddRemainingExtraCards. It only grows:
    /// RemoveRemainingExtraCards clears the text but not this counter.
    /// </summary>
    private int remainingExtraStockCardsCounter;
    /// <summary>
    /// Stack arrow's layout position taken in Start. ShowTutorialStack moves the arrow, and
    /// ShowTutorialExtraCards puts it back here.
    /// </summary>
    private Vector2 tutorialArrowStackStartPos;
    /// <summary>
    /// Taken from the sprint button rather than from the arrow; ShowTutorialSprint offsets it to
    /// place the arrow above the button.
    /// </summary>
    private Vector2 tutorialArrowSprintStartPos;
    private bool waitingForTutorialPowerup;
    /// <summary>
    /// Handle to the pending five-second streak stop, so a newer streak can cancel it and start a
    /// fresh one.
    /// </summary>
    private IEnumerator stopStreakAnimationMethod;
    private bool streakAnimationPlaying;
    /// <summary>
    /// Set by the rewind tutorial. It makes GetRewindPrice return -1, which the rewind code treats
    /// as free.
    /// </summary>
    private bool userGetsFreeRewind;
    /// <summary>
    /// Handle to the pending delayed HideTutorial; new banners and new hides cancel it before
    /// scheduling another.
    /// </summary>
    private IEnumerator hideTutorialMethod;
    /// <summary>
    /// Stops one Escape press from opening the menu twice, and stops an Escape already held at
    /// scene start from counting.
    /// </summary>
    private bool backButtonDown;
    /// <summary>
    /// Time the current banner appeared; HideTutorial keeps banners up at least 3 seconds after it.
    /// Before the first banner it holds DateTime's default value, so early hides act at once.
    /// </summary>
    private DateTime tutorialMessageShown;
    /// <summary>
    /// Queued-popup flags, set in CardAnimationDone and consumed by PopupClosed. When both are set,
    /// the challenge popup opens first and the refill popup opens after it closes.
    /// </summary>
    private bool showRefillPopup;
    private bool showChallengePopup;
    /// <summary>
    /// Bonus levels are those whose ID is at or above ChallengeHandler.bonusIDOffset.
    /// </summary>
    private bool isBonusRound;

    /// <summary>
    /// Activates the four popups and shows the options popup before anything else runs; Start hides
    /// all of them again. Activating an object is what makes Unity run Awake on its components.
    /// </summary>
    private void Awake()
    {
        fader.SetActive(true);

        loginRewardPopup.gameObject.SetActive(true);
        refillPopup.gameObject.SetActive(true);
        challengePopup.gameObject.SetActive(true);
        gameLostPopup.gameObject.SetActive(true);

    	gameMenu.OptionsPopup.Show();

    }

    private void Start()
    {
        // On large screens the medal holder sits 15 units lower.
        if(IPhoneXResize.IsLargeScreen())
        {
            cardMedalHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(cardMedalHolder.GetComponent<RectTransform>().anchoredPosition.x, cardMedalHolder.GetComponent<RectTransform>().anchoredPosition.y - 15);
        }
        gameMenu.OptionsPopup.Hide();
        // Must come before HideOverlay and UpdateRewindButton below, because both call into
        // gameCore.
        gameCore = GameObject.Find("GameCore").GetComponent<GameCore>();

        loginRewardPopup.gameObject.SetActive(false);
        refillPopup.gameObject.SetActive(false);
        challengePopup.gameObject.SetActive(false);
        gameLostPopup.gameObject.SetActive(false);
        // HideOverlay also enables GameCore input; ActivateTouchBlocker at the end of Start
        // disables it again.
        HideOverlay();

        // Per-level counters start at zero, so rewind and extra-card prices begin at the first
        // tier on every level.
        coinAmount = UserData.coins;
        rewindButtonPressedAmount = 0;
        extraCardsPurchaseAmount = 0;
        currPlayerMedalID = 0;
        coinsToAddForAnimation = 0;
        coinTickerTimeCounter = 0f;
        remainingExtraStockCardsCounter = 0;
        remainingExtraStockCardText.text = string.Empty;
        userGetsFreeRewind = false;

        horseMedalImage2.SetActive(false);

        tutorialFader.SetActive(false);
        // Captured before any tutorial step moves the arrows.
        tutorialArrowStackStartPos = tutorialArrowStack.GetComponent<RectTransform>().anchoredPosition;
        tutorialArrowSprintStartPos = sprintButton.GetComponent<RectTransform>().anchoredPosition;

        endLevelButton1.gameObject.SetActive(false);
        endLevelButton2.gameObject.SetActive(false);

        HideTutorial();
        HideCardArrows();

        if (GameCore.levelID < ChallengeHandler.bonusIDOffset)
        {
            isBonusRound = false;
        }
        else
        {
            isBonusRound = true;
        }

        // Big medals start invisible at scale zero; ChangePlayersMedal scales them in.
        bronceMedalBig.transform.localScale = new Vector3(0f, 0f, 0f);
        silverMedalBig.transform.localScale = new Vector3(0f, 0f, 0f);
        goldMedalBig.transform.localScale = new Vector3(0f, 0f, 0f);

        // Both positions are copied from the panel's layout, then the panel is parked out of view
        // until ShowGameOverInterface.
        EndGamePanelInPos = EndGamePanel.GetComponent<RectTransform>().localPosition;
        EndGamePanelOutPos = EndGamePanel.GetComponent<RectTransform>().localPosition;
        EndGamePanelOutPos.y -= 200.0f;
        EndGamePanel.GetComponent<RectTransform>().localPosition = EndGamePanelOutPos;

        UpdateRewindButton();

        HideGameOverInterface();

        gameOverPopup.Hide();

        // If Escape is already held when the level loads, LateUpdate ignores it until it is
        // released.
        backButtonDown = Input.GetKey(KeyCode.Escape);

        /// Prepare background image /////////////

        // Note that ODR versions need loading via code, currently
        GameObject map1BackgroundODR = GameObject.Find("Map1BackgroundImageHolderODR");
        GameObject map2BackgroundODR = GameObject.Find("Map2BackgroundImageHolderODR");
        GameObject map3BackgroundODR = GameObject.Find("Map3BackgroundImageHolderODR");
        GameObject mapBonusBackgroundODR = GameObject.Find("MapBonusBackgroundImageHolderODR");

        GameObject map1BackgroundLOCAL = GameObject.Find("Map1BackgroundImageHolderLocal");
        GameObject map2BackgroundLOCAL = GameObject.Find("Map2BackgroundImageHolderLocal");
        GameObject map3BackgroundLOCAL = GameObject.Find("Map3BackgroundImageHolderLocal");
        GameObject mapBonusBackgroundLOCAL = GameObject.Find("MapBonusBackgroundImageHolderLocal");
        // The ODR holders may be absent from the scene. In that case selection falls back to the
        // matching local holder, and an error is logged below.
        int backgroundLevelID = GameCore.levelID;

        if (isBonusRound)
        {
            // Bonus level IDs are shifted back so they walk the same image sequence, starting
            // again from 1.
            backgroundLevelID -= ChallengeHandler.bonusIDOffset;
        }


        // Level IDs count from 1 here: levels 1–3 give image 0 and 4–6 give image 1. For level 7,
        // 7/3 = 2 and 7 % 3 = 1, so the index stays 2. For level 6, 6/3 = 2 but 6 % 3 = 0, so it
        // drops to 1.
        int backgroundImageIndex = backgroundLevelID / 3; //3 levels per background image
        if (backgroundLevelID % 3 == 0)
        {
            backgroundImageIndex -= 1;
        }

        // Example: level 181 gives image index 60, which makes mapNumber 1 and the index inside
        // that map 0. Level 180 gives index 59 in map 0.
        int mapNumber = backgroundImageIndex / 60; //60 images per map
        backgroundImageIndex = backgroundImageIndex - mapNumber * 60;

        // Indices 0, 6, 12 and so on within each map take the local holder even when the ODR one
        // exists. Levels 1–3 and 19–21 are examples.
        bool useLocalSprites = false;

        //for every 6 background images use the local ones for better visibility
        if (backgroundImageIndex % 6 == 0)
        {
            useLocalSprites = true;
        }

        GameObject mapBackgroundImageHolder = null;

        // Bonus rounds always use the bonus holder, whatever mapNumber works out to.
        if(isBonusRound)
        {
            if (mapBonusBackgroundODR != null && !useLocalSprites)
            {
                mapBackgroundImageHolder = mapBonusBackgroundODR;
            }
            else
            {
                mapBackgroundImageHolder = mapBonusBackgroundLOCAL;
            }
        }
        else if (mapNumber == 0)
        {
            if (map1BackgroundODR != null && !useLocalSprites)
            {
                mapBackgroundImageHolder = map1BackgroundODR;
            } else {
                mapBackgroundImageHolder = map1BackgroundLOCAL;
            }
            
        } else if (mapNumber == 1)
        {

            if (map2BackgroundODR != null && !useLocalSprites)
            {
                mapBackgroundImageHolder = map2BackgroundODR;
            }
            else
            {
                mapBackgroundImageHolder = map2BackgroundLOCAL;
            }

        } else if (mapNumber == 2)
        {
            if (map3BackgroundODR != null && !useLocalSprites)
            {
                mapBackgroundImageHolder = map3BackgroundODR;
            }
            else
            {
                mapBackgroundImageHolder = map3BackgroundLOCAL;
            }
        }

        // These checks only log; the selection above has already fallen back to the local holders.
        if (map1BackgroundODR == null)
        {
            Debug.LogError("Add 'map1BackgroundImageHolderODR' to the scene!");
        }
        if (map2BackgroundODR == null)
        {
            Debug.LogError("Add 'map2BackgroundImageHolderODR' to the scene!");
        }
        if (map3BackgroundODR == null)
        {
            Debug.LogError("Add 'map3BackgroundImageHolderODR' to the scene!");
        }

        if (mapBonusBackgroundODR == null)
        {
            Debug.LogError("Add 'mapBonusBackgroundImageHolderODR' to the scene!");
        }

        // The chosen holder's images array has to cover the index range 0–59 that the arithmetic
        // above can produce.
        BackgroundImage.GetComponent<Image>().sprite = mapBackgroundImageHolder.GetComponent<BackgroundImages>().images[backgroundImageIndex];

        ///////////////////////////////////////////
        
        // Add touch block so you can't play before first animation has happened
        ActivateTouchBlocker();

        // Also fires for players past the tutorial, because TrackTutorialCompleted passes for
        // level IDs of 4 and above.
        TrackTutorialCompleted();
    }

    /// <summary>
    /// The visual blocker and GameCore.DisableInputs always go together; RemoveTouchBlocker undoes
    /// both.
    /// </summary>
    public void ActivateTouchBlocker()
    {
        touchBlocker.SetActive(true);
        gameCore.DisableInputs();
    }

    public void RemoveTouchBlocker()
    {
        touchBlocker.SetActive(false);
        gameCore.EnableInputs();
    }

    /// <summary>
    /// Used after buying extra cards, so input stays blocked while the new cards animate.
    /// </summary>
    private IEnumerator RemoveTouchBlockerWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        RemoveTouchBlocker();
    }

    /// <summary>
    /// Called when the opening card animation ends; returns true when a popup opened instead of
    /// play starting. The challenge popup wins if this non-bonus level already has 3 stars, the
    /// one-shot GameCore flag is set, and the level wasn't started from the challenge popup. A
    /// refill popup is queued when any horseshoe type 2–9 has a count of zero, but not before the
    /// power-up tutorial is done.
    /// </summary>
    public bool CardAnimationDone()
    {
        showChallengePopup = false;

        if (UserData.starsInModules.ContainsKey(GameCore.levelID))
        {
            if (UserData.starsInModules[GameCore.levelID] == 3 && !isBonusRound && GameCore.canShowChallengePopupAtStart && LevelSelection.levelStartedFromChallengePopup == false)
            {
                GameCore.canShowChallengePopupAtStart = false;
                showChallengePopup = true;
            }

            // Cleared only when the level already has a star entry.
            LevelSelection.levelStartedFromChallengePopup = false;
        }

        showRefillPopup = false;

        // Horseshoe IDs 2 to 9, the same eight that the power-up icons show.
        for (int h = 0; h < 8; h++)
        {
            if (UserData.GetNumberOfHorseShoes(2 + h) == 0)
            {
                showRefillPopup = true;
            }
        }

        if (PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialPowerupsDone) == 0)
        {
            showRefillPopup = false;
        }

        // Only the challenge flag is cleared here. showRefillPopup stays set, so PopupClosed opens
        // the refill popup once the challenge popup closes.
        if (showChallengePopup)
        {
            gameCore.DisableInputs();
            challengePopup.Show(GameCore.levelID, true);
            showChallengePopup = false;
            return true;
        }
        else if (showRefillPopup)
        {
            ShowRefillPopup(true);
            return true;
        }
        else
        {
            return false;
        }
        
    }

    /// <summary>
    /// Hides the blocker visual but leaves GameCore input disabled while the popup is open.
    /// </summary>
    public void ShowChallengePopup(bool challengeJustFinished = false, bool showFaderAnimation = false)
    {
        gameCore.DisableInputs();
        touchBlocker.SetActive(false);
        challengePopup.Show(GameCore.levelID, showFaderAnimation, challengeJustFinished);
    }

    private void ShowRefillPopup(bool showFaderAnimation)
    {
        showRefillPopup = false;
        gameCore.DisableInputs();
        refillPopup.Show(GameCore.levelID, showFaderAnimation);
    }

    /// <summary>
    /// Icons are refreshed through a zero-delay coroutine, so the refresh happens on a later frame
    /// rather than inside this call.
    /// </summary>
    public void AddHorseshoe(int id)
    {
        UserData.AddHorseShoe(id);

        StartCoroutine(UpdatePowerupsWithDelay(0.0f));
    }

    /// <summary>
    /// The last map scene gets an extra true argument on the fade. Input stays blocked from here
    /// on.
    /// </summary>
    public void LoadScene(string name)
    {
        ActivateTouchBlocker();

        if (name == LevelSelection.lastMapScene)
        {
            fader.GetComponent<Fader>().FadeIn(0.5f, name, true);
        }
        else
        {
            fader.GetComponent<Fader>().FadeIn(0.5f, name);
        }
        
    }

    public void SprintButtonPresssed()
    {
        sprintButton.SprintButtonPresssed();
    }
    
    public void WildcardButtonPressed()
    {
        wildcardButton.WildcardButtonPressed();
    }

    /// <summary>
    /// Goes ahead when the player can pay, holds a purchased rewind, or gets the tutorial rewind,
    /// whose price of -1 always passes the coin check. A purchased rewind is used only when the
    /// price is neither -1 nor 0. Otherwise GameCore rewinds with usePurchased false, and the coin
    /// counter advances unless this was the free tutorial rewind. Example: with no purchased
    /// rewinds, the first press costs rewind1, the counter becomes 1, and the button then shows
    /// rewind2.
    /// </summary>
    public void RewindButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        if (UserData.coins >= GetRewindPrice() || PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) > 0)
        {
            // ACHIEVEMENTS
            ConsumeablesAchievements.UpdateRewindsAchievements();

            // TRACK
            switch (rewindButtonPressedAmount)
            {
                // The analytics bucket follows the coin counter, so 5X covers the fifth press and
                // every one after it.
                case 0:
                    MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.REWIND_1X);
                    break;
                case 1:
                    MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.REWIND_2X);
                    break;
                case 2:
                    MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.REWIND_3X);
                    break;
                case 3:
                    MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.REWIND_4X);
                    break;
                default:
                    MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.REWIND_5X);
                    break;
            }

            bool usePurchased = false;
            // A price of -1 from the tutorial, or a price of 0, never consumes a purchased rewind.
            if (GetRewindPrice() != -1)
            {
                if (PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) > 0 && GetRewindPrice() != 0)
                {
                    usePurchased = true;
                }
                else
                {
                    usePurchased = false;
                }
            }

            gameCore.RewindLastMove(usePurchased);

            // The stored purchase count drops by one only on the path that told GameCore to use a
            // purchased rewind.
            if (usePurchased)
            {
                PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedRewinds, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) - 1);
            }
            else if (GetRewindPrice() != -1)
            {
                rewindButtonPressedAmount += 1;
            }
            

            // Handle tutorial
            if (waitingForTutorialRewind)
            {
                RewindTutorialDone();
            }

            // Refreshed after the counters change, so the label shows the next price or the
            // remaining items.
            UpdateRewindButton();
            wildcardButton.UpdateButtonText();
        }
        else
        {
            // Not affordable and no purchased rewinds: the shop opens instead.
            OpenCoinShop(false);
        }
    }

    /// <summary>
    /// Counter values 0–4 select rewind1 to rewind5, and 5 or more stays at rewind6. Returns -1
    /// only during the free tutorial rewind; UpdateRewindButton clamps that to 0 for display.
    /// </summary>
    public int GetRewindPrice()
    {
        if (userGetsFreeRewind)
        {
            return -1;
        }

        switch (rewindButtonPressedAmount)
        {
            case 0:
                return CoinAmounts.rewind1;
            case 1:
                return CoinAmounts.rewind2;
            case 2:
                return CoinAmounts.rewind3;
            case 3:
                return CoinAmounts.rewind4;
            case 4:
                return CoinAmounts.rewind5;
            default:
                return CoinAmounts.rewind6;
        }
    }

    /// <summary>
    /// Purchased items take priority over coins. Only the coin path charges GetMoreCardsPrice and
    /// advances the price tier, and either path adds five cards.
    /// </summary>
    public void MoreCardsButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        if (UserData.coins >= GetMoreCardsPrice() || PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) > 0)
        {
            // ACHIEVEMENTS
            ConsumeablesAchievements.UpdateAddFifeCardsAchievements();

            // Track
            switch (extraCardsPurchaseAmount)
            {
                case 0:
                    MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.EXTRA_CARDS_1X);
                    break;
                case 1:
                    MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.EXTRA_CARDS_2X);
                    break;
                case 2:
                    MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.EXTRA_CARDS_3X);
                    break;
                case 3:
                    MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.EXTRA_CARDS_4X);
                    break;
                default:
                    MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.EXTRA_CARDS_5X);
                    break;
            }

            if (PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) > 0)
            {
                PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) - 1);
            }
            else
            {
                gameCore.RemoveCoins(GetMoreCardsPrice());
                extraCardsPurchaseAmount += 1;
            }
            
            gameCore.AddExtraCards(5);

            // Clears the extra-cards tutorial arrow and banner, subject to HideTutorial's minimum
            // display time.
            HideTutorial();

            //remove touch blocker after card class has time to animate and update back
            ActivateTouchBlocker();
            StartCoroutine(RemoveTouchBlockerWithDelay(1.0f));
        }
        else
        {
            OpenCoinShop(false);
        }
    }

    /// <summary>
    /// Passes UpdateCoins as the popup's callback, and finishes the daily-reward tutorial if it was
    /// waiting for this press.
    /// </summary>
    public void HorseIconPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        gameCore.DisableInputs();
        loginRewardPopup.Show(UpdateCoins);
    
        if (waitingForTutorialDailyReward)
        {
            DailyRewardTutorialDone();
            HideTutorial();
        }
    }

    /// <summary>
    /// Counter values 0–3 select extraCards1 to extraCards4, and 4 or more stays at extraCards5.
    /// </summary>
    private int GetMoreCardsPrice()
    {
        switch (extraCardsPurchaseAmount)
        {
            case 0:
                return CoinAmounts.extraCards1;
            case 1:
                return CoinAmounts.extraCards2;
            case 2:
                return CoinAmounts.extraCards3;
            case 3:
                return CoinAmounts.extraCards4;
            default:
                return CoinAmounts.extraCards5;
        }
    }

    /// <summary>
    /// The touch blocker goes up on every press, but GameCore.PlayerEndsGame runs only on the
    /// first.
    /// </summary>
    public void EndGameButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        ActivateTouchBlocker();

        if (!gameEnded)
        {
            gameEnded = true;
            gameCore.PlayerEndsGame();
        }
    }

    public void AddCoinsButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        if (!gameEnded)
        {
            OpenCoinShop();
        }
    }

    public void MenuButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        if (!gameEnded)
        {
            gameCore.DisableInputs();
            gameMenu.Show();
        }
    }

    // Back button handling for Android
    private void LateUpdate()
    {
        // Opens the menu only on a fresh Escape press while no menu, power-up panel, shop, popup
        // or touch blocker is showing, so Back never opens the menu over another dialog.
        if (Input.GetKeyDown(KeyCode.Escape) && !backButtonDown)
        {
            if (!gameMenu.gameObject.activeSelf && !powerUpPanel.gameObject.activeSelf && !GlobalStoreHandler.instance.mainShop.gameObject.activeSelf && 
                !giftReminderPopup.gameObject.activeSelf && !gameOverPopup.gameObject.activeSelf && !touchBlocker.gameObject.activeSelf && 
                !quitWarningPopup.gameObject.activeSelf && !loginRewardPopup.gameObject.activeSelf && !refillPopup.gameObject.activeSelf && !challengePopup.gameObject.activeSelf)
            {
                backButtonDown = true;
                MenuButtonPressed();
            }
        }

        // Releasing the key re-arms the handler.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            backButtonDown = false;
        }
    }

    /// <summary>
    /// The given position is used directly as the blur's local position on the overlay canvas, and
    /// the rotation as its local Euler angles.
    /// </summary>
    public void AddCardBlur(Vector3 position, Vector3 rotation)
    {
        Vector3 posOnCanvas = WorldToCanvasPosition(OverlayCanvas.GetComponent<RectTransform>(), Camera.main, position);
        posOnCanvas = position;

        GameObject cardBlurGO = Instantiate(CardBlurPrefab, posOnCanvas, Quaternion.identity, OverlayCanvas.transform);
        cardBlurGO.GetComponent<RectTransform>().localPosition = posOnCanvas;
        cardBlurGO.transform.localEulerAngles = rotation;
    }

    /// <summary>
    /// One second is added to the caller's delay before the counter starts.
    /// </summary>
    public void AddCoins(int amount, float extraDelay = 0.0f)
    {
        coinCounter.AddCoins(amount, extraDelay + 1.0f, 0.7f, false);
    }

    public void RemoveCoins(int amount)
    {
        coinCounter.RemoveCoins(amount);
    }

    /// <summary>
    /// Spawns ten coins plus a label showing the amount. Coins from remaining stack cards each
    /// start after a random 0–0.5 s delay; the others appear at once.
    /// </summary>
    public void ShowGetCoinsLabel(int amount, Vector3 position, bool fromRemainingStackCards = false)
    {
        SoundManager.instance.PlaySound(SoundManager.snd_coins);
        Vector3 posOnCanvas = WorldToCanvasPosition(OverlayCanvas.GetComponent<RectTransform>(), Camera.main, position);
        posOnCanvas = position;

        for (int h = 0; h < 10; h++)
        {
            if (!fromRemainingStackCards)
            {
                GameObject coinGO = Instantiate(CoinPrefab, posOnCanvas, Quaternion.identity, OverlayCanvas.transform);
                coinGO.GetComponent<RectTransform>().localPosition = posOnCanvas;
            }
            else
            {
                StartCoroutine(CreateCoinWithDelay(Random.Range(0f, 0.5f), posOnCanvas));
            }
        }

        GameObject coinsLabelGO = Instantiate(AddCoinsLabelPrefab, posOnCanvas, Quaternion.identity, OverlayCanvas.transform);
        coinsLabelGO.GetComponent<RectTransform>().localPosition = posOnCanvas;
        coinsLabelGO.GetComponent<AddCoinsLabel>().coinsAmount = amount;

    }

    /// <summary>
    /// Coins made this way get zero spread and zero end delay.
    /// </summary>
    IEnumerator CreateCoinWithDelay(float delay, Vector3 startPos)
    {
        yield return new WaitForSeconds(delay);
        GameObject coinGO = Instantiate(CoinPrefab, startPos, Quaternion.identity, OverlayCanvas.transform);
        coinGO.GetComponent<RectTransform>().localPosition = startPos;
        coinGO.GetComponent<UICoin>().spread = 0f;
        coinGO.GetComponent<UICoin>().endDelay = 0f;
    }

    /// <summary>
    /// Adds one to the shown count and moves the text to the right end of the stock. The x is the
    /// stock's x plus stockCardsOffset for each card still in the stock, converted to canvas space,
    /// while the text keeps its own y.
    /// </summary>
    public void AddRemainingExtraCards()
    {
        remainingExtraStockCardsCounter += 1;

        LevelBuilder levelBuilder = gameCore.gameObject.GetComponent<LevelBuilder>();

        Vector3 stockPosition = levelBuilder.stockTransform.position;
        Vector3 inWorldPos = new Vector3(stockPosition.x + LevelBuilder.stockCardsOffset * gameCore.stock.Count, stockPosition.y, 0f);

        Vector2 posOnCanvas = WorldToCanvasPosition(GetComponent<RectTransform>(), Camera.main, inWorldPos);
        posOnCanvas.y = remainingExtraStockCardText.GetComponent<RectTransform>().anchoredPosition.y;
        remainingExtraStockCardText.GetComponent<RectTransform>().anchoredPosition = posOnCanvas;
        remainingExtraStockCardText.text = remainingExtraStockCardsCounter.ToString();
    }

    public void RemoveRemainingExtraCards()
    {
        remainingExtraStockCardText.text = string.Empty;
    }

    public void FadeStockCounter()
    {
        RCTween.FadeOut(stockCardCounter, 0.5f, 0.5f);
    }

    /// <summary>
    /// Called after each match. During the power-up tutorial, the first match ends it: the UI is
    /// restored, horseshoes are restocked, eight silver horseshoes appear after 1 s, the icons
    /// refresh after 3 s, and the second power-up banner shows.
    /// </summary>
    public void CardMatched()
    {
        if (isPowerupTutorial)
        {
            isPowerupTutorial = false;
            SetUIBackToNormal();
            UserData.RestockAllHorseshoes();
            StartCoroutine(ShowHorseshoeAnimationWithDelay(1.0f));
            StartCoroutine(UpdatePowerupsWithDelay(3.0f));
            ShowTutorialPowerups2();
        }

        // Runs only while endLevelButton1 is active and the sprint tutorial isn't done. The board
        // must hold more cards than the bronze target, but at most five more. With bronceCardsLeft
        // 10, board counts 11–15 pass, while 16 and 10 don't.
        if(endLevelButton1.gameObject.activeSelf && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialSprintDone) == 0 && gameCore.board.Count - 5 <= gameCore.levelConfiguration.bronceCardsLeft && gameCore.board.Count > gameCore.levelConfiguration.bronceCardsLeft)
        {
            CheckSprintTutorial();
        }
    }

    IEnumerator UpdatePowerupsWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        UpdatePowerups();
    }

    /// <summary>
    /// Streak coins appear 0.5 s after the panel.
    /// </summary>
    public void ShowSreak(int streak, int coins, bool doublerActive)
    {
        streakPanel.Show(streak, coins, doublerActive);
        StartCoroutine(CreateCoinsWithDelay(0.5f));
    }

    IEnumerator CreateCoinsWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        SoundManager.instance.PlaySound(SoundManager.snd_coins);
     
        // Needs an object named CoinStartPositionStreak in the scene.
        Vector3 startPos = GameObject.Find("CoinStartPositionStreak").GetComponent<RectTransform>().localPosition;

        for (int h = 0; h < 10; h++)
        {
            GameObject coinGO = Instantiate(CoinPrefab, startPos, Quaternion.identity, OverlayCanvas.transform);
            coinGO.GetComponent<RectTransform>().localPosition = startPos;
        }
    }

    /// <summary>
    /// Each call restarts the 5 s stop timer, so the effect lasts until five seconds pass without a
    /// new streak. On the call that starts the effect, streaks of 5–10 loop gallop tier 1, other
    /// values below 14 loop tier 2, and 14 or more loop tier 3. While the effect is already
    /// running, the sound switches only at exactly 5, 11 and 14, so the loop isn't restarted on
    /// every card. Sound is skipped while the sprint animation runs.
    /// </summary>
    public void ShowStreakAnimation(int streakNum)
    {
        if (stopStreakAnimationMethod != null)
        {
            StopCoroutine(stopStreakAnimationMethod);
        }

        stopStreakAnimationMethod = StopStreakAnimationWithDelay(5.0f);
        StartCoroutine(stopStreakAnimationMethod);

        if (!streakAnimationPlaying)
        {
            // animation properties
            horseMedalImage1.SetActive(false);
            horseMedalImage2.SetActive(true);
            horseMedalImage2.transform.localEulerAngles = new Vector3(0f, 0f, 16f);
            RCTweenObject rt = new RCTweenObject(0.0f, 0.0f, 0.0f, 0.5f, 0f, RCTween.EaseType_easeOutBack, true);
            RCTween.RotateTo(horseMedalImage2, rt);

            if (!SpecialItemButton.sprintAnimationActive)
            {
                // sound
                if (streakNum >= 5 && streakNum < 11) // Level 1
                {
                    SoundManager.instance.StopSound(SoundManager.snd_galloping2);
                    SoundManager.instance.StopSound(SoundManager.snd_galloping3);
                    SoundManager.instance.LoopSound(SoundManager.snd_galloping1);
                }
                else if (streakNum < 14) // Level 2
                {
                    SoundManager.instance.StopSound(SoundManager.snd_galloping1);
                    SoundManager.instance.StopSound(SoundManager.snd_galloping3);
                    SoundManager.instance.LoopSound(SoundManager.snd_galloping2);
                }
                else if (streakNum >= 14) // Level 3
                {
                    SoundManager.instance.StopSound(SoundManager.snd_galloping1);
                    SoundManager.instance.StopSound(SoundManager.snd_galloping2);
                    SoundManager.instance.LoopSound(SoundManager.snd_galloping3);
                }
            }
            
        }
        else
        {
            // sound
            if (!SpecialItemButton.sprintAnimationActive)
            {
                if (streakNum == 5) // Level 1
                {
                    SoundManager.instance.StopSound(SoundManager.snd_galloping2);
                    SoundManager.instance.StopSound(SoundManager.snd_galloping3);
                    SoundManager.instance.LoopSound(SoundManager.snd_galloping1);
                }
                else if (streakNum == 11) // Level 2
                {
                    SoundManager.instance.StopSound(SoundManager.snd_galloping1);
                    SoundManager.instance.StopSound(SoundManager.snd_galloping3);
                    SoundManager.instance.LoopSound(SoundManager.snd_galloping2);
                }
                else if (streakNum == 14) // Level 3
                {
                    SoundManager.instance.StopSound(SoundManager.snd_galloping1);
                    SoundManager.instance.StopSound(SoundManager.snd_galloping2);
                    SoundManager.instance.LoopSound(SoundManager.snd_galloping3);
                }
            }
 
        }

        streakAnimationPlaying = true;

        // Particles: none below 8, the first set for 8–10, both sets for 11–13. At 14 or more they
        // stay as they were.
        if (streakNum < 8)
        {
            streakParticles3.SetActive(false);
            streakParticles4.SetActive(false);
        }
        else if (streakNum < 11)
        {
            streakParticles3.SetActive(true);
            streakParticles4.SetActive(false);
        }
        else if (streakNum < 14)
        {
            streakParticles3.SetActive(true);
            streakParticles4.SetActive(true);

        }
    }

    private IEnumerator StopStreakAnimationWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        StopStreakAnimation();
    }

    /// <summary>
    /// Cancels the pending timer, stops all three gallop loops and swaps the horse images back. The
    /// settle wobble plays only if the effect was running.
    /// </summary>
    public void StopStreakAnimation()
    {
        if (stopStreakAnimationMethod != null)
        {
            StopCoroutine(stopStreakAnimationMethod);
        }

        // sound
        SoundManager.instance.StopSound(SoundManager.snd_galloping1);
        SoundManager.instance.StopSound(SoundManager.snd_galloping2);
        SoundManager.instance.StopSound(SoundManager.snd_galloping3);

        horseMedalImage1.SetActive(true);
        horseMedalImage2.SetActive(false);

        if (streakAnimationPlaying)
        {
            horseMedalImage1.transform.localEulerAngles = new Vector3(0f, 0f, -10f);
            RCTweenObject rt = new RCTweenObject(0.0f, 0.0f, 0.0f, 0.2f, 0f, RCTween.EaseType_easeOutQuad, true);
            RCTween.RotateTo(horseMedalImage1, rt);
        }

        streakAnimationPlaying = false;
    }

    public void ShowRewindButton()
    {
        UpdateRewindButton();
    }

    public void HideRewindButton()
    {
        rewindButton.interactable = false;
    }

    /// <summary>
    /// The label reads free when the price is 0 or -1, shows the purchased count when items remain,
    /// and otherwise shows the coin price with thousands separators (1500 shows as "1,500" in an
    /// English culture). Interactivity here comes from GameCore.RewindPossible, not from whether
    /// the player can afford it.
    /// </summary>
    private void UpdateRewindButton()
    {
        int price = GetRewindPrice();

        // A -1 from the tutorial becomes 0 here.
        price = Mathf.Max(price, 0); // If no price is set, get it free
        if (price == 0 || userGetsFreeRewind)
        {
            priceForRewindText.text = I2.Loc.LocalizationManager.GetTranslation("gameplay_text_rewindFree");
            rewindItemIcon.SetActive(false);
            rewindCoinIcon.SetActive(true);
        }
        else if (PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) > 0)
        {
            priceForRewindText.text = I2.Loc.LocalizationManager.GetTranslation("gameplay_text_rewindLeft").Replace("$x", PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds).ToString());
            rewindItemIcon.SetActive(true);
            rewindCoinIcon.SetActive(false);
        }
        else
        {
            priceForRewindText.text = string.Format("{0:n0}", price);
            rewindItemIcon.SetActive(false);
            rewindCoinIcon.SetActive(true);
        }

        if (gameCore.RewindPossible())
        {
            rewindButton.interactable = true;
        }
        else
        {
            rewindButton.interactable = false;
        }
    }

    /// <summary>
    /// Parses the current label as the previous count, so the label must hold an integer before the
    /// first call. The bounce is two queued tweens: scale up to 1.2 over 0.15 s, then back to 1.0
    /// after a 0.25 s delay. A medalID of 0–2 shows the matching small medal, and 3 hides all
    /// three.
    /// </summary>
    public void UpdateMedals(int cardsLeft, int medalID)
    {
        int lastCardsLeft = int.Parse(cardsTillNextMedalText.text);
        cardsTillNextMedalText.text = cardsLeft.ToString();

        if (lastCardsLeft != cardsLeft && !isFirstMedalUpdate)
        {
            //apply a bounce effect on text
            var growBig = new RCTweenObject(1.2f, 1.2f, 1.2f, 0.15f, 0.0f, RCTween.EaseType_easeOutQuad, true);
            var setNormalSize = new RCTweenObject(1.0f, 1.0f, 1.0f, 0.15f, 0.25f, RCTween.EaseType_easeOutQuad, true);
            RCTween.ScaleTo(cardsTillNextMedalText.gameObject, growBig);
            RCTween.ScaleTo(cardsTillNextMedalText.gameObject, setNormalSize);
        }

        isFirstMedalUpdate = false;

        if (medalID == 0) //bronce
        {
            bronceMedalSmall.SetActive(true);
            silverMedalSmall.SetActive(false);
            goldMedalSmall.SetActive(false);
        }
        else if (medalID == 1) //silver
        {
            bronceMedalSmall.SetActive(false);
            silverMedalSmall.SetActive(true);
            goldMedalSmall.SetActive(false);
        }
        else if (medalID == 2) //gold
        {
            bronceMedalSmall.SetActive(false);
            silverMedalSmall.SetActive(false);
            goldMedalSmall.SetActive(true);
        }
        else if (medalID == 3)
        {
            bronceMedalSmall.SetActive(false);
            silverMedalSmall.SetActive(false);
            goldMedalSmall.SetActive(false);
        }
    }

    /// <summary>
    /// On an upward change, the new big medal (1 bronze, 2 silver, 3 gold) flies in from
    /// medalStartPosition at scale 0.6 while the previous one scales out, with a haptic pulse after
    /// 0.5 s. A downward change to 0, 1 or 2 reverses the display; going from 3 to 2, silver scales
    /// back in and gold scales out.
    /// </summary>
    public void ChangePlayersMedal(int medalID)
    {
        if (currPlayerMedalID < medalID)
        {
            GameObject movingOut = bronceMedalBig;
            GameObject scalingOut = null;
            // Bronze is reset to full opacity before any upward move.
            bronceMedalBig.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            if (medalID == 2)
            {
                movingOut = silverMedalBig;
                scalingOut = bronceMedalBig;
            }
            else if (medalID == 3)
            {
                movingOut = goldMedalBig;
                scalingOut = silverMedalBig;
            }

            movingOut.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
            RCTweenObject rt = new RCTweenObject(medalStartPosition.transform.position.x, medalStartPosition.transform.position.y, movingOut.transform.position.z, 0.7f, 0f, RCTween.EaseType_easeInOutQuad);
            RCTween.MoveFrom(movingOut, rt);
            RCTween.ScaleIn(movingOut, 0.7f, 0f, RCTween.EaseType_easeInOutQuad);
            if (scalingOut != null)
            {
                RCTween.ScaleOut(scalingOut, 0.7f, 0f, RCTween.EaseType_easeInOutQuad);
            }
            StartCoroutine(HapticFeedbackWithDelay(0.5f, MoreMountains.NiceVibrations.HapticTypes.Success));
        }
        else if (medalID == 0)
        {
            RCTween.ScaleOut(bronceMedalBig, 0.5f, 0f, RCTween.EaseType_easeInOutQuad);
        }
        else if (medalID == 1)
        {
            RCTween.ScaleIn(bronceMedalBig, 0.5f, 0f, RCTween.EaseType_easeInOutQuad);
            RCTween.ScaleOut(silverMedalBig, 0.25f, 0f, RCTween.EaseType_easeInOutQuad);
        }
        else if (medalID == 2)
        {
            RCTween.ScaleIn(silverMedalBig, 0.5f, 0f, RCTween.EaseType_easeInOutQuad);
            RCTween.ScaleOut(goldMedalBig, 0.25f, 0f, RCTween.EaseType_easeInOutQuad);
        }

        currPlayerMedalID = medalID;
    }

    IEnumerator HapticFeedbackWithDelay(float delay, MoreMountains.NiceVibrations.HapticTypes type)
    {
        yield return new WaitForSeconds(delay);
        HapticFeedbackController.instance.TriggerFeedback(type);
    }

    /// <summary>
    /// Icon i shows whether horseshoe 2 + i is available, so powerUpIcons needs eight entries.
    /// </summary>
    public void UpdatePowerups()
    {
        for (int i = 0; i < 8; i++)
        {
            powerUpIcons[i].Init((UserData.GetNumberOfHorseShoes(2 + i) > 0));
        }
    }

    public void CoinsSpent(int price)
    {
        gameCore.RemoveCoins(price);
    }

    /// <summary>
    /// Does nothing while the counter is hidden, as it is while the game-over interface is shown.
    /// With an empty stock the text still updates but the counter doesn't move.
    /// </summary>
    public void UpdateStockCardCount(int amount)
    {
        if (!stockCardCounter.activeSelf)
        {
            return;
        }

        cardsInStockText.text = amount.ToString();

        if (gameCore.stock.Count > 0)
        {
            LevelBuilder levelBuilder = gameCore.gameObject.GetComponent<LevelBuilder>();

            Vector3 stockPosition = levelBuilder.stockTransform.position;
            Vector3 inWorldPos = new Vector3(stockPosition.x + LevelBuilder.stockCardsOffset * gameCore.stock.Count, stockPosition.y, 0f);

            Vector2 posOnCanvas = WorldToCanvasPosition(GetComponent<RectTransform>(), Camera.main, inWorldPos);
            posOnCanvas.y = stockCardCounter.GetComponent<RectTransform>().anchoredPosition.y;
            // Small per-screen x nudge: -10 on large screens, +2 otherwise.
            posOnCanvas.x += IPhoneXResize.IsLargeScreen() ? -10f : 2f;

            stockCardCounter.GetComponent<RectTransform>().anchoredPosition = posOnCanvas;
        }
    }

    /// <summary>
    /// Worked example of the whole mapping: viewport (0.5, 0.5) on a 1100×500 canvas with pivot
    /// (0.5, 0.5) gives (550, 250) minus (550, 250), which is (0, 0), the canvas centre.
    /// </summary>
    public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
    {
        //Vector position (percentage from 0 to 1) considering camera size.
        //For example (0,0) is lower left, middle is (0.5,0.5)
        Vector2 canvasPosition = camera.WorldToViewportPoint(position);

        //Calculate position considering our percentage, using our canvas size
        //So if canvas size is (1100,500), and percentage is (0.5,0.5), current value will be (550,250)
        canvasPosition.x *= canvas.sizeDelta.x;
        canvasPosition.y *= canvas.sizeDelta.y;

        //The result is ready, but, this result is correct if canvas recttransform pivot is 0,0 - left lower corner.
        //But in reality its middle (0.5,0.5) by default, if you put 0,0 there, you will see 0,0 result in the middle of the screen, 
        //because pivot is involved. 
        //So we need to calculate the new position considering current pivot.
        canvasPosition.x -= canvas.sizeDelta.x * canvas.pivot.x;
        canvasPosition.y -= canvas.sizeDelta.y * canvas.pivot.y;

        return canvasPosition;
    }

    /// <summary>
    /// Callback handed to popups and shops; refreshes the coin total and both price buttons.
    /// </summary>
    public void UpdateCoins()
    {
        coinsTotalText.text = string.Format("{0:n0}", UserData.coins);
        UpdateRewindButton();
        UpdateExtraCardsButton();
    }

    /// <summary>
    /// Animates the counter upward instead of setting the text directly, then refreshes both price
    /// buttons.
    /// </summary>
    public void UpdateCoinsCountingUp(int coins)
    {
        coinCounter.AddCoins(coins, 0.8f, 1.0f, false);
        UpdateRewindButton();
        UpdateExtraCardsButton();
    }

    /// <summary>
    /// Slides the end-game panel in and fades and scales the +5 cards button up from zero over 0.25
    /// s. Hiding the stock counter makes UpdateStockCardCount stop moving it. At most one tutorial
    /// follows: extra cards the first time, otherwise the sprint check with the same board window
    /// as CardMatched.
    /// </summary>
    public void ShowGameOverInterface()
    {
        UpdateExtraCardsButton();

        addCardsButton.gameObject.SetActive(true);
        ColorTool.SetAlpha(addCardsButton.gameObject, 0f);
        addCardsButton.gameObject.transform.localScale = new Vector3(0f, 0f, 0f);
        RCTween.FadeIn(addCardsButton.gameObject, 0.25f, 0f, RCTween.EaseType_linear, 1f);
        RCTween.ScaleIn(addCardsButton.gameObject, 0.25f, 0f, RCTween.EaseType_easeOutQuad);
        stockCardCounter.SetActive(false);

        // With no medal earned yet the first end button shows; with any medal, the second.
        if (currPlayerMedalID == 0)
        {
            endLevelButton1.gameObject.SetActive(true);
            endLevelButton2.gameObject.SetActive(false);
        }
        else
        {
            endLevelButton1.gameObject.SetActive(false);
            endLevelButton2.gameObject.SetActive(true);
        }

        RCTweenObject rt = new RCTweenObject(EndGamePanelInPos.x, EndGamePanelInPos.y, EndGamePanelInPos.z, 0.5f, 0f, RCTween.EaseType_easeOutBack, true);
        RCTween.MoveTo(EndGamePanel, rt);

        if (PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialExtraCardsDone) == 0)
        {
            ShowTutorialExtraCards();
            PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialExtraCardsDone, 1);

        }
        else if (PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialSprintDone) == 0  && gameCore.board.Count - 5 <= gameCore.levelConfiguration.bronceCardsLeft && gameCore.board.Count > gameCore.levelConfiguration.bronceCardsLeft)
        {
            CheckSprintTutorial();
        }
    }

    /// <summary>
    /// The flag stays true only if no on-top card has a special type and no on-top Standard or
    /// Coins card matches the waste-pile top; the first such card ends the scan. When it stays
    /// true, the sprint tutorial runs once, first granting one sprint if the player has none.
    /// </summary>
    private void CheckSprintTutorial()
    {
        // Sprint tutorial needs to be shown
        // There are two cases where we need to do it:
        // 1. When there is no match on the wastepile and the top card is a star or coin card (the wastepile top card and coin card are both treated as 'multicolored')
        // 2. When there is no match on the wastepile and the only possible card matches are on the board but are face down

        bool allCardsAreMulticolored = true;
        foreach (Card cardOnBoard in gameCore.board)
        {
            if (cardOnBoard.isOnTop)
            {
                if (cardOnBoard.cardType == CardType.Type.StreakDoubler || cardOnBoard.cardType == CardType.Type.Bomb || cardOnBoard.cardType == CardType.Type.ExtraCards || cardOnBoard.cardType == CardType.Type.FreeHorseshoe
                    || cardOnBoard.cardType == CardType.Type.FreeWildCard || cardOnBoard.cardType == CardType.Type.Reveal || cardOnBoard.cardType == CardType.Type.Shake || cardOnBoard.cardType == CardType.Type.Sprint)
                {
                    allCardsAreMulticolored = false;
                    break;
                }
            }
            if (gameCore.DoesCardMatchesWastePileTop(cardOnBoard) && cardOnBoard.isOnTop)
            {
                if (cardOnBoard.cardType == CardType.Type.Standard || cardOnBoard.cardType == CardType.Type.Coins)
                {
                    allCardsAreMulticolored = false;
                    break;
                }
            }
        }

        if (allCardsAreMulticolored)
        {
            if (PlayerPrefs.GetInt(PlayerPrefsKeys.SprintAmount) == 0)
            {
                // Give one sprint for free if the user has none
                UserData.AddSprints(1);
                sprintButton.UpdateButtonText();
            }

            ShowTutorialSprint();
            PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialSprintDone, 1);
        }
    }

    /// <summary>
    /// Shows either the remaining purchased +5 uses or the coin price. The button's tint graphic is
    /// pointed at whichever of the two visuals is active, so press feedback follows the visible
    /// one.
    /// </summary>
    private void UpdateExtraCardsButton()
    {
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) > 0)
        {
            priceForExtraCardsText.text = I2.Loc.LocalizationManager.GetTranslation("gameplay_text_5cardsXleft").Replace("$x", string.Format("{0:n0}", PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards)));
            moreCardsItemButton.SetActive(true);
            moreCardsCoinButton.SetActive(false);
            addCardsButton.targetGraphic = moreCardsItemButton.GetComponent<Image>();
            ColorTool.SetAlpha(moreCardsItemButton, 1f);
        }
        else
        {
            priceForExtraCardsText.text = String.Format("{0:n0}", GetMoreCardsPrice());
            moreCardsItemButton.SetActive(false);
            moreCardsCoinButton.SetActive(true);
            addCardsButton.targetGraphic = moreCardsCoinButton.GetComponent<Image>();
            ColorTool.SetAlpha(moreCardsCoinButton, 1f);
        }
    }

    /// <summary>
    /// Reverse of ShowGameOverInterface: the panel slides to its parked position with a back ease.
    /// </summary>
    public void HideGameOverInterface()
    {
        addCardsButton.gameObject.SetActive(false);
        stockCardCounter.SetActive(true);

        RCTweenObject rt = new RCTweenObject(EndGamePanelOutPos.x, EndGamePanelOutPos.y, EndGamePanelOutPos.z, 0.5f, 0f, RCTween.EaseType_easeInBack, true);
        RCTween.MoveTo(EndGamePanel, rt);
    }

    /// <summary>
    /// Stops the streak sound and effect before the popup opens, and sets the static session flag.
    /// </summary>
    public void ShowGameOverPopup()
    {
        StopStreakAnimation();

        // Remove touch blocker
        touchBlocker.SetActive(false);
        finishedALevelThisSession = true;
        gameOverPopup.Show(GameCore.levelID, false);

    }

    public void ShowGameLostPopup()
    {
        
        touchBlocker.SetActive(false);
        gameLostPopup.Show();
    }

    /// <summary>
    /// If the visible end button no longer fits the medal state, the panel slides out. The buttons
    /// are swapped at 0.5 s while it is hidden, and it slides back in after a 0.5 s delay.
    /// </summary>
    public void UpdateGameOverInterface()
    {
        bool needChange = false;
        if(addCardsButton.gameObject.activeSelf)
        {
            if( (endLevelButton1.gameObject.activeSelf && currPlayerMedalID != 0) || (endLevelButton2.gameObject.activeSelf && currPlayerMedalID == 0) )
            {
                needChange = true;
            }
        }

        if(needChange)
        {
            RCTweenObject rt = new RCTweenObject(EndGamePanelOutPos.x, EndGamePanelOutPos.y, EndGamePanelOutPos.z, 0.5f, 0f, RCTween.EaseType_easeInBack, true);
            RCTween.MoveTo(EndGamePanel, rt);
            //FYI: If the delay is changed on the line above, the value of coroutine delay must change aswell
            StartCoroutine(ChangeGameOverButtonState(0.5f));
            
            RCTweenObject rt2 = new RCTweenObject(EndGamePanelInPos.x, EndGamePanelInPos.y, EndGamePanelInPos.z, 0.5f, 0.5f, RCTween.EaseType_easeOutBack, true);
            RCTween.MoveTo(EndGamePanel, rt2);
        }

    }

    IEnumerator ChangeGameOverButtonState(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (currPlayerMedalID == 0)
        {
            endLevelButton1.gameObject.SetActive(true);
            endLevelButton2.gameObject.SetActive(false);
        }
        else
        {
            endLevelButton1.gameObject.SetActive(false);
            endLevelButton2.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Opens the power-up panel with input disabled, in tutorial mode while isPowerupTutorial is
    /// set; opening it completes the tap-power-ups step.
    /// </summary>
    public void ShowOverlay()
    {
        CheckPossiblePowerups();
        gameCore.DisableInputs();
        powerUpPanel.Show(isPowerupTutorial);

        HideTutorial();
        if (waitingForTutorialPowerup)
        {
            PowerupTutorialDone();
        }
    }

    public void HideOverlay()
    {
        gameCore.EnableInputs();
        powerUpPanel.Hide();
    }

    /// <summary>
    /// Order matters: the panel closes and input returns, the card is created, then the horseshoe
    /// with the same value is removed and the icons refresh.
    /// </summary>
    public void SelectPowerup(int value)
    {
        ConsumeablesAchievements.UpdateSilverHorseshoesAchievements();

        HideOverlay();
        gameCore.CreatePowerUpCard(value);
        UserData.RemoveHorseShoe(value);

        UpdatePowerups();
    }

    /// <summary>
    /// Every shop opener disables input and passes UpdateCoins as the callback; the trailing
    /// booleans choose how ShowMainShop opens.
    /// </summary>
    public void OpenCoinShop(bool opendedFromOverlay = false)
    {
        gameCore.DisableInputs();
        GlobalStoreHandler.instance.ShowMainShop(UpdateCoins, opendedFromOverlay);
    }

    public void OpenHorseshoeShop(bool opendedFromOverlay = false)
    {
        gameCore.DisableInputs();
        GlobalStoreHandler.instance.ShowMainShop(UpdateCoins, opendedFromOverlay, true);
    }

    public void OpenSprintShop(bool opendedFromOverlay = false)
    {
        gameCore.DisableInputs();
        GlobalStoreHandler.instance.ShowMainShop(UpdateCoins, opendedFromOverlay, false, true);
    }

    public void OpenCoinShopGlobal()
    {
        gameCore.DisableInputs();
        GlobalStoreHandler.instance.ShowMainShop(UpdateCoins);
        // This variant also shows the store's loader.
        GlobalStoreHandler.instance.ShowLoader();
    }

    public void OpenCoinShopForFreeCoins(bool opendedFromOverlay = false)
    {
        gameCore.DisableInputs();
        GlobalStoreHandler.instance.ShowMainShop(UpdateCoins, opendedFromOverlay);
    }

    /// <summary>
    /// Called when a popup closes. A queued challenge popup opens first, and a queued refill popup
    /// opens on the close after that; only when neither is pending is GameCore told and input
    /// re-enabled.
    /// </summary>
    public void PopupClosed()
    {
        if (showChallengePopup)
        {
            gameCore.DisableInputs();
            challengePopup.Show(GameCore.levelID, false);
            showChallengePopup = false;
        }
        else if (showRefillPopup)
        {
            ShowRefillPopup(false);
        }
        else
        {
            gameCore.AllPopupsClosed();

            StartCoroutine(EnableInputsWithDelay());
        }
    }

    /// <summary>
    /// Lets the refill popup react when a shop that was opened over it closes.
    /// </summary>
    public void ShopClosedWithOverlay()
    {
        if (GlobalStoreHandler.instance.mainShop.gameObject.activeSelf && refillPopup.gameObject.activeSelf)
        {
            refillPopup.ShopClosed();
        }
    }

    /// <summary>
    /// Waits until the end of the frame, refreshes the sprint and wildcard counts, then enables
    /// input.
    /// </summary>
    private IEnumerator EnableInputsWithDelay()
    {
        yield return new WaitForEndOfFrame();
        sprintButton.UpdateButtonText();
        wildcardButton.UpdateButtonText();
        gameCore.EnableInputs();
    }

    // Tutorial

    public void HideTutorial()
    {
        // Banners stay up at least this long after ShowTutorialInfoBanner. Arrows are hidden
        // straight away, while the banners, texts and fader wait for the time check below.
        float minTimeToShowMessage = 3.0f;

        tutorialArrowMedal.SetActive(false);
        tutorialArrowMedal.SetActive(false);
        tutorialArrowDailyReward.SetActive(false);
        tutorialArrowStack.SetActive(false);
        tutorialArrowPowerups.SetActive(false);
        tutorialArrowRewind.SetActive(false);
        tutorialArrowSprint.SetActive(false);

        SetUIElementAlpha(tutorialArrowMedal, 0f);
        SetUIElementAlpha(tutorialArrowMedal, 0f);
        SetUIElementAlpha(tutorialArrowDailyReward, 0f);
        SetUIElementAlpha(tutorialArrowStack, 0f);
        SetUIElementAlpha(tutorialArrowPowerups, 0f);
        SetUIElementAlpha(tutorialArrowRewind, 0f);

        if ((DateTime.Now - tutorialMessageShown).TotalSeconds > minTimeToShowMessage)
        {
            tutorialInfoBanner.SetActive(false);
            tutorialInfoBannerLarge.SetActive(false);
            SetUIElementAlpha(tutorialInfoBanner, 0);
            SetUIElementAlpha(tutorialInfoBannerLarge, 0);
            SetUIElementAlpha(tutorialInfoText.gameObject, 0);
            SetUIElementAlpha(tutorialInfoTextLarge.gameObject, 0);

            if (hideTutorialMethod != null)
            {
                StopCoroutine(hideTutorialMethod);
            }         

            if (tutorialFader.activeSelf)
            {
                RCTween.Stop(tutorialFader, false);
                RCTween.FadeOut(tutorialFader, 0.25f, 0f);
            }
        }
        else
        {
            // The banner hide is rescheduled for the remaining time plus 0.1 s. Example: a banner
            // shown 1.2 s ago waits 1.9 s, and the retry then passes the check.
            float timeToWait = (float)(minTimeToShowMessage - (DateTime.Now - tutorialMessageShown).TotalSeconds);
            timeToWait += 0.1f;

            if (hideTutorialMethod != null)
            {
                StopCoroutine(hideTutorialMethod);
            }
            hideTutorialMethod = HideTutorialWithDelay(timeToWait);
            StartCoroutine(hideTutorialMethod);
        }
    }

    private IEnumerator HideTutorialWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        HideTutorial();
    }

    /// <summary>
    /// Wrong-card hint with the medal arrow; it hides itself after 5 s.
    /// </summary>
    public void ShowTutorialWrongCard()
    {
        ShowTutorialInfoBanner(tutorialTexts[6]);
        RCTween.FadeIn(tutorialArrowMedal, 0.25f, 0f, "linear", 1f);
        hideTutorialMethod = HideTutorialWithDelay(5f);
        StartCoroutine(hideTutorialMethod);

    }

    public void ShowTutorialMedals()
    {
        tutorialArrowMedal.SetActive(true);

        // Tablets get the short text in the small banner, other devices the line-broken text in
        // the large banner.
        if (CurrentPlatform.instance.device == CurrentPlatform.TABLET)
        {
            ShowTutorialInfoBanner(tutorialTexts[1]);
        }
        else
        {
            ShowTutorialInfoBanner(tutorialTexts[9]);
        }

        RCTween.FadeIn(tutorialArrowMedal, 0.25f, 0f, "linear", 1f);
    }

    /// <summary>
    /// The done flag is written when the step is shown, not when the player completes it.
    /// </summary>
    public void ShowTutorialDailyReward()
    {
        PrepareUIForDailyReward();
        tutorialArrowDailyReward.SetActive(true);
        ShowTutorialInfoBanner(tutorialTexts[10]);
        waitingForTutorialDailyReward = true;
        RCTween.FadeIn(tutorialArrowDailyReward, 0.25f, 0f, "linear", 1f);
        PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialDailyRewardDone, 1);
    }

    /// <summary>
    /// Moves the arrow to the stock counter's current x while keeping the arrow's own y.
    /// </summary>
    public void ShowTutorialStack()
    {
        Vector2 arrowPosition = stockCardCounter.GetComponent<RectTransform>().anchoredPosition;
        arrowPosition.y = tutorialArrowStack.GetComponent<RectTransform>().anchoredPosition.y;
        tutorialArrowStack.GetComponent<RectTransform>().anchoredPosition = arrowPosition;
        tutorialArrowStack.SetActive(true);
        ShowTutorialInfoBanner(tutorialTexts[2]);
        RCTween.FadeIn(tutorialArrowStack, 0.25f, 0f, "linear", 1f);
    }

    public void ShowTutorialPowerups()
    {
        PrepareUIForPowerup();
        waitingForTutorialPowerup = true;
        isPowerupTutorial = true;

        tutorialArrowPowerups.SetActive(true);

        if (CurrentPlatform.instance.device == CurrentPlatform.TABLET)
        {
            ShowTutorialInfoBanner(tutorialTexts[3]);
        }
        else
        {
            ShowTutorialInfoBanner(tutorialTexts[8]);
        }

        RCTween.FadeIn(tutorialArrowPowerups, 0.25f, 0f, "linear", 1f);
    }

    /// <summary>
    /// Setting this flag also lets CardAnimationDone queue refill popups from then on.
    /// </summary>
    public void ShowTutorialPowerups2()
    {
        ShowTutorialInfoBanner(tutorialTexts[7]);
        RCTween.FadeIn(tutorialArrowPowerups, 0.25f, 0f, "linear", 1f);
        PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialPowerupsDone, 1);
        TrackTutorialCompleted();
    }

    /// <summary>
    /// The timestamp is taken first, so HideTutorial's 3 s minimum counts from now. Each banner
    /// fades in from alpha 0. Its target position is captured before it is moved up 0.5 units, so
    /// the move tween slides it back down into place. Only the device's banner is active, but both
    /// get the text.
    /// </summary>
    private void ShowTutorialInfoBanner(string text)
    {
        tutorialMessageShown = DateTime.Now;

        if (hideTutorialMethod != null)
        {
            StopCoroutine(hideTutorialMethod);
        }

        if (CurrentPlatform.instance.device == CurrentPlatform.TABLET)
        {
            tutorialInfoBanner.SetActive(true);
            tutorialInfoBannerLarge.SetActive(false);
        }
        else
        {
            tutorialInfoBanner.SetActive(false);
            tutorialInfoBannerLarge.SetActive(true);
        }

        tutorialInfoText.text = text;
        tutorialInfoTextLarge.text = text;

        ColorTool.SetAlpha(tutorialInfoBanner, 0f);
        ColorTool.SetAlpha(tutorialInfoBannerLarge, 0f);
        RCTween.FadeIn(tutorialInfoBanner, 0.25f, 0f, "linear", 1f);
        RCTween.FadeIn(tutorialInfoBannerLarge, 0.25f, 0f, "linear", 1f);

        RCTweenObject rt = new RCTweenObject(tutorialInfoBanner.transform.position.x, tutorialInfoBanner.transform.position.y, tutorialInfoBanner.transform.position.z, 0.25f, 0f, RCTween.EaseType_easeInOutQuad, false);
        RCTweenObject rt2 = new RCTweenObject(tutorialInfoBannerLarge.transform.position.x, tutorialInfoBannerLarge.transform.position.y, tutorialInfoBannerLarge.transform.position.z, 0.25f, 0f, RCTween.EaseType_easeInOutQuad, false);

        tutorialInfoBanner.transform.Translate(0f, 0.5f, 0f);
        tutorialInfoBannerLarge.transform.Translate(0f, 0.5f, 0f);
        RCTween.MoveTo(tutorialInfoBanner, rt);
        RCTween.MoveTo(tutorialInfoBannerLarge, rt2);
    }

    private IEnumerator ShowHorseshoeAnimationWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        // Eight silver horseshoes start from the canvas position of the world origin, with spread
        // 1 and no clank sound.
        ShowGetSilverHorseshoe(8, WorldToCanvasPosition(GameObject.Find("GameUICanvas_Overlay").GetComponent<RectTransform>(), Camera.main, Vector3.zero), 1f, false);
    }

    /// <summary>
    /// Grants a free rewind unless the rewind already costs 0. The button shows the free label
    /// until RewindTutorialDone clears the flag.
    /// </summary>
    public void ShowTutorialRewind()
    {
        PrepareUIForRewind();

        if (GetRewindPrice() != 0)
        {
            userGetsFreeRewind = true;
        }
        UpdateRewindButton();
        waitingForTutorialRewind = true;

        tutorialArrowRewind.SetActive(true);
        ShowTutorialInfoBanner(tutorialTexts[4]);
        RCTween.FadeIn(tutorialArrowRewind, 0.25f, 0f, "linear", 1f);
    }

    /// <summary>
    /// Dims the board to 0.7 alpha over 0.5 s, then fades the dimmer out after 2 s.
    /// </summary>
    public void ShowTutorialCard()
    {
        tutorialFader.SetActive(true);
        ShowTutorialInfoBanner(tutorialTexts[0]);
        ColorTool.SetAlpha(tutorialFader, 0f);
        RCTween.FadeIn(tutorialFader, 0.5f, 0f, RCTween.EaseType_linear, 0.7f);
        RCTween.FadeOut(tutorialFader, 0.5f, 2.0f);
    }

    public void ShowTutorialExtraCards()
    {
        tutorialArrowStack.GetComponent<RectTransform>().anchoredPosition = tutorialArrowStackStartPos;
        tutorialArrowStack.SetActive(true);
        ShowTutorialInfoBanner(tutorialTexts[5]);
        RCTween.FadeIn(tutorialArrowStack, 0.25f, 0f, "linear", 1f);
    }

    /// <summary>
    /// Offsets the stored position by 4 right and 145 up before placing the arrow there.
    /// </summary>
    public void ShowTutorialSprint()
    {
        tutorialArrowSprintStartPos.y += 145f;
        tutorialArrowSprintStartPos.x += 4f;

        tutorialArrowSprint.GetComponent<RectTransform>().anchoredPosition = tutorialArrowSprintStartPos;
        tutorialArrowSprint.SetActive(true);
        ShowTutorialInfoBanner(tutorialTexts[11]);
        RCTween.FadeIn(tutorialArrowSprint, 0.25f, 0f, "linear", 1f);
    }

    /// <summary>
    /// The arrow sits 150 units above the given local position; ids other than 1 and 2 are ignored.
    /// </summary>
    public void ShowCardArrow(Vector3 position, int id)
    {
        position.y += 150f;

        if (id == 1)
        {
            tutorialArrowCard1.SetActive(true);
            tutorialArrowCard1.GetComponent<RectTransform>().localPosition = position;
            SetUIElementAlpha(tutorialArrowCard1, 0f);
            RCTween.FadeIn(tutorialArrowCard1, 0.25f, 0f, "linear", 1f);
        }
        else if (id == 2)
        {
            tutorialArrowCard2.SetActive(true);
            tutorialArrowCard2.GetComponent<RectTransform>().localPosition = position;
            SetUIElementAlpha(tutorialArrowCard2, 0f);
            RCTween.FadeIn(tutorialArrowCard2, 0.25f, 0f, "linear", 1f);
        }
    }

    public void HideCardArrows()
    {
        tutorialArrowCard1.SetActive(false);
        tutorialArrowCard2.SetActive(false);
    }

    /// <summary>
    /// Changes only an Image, or a legacy Text when there is no Image; any other object is left as
    /// it is.
    /// </summary>
    private void SetUIElementAlpha(GameObject go, float alpha)
    {
        if (go.GetComponent<Image>() != null)
        {
            go.GetComponent<Image>().color = new Color(go.GetComponent<Image>().color.r, go.GetComponent<Image>().color.g, go.GetComponent<Image>().color.b, alpha);
        }
        else if (go.GetComponent<Text>() != null)
        {
            go.GetComponent<Text>().color = new Color(go.GetComponent<Text>().color.r, go.GetComponent<Text>().color.g, go.GetComponent<Text>().color.b, alpha);
        }
    }

    /// <summary>
    /// Shifts each control 50 units down along its local y.
    /// </summary>
    public void HideUIForTutorial()
    {
        rewindButton.gameObject.transform.Translate(0.0f, -50.0f, 0.0f);
        rewindPricePanel.transform.Translate(0.0f, -50.0f, 0.0f);
        powerupIconPanel.transform.Translate(0.0f, -50.0f, 0.0f);
        powerupButton.transform.Translate(0.0f, -50.0f, 0.0f);
        sprintButton.transform.Translate(0f, -50f, 0f);
        wildcardButton.transform.Translate(0f, -50f, 0f);
    }

    /// <summary>
    /// Each Prepare method disables board input and every helper control except the one the
    /// tutorial points at.
    /// </summary>
    private void PrepareUIForRewind()
    {
        gameCore.DisableInputs();
        powerupButton.SetActive(false);
        dailyRewardButton.interactable = false;
        sprintButton.SetButtonInteractable(false);
        wildcardButton.SetButtonInteractable(false);
    }

    private void PrepareUIForPowerup()
    {
        gameCore.DisableInputs();
        rewindButton.interactable = false;
        dailyRewardButton.interactable = false;
        sprintButton.SetButtonInteractable(false);
        wildcardButton.SetButtonInteractable(false);
    }

    private void PrepareUIForDailyReward()
    {
        gameCore.DisableInputs();
        powerupButton.SetActive(false);
        rewindButton.interactable = false;
        sprintButton.SetButtonInteractable(false);
        wildcardButton.SetButtonInteractable(false);
    }

    /// <summary>
    /// Re-enables all helper controls; rewind interactivity is recomputed rather than forced on.
    /// </summary>
    private void SetUIBackToNormal()
    {
        gameCore.EnableInputs();
        powerupButton.SetActive(true);
        dailyRewardButton.interactable = true;
        sprintButton.SetButtonInteractable(true);
        wildcardButton.SetButtonInteractable(true);
        UpdateRewindButton();
    }

    private void RewindTutorialDone()
    {
        // Clearing userGetsFreeRewind here returns later rewinds to coin pricing.
        waitingForTutorialRewind = false;
        userGetsFreeRewind = false;
        PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialRewindDone, 1);
        TrackTutorialCompleted();
        SetUIBackToNormal();
    }

    private void DailyRewardTutorialDone()
    {
        waitingForTutorialDailyReward = false;
        SetUIBackToNormal();
    }

    private void PowerupTutorialDone()
    {
        waitingForTutorialPowerup = false;
    }

    /// <summary>
    /// Returns, without duplicates, the card values whose horseshoe would match a face-up board
    /// card. Values 3 to 9 give both neighbours, 2 gives 3, 10 gives 9, 14 gives 2, and any other
    /// value adds nothing. Example: face-up 5, 6 and 14 give [4, 6, 5, 7, 2].
    /// </summary>
    public List<int> CheckPossiblePowerups()
    {
        List<int> possibleMatchingCardValues = new List<int>();

        foreach (Card cardOnBoard in gameCore.board)
        {
            if (cardOnBoard.isFaceUp)
            {
                if (cardOnBoard.value == 2)
                {
                    if (!possibleMatchingCardValues.Contains(3))
                    {
                        possibleMatchingCardValues.Add(3);
                    }
                }
                else if (cardOnBoard.value == 10)
                {
                    if (!possibleMatchingCardValues.Contains(9))
                    {
                        possibleMatchingCardValues.Add(9);
                    }
                }
                else if (cardOnBoard.value == 14)
                {
                    if (!possibleMatchingCardValues.Contains(2))
                    {
                        possibleMatchingCardValues.Add(2);
                    }
                }
                else if (cardOnBoard.value > 2 && cardOnBoard.value < 10)
                {
                    if (!possibleMatchingCardValues.Contains(cardOnBoard.value - 1))
                    {
                        possibleMatchingCardValues.Add(cardOnBoard.value - 1);
                    }

                    if (!possibleMatchingCardValues.Contains(cardOnBoard.value + 1))
                    {
                        possibleMatchingCardValues.Add(cardOnBoard.value + 1);
                    }
                }
            }
        }

        return possibleMatchingCardValues;
    }

    /// <summary>
    /// Because &amp;&amp; binds tighter than ||, this passes when all eight flags are 1, or at
    /// level 4 and above whatever the flags say. The analytics event is sent only once, guarded by
    /// its own flag, while the achievement update repeats on every pass.
    /// </summary>
    public void TrackTutorialCompleted()
    {
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialIntroDone) == 1 && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialExtraCardsDone) == 1 && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialPowerupsDone) == 1 && 
            PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialRewindDone) == 1 && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialWrongCardDone) == 1 && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialDailyRewardDone) == 1 && 
            PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialGameOverDone) == 1 && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialSprintDone) == 1 || GameCore.levelID >= 4)
        {
            if (PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialCompletedTracked) == 0)
            {
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.TUTORIAL_COMPLETE);
                PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialCompletedTracked, 1);
            }

            MGF.achievements.UpdateAchievement(AchievementIDs.COMPLETE_TUTORIAL, 100);
        }
    }

    /// <summary>
    /// Each item starts after its own random 0–0.2 s delay, and the raw position is used as its
    /// local position on the overlay canvas.
    /// </summary>
    public void ShowGetSilverHorseshoe(int amount, Vector3 position, float spread = 0f, bool playSound = true)
    {
        Vector3 posOnCanvas = WorldToCanvasPosition(OverlayCanvas.GetComponent<RectTransform>(), Camera.main, position);
        posOnCanvas = position;

        for (int h = 0; h < amount; h++)
        {
            StartCoroutine(CreateSilverHorseshoeWithDelay(Random.Range(0f, 0.2f), position, spread, playSound));
        }
    }

    public void ShowGetGoldenHorseshoe(int amount, Vector3 position, float spread = 0f)
    {
        Vector3 posOnCanvas = WorldToCanvasPosition(OverlayCanvas.GetComponent<RectTransform>(), Camera.main, position);
        posOnCanvas = position;

        for (int h = 0; h < amount; h++)
        {
            StartCoroutine(CreateGoldenHorseshoeWithDelay(Random.Range(0f, 0.2f), position, spread));
        }
    }

    public void ShowGetSprint(int amount, Vector3 position, float spread = 0f)
    {
        Vector3 posOnCanvas = WorldToCanvasPosition(OverlayCanvas.GetComponent<RectTransform>(), Camera.main, position);
        posOnCanvas = position;

        for (int h = 0; h < amount; h++)
        {
            StartCoroutine(CreateSprintWithDelay(Random.Range(0f, 0.2f), position, spread));
        }
    }

    /// <summary>
    /// Items start at scale 0 and scale in over 0.25 s; targetPosGOName names the scene object used
    /// as their target.
    /// </summary>
    IEnumerator CreateSilverHorseshoeWithDelay(float delay, Vector3 startPos, float spread = 0f, bool playSound = true)
    {
        yield return new WaitForSeconds(delay);
        GameObject horseshoeGO = Instantiate(HorseshoeSilverPrefab, startPos, Quaternion.identity, OverlayCanvas.transform);
        horseshoeGO.GetComponent<RectTransform>().localPosition = startPos;
        horseshoeGO.GetComponent<UIHorseshoeGame>().spread = spread;
        horseshoeGO.GetComponent<UIHorseshoeGame>().endDelay = 0.25f;
        horseshoeGO.GetComponent<UIHorseshoeGame>().targetPosGOName = "HorseshoeTargetPosition";
        horseshoeGO.GetComponent<UIHorseshoeGame>().playClankSound = playSound;
        horseshoeGO.transform.localScale = new Vector3(0f, 0f, 0f);
        RCTween.ScaleIn(horseshoeGO, 0.25f, 0f, RCTween.EaseType_easeOutQuad);
    }

    IEnumerator CreateGoldenHorseshoeWithDelay(float delay, Vector3 startPos, float spread = 0f)
    {
        yield return new WaitForSeconds(delay);
        GameObject horseshoeGO = Instantiate(HorseshoeGoldPrefab, startPos, Quaternion.identity, OverlayCanvas.transform);
        horseshoeGO.GetComponent<RectTransform>().localPosition = startPos;
        horseshoeGO.GetComponent<UIHorseshoeGame>().spread = spread;
        horseshoeGO.GetComponent<UIHorseshoeGame>().endDelay = 0.25f;
        horseshoeGO.GetComponent<UIHorseshoeGame>().targetPosGOName = "HorseshoeTargetPositionGold";
        horseshoeGO.transform.localScale = new Vector3(0f, 0f, 0f);
        RCTween.ScaleIn(horseshoeGO, 0.25f, 0f, RCTween.EaseType_easeOutQuad);
    }

    IEnumerator CreateSprintWithDelay(float delay, Vector3 startPos, float spread = 0f)
    {
        yield return new WaitForSeconds(delay);
        GameObject sprint = Instantiate(SprintPrefab, startPos, Quaternion.identity, OverlayCanvas.transform);
        sprint.GetComponent<RectTransform>().localPosition = startPos;
        sprint.GetComponent<UIHorseshoeGame>().spread = spread;
        sprint.GetComponent<UIHorseshoeGame>().endDelay = 0.25f;
        sprint.GetComponent<UIHorseshoeGame>().targetPosGOName = "SprintTargetPosition";
        sprint.transform.localScale = new Vector3(0f, 0f, 0f);
        RCTween.ScaleIn(sprint, 0.25f, 0f, RCTween.EaseType_easeOutQuad);
    }
}
