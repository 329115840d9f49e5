/*
 * Drives one module button on the level-select screen, where a module is a 1-based ID covering
 * three consecutive level prefabs. Awake finds the scene's LevelSelection and LevelPrefabs
 * objects; Start then reads static state in UserData, LevelSelection and ChallengeHandler to
 * choose the card icon, stars, trophy, player marker and locked dimming. One-shot flags on
 * LevelSelection select which animations to play. Those animations schedule tweens, sounds,
 * haptics and coroutines at fixed delays, and some coroutines report completion back to UserData.
 * The press handlers write GameCore statics before calling LevelSelection.LoadLevel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using MoreMountains.NiceVibrations;

public class ModuleButton : MonoBehaviour {

	/// <summary>
	/// 1-based module number. It selects prefab slots (ID-1)*3 to (ID-1)*3+2 and is the key for
	/// per-module data in UserData, PlayerPrefs and ChallengeHandler.
	/// </summary>
	public int ID;
	public Image ModuleImage;
	public GameObject background;
	public GameObject backgroundNew;
	public Text ModuleNumberText;
    public Text ModuleNameText;

    public GameObject Stars0;
	public GameObject Star1;
	public GameObject Star2;
	public GameObject Star3;

	public GameObject RaceFlag1;
	public GameObject RaceFlag2;
	public Text RaceFlag1Text;
	public Text RaceFlag2Text;

	public GameObject PlayerIcon;

	public GameObject ItemIcon_Coins;
	public GameObject ItemIcon_Wildcard;

	public GameObject MenuHolder;
	public GameObject MenuHolderContinueButton;
	public GameObject MenuHolderResetButton;

	public GameObject Sunburst;
	public GameObject TutorialArrow;
	public GameObject TutorialArrowChallenge;

	public LevelImageSwitcher playerIconSwitcher;

	/// <summary>
	/// ItemIcon_Trophy shows the pending challenge with its reward amount in trophyText, and
	/// ItemIcon_Trophy_Done replaces it once the challenge is finished.
	/// </summary>
	public GameObject ItemIcon_Trophy;
	public GameObject ItemIcon_Trophy_Anim;
	public GameObject ItemIcon_Trophy_Done;
	public Text trophyText;

	LevelPrefabs levelPrefabs;
	LevelSelection levelSelection;
	 
	private bool showUnlock;

	/// <summary>
	/// Brightness applied in Start to modules beyond UserData.currActiveModule.
	/// </summary>
	private float overlaySaturation = 0.4f;

    /// <summary>
    /// Indexed by ID % 6, so the names repeat every six modules: ID 7 gives "QUALIFIER", ID 12
    /// gives "FINAL".
    /// </summary>
    string[] moduleNames = {"FINAL", "QUALIFIER", "ROUND 1", "ROUND 2", "ROUND 3", "ROUND 4"};

    void Awake() {

		// GameObject.Find returns null when no object has that name, so both objects must exist in
		// the scene before any button wakes up, or GetComponent throws.
		levelSelection = GameObject.Find("LevelSelection").GetComponent<LevelSelection>();
		levelPrefabs = GameObject.Find("LevelPrefabs").GetComponent<LevelPrefabs>();
	}

	void Start () {

		// Show the module ID
		ModuleNumberText.text = ID.ToString();

        // Show the module name
        ModuleNameText.text = moduleNames[ID % 6];

		// Get the type of collectible card in this module
		bool haveGold = false;
		bool haveWild = false;
		bool haveSprint = false;

		GameObject prefabObject = levelPrefabs.prefabs[0];
		
		for(int i = 1; i < 4; i++) {
			
			// Maps the loop's i of 1 to 3 onto this module's prefab slots. For example, ID 2 gives
			// slots 3, 4 and 5.
			int level = (ID -1) * 3 + i - 1; // Get the correct level number

			if(levelPrefabs.prefabs[level] != null) {

				// Check if this level contains a collectible card
				prefabObject = levelPrefabs.prefabs[level];
				
				// Each flag latches once true, so a card in any of the three levels counts for the
				// whole module.
				if(!haveGold) {
					haveGold = prefabObject.GetComponent<LevelConfiguration>().containsGoldCard;
				}
				
				if(!haveWild) {
					haveWild = prefabObject.GetComponent<LevelConfiguration>().containsWildCard;
				}

				if(!haveSprint) {
					haveSprint = prefabObject.GetComponent<LevelConfiguration>().containsSprintCard;
				}

			}

		}

        // Show the currency icon if the collectible card wasn't collected yet
        if(haveWild) {
			// Only one icon shows, with priority wild, then gold, then sprint. An uncollected
			// sprint card also uses ItemIcon_Wildcard.
			if(!UserData.IsWildCardCollected(ID)) {
				ItemIcon_Wildcard.SetActive(true);
			}
		}
		else if(haveGold) {
			if(!UserData.IsCoinCardCollected(ID)) {
				ItemIcon_Coins.SetActive(true);
			}
		}
		else if(haveSprint) {
			if(!UserData.IsSprintCardCollected(ID)) {
				ItemIcon_Wildcard.SetActive(true);
			}
        }

	// This only logs. The display above still shows a single icon, chosen by that priority.
	if((haveGold && haveWild) || (haveGold && haveSprint) || (haveWild && haveSprint)) {
		Debug.LogError("More than one collectible cards in a single module.");
	}

		// Modules up to the active one become clickable. Later modules keep the Button's existing
		// interactable state and are only dimmed.
		if(UserData.currActiveModule >= ID) {
			gameObject.GetComponent<Button>().interactable = true;
		}
		else {
			ColorTool.SetBrightness(gameObject, overlaySaturation);
		}

		// Show the player marker
		if(ID == UserData.currActiveModule) {
			// Only the current module swaps its background for backgroundNew and shows the player
			// marker.
			background.SetActive(false);
			backgroundNew.SetActive(true);
			PlayerIcon.SetActive(true);
		}

		// Show stars
		if(UserData.starsInModules.ContainsKey(ID)) {

			// Activates as many star objects as stars earned. At three stars the card icons are
			// hidden and the challenge trophy is shown instead.
			if(UserData.starsInModules[ID] == 1) {
				Star1.SetActive(true);
			}
			else if(UserData.starsInModules[ID] == 2) {
				Star1.SetActive(true);
				Star2.SetActive(true);
			}
			else if(UserData.starsInModules[ID] == 3) {
				Star1.SetActive(true);
				Star2.SetActive(true);
				Star3.SetActive(true);

                ItemIcon_Wildcard.SetActive(false);
                ItemIcon_Coins.SetActive(false);

                // Show the finished trophy icon, or the trophy icon with its reward amount
                if(PlayerPrefs.GetInt(PlayerPrefsKeys.ChallengeFinished + ID) == 1 && LevelSelection.showChallengeCompletedAnimation != ID) {
					ItemIcon_Trophy_Done.SetActive(true);
				}
				else {
					ItemIcon_Trophy.SetActive(true);
					trophyText.text = ChallengeHandler.instance.GetRewardAmount(ID).ToString();
				}
			}
		}
		else {
			Stars0.SetActive(true);
		}

		// Stars0 is activated in every case, so it shows alongside any earned stars.
		Stars0.SetActive(true);

		// Show unlock animation if needed
		if(LevelSelection.showUnlockAnimationForID == ID + 1 && !UserData.IsModuleFinished(ID)) {
			ShowStarAnimation();
		}
		else if(LevelSelection.showUnlockAnimationForID == ID && !UserData.IsModuleFinished(ID - 1) && !UserData.IsModuleUnlocked(ID)) {
			ShowUnlockAnimation();
		}

		// Show progress star animation if needed
		if(LevelSelection.showProgressStarAnimation == ID) {
			ShowProgressStarAnimation();
		}

		if(LevelSelection.showChallengeCompletedAnimation == ID) {
			// The flag is cleared before playing, so any button that starts later skips this
			// animation.
			LevelSelection.showChallengeCompletedAnimation = -1;
			ShowChallengeCompletedAnimation();	
		}

		// The listed values are 6k+1 for k = 1 to 29, the first module after each block of six.
		if(LevelSelection.showUnlockAnimationForID == 7 
			|| LevelSelection.showUnlockAnimationForID == 13 
			|| LevelSelection.showUnlockAnimationForID == 19 
			|| LevelSelection.showUnlockAnimationForID == 25
			|| LevelSelection.showUnlockAnimationForID == 31 
			|| LevelSelection.showUnlockAnimationForID == 37 
			|| LevelSelection.showUnlockAnimationForID == 43 
			|| LevelSelection.showUnlockAnimationForID == 49
			|| LevelSelection.showUnlockAnimationForID == 55 
			|| LevelSelection.showUnlockAnimationForID == 61 
			|| LevelSelection.showUnlockAnimationForID == 67 
			|| LevelSelection.showUnlockAnimationForID == 73
			|| LevelSelection.showUnlockAnimationForID == 79 
			|| LevelSelection.showUnlockAnimationForID == 85 
			|| LevelSelection.showUnlockAnimationForID == 91 
			|| LevelSelection.showUnlockAnimationForID == 97
			|| LevelSelection.showUnlockAnimationForID == 103 
			|| LevelSelection.showUnlockAnimationForID == 109 
			|| LevelSelection.showUnlockAnimationForID == 115 
			|| LevelSelection.showUnlockAnimationForID == 121
			|| LevelSelection.showUnlockAnimationForID == 127 
			|| LevelSelection.showUnlockAnimationForID == 133 
			|| LevelSelection.showUnlockAnimationForID == 139 
			|| LevelSelection.showUnlockAnimationForID == 145
			|| LevelSelection.showUnlockAnimationForID == 151 
			|| LevelSelection.showUnlockAnimationForID == 157 
			|| LevelSelection.showUnlockAnimationForID == 163 
			|| LevelSelection.showUnlockAnimationForID == 169
			|| LevelSelection.showUnlockAnimationForID == 175
		) {

			// Selects the six modules just before the flag. For example, flag 13 selects IDs 7 to
			// 12.
			if(ID >= LevelSelection.showUnlockAnimationForID - 6 && ID < LevelSelection.showUnlockAnimationForID) {
				ShowTrackFinishedAnimation();
			}
		}
	}

	void ShowUnlockAnimation() {

		float delay = 3f;

		Debug.Log("ShowUnlockAnimation: " + ID);

		// Same 6k+1 IDs as in Start. The track-finished pulses of the previous six modules end by
		// 5.75 s (colour pulse at 5 s, scale-back 0.25 s later over 0.5 s), so these unlocks wait
		// 8 s instead of 3 s.
		if(ID == 7 || ID == 13 || ID == 19 || ID == 25 || ID == 31 || ID == 37 || ID == 43 || ID == 49 || ID == 55
			|| ID == 61 || ID == 67 || ID == 73 || ID == 79 || ID == 85 || ID == 91 || ID == 97 || ID == 103
			|| ID == 109 || ID == 115 || ID == 121 || ID == 127 || ID == 133 || ID == 139 || ID == 145 || ID == 151 
			|| ID == 157 || ID == 163 || ID == 169 || ID == 175
		) {
			delay = 8f;
		}

		SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_unlock1, delay);
		SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_firstcall, delay + 0.5f);

		// Moves the button to the end of its parent, so it draws over sibling buttons while scaled
		// up to 1.5.
		gameObject.transform.SetAsLastSibling();

		Sunburst.SetActive(true);
		background.SetActive(true);
		backgroundNew.SetActive(true);

		// Scale and alpha start at zero so the tweens below grow and fade from invisible. Each
		// colour is rebuilt with its rgb kept and alpha set to 0.
		Sunburst.transform.localScale = new Vector3(0f, 0f, 0f);
		Sunburst.GetComponent<Image>().color = new Color(Sunburst.GetComponent<Image>().color.r, Sunburst.GetComponent<Image>().color.g, Sunburst.GetComponent<Image>().color.b, 0f);

		PlayerIcon.transform.localScale = new Vector3(0f, 0f, 0f);
		PlayerIcon.GetComponent<Image>().color = new Color(PlayerIcon.GetComponent<Image>().color.r, PlayerIcon.GetComponent<Image>().color.g, PlayerIcon.GetComponent<Image>().color.b, 0f);
		backgroundNew.GetComponent<Image>().color = new Color(backgroundNew.GetComponent<Image>().color.r, backgroundNew.GetComponent<Image>().color.g, backgroundNew.GetComponent<Image>().color.b, 0f);

		// Timeline relative to delay: the sunburst and backgroundNew fade in at 0, the sunburst
		// shrinks and fades out from 1, and the player icon pops in at 0.75.
		RCTween.ScaleIn(PlayerIcon, 0.5f, delay + 0.75f, RCTween.EaseType_easeOutBack);
		RCTween.FadeIn(PlayerIcon, 0.1f, delay + 0.75f, "linear", 1f);
		RCTween.ScaleIn(Sunburst, 0.5f, delay, RCTween.EaseType_easeOutQuad);
		RCTween.FadeIn(Sunburst, 0.25f, delay, "linear", 1f);
		RCTween.ScaleOut(Sunburst, 0.5f, delay + 1f, RCTween.EaseType_easeInQuad);
		RCTween.FadeOut(Sunburst, 0.5f, delay + 1f, "linear", 0f);
		RCTween.FadeIn(backgroundNew, 0.25f, delay, "linear", 1f);
		// Undoes the locked dimming that Start applied, because this module was not yet active
		// when its button started.
		ColorTool.SetBrightness(gameObject, 1f);
		
		// Two chained scale tweens: up to 1.5 over 0.25 s, then down to 0.9 over 0.5 s starting
		// when the first ends.
		RCTweenObject newScale = new RCTweenObject(1.5f, 1.5f, 1.5f, 0.25f, delay, RCTween.EaseType_easeInOutQuad, true);
		RCTweenObject newScaleBack = new RCTweenObject(0.9f, 0.9f, 0.9f, 0.5f, delay + 0.25f, RCTween.EaseType_easeOutBack, true);
		
		RCTween.ScaleTo(gameObject, newScale);
		RCTween.ScaleTo(gameObject, newScaleBack);

		StartCoroutine(HapticFeedbackWithDelay(delay + 0.1f, HapticTypes.HeavyImpact));

		// Reports the unlock to UserData once the player icon starts appearing.
		StartCoroutine(UnlockAnimationOver(delay + 0.75f));

		// Show iOS review window at specific levels
		bool showReview = false;
		// Matches IDs 4, 7, 10 and so on, every third module from 4, up to
		// LevelSelection.levelAmount.
		for(int r = 4; r < LevelSelection.levelAmount; r += 3) {
			if(r == ID) {
				showReview = true;
			}
		}

		if(showReview && PaperPlaneTools.RateBox.Instance.IsIOSReviewAvailable()) {
			StartCoroutine(ShowRateBoxWithDelay(delay + 2f));
		}
	}

	IEnumerator ShowRateBoxWithDelay(float delay) {

		yield return new WaitForSeconds(delay);

		// Availability is checked again after the wait before the review is shown.
		if(PaperPlaneTools.RateBox.Instance.IsIOSReviewAvailable()) {
			PaperPlaneTools.RateBox.Instance.ShowIOSReview();
		}
	}

	IEnumerator UnlockAnimationOver(float delay) {

		yield return new WaitForSeconds(delay);

		UserData.ModuleUnlockedAnimationDone(ID, true);
	}

	void ShowStarAnimation() {
		
		// Stars pop in 0.5 s apart from 1 s. The player icon scales out from 1.7 s and fades at
		// 2.1 s, which is also when completion is reported.
		float delay = 1f;

		if(UserData.starsInModules.ContainsKey(ID)) {

			if(UserData.starsInModules[ID] == 1) {
				InAnimateStar(Star1, delay);
			}
			else if(UserData.starsInModules[ID] == 2) {
				InAnimateStar(Star1, delay);
				InAnimateStar(Star2, delay + 0.5f);
			}
			else if(UserData.starsInModules[ID] == 3) {
				InAnimateStar(Star1, delay);
				InAnimateStar(Star2, delay + 0.5f);
				InAnimateStar(Star3, delay + 1f);
			}
		}
	
		Stars0.SetActive(true);
		PlayerIcon.SetActive(true);

		StartCoroutine(StarAnimationOver(delay + 1.1f));

		RCTween.ScaleOut(PlayerIcon, 0.5f, delay + 0.7f, RCTween.EaseType_easeInBack);
		RCTween.FadeOut(PlayerIcon, 0.1f, delay + 1.1f, "linear", 0f);
	}

	/// <summary>
	/// Compares the passed object with the three star fields to pick the haptic strength, sound and
	/// coin reward. Any other object only scales in.
	/// </summary>
	void InAnimateStar(GameObject star, float delay) {

		star.transform.localScale = new Vector3(0f, 0f, 0f);
		RCTween.ScaleIn(star, 0.5f, delay, RCTween.EaseType_easeOutBack);

		if(star == Star1) {

			StartCoroutine(HapticFeedbackWithDelay(delay, HapticTypes.Selection));
			SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar1, delay + 0.25f);
			StartCoroutine(GetCoinsForStar(delay + 0.25f, star.GetComponent<RectTransform>().anchoredPosition, CoinAmounts.rewardRoundDone1Star));
	
		}
		else if(star == Star2) {

			StartCoroutine(HapticFeedbackWithDelay(delay, HapticTypes.LightImpact));
			SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar2, delay + 0.25f);
			StartCoroutine(GetCoinsForStar(delay + 0.25f, star.GetComponent<RectTransform>().anchoredPosition, CoinAmounts.rewardRoundDone2Star));
		
		}
		else if(star == Star3) {

			StartCoroutine(HapticFeedbackWithDelay(delay, HapticTypes.MediumImpact));
			SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar3, delay + 0.25f);
			StartCoroutine(GetCoinsForStar(delay + 0.25f, star.GetComponent<RectTransform>().anchoredPosition, CoinAmounts.rewardRoundDone3Star));
			SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_challenge_playable, delay + 0.5f);

			// Star3 also reveals the challenge trophy, starting 0.25 s after the star.
			ItemIcon_Trophy.SetActive(true);
			ItemIcon_Trophy.transform.localScale = new Vector3(0f, 0f, 0f);

			RCTween.ScaleIn(ItemIcon_Trophy, 0.5f, delay + 0.25f, RCTween.EaseType_easeOutBack);
		}
	}

	IEnumerator HapticFeedbackWithDelay(float delay, HapticTypes type) {
		yield return new WaitForSeconds(delay);

		// Unity's null check on instance skips the haptic when no controller exists.
		if(HapticFeedbackController.instance) HapticFeedbackController.instance.TriggerFeedback(type);
	}

	IEnumerator StarAnimationOver(float delay) {

		yield return new WaitForSeconds(delay);

		UserData.ModuleFinishedAnimationDone(ID);
	}

	IEnumerator GetCoinsForStar(float delay, Vector3 position, int coins) {

		yield return new WaitForSeconds(delay);

		// Adds the button's anchoredPosition to the star's and lowers y by 1. For example, star
		// (10,20) on button (100,300) gives (110,319).
		Vector3 targetPosition = position;
		targetPosition.x += (gameObject.GetComponent<RectTransform>().anchoredPosition.x);
		targetPosition.y += (gameObject.GetComponent<RectTransform>().anchoredPosition.y - 1f);

		levelSelection.ShowGetCoinsLabel(coins, targetPosition, false);
	}

	void ShowTrackFinishedAnimation() {

		float delay = 5f;
		float delayColorChange = 5f;

		// Staggers the six buttons 0.1 s apart. With flag 13, ID 7 gives 5 + (7-13-7)*0.1 = 3.7 s
		// and ID 12 gives 4.2 s.
		delay += (ID - LevelSelection.showUnlockAnimationForID - (7)) * 0.1f;

		gameObject.transform.SetAsLastSibling();

		RCTweenObject newScale = new RCTweenObject(1.2f, 1.2f, 1.2f, 0.22f, delay, RCTween.EaseType_easeInOutQuad, true);
		RCTweenObject newScaleBack = new RCTweenObject(0.9f, 0.9f, 0.9f, 0.5f, delay + 0.25f, RCTween.EaseType_easeOutBack, true);
		
		RCTween.ScaleTo(gameObject, newScale);
		RCTween.ScaleTo(gameObject, newScaleBack);

		// This second pulse uses a fixed 5 s delay, so all six buttons pulse together after their
		// staggered ones.
		RCTweenObject newScaleColorChange = new RCTweenObject(1.1f, 1.1f, 1.1f, 0.22f, delayColorChange, RCTween.EaseType_easeInOutQuad, true);
		RCTweenObject newScaleBackColorChange = new RCTweenObject(0.9f, 0.9f, 0.9f, 0.5f, delayColorChange + 0.25f, RCTween.EaseType_easeOutBack, true);
		
		RCTween.ScaleTo(gameObject, newScaleColorChange);
		RCTween.ScaleTo(gameObject, newScaleBackColorChange);
	}

    void StartLevel() {
		
		// Clears the one-shot animation flags before loading. ContinueButtonPressed sets the same
		// GameCore values but leaves these flags alone.
		LevelSelection.showUnlockAnimationForID = -1;
		LevelSelection.showChallengeCompletedAnimation = -1;
		GameCore.levelID = ID;
		GameCore.canShowChallengePopupAtStart = true;
		GameCore.challengeWasCompletedThisRound = false;
		levelSelection.LoadLevel();
	}

	void ShowContinueMenu() {

		MenuHolder.SetActive(true);

		MenuHolderContinueButton.transform.localScale = new Vector3(0f, 0f, 0f);
		MenuHolderResetButton.transform.localScale = new Vector3(0f, 0f, 0f);

		RCTween.ScaleIn(MenuHolderContinueButton, 0.5f, 0f, RCTween.EaseType_easeOutBack);
		RCTween.ScaleIn(MenuHolderResetButton, 0.5f, 0f, RCTween.EaseType_easeOutBack);

		// MenuHolder is set back to full brightness after the whole button is dimmed to 0.6.
		ColorTool.SetBrightness(gameObject, 0.6f);
		ColorTool.SetBrightness(MenuHolder, 1f);
	}

	public void HideContinueMenu() {

		// Does nothing when the menu is hidden. Otherwise it restores brightness and stops any
		// pending scale-in tweens on the two buttons.
		if(MenuHolder.activeSelf) {

			MenuHolder.SetActive(false);
			ColorTool.SetBrightness(gameObject, 1f);

			RCTween.Stop(MenuHolderContinueButton, false);
			RCTween.Stop(MenuHolderResetButton, false);
		}
	}

	public void ShowTutorialArrow() {
		TutorialArrow.SetActive(true);
	}

	public void ShowTutorialArrowChallenge() {
		TutorialArrowChallenge.SetActive(true);
	}

	void ShowProgressStarAnimation() {

		float delay = 1f;

		// Animates only the newly gained stars. Two stars pops Star2 at 1 s. Three stars with
		// oldStarAmount 1 pops Star2 at 1.5 s and Star3 at 2 s; any other old amount pops only
		// Star3 at 1 s.
		if(UserData.starsInModules.ContainsKey(ID)) {

			if(UserData.starsInModules[ID] == 2) {
                InAnimateStar(Star2, delay);
			}
			else if(UserData.starsInModules[ID] == 3) {

				if(LevelSelection.oldStarAmount== 1) {
                    InAnimateStar(Star2, delay + 0.5f);
                    InAnimateStar(Star3, delay + 1f);
				}
				else {
                    InAnimateStar(Star3, delay);
                }
			}
		}
	
		Stars0.SetActive(true);
	}

	void ShowChallengeCompletedAnimation() {

		float delay = 1f;

		ItemIcon_Trophy_Done.SetActive(true);
		ItemIcon_Trophy_Done.transform.localScale = new Vector3(0f, 0f, 0f);

		// The Done icon pops in at 1 s while the old trophy fades over 0.25 s and is deactivated
		// at 1.25 s.
		RCTween.ScaleIn(ItemIcon_Trophy_Done, 0.5f, delay, RCTween.EaseType_easeOutBack);

		RCTween.FadeOut(ItemIcon_Trophy, 0.25f, delay, RCTween.EaseType_linear, 0f);

		StartCoroutine(HideTrophyIcon(delay + 0.25f));

		SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_challenge_unlocked, delay);

		// One fly-out per reward unit, 0.1 s apart from 1.5 s. A reward of 3 starts them at 1.5,
		// 1.6 and 1.7 s.
		for(int i = 0; i < ChallengeHandler.instance.GetRewardAmount(ID); i++) {
			StartCoroutine(TrophyGetAnimation(delay + 0.5f + 0.1f * i, ItemIcon_Trophy_Done.GetComponent<RectTransform>().anchoredPosition, 1));
		}

		int remainingTrophies = ChallengeHandler.instance.GetTrophyQuantity();
		remainingTrophies -= ChallengeHandler.instance.GetRewardAmount(ID);

		// Check if this trophy collection opened up a new level
		int levelIDUnlocked = ChallengeHandler.instance.GetMaxUnlockedModuleID(remainingTrophies);
		int realLevelBeforeCollection = ChallengeHandler.instance.GetMaxUnlockedModuleID(-1);

		// Compares the max unlocked module for the trophy count minus this reward with the value
		// returned for -1. When they differ, it sets the bubble flag and schedules the bubble and
		// tutorial check after the fly-outs. For a reward of 3, these come at 3.3 s and 2.8 s.
		if(levelIDUnlocked != realLevelBeforeCollection) {

			PlayerPrefs.SetInt(PlayerPrefsKeys.ShowChallengeBubble, 1);
			levelSelection.bottomBarMenu.AnimateInBubble(delay + 2f + 0.1f * ChallengeHandler.instance.GetRewardAmount(ID));

			levelSelection.CheckForChallenge2Tutorial(delay + 1.5f + 0.1f * ChallengeHandler.instance.GetRewardAmount(ID));
		}

	}

	IEnumerator HideTrophyIcon(float delay) {

		yield return new WaitForSeconds(delay);

		ItemIcon_Trophy.SetActive(false);
	}

	IEnumerator TrophyGetAnimation(float delay, Vector3 position, int amount) {

		yield return new WaitForSeconds(delay);

		Vector3 targetPosition = position;
		// Places each trophy at the Done icon's position plus the button's position, shifted 24
		// left and 100 down.
		targetPosition.x += (gameObject.GetComponent<RectTransform>().anchoredPosition.x - 24f);
		targetPosition.y += (gameObject.GetComponent<RectTransform>().anchoredPosition.y - 100f);

		levelSelection.ShowGetTrophies(amount, targetPosition, false);
	}

	public void ModuleButtonPressed() {
		SoundManager.instance.PlaySound(SoundManager.snd_button1);
		// Plays the click sound, then StartLevel clears the pending animation flags and loads this
		// module.
		StartLevel();
	}

	public void ContinueButtonPressed() {
		SoundManager.instance.PlaySound(SoundManager.snd_button1);
		GameCore.levelID = ID;
		GameCore.canShowChallengePopupAtStart = true;
		GameCore.challengeWasCompletedThisRound = false;
		levelSelection.LoadLevel();
	}

	public void UpdatePlayerImage() {
		playerIconSwitcher.UpdateImage();
	}

	public void ChallengeButtonPressed() {

        levelSelection.OpenChallengePopup(ID);
	}
}
