/*
 * Runs the end-of-level and pre-level popup that shows stars, medals, challenge state and track
 * reward progress, and routes the player onward. Show decides the layout from the persisted star
 * counts and the track's purse state, and when static flags on LevelSelection mark a fresh result
 * it hands off to ShowUnlockAnimation. That method schedules star, coin, haptic and progress-bar
 * updates as timed coroutines and saves progress once the last coins land. The button handlers
 * share the buttonPressed latch so only one navigation runs, and the Next and Replay paths may
 * insert an interstitial ad before returning to the last map scene. Claiming a purse plays an
 * overlay and switches the reward box to its sponsorship state.
 */
using MobileGameFramework;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverPopup : MonoBehaviour
{
	public GameUI gameUI;

	public GameCore gameCore;

	public LevelSelection levelSelection;

	public GameObject faderBackground;

	public GameObject contentHolder;

	public Canvas uiCanvas;

	public GameObject CoinPrefab;

	public GameObject AddCoinsLabelPrefab;

	public Text roundNumberText;

	public TMPro.TextMeshProUGUI trackNameText;

	public Text starsText;

	public Text coinsText;

	public TMPro.TextMeshProUGUI trackIDPurse1Text;

	public TMPro.TextMeshProUGUI trackIDPurse2Text;

	public TMPro.TextMeshProUGUI trackIDSponsorshipText;

	public Text costsPlayText;

	public Text costsPlay2Text;

	public GameObject labelGoodLuck;

	public GameObject labelGreatJob1;

	public GameObject labelGreatJob2;

	public GameObject labelGreatJob3;

	public GameObject star1;

	public GameObject star2;

	public GameObject star3;

	public ResultMedal medal1;

	public ResultMedal medal2;

	public GameObject medalBackground;

	public SimpleProgressBar progressBar;

	public Button closeButton;

	public Button playButton;

	public Button nextButton;

	public Button nextButton2;

	public Button replayButton;

	public Button replayPurseButton;

	public Button purseButton;

	public Button playButton2;

	public Button purseButto2;

	public Fader fader;

	public GameObject tutorialHolder;

	public GameObject tutorialHolderLarge;

	public GameObject purse1Icon;

	public GameObject purse2Icon;

	public GameObject sponsorshipIcon;

	public GameObject costsHolderPlay;

	public GameObject costsHolderPlay2;

	public GameObject purseOverlay;

	public GameObject purseOverlayFader;

	public GameObject purseOverlayIcon;

	public GameObject checkIcon;

	public GameObject sponsorshipOverlay;

	public GameObject topHolder1;

	public GameObject topHolder2;

	public GameObject challengeGlow;

	public GameObject challengeCheckmark;

	public GameObject challengeRewardHolder1;

	public GameObject challengeRewardHolder2;

	public Text challengeDescriptionText;

	public Text challengeRewardText1;

	public Text challengeRewardText2;

	/// <summary>
	/// Maximum stars per level; a track's maximum is levelsPerTrack times this, which is the
	/// denominator of both the stars label and the progress bar.
	/// </summary>
	private int starsPerLevel = 3;

	private bool newLevelUnlocked;

	/// <summary>
	/// Latch set by the navigation handlers so repeated taps or a held Escape key act only once per
	/// Show; Show clears it.
	/// </summary>
	private bool buttonPressed;

	/// <summary>
	/// Holds the plain track index while Show fills in the labels, then has bonusIDOffset added for
	/// bonus levels; every later sponsorship lookup uses the offset value.
	/// </summary>
	private int currentTrackID;

	/// <summary>
	/// Level number with any bonus offset removed; PlayButtonPressed adds the offset back before
	/// loading.
	/// </summary>
	private int currLevelID;

	private bool isBonusLevel;

	/// <summary>
	/// True unless LevelSelection marked this exact level (bonus offset included) for its
	/// first-completion animation; replayed and bonus levels show nextButton2 instead of
	/// nextButton.
	/// </summary>
	private bool levelIsReplayed;

	private void Start()
	{
		// Show and the reward lookups read UserData, so it is initialised here if nothing else did
		// it first.
		if (!UserData.isInitialized)
			UserData.Init();
	}

	/// <summary>
	/// levelStart true gives the pre-level layout with Close and Play and the entry cost; false
	/// gives the result layout with Replay or Next, or the purse buttons, and may start the unlock
	/// animation.
	/// </summary>
	public void Show(int levelID, bool levelStart)
	{
		// Bonus levels arrive as bonusIDOffset plus the level number, so bonusIDOffset + 5 becomes
		// level 5 with isBonusLevel set.
		if (levelID > ChallengeHandler.bonusIDOffset)
		{
			isBonusLevel = true;
			levelID -= ChallengeHandler.bonusIDOffset;
		}
		else
			isBonusLevel = false;

		// id keeps the offset form, because the LevelSelection animation flags store bonus levels
		// that way.
		int id = levelID;
		if (isBonusLevel)
			id += ChallengeHandler.bonusIDOffset;
		levelIsReplayed = !(LevelSelection.showLevelDoneFirstTimeAnimationForID == id);

		// A finished challenge shows the checkmark and the second reward holder; an unfinished one
		// shows the glow and the first holder. Both reward texts get the same amount.
		challengeCheckmark.SetActive(ChallengeHandler.instance.IsChallengeFinished(levelID));
		challengeGlow.SetActive(!ChallengeHandler.instance.IsChallengeFinished(levelID));
		challengeRewardHolder1.SetActive(!ChallengeHandler.instance.IsChallengeFinished(levelID));
		challengeRewardHolder2.SetActive(ChallengeHandler.instance.IsChallengeFinished(levelID));
		challengeDescriptionText.text = ChallengeHandler.instance.GetChallenge(levelID).description;
		challengeRewardText1.text = "x" + ChallengeHandler.instance.GetRewardAmount(levelID).ToString();
		challengeRewardText2.text = "x" + ChallengeHandler.instance.GetRewardAmount(levelID).ToString();

		base.gameObject.SetActive(true);
		currLevelID = levelID;
		buttonPressed = false;
		// Every optional element is switched off first, so the branches below only need to turn on
		// what each state shows.
		star1.SetActive(false);
		star2.SetActive(false);
		star3.SetActive(false);
		topHolder1.SetActive(false);
		topHolder2.SetActive(false);
		tutorialHolder.SetActive(false);
		tutorialHolderLarge.SetActive(false);
		medal1.Hide();
		medal2.Hide();
		labelGoodLuck.SetActive(false);
		labelGreatJob1.SetActive(false);
		labelGreatJob2.SetActive(false);
		labelGreatJob3.SetActive(false);
		closeButton.gameObject.SetActive(false);
		playButton.gameObject.SetActive(false);
		nextButton.gameObject.SetActive(false);
		nextButton2.gameObject.SetActive(false);
		replayButton.gameObject.SetActive(false);
		replayPurseButton.gameObject.SetActive(false);
		purseButton.gameObject.SetActive(false);
		playButton2.gameObject.SetActive(false);
		purseButto2.gameObject.SetActive(false);
		purse1Icon.SetActive(false);
		purse2Icon.SetActive(false);
		sponsorshipIcon.SetActive(false);
		costsHolderPlay.SetActive(false);
		costsHolderPlay2.SetActive(false);
		purseOverlay.SetActive(false);
		// ShowUnlockAnimation fades medalBackground to zero alpha, so its alpha is restored here
		// before it is reused.
		ColorTool.SetAlpha(medalBackground, 1f);
		medalBackground.SetActive(true);
		roundNumberText.text = levelID.ToString();
		// Levels are numbered from 1, so with levelsPerTrack of 10, levels 1 to 10 give track 0
		// and level 11 gives track 1.
		currentTrackID = (levelID - 1) / LevelSelection.levelsPerTrack;
		costsPlayText.text = CoinAmounts.costsPerLevel.ToString("N0");
		costsPlay2Text.text = CoinAmounts.costsPerLevel.ToString("N0");
		string trackIDText = string.Empty;
		if (isBonusLevel)
		{
			// Bonus tracks keep their stars under the offset track ID, while the track name still
			// uses the plain index.
			starsText.text = SponsorshipHandler.GetStarsForTrack(currentTrackID + ChallengeHandler.bonusIDOffset) + "/" + LevelSelection.levelsPerTrack * starsPerLevel;
			trackNameText.text = LevelSelection.GetTrackName(currentTrackID);
			trackIDText = I2.Loc.LocalizationManager.GetTranslation("gameOver_text_bonusTrack", true, 0, true, false, null, null);
		}
		else
		{
			starsText.text = SponsorshipHandler.GetStarsForTrack(currentTrackID) + "/" + LevelSelection.levelsPerTrack * starsPerLevel;
			trackNameText.text = LevelSelection.GetTrackName(currentTrackID);
			trackIDText = I2.Loc.LocalizationManager.GetTranslation("gameOver_text_track", true, 0, true, false, null, null);
		}
		// The localized text carries a $x placeholder that is replaced with the one-based track
		// number.
		trackIDText = trackIDText.Replace("$x", (currentTrackID + 1).ToString());
		trackIDPurse1Text.text = trackIDText;
		trackIDPurse2Text.text = trackIDText;
		trackIDSponsorshipText.text = trackIDText;

		if (isBonusLevel)
			currentTrackID += ChallengeHandler.bonusIDOffset;

		progressBar.SetProgress((float)SponsorshipHandler.GetStarsForTrack(currentTrackID) / (LevelSelection.levelsPerTrack * starsPerLevel), false, 0.0f);

		// Once the purse is claimed and the track is completed, the box counts toward the
		// sponsorship amount; otherwise it counts toward the purse.
		if (SponsorshipHandler.HasGotPurseForTrackID(currentTrackID) && SponsorshipHandler.IsTrackCompleted(currentTrackID))
		{
			coinsText.text = SponsorshipHandler.GetSponsorshipForStars(SponsorshipHandler.GetStarsForTrack(currentTrackID), currentTrackID).ToString("N0") + "/" + SponsorshipHandler.coinsSponsorshipTrack.ToString("N0");
			sponsorshipIcon.SetActive(true);
		}
		else
		{
			coinsText.text = SponsorshipHandler.GetPurseForStars(SponsorshipHandler.GetStarsForTrack(currentTrackID), currentTrackID).ToString("N0") + "/" + SponsorshipHandler.coinsPurseTrack.ToString("N0");
			purse1Icon.SetActive(true);
		}

		int moduleID = levelID;
		if (isBonusLevel)
			moduleID += ChallengeHandler.bonusIDOffset;
		// A level that already has stars gets its medals shown at once, without animation, plus
		// the star count and matching label; a missing or zero entry falls to the Good Luck label.
		if (UserData.starsInModules.ContainsKey(moduleID) && UserData.starsInModules[moduleID] != 0)
		{
			medal1.Show(UserData.starsInModules[moduleID], false, 1f);
			medal2.Show(UserData.starsInModules[moduleID], false, 1f);
			medalBackground.SetActive(false);
			if (UserData.starsInModules[moduleID] == 1)
			{
				star1.SetActive(true);
				labelGreatJob1.SetActive(true);
				topHolder1.SetActive(true);
			}
			else if (UserData.starsInModules[moduleID] == 2)
			{
				star1.SetActive(true);
				star2.SetActive(true);
				labelGreatJob2.SetActive(true);
				topHolder1.SetActive(true);
			}
			else if (UserData.starsInModules[moduleID] == 3)
			{
				star1.SetActive(true);
				star2.SetActive(true);
				star3.SetActive(true);
				labelGreatJob3.SetActive(true);
				topHolder2.SetActive(true);
			}
		}
		else
		{
			labelGoodLuck.SetActive(true);
			topHolder1.SetActive(true);
		}

		// Bonus levels always use the first top holder, even at three stars.
		if (isBonusLevel)
		{
			topHolder1.SetActive(true);
			topHolder2.SetActive(false);
		}

		if (levelStart)
		{
			// A completed track whose purse has not been claimed swaps in the variant that also
			// offers the purse button.
			if (!SponsorshipHandler.HasGotPurseForTrackID(currentTrackID) && SponsorshipHandler.IsTrackCompleted(currentTrackID))
			{
				closeButton.gameObject.SetActive(true);
				playButton2.gameObject.SetActive(true);
				purseButto2.gameObject.SetActive(true);
				costsHolderPlay2.SetActive(true);
			}
			else
			{
				closeButton.gameObject.SetActive(true);
				playButton.gameObject.SetActive(true);
				costsHolderPlay.SetActive(true);
			}
		}
		else
		{
			if (!SponsorshipHandler.HasGotPurseForTrackID(currentTrackID) && SponsorshipHandler.IsTrackCompleted(currentTrackID))
			{
				purseButton.gameObject.SetActive(true);
				replayPurseButton.gameObject.SetActive(true);
			}
			else
			{
				replayButton.gameObject.SetActive(true);
				nextButton.gameObject.SetActive(!ShowMapButton());
				nextButton2.gameObject.SetActive(ShowMapButton());
			}
		}

		ColorTool.SetAlpha(faderBackground, 0.0f);
		RCTween.FadeIn(faderBackground, 0.25f, 0.0f, RCTween.EaseType_linear, 0.7f);

		contentHolder.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		RCTween.ScaleIn(contentHolder, 0.5f, 0.0f, RCTween.EaseType_easeOutBack);

		// On a result screen, the first completion of this level plays the full animation; it
		// passes unlockPurse when this is the track's last level (levelID a multiple of
		// levelsPerTrack) and the purse is still unclaimed. A better replay result animates only
		// the stars above oldStarAmount.
		if (!levelStart)
		{
			if (LevelSelection.showLevelDoneFirstTimeAnimationForID == id)
			{
				if ((levelID % LevelSelection.levelsPerTrack) == 0 && !SponsorshipHandler.HasGotPurseForTrackID(currentTrackID))
					ShowUnlockAnimation(id, true);
				else
					ShowUnlockAnimation(id);
			}
			else if (LevelSelection.showProgressStarAnimation == levelID)
			{
				ShowUnlockAnimation(id, false, LevelSelection.oldStarAmount);
			}
		}

		if (!levelStart)
			SoundManager.instance.PlaySound(SoundManager.snd_win);
	}

	private bool ShowMapButton()
	{
		// Picks nextButton2 over nextButton for replayed or bonus levels.
		return levelIsReplayed || isBonusLevel;
	}

	public void Hide()
	{
		base.gameObject.SetActive(false);
	}

	private void LateUpdate()
	{
		// Only when a LevelSelection reference is set does the Escape key close the popup;
		// buttonPressed keeps it from acting again while the key is held.
		if (Input.GetKey(KeyCode.Escape) && levelSelection != null)
			CloseButtonPressed();
	}

	/// <summary>
	/// Plays the staged reveal of medals, label and stars and reschedules the buttons. With 3 stars
	/// and prevStars 0, the stars scale in at 3.0, 3.4 and 3.8 s, their coins arrive coinDelay 1.3
	/// s after each (4.3, 4.7, 5.1 s), and the buttons and the save come at 1.5 + 2.4 + 1.3 + 0.25
	/// = 5.45 s.
	/// </summary>
	private void ShowUnlockAnimation(int levelID, bool unlockPurse = false, int prevStars = 0)
	{
		float delay = 1.5f;
		topHolder1.SetActive(true);
		topHolder2.SetActive(false);

		// Without a stored star count there is nothing to reveal, so only the Good Luck label is
		// shown.
		if (!(UserData.starsInModules.ContainsKey(levelID) && UserData.starsInModules[levelID] != 0))
		{
			labelGoodLuck.SetActive(true);
			return;
		}
		
		GameObject labelGreatJob = null;
		var starsToShow = new System.Collections.Generic.List<GameObject>();
		if (UserData.starsInModules[levelID] == 1)
		{
			starsToShow.Add(star1);
			labelGreatJob = labelGreatJob1;
		}
		else if (UserData.starsInModules[levelID] == 2)
		{
			starsToShow.Add(star1);
			starsToShow.Add(star2);
			labelGreatJob = labelGreatJob2;
		}
		else if (UserData.starsInModules[levelID] == 3)
		{
			starsToShow.Add(star1);
			starsToShow.Add(star2);
			starsToShow.Add(star3);
			labelGreatJob = labelGreatJob3;
		}

		// Stars the player already had are switched on at once and dropped from the list. With 3
		// stars now and prevStars 1, star1 appears at once and only star2 and star3 animate.
		for (int i = 0; i < prevStars; i++)
		{
			starsToShow[0].SetActive(true);
			starsToShow.RemoveAt(0);
		}

		// The bar starts at the track total minus the stars about to be revealed, so each reveal
		// can step it back up.
		UpdateRewardBox(SponsorshipHandler.GetStarsForTrack(currentTrackID) - starsToShow.Count);

		medal1.Show(UserData.starsInModules[levelID], true, delay);
		medal2.Show(UserData.starsInModules[levelID], true, delay);
		medalBackground.SetActive(true);
		RCTween.FadeOut(medalBackground, 0.2f, delay + 0.2f, "linear", 0.0f);

		labelGreatJob.SetActive(true);
		labelGreatJob.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		RCTween.ScaleIn(labelGreatJob, 0.5f, delay, RCTween.EaseType_easeOutBack);

		// coinDelay grows with the number of animated stars, so coins follow only after all stars
		// have scaled in.
		float coinDelay = starsToShow.Count * 0.4f + 0.1f;
		// tempTrackStars counts down so each star's bar update adds one star. With 3 animated
		// stars and a track total T, the bar shows T-3 at once, then T-2, T-1 and T as each star
		// lands.
		int tempTrackStars = starsToShow.Count - 1;
		for (int i = 0; i < starsToShow.Count; i++)
		{
			float starDelay = delay + 0.4f * i + 1.5f;
			starsToShow[i].SetActive(true);
			starsToShow[i].transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			RCTween.ScaleIn(starsToShow[i], 0.5f, starDelay, RCTween.EaseType_easeOutBack);

			if (starsToShow[i] == star1)
			{
				SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar1, starDelay + 0.1f);
				StartCoroutine(GetCoinsForStarWithDelay(starsToShow[i], CoinAmounts.rewardRoundDone1Star, starDelay + coinDelay));
				StartCoroutine(HapticFeedbackWithDelay(starDelay + 0.25f, MoreMountains.NiceVibrations.HapticTypes.Selection));
				StartCoroutine(UpdateRewardBoxWithDelay(starDelay, SponsorshipHandler.GetStarsForTrack(currentTrackID) - tempTrackStars));
				tempTrackStars--;
			}
			else if (starsToShow[i] == star2)
			{
				SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar2, starDelay + 0.1f);
				StartCoroutine(GetCoinsForStarWithDelay(starsToShow[i], CoinAmounts.rewardRoundDone2Star, starDelay + coinDelay));
				StartCoroutine(HapticFeedbackWithDelay(starDelay + 0.25f, MoreMountains.NiceVibrations.HapticTypes.LightImpact));
				StartCoroutine(UpdateRewardBoxWithDelay(starDelay, SponsorshipHandler.GetStarsForTrack(currentTrackID) - tempTrackStars));
				tempTrackStars--;
			}
			else if (starsToShow[i] == star3)
			{
				SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar3, starDelay + 0.1f);
				StartCoroutine(GetCoinsForStarWithDelay(starsToShow[i], CoinAmounts.rewardRoundDone3Star, starDelay + coinDelay));
				StartCoroutine(HapticFeedbackWithDelay(starDelay + 0.25f, MoreMountains.NiceVibrations.HapticTypes.MediumImpact));
				StartCoroutine(UpdateRewardBoxWithDelay(starDelay, SponsorshipHandler.GetStarsForTrack(currentTrackID) - tempTrackStars));
				tempTrackStars--;
			}
		}

		closeButton.gameObject.SetActive(false);
		playButton.gameObject.SetActive(false);
		replayButton.gameObject.SetActive(false);
		replayPurseButton.gameObject.SetActive(false);
		purseButton.gameObject.SetActive(false);

		// Normally the Next or map button pairs with Replay; when a purse unlocks, the pair
		// becomes the purse button and the replay-purse button, and both Next buttons are hidden.
		Button replayActiveButton = (ShowMapButton()) ? nextButton2 : nextButton;
		Button replayPurseActiveButton = replayButton;
		if (unlockPurse)
		{
			replayActiveButton = purseButton;
			replayPurseActiveButton = replayPurseButton;

			nextButton.gameObject.SetActive(false);
			nextButton2.gameObject.SetActive(false);
		}

		replayActiveButton.gameObject.SetActive(true);
		costsHolderPlay.SetActive(false);
		costsHolderPlay2.SetActive(false);
		replayPurseActiveButton.gameObject.SetActive(true);
		replayActiveButton.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		replayPurseActiveButton.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		// Both buttons stay at zero scale until they pop in at the same time as the save below.
		RCTween.ScaleIn(replayPurseActiveButton.gameObject, 0.5f, delay + (starsToShow.Count * 0.4f + 1.2f) + (coinDelay) + 0.25f, RCTween.EaseType_easeOutBack);
		RCTween.ScaleIn(replayActiveButton.gameObject, 0.5f, delay + (starsToShow.Count * 0.4f + 1.2f) + (coinDelay) + 0.25f, RCTween.EaseType_easeOutBack);

		// Star coins are only added, not saved, in GetCoinsForStarWithDelay; this save runs 0.35 s
		// after the last star's coins, which land at 2.7 + 0.8 × count seconds and are saved at
		// 3.05 + 0.8 × count.
		StartCoroutine(SavePlayerProgressWithDelay(delay + (starsToShow.Count * 0.4f + 1.2f) + (coinDelay) + 0.25f));
	}

	/// <summary>
	/// Sets the progress bar, the stars label and the coin label from one star count; animate gives
	/// a 0.25 s bar tween.
	/// </summary>
	private void UpdateRewardBox(int stars, bool animate = false)
	{
		if (animate)
			progressBar.SetProgress((float)stars / (LevelSelection.levelsPerTrack * starsPerLevel), true, 0.25f);
		else
			progressBar.SetProgress((float)stars / (LevelSelection.levelsPerTrack * starsPerLevel), false, 0.0f);

		starsText.text = stars + "/" + (LevelSelection.levelsPerTrack * starsPerLevel);

		// The coin label switches to the sponsorship target only after the purse has been claimed
		// and the track is completed.
		if (SponsorshipHandler.HasGotPurseForTrackID(currentTrackID) && SponsorshipHandler.IsTrackCompleted(currentTrackID))
		{
			coinsText.text = SponsorshipHandler.GetSponsorshipForStars(stars, currentTrackID).ToString("N0") + "/" + SponsorshipHandler.coinsSponsorshipTrack.ToString("N0");
		}
		else
		{
			coinsText.text = SponsorshipHandler.GetPurseForStars(stars, currentTrackID).ToString("N0") + "/" + SponsorshipHandler.coinsPurseTrack.ToString("N0");
		}
	}

	private IEnumerator UpdateRewardBoxWithDelay(float delay, int stars)
	{
		yield return new WaitForSeconds(delay);
		UpdateRewardBox(stars, true);
	}

	IEnumerator HapticFeedbackWithDelay(float delay, MoreMountains.NiceVibrations.HapticTypes type)
	{
		yield return new WaitForSeconds(delay);
		HapticFeedbackController.instance.TriggerFeedback(type);
	}

	/// <summary>
	/// Swaps the purse visuals for the sponsorship ones after a claim. If playButton2 is showing,
	/// the pre-level purse layout is swapped for plain Play with its cost; otherwise the result
	/// layout goes back to Replay and the Next or map button.
	/// </summary>
	private void SwitchToSponsorshipState()
	{
		purse1Icon.SetActive(false);
		purse2Icon.SetActive(false);
		coinsText.text = SponsorshipHandler.GetSponsorshipForStars(SponsorshipHandler.GetStarsForTrack(currentTrackID), currentTrackID).ToString("N0") + "/" + SponsorshipHandler.coinsSponsorshipTrack.ToString("N0");
		sponsorshipIcon.SetActive(true);

		if (playButton2.gameObject.activeSelf)
		{
			playButton2.gameObject.SetActive(false);
			purseButto2.gameObject.SetActive(false);
			playButton.gameObject.SetActive(true);
			costsHolderPlay.SetActive(true);
			costsHolderPlay2.SetActive(false);
		}
		else
		{
			replayPurseButton.gameObject.SetActive(false);
			purseButton.gameObject.SetActive(false);
			replayButton.gameObject.SetActive(true);
			nextButton.gameObject.SetActive(!ShowMapButton());
			nextButton2.gameObject.SetActive(ShowMapButton());
		}
	}

	public void NextButtonPressed()
	{
		if (!buttonPressed)
		{
			buttonPressed = true;
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			SoundManager.instance.FadeSound(SoundManager.snd_loose, 0.0f, 0.25f);
			SoundManager.instance.FadeSound(SoundManager.snd_win, 0.0f, 0.25f);
			SoundManager.instance.FadeSound(SoundManager.snd_gameover_medal, 0.0f, 0.25f);
			SoundManager.instance.FadeSound(SoundManager.snd_GetStar2, 0.0f, 0.25f);
			// Flags the unlock animation on the map for the next level when this is not the last
			// level, the next module is the active one, it is still locked, and this is not a
			// bonus level.
			if (GameCore.levelID != LevelSelection.levelAmount && UserData.currActiveModule == (GameCore.levelID + 1) && 
				!UserData.IsModuleUnlocked(GameCore.levelID + 1) && !isBonusLevel)
				LevelSelection.showUnlockAnimationForID = GameCore.levelID + 1;

			// Once the active module is 9 or higher, the counter is bumped on every press and an
			// ad is allowed only on every second one. From 0 it goes to 1 with no ad, then to 2,
			// which resets it to 0 and keeps the ad if the player has not purchased, an
			// interstitial is ready and no subscription is active.
			bool willShowInterstitial = UserData.currActiveModule >= 9 && PlayerPrefs.GetInt(PlayerPrefsKeys.HasMadePurchase) == 0 && MGF.ads.IsInterstitialAdReady() && !SubscriptionHandler.IsSubscriptionActive();
			if (UserData.currActiveModule >= 9)
			{
				PlayerPrefs.SetInt(PlayerPrefsKeys.LevelCompleteCounter, PlayerPrefs.GetInt(PlayerPrefsKeys.LevelCompleteCounter) + 1);
				if (PlayerPrefs.GetInt(PlayerPrefsKeys.LevelCompleteCounter) >= 2)
					PlayerPrefs.SetInt(PlayerPrefsKeys.LevelCompleteCounter, 0);
				else
					willShowInterstitial = false;
			}

			if (willShowInterstitial)
			{
				// When an ad will show, the fader gets no map scene; the map scene is passed only
				// in OnInterstitialAdClosed.
				fader.FadeIn(1.0f, string.Empty, true);
				StartCoroutine(ShowAdWithDelay(1.0f));
			}
			else
				fader.FadeIn(1.0f, LevelSelection.lastMapScene, true);
		}
	}

	public void ReplayButtonPressed()
	{
		if (!buttonPressed)
		{
			buttonPressed = true;
			// Same flow as NextButtonPressed, except that the map is also told which level to
			// replay.
			LevelSelection.replayLevelWithID = GameCore.levelID;
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			SoundManager.instance.FadeSound(SoundManager.snd_loose, 0.0f, 0.25f);
			SoundManager.instance.FadeSound(SoundManager.snd_win, 0.0f, 0.25f);
			SoundManager.instance.FadeSound(SoundManager.snd_gameover_medal, 0.0f, 0.25f);
			SoundManager.instance.FadeSound(SoundManager.snd_GetStar2, 0.0f, 0.25f);
			if (GameCore.levelID != LevelSelection.levelAmount && UserData.currActiveModule == (GameCore.levelID + 1) && 
				!UserData.IsModuleUnlocked(GameCore.levelID + 1) && !isBonusLevel)
				LevelSelection.showUnlockAnimationForID = GameCore.levelID + 1;

			bool willShowInterstitial = UserData.currActiveModule >= 9 && PlayerPrefs.GetInt(PlayerPrefsKeys.HasMadePurchase) == 0 && MGF.ads.IsInterstitialAdReady() && !SubscriptionHandler.IsSubscriptionActive();
			if (UserData.currActiveModule >= 9)
			{
				PlayerPrefs.SetInt(PlayerPrefsKeys.LevelCompleteCounter, PlayerPrefs.GetInt(PlayerPrefsKeys.LevelCompleteCounter) + 1);
				if (PlayerPrefs.GetInt(PlayerPrefsKeys.LevelCompleteCounter) >= 2)
					PlayerPrefs.SetInt(PlayerPrefsKeys.LevelCompleteCounter, 0);
				else
					willShowInterstitial = false;
			}

			if (willShowInterstitial)
			{
				fader.FadeIn(1.0f, string.Empty, true);
				StartCoroutine(ShowAdWithDelay(1.0f));
			}
			else
				fader.FadeIn(1.0f, LevelSelection.lastMapScene, true);
		}
	}

	public void PlayButtonPressed()
	{
		if (!buttonPressed)
		{
			// With too few coins the shop opens and buttonPressed stays clear, so Play can be
			// pressed again after buying.
			if (UserData.coins >= CoinAmounts.costsPerLevel)
			{
				SoundManager.instance.PlaySound(SoundManager.snd_button1);
				LevelSelection.lastMapScene = SceneManager.GetActiveScene().name;
				buttonPressed = true;
				// The map's one-shot animation flags are reset to -1 or false, so none of them
				// fire after this level is played.
				LevelSelection.showLevelDoneFirstTimeAnimationForID = -1;
				LevelSelection.showUnlockAnimationForID = -1;
				LevelSelection.showProgressStarAnimation = -1;
				LevelSelection.oldStarAmount = -1;
				LevelSelection.showChallengeCompletedAnimation = -1;
				LevelSelection.justFinishedLastModule = false;
				LevelSelection.replayLevelWithID = -1;

				// Coins are taken through gameCore inside a level; from the map, levelSelection
				// updates its display and UserData is charged directly.
				if (gameCore != null)
					gameCore.RemoveCoins(CoinAmounts.costsPerLevel);
				else if (levelSelection != null)
				{
					levelSelection.RemoveCoins(CoinAmounts.costsPerLevel);
					UserData.RemoveCoins(CoinAmounts.costsPerLevel);
				}

				// The offset is added back so GameCore receives the same ID form that Show took
				// in.
				if (isBonusLevel)
					currLevelID += ChallengeHandler.bonusIDOffset;
				GameCore.levelID = currLevelID;
				GameCore.challengeWasCompletedThisRound = false;
				GameCore.canShowChallengePopupAtStart = true;
				LevelSelection.instance.LoadLevel();
			}
			else
				LevelSelection.instance.OpenCoinShop(false);
		}
	}

	public void CloseButtonPressed()
	{
		if (!buttonPressed)
		{
			SoundManager.instance.PlaySound(SoundManager.snd_button1);
			buttonPressed = true;
			Hide();
		}
	}

	/// <summary>
	/// Marks the purse as received at once, then plays the overlay: icon in at 0.25 s, coins and
	/// the switch to sponsorship at 0.75 s, icon out from 3.0 s. This handler has no buttonPressed
	/// check.
	/// </summary>
	public void ClaimPursePressed()
	{
		SoundManager.instance.PlaySound(SoundManager.snd_button1);
		SponsorshipHandler.SavePurseReceived(currentTrackID);
		purseOverlay.SetActive(true);
		ColorTool.SetAlpha(purseOverlayFader, 0.0f);
		RCTween.FadeIn(purseOverlayFader, 0.25f, 0.0f, RCTween.EaseType_linear, 0.8f);

		purseOverlayIcon.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
		ColorTool.SetAlpha(purseOverlayIcon, 0.0f);
		RCTween.ScaleIn(purseOverlayIcon, 0.5f, 0.25f, RCTween.EaseType_easeOutBack);
		RCTween.FadeIn(purseOverlayIcon, 0.25f, 0.25f, "linear", 1.0f);

		SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_get_purse, 0.1f);
		SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_firstcall, 0.4f);

		// The purse amount is read now, from the current track star total.
		StartCoroutine(GetCoinsWithDelay(SponsorshipHandler.GetPurseForStars(SponsorshipHandler.GetStarsForTrack(currentTrackID), currentTrackID), 0.75f));
		StartCoroutine(SwitchToSponsorshipStateWithDelay(0.75f));

		//Fade out icon
		RCTween.FadeOut(purseOverlayIcon, 0.5f, 3.0f, "linear", 0.0f);
		RCTweenObject scaleTween = new RCTweenObject(1.5f, 1.5f, 1.5f, 0.5f, 3.0f, "linear", true);
		RCTween.ScaleTo(purseOverlayIcon, scaleTween);

		medal1.HideParticles();
		medal2.HideParticles();

		// Track 0 adds a check icon and sponsorship overlay at 3.5 s that stay until GotItPressed.
		// Other tracks hide the overlay and restore the medal particles on their own at 3.5 s.
		if (currentTrackID == 0)
		{
			checkIcon.SetActive(true);
			sponsorshipOverlay.SetActive(true);

			ColorTool.SetAlpha(checkIcon, 0.0f);
			RCTween.FadeIn(checkIcon, 0.25f, 3.5f, "linear", 1.0f);
			SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_sponsorship_info, 3.5f);
			checkIcon.transform.localEulerAngles = new Vector3(0.0f, 0.0f, 100.0f);
			RCTweenObject rotateTween = new RCTweenObject(0.0f, 0.0f, 0.0f, 0.5f, 3.5f, RCTween.EaseType_easeOutBack, true);
			checkIcon.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
			RCTween.ScaleIn(checkIcon, 0.5f, 3.5f, RCTween.EaseType_easeOutBack);
			RCTween.RotateTo(checkIcon, rotateTween);

			ColorTool.SetAlpha(sponsorshipOverlay, 0.0f);
			RCTween.FadeIn(sponsorshipOverlay, 0.25f, 3.5f, "linear", 1.0f);
		}
		else
		{
			checkIcon.SetActive(false);
			sponsorshipOverlay.SetActive(false);
			StartCoroutine(SetActiveWithDelay(purseOverlay, false, 3.5f));
			StartCoroutine(ActivateMedalParticles(3.5f));
			StartCoroutine(SetActiveWithDelay(purseOverlay, false, 3.5f));
			RCTween.FadeOut(purseOverlayFader, 0.25f, 3.25f, "linear", 0.0f);
		}
	}

	public void GotItPressed()
	{
		SoundManager.instance.PlaySound(SoundManager.snd_button1);
		HidePurseOverlay();
	}

	private void HidePurseOverlay()
	{
		purseOverlay.SetActive(false);
		medal1.ShowParticles();
		medal2.ShowParticles();
	}

	/// <summary>
	/// Purse coins are saved right away here, unlike the star coins.
	/// </summary>
	private IEnumerator GetCoinsWithDelay(int amount, float delay)
	{
		yield return new WaitForSeconds(delay);
		ShowGetCoinsLabel(amount, purseOverlayIcon.transform.position, true);
		if (gameCore != null)
			gameCore.AddCoins(amount, 0.0f);
		else if (levelSelection != null)
			levelSelection.AddCoins(amount);
		UserData.SavePlayerProgress();
	}

	/// <summary>
	/// The star's anchoredPosition is already a canvas position, so ShowGetCoinsLabel uses it as is
	/// (purse false).
	/// </summary>
	private IEnumerator GetCoinsForStarWithDelay(GameObject star, int amount, float delay)
	{
		yield return new WaitForSeconds(delay);
		ShowGetCoinsLabel(amount, star.GetComponent<RectTransform>().anchoredPosition, false);
		if (gameCore != null)
			gameCore.AddCoins(amount, 0.0f);
		else if (levelSelection != null)
			levelSelection.AddCoins(amount);
	}

	private IEnumerator SavePlayerProgressWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		UserData.SavePlayerProgress();
	}

	private IEnumerator SetActiveWithDelay(GameObject go, bool active, float delay)
	{
		yield return new WaitForSeconds(delay);
		go.SetActive(active);
	}

	private IEnumerator ActivateMedalParticles(float delay)
	{
		yield return new WaitForSeconds(delay);
		medal1.ShowParticles();
		medal2.ShowParticles();
	}

	private IEnumerator SwitchToSponsorshipStateWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		SwitchToSponsorshipState();
	}

	/// <summary>
	/// Spawns a burst of coin prefabs and an amount label on the UI canvas. A purse gives 20 coins
	/// with spread 3 and spread speed 0.75; a star gives 8 with spread 1 and speed 0.25.
	/// </summary>
	public void ShowGetCoinsLabel(int amount, Vector3 position, bool purse)
	{
		SoundManager.instance.PlaySound(SoundManager.snd_coins);
        // Only purse positions are world positions that need mapping to canvas space; star
        // positions replace the result on the next line.
        Vector3 coinPosition = WorldToCanvasPosition(uiCanvas.GetComponent<RectTransform>(), Camera.main, position);
        if (!purse)
            coinPosition = position;
        
		int coinAmount = 8;
		if (purse)
			coinAmount = 20;
		for (int i = 0; i < coinAmount; i++)
		{
			GameObject newCoin = Instantiate(CoinPrefab, coinPosition, Quaternion.identity, uiCanvas.transform);
			if (purse)
			{
				newCoin.GetComponent<UICoin>().targetPosGOName = string.Empty;
				newCoin.GetComponent<UICoin>().spread = 3.0f;
				newCoin.GetComponent<UICoin>().spreadSpeed = 0.75f;
			}
			else
			{
				newCoin.GetComponent<UICoin>().targetPosGOName = string.Empty;
				newCoin.GetComponent<UICoin>().spread = 1.0f;
				newCoin.GetComponent<UICoin>().spreadSpeed = 0.25f;
			}
			newCoin.GetComponent<RectTransform>().localPosition = coinPosition ;
		}
		GameObject newLabel = Instantiate(AddCoinsLabelPrefab, coinPosition, Quaternion.identity, uiCanvas.transform);
		newLabel.GetComponent<RectTransform>().localPosition = coinPosition;
		newLabel.GetComponent<AddCoinsLabel>().coinsAmount = amount;
	}

	/// <summary>
	/// Maps a world point into the canvas local space around its pivot. With a 1080×1920 canvas and
	/// pivot 0.5, viewport (0.5, 0.5) becomes (540, 960) and then (0, 0), the canvas centre.
	/// </summary>
	public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
	{
		Vector2 canvasPosition = camera.WorldToViewportPoint(position);
		canvasPosition.x *= canvas.sizeDelta.x;
		canvasPosition.y *= canvas.sizeDelta.y;

		canvasPosition.x -= canvas.sizeDelta.x * canvas.pivot.x;
		canvasPosition.y -= canvas.sizeDelta.y * canvas.pivot.y;

		return canvasPosition;
	}

	/// <summary>
	/// Linear scan that returns true on the first matching element and false for an empty array.
	/// </summary>
	private bool ArrayContainsInt(int[] array, int value)
	{
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i] == value)
				return true;
		}
		return false;
	}

	/// <summary>
	/// On a tablet the regular holder is shown, on other devices the large one. Both fade in at 3.5
	/// s, and Play and Replay are hidden until ShowContinueButton brings them back at 4.5 s.
	/// </summary>
	private void ShowTutorial()
	{
		playButton.gameObject.SetActive(false);
		replayButton.gameObject.SetActive(false);
		StartCoroutine(ShowContinueButton(4.5f));
		tutorialHolder.SetActive(MobileGameFramework.CurrentPlatform.instance.device == MobileGameFramework.CurrentPlatform.TABLET);
		tutorialHolderLarge.SetActive(MobileGameFramework.CurrentPlatform.instance.device != MobileGameFramework.CurrentPlatform.TABLET);
		ColorTool.SetAlpha(tutorialHolder, 0.0f);
		RCTween.FadeIn(tutorialHolder, 0.25f, 3.5f, "linear", 1.0f);
		ColorTool.SetAlpha(tutorialHolderLarge, 0.0f);
		RCTween.FadeIn(tutorialHolderLarge, 0.25f, 3.5f, "linear", 1.0f);
	}

	private IEnumerator ShowContinueButton(float delay)
	{
		yield return new WaitForSeconds(delay);
		playButton.gameObject.SetActive(true);
		ColorTool.SetAlpha(playButton.gameObject, 0.0f);
		RCTween.FadeIn(playButton.gameObject, 0.25f, 0.0f, "linear", 1.0f);
		replayButton.gameObject.SetActive(true);
		ColorTool.SetAlpha(replayButton.gameObject, 0.0f);
		RCTween.FadeIn(replayButton.gameObject, 0.25f, 0.0f, "linear", 1.0f);
	}

	private IEnumerator ShowAdWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		ShowAd();
	}

	/// <summary>
	/// Freezes time and mutes sound and music that the options have enabled, then subscribes the
	/// close handler before showing the ad. The handler's static fields get the level ID,
	/// completion 1 and whether this was a retry.
	/// </summary>
	private void ShowAd()
	{
		Time.timeScale = 0.0f;
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn) == 1)
			SoundManager.instance.ChangeVolumeAll(0.0f);
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1)
			SoundManager.instance.ChangeVolumeAmbiantSound(0.0f);
		MGF.ads.OnInterstitialAdClosedEvent += OnInterstitialAdClosed;
		MobileGameFramework.Ads.InterstitialAdHandlerToutiao.currentLevelID = GameCore.levelID;
		MobileGameFramework.Ads.InterstitialAdHandlerToutiao.currentLevelCompleted = 1;
		MobileGameFramework.Ads.InterstitialAdHandlerToutiao.fromLevelRetry = GameCore.currentLevelIsRetry ? 1 : 0;
		MGF.ads.ShowInterstitialAd();
	}

	/// <summary>
	/// Undoes ShowAd: restores time and volume for enabled options, unsubscribes so a later ad
	/// cannot call it twice, then fades to the stored map scene.
	/// </summary>
	private void OnInterstitialAdClosed()
	{
		Time.timeScale = 1.0f;
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn) == 1)
			SoundManager.instance.ChangeVolumeAll(1.0f);
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1)
			SoundManager.instance.ChangeVolumeAmbiantSound(1.0f);
		MGF.ads.OnInterstitialAdClosedEvent -= OnInterstitialAdClosed;
		fader.FadeIn(1.0f, LevelSelection.lastMapScene, true);
	}
}
