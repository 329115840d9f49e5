/*
 * Runs the daily reward popup. It reads DailyRewardHandler.CanGetDailyBonus and then does one of
 * three things: grants the next day's reward, resets a missed streak and grants again, or only
 * shows the current progress. Show fills the five checkmark labels from the level's reward
 * amounts, tweens the popup in, and picks one of these branches. GetNextDayReward advances the
 * DailyRewardProgress PlayerPrefs counter and schedules a delayed payout coroutine. Reaching
 * progress 5 below the max level starts a timed level-up sequence of tweens, coroutines, fireworks
 * and sounds, and the close button stays hidden until it ends. Hide notifies GameUI and
 * LevelSelection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class DailyRewardPopup : MonoBehaviour {

	public GameObject fader;
	public Button closeButton;
	public GameObject contentHolder;

	public NextBonusPanel nextBonusPanel1;
	public NextBonusPanel nextBonusPanel2;
	public GameObject currLevelPanel;
	public GameObject currLevelPanelForAnim;

	public DailyRewardCheckmark[] checkmarks;

	public Text currLevelStreakBonusText;
	public Text currLevelStreakBonusTextForAnim;

	public Text nextLevelOnDay5Text;

	public LevelImageSwitcher imageSwitcherCurrLevel;

	public ParticleSystem arrowParticles;

	public GameObject coinIcon;

	public LevelImageSwitcher horseMedal1;
	public LevelImageSwitcher horseMedal2;
	public LevelSelection levelSelection;

	public GameObject firework1;
	public GameObject firework2;
	public GameObject firework3;
	public GameObject firework4;
	public GameObject firework5;
	public GameObject firework6;
	public GameObject firework7;
	public GameObject sunburst;

	/// <summary>
	/// Callback passed to Show and invoked after a reward is saved, so the caller can refresh its
	/// coin display; it may be null.
	/// </summary>
	private Action updateCoins;

	/// <summary>
	/// Static, so it is shared by every instance for the whole app session. It lets only the first
	/// Show of a session play the day-one checkmark animation.
	/// </summary>
	static bool firstTimeOpenedSession = true;

	GameUI gameUI;

	/// <summary>
	/// When set, progress is forced to 4 and level to 2, the popup opens from Start, and the result
	/// is treated as a new day. Each run therefore grants the day-5 reward and, unless level 2 is
	/// the max, the level-up.
	/// </summary>
	[SerializeField] private bool is_testing;

	void Start () {
		// gameUI stays null when this object is not found, and Hide then skips PopupClosed.
		if (GameObject.Find ("GameUICanvas_Camera") != null) {
			gameUI = GameObject.Find ("GameUICanvas_Camera").GetComponent<GameUI> ();
		}  

		if (is_testing) {
			PlayerPrefs.SetInt (PlayerPrefsKeys.DailyRewardProgress, 4);
			PlayerPrefs.SetInt (PlayerPrefsKeys.PlayerLevel, 2);
		}

		if (!UserData.isInitialized) {
			UserData.Init ();
		}
			
		if (is_testing) {
			Show (null);
		}
	}
		
	public void Show(Action updateCoins) {
		// Element day-1 holds the amount for that day. Index 3 is labelled as rewinds and the
		// others as coins.
		int[] rewardInts = DailyRewardHandler.GetRewardIntsForLevel (PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel));
		checkmarks [0].whiteText.GetComponent <Text>().text = rewardInts [0] + " Coins";
		checkmarks [1].whiteText.GetComponent <Text>().text = rewardInts [1] + " Coins";
		checkmarks [2].whiteText.GetComponent <Text>().text = rewardInts [2] + " Coins";
		checkmarks [3].whiteText.GetComponent <Text>().text = rewardInts [3] + " Free Rewind";
		checkmarks [4].whiteText.GetComponent <Text>().text = rewardInts [4] + " Coins";

		checkmarks [0].greenText.GetComponent <Text>().text = rewardInts [0] + " Coins";
		checkmarks [1].greenText.GetComponent <Text>().text = rewardInts [1] + " Coins";
		checkmarks [2].greenText.GetComponent <Text>().text = rewardInts [2] + " Coins";
		checkmarks [3].greenText.GetComponent <Text>().text = rewardInts [3] + " Free Rewind";
		checkmarks [4].greenText.GetComponent <Text>().text = rewardInts [4] + " Coins";
		// The animation copy of the level panel stays hidden until SwitchImageCurrLevel swaps it
		// in.
		currLevelPanelForAnim.SetActive (false);

		this.updateCoins = updateCoins;

		gameObject.SetActive (true);
		// Scale and fader alpha are zeroed first, so the popup grows from nothing and the fader
		// fades up to 0.8 on every open.
		contentHolder.transform.localScale = new Vector3 (0, 0, 0);
		RCTween.ScaleIn (contentHolder, 0.5f, 0f, RCTween.EaseType_easeOutBack);

		fader.GetComponent <Image> ().color = new Color (fader.GetComponent <Image> ().color.r,
			fader.GetComponent <Image> ().color.g, fader.GetComponent <Image> ().color.b, 0f);
		RCTween.FadeIn (fader, 0.5f, 0f, RCTween.EaseType_linear, 0.8f);

		// streakBonusPerc is indexed by level minus one here, so level 1 reads element 0.
		currLevelStreakBonusText.text = DailyRewardHandler.streakBonusPerc [PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) - 1] + "%";

		nextBonusPanel1.Init ();
		// The second panel stays hidden unless a level-up fades it in.
		nextBonusPanel2.gameObject.SetActive (false);

		// At the max level there is no next level, so the day-5 text keeps whatever it already
		// holds.
		if (PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) != DailyRewardHandler.maxPlayerLevel) {
			nextLevelOnDay5Text.text = "LEVEL\n" + (PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) + 1);
		}

		bool isSameDayOfFirstSession = false;
		// The stored first-session value must be a parseable date string, or DateTime.Parse
		// throws.
		var firstSessionDate = DateTime.Parse (PlayerPrefs.GetString (PlayerPrefsKeys.DateOfFirstSession));
		var currentSessionDate = UnbiasedTime.Instance.Now ();
		if (DailyRewardHandler.useDebugDate) {
			currentSessionDate = DailyRewardHandler.debugDate;
		}

		// Comparing day-of-year together with year matches any two times on the same calendar
		// date, for example 09:00 and 23:59 of one day.
		if (firstSessionDate.DayOfYear == currentSessionDate.DayOfYear 
			&& firstSessionDate.Year == currentSessionDate.Year) {
			isSameDayOfFirstSession = true;
		}

		string getDailyBonusResult = DailyRewardHandler.CanGetDailyBonus();
		if (is_testing) {
			getDailyBonusResult = DailyRewardHandler.DATE_IS_NEXT_DAY;
		}

		// A result other than these three constants leaves the checkmarks untouched.
		if (getDailyBonusResult == DailyRewardHandler.DATE_IS_SAME_DAY) {
			if (firstTimeOpenedSession && isSameDayOfFirstSession) { //FIRST SESSION, START PROGRESS ANIMATION
				// With 0, every checkmark is set inactive and only the first animates in; no
				// reward is paid.
				ShowCheckmarkGetAnimation (0);
			} else {
				IsSameDay ();
			}
		} else if (getDailyBonusResult == DailyRewardHandler.DATE_IS_NEXT_DAY) {
			GetNextDayReward ();
		} else if(getDailyBonusResult == DailyRewardHandler.USER_MISSED_A_DAY) {
			//USER MISSED A DAY, PROGRESS RESET ONTO 0
			UserMissedADay();
		}

		// Cleared after the first Show, so later opens in this session take the static same-day
		// view.
		firstTimeOpenedSession = false;
	}

	public void Hide() {
		// The early return keeps the close notifications to once per Show.
		if (!gameObject.activeSelf) {
			return;
		}
		if (gameUI != null) {
			// PopupClosed is skipped only when a GiftReminderPopup object is found and is active.
			if (GameObject.Find("GiftReminderPopup") != null) {
				if (!GameObject.Find("GiftReminderPopup").gameObject.activeSelf) {
					gameUI.PopupClosed ();
				}
			} else {
				gameUI.PopupClosed ();
			}
		}
		if (levelSelection != null) {
			levelSelection.DailyRewardPopupClosed ();
		}
		foreach (GameObject tempShop in GameObject.FindGameObjectsWithTag ("ShopIcon")) {
			Destroy (tempShop);
		}
		gameObject.SetActive (false);
	}

	void LateUpdate() {
		// GetKey is true on every frame the key is held. Requiring the visible close button blocks
		// Escape during the level-up sequence.
		if (Input.GetKey(KeyCode.Escape) && closeButton.gameObject.activeSelf) {
			CloseButtonPressed ();
		}
	}

	/// <summary>
	/// Timeline, in seconds from the call: the panel jumps at 1.8, the image swap starts at 2.85
	/// (1.8 + 1.3 - 0.25), and the current panel fades at 3.1. With five checkmarks they animate
	/// out from 5.2 to 6.0, the panels swap at 6.5, and the close button returns at 8.
	/// </summary>
	void ShowLevelUpAnimation() {
		closeButton.gameObject.SetActive (false);
		float nextBonusPanel1AnimDelay = 1.8f;
		nextBonusPanel1.JumpAnimation (nextBonusPanel1AnimDelay);
		float delayAfterMedalSound = 1.3f;
		RCTween.FadeOut (currLevelPanel, 0.5f, 
			nextBonusPanel1AnimDelay + delayAfterMedalSound, "linear" ,0f);
		StartCoroutine (SwitchImageCurrLevel (nextBonusPanel1AnimDelay + delayAfterMedalSound - 0.25f));

		float checkmarkDelay = 5;
		int checkmarkAnimNum = 0;
		// The level is read before SwitchImageCurrLevel raises it, so this tests the level being
		// left.
		if (PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) < 9) {
			foreach (DailyRewardCheckmark checkmark in checkmarks) { //CHECKMARK ANIMATIONS
				checkmarkAnimNum++;
				checkmark.ShowOutAnimation (checkmarkDelay + (checkmarkAnimNum * 0.2f));
			}
		}

		nextBonusPanel2.gameObject.SetActive (true);
		nextBonusPanel1.FadeOut (checkmarkDelay + 1.5f);
		nextBonusPanel2.FadeIn (checkmarkDelay + 1.5f);

		StartCoroutine (ActivateCloseButton (checkmarkDelay + 3));
	}

	/// <summary>
	/// Raises the player level mid-sequence. Every line after IncreasePlayerLevel reads the new
	/// level, so the texts, images and next panel show the level just reached.
	/// </summary>
	IEnumerator SwitchImageCurrLevel(float delay) {
		yield return new WaitForSeconds (delay);
		// The panel grows to 1.2 over 0.2s and then settles back to 1 over 0.5s, starting after
		// 0.2s.
		RCTweenObject scaleTween3 = new RCTweenObject (1.2f, 1.2f, 1.2f, 0.2f, 0f, RCTween.EaseType_easeOutQuad, true);
		RCTweenObject scaleTween4 = new RCTweenObject (1f, 1f, 1f, 0.5f, 0.2f, RCTween.EaseType_easeOutBack, true);
		SoundManager.instance.PlaySoundWithDelay (SoundManager.snd_GetStar3, 0f); //LEVEL UP SOUND
		SoundManager.instance.PlaySoundWithDelay (SoundManager.snd_firstcall, 0.2f); //LEVEL UP CROWD SOUND
		currLevelPanelForAnim.SetActive (true);
		currLevelPanel.SetActive (false);
		RCTween.FadeIn (currLevelPanelForAnim, 0.5f, 0f, "linear", 1f);
		RCTween.ScaleTo (currLevelPanelForAnim, scaleTween3);
		RCTween.ScaleTo (currLevelPanelForAnim, scaleTween4);

		sunburst.SetActive (true);
		sunburst.transform.localScale = new Vector3 (0, 0, 0);
		ColorTool.SetAlpha(sunburst, 0);
		RCTween.ScaleIn (sunburst, 0.5f, 0f, RCTween.EaseType_easeOutQuad);
		RCTween.FadeIn (sunburst, 0.25f, 0f, "linear", 1);
		// The sunburst scales and fades in at once, then from 1s scales and fades out over 0.75s.
		RCTween.ScaleOut(sunburst, 0.75f, 1f, RCTween.EaseType_easeInQuad);
		RCTween.FadeOut (sunburst, 0.75f, 1, "linear", 0);

		DailyRewardHandler.IncreasePlayerLevel();

		currLevelStreakBonusTextForAnim.text = DailyRewardHandler.streakBonusPerc [PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) - 1] + "%";
		imageSwitcherCurrLevel.UpdateImage ();
		arrowParticles.Play ();

		nextBonusPanel2.Init ();

		if (PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) != DailyRewardHandler.maxPlayerLevel) {
			nextLevelOnDay5Text.text = "LEVEL\n" + (PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) + 1);
		} 

		// Seven fireworks are staggered from 0 to 2.2 seconds.
		StartCoroutine(ShowFirework(0, 1));
		StartCoroutine(ShowFirework(0.2f, 2));
		StartCoroutine(ShowFirework(0.6f, 3));
		StartCoroutine(ShowFirework(1f, 4));
		StartCoroutine(ShowFirework(1.2f, 5));
		StartCoroutine(ShowFirework(2f, 6));
		StartCoroutine(ShowFirework(2.2f, 7));

		//WHOLE APP ICON UPDATE
		GameObject[] allImageSwitcher = GameObject.FindGameObjectsWithTag ("UserImageHolder");
		// Each UserImageHolder-tagged object needs a LevelImageSwitcher, or GetComponent returns
		// null and the call throws.
		foreach (GameObject imageSwitcher in allImageSwitcher) {
			imageSwitcher.GetComponent<LevelImageSwitcher>().UpdateImage ();
		}

		if (levelSelection != null) {
			levelSelection.PlayerLeveledUp ();
		}
	}	

	/// <summary>
	/// Payout runs at 1.8s, before the level rises at 2.85s, so the amounts come from the level
	/// being left. Day is 1-based; for example, day 2 pays rewardInts[1] coins.
	/// </summary>
	IEnumerator GiveReward(float delay, int day) {
		yield return new WaitForSeconds (delay);
		for (int i = 0; i < 30; i++) {
			GameObject tempCoin = Instantiate (coinIcon, Vector3.zero, Quaternion.identity, this.transform);
			// Places each coin at nextBonusPanel1's position converted into this popup's local
			// canvas space; Camera.main must exist.
			tempCoin.GetComponent<RectTransform> ().localPosition = WorldToCanvasPosition (
				gameObject.GetComponent <RectTransform> (), Camera.main, nextBonusPanel1.transform.position);
		}
		SoundManager.instance.PlaySound (SoundManager.snd_coins);
		int[] rewardInts = DailyRewardHandler.GetRewardIntsForLevel (PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel));
		Debug.Log ("DAY= " + day);
		Debug.Log ("REWARD= " + rewardInts[day - 1]);
		// Days 4 and 7 add to stored counters instead of coins; every other day pays coins.
		if (day != 4 && day != 7) { //MONEY
			UserData.AddCoins (rewardInts [day - 1]);
		} else if (day == 4) { //REWIND
			PlayerPrefs.SetInt (PlayerPrefsKeys.PurchasedRewinds, 
				PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) + rewardInts [day - 1]);
		} else if (day == 7) { //SHUFFLE
			PlayerPrefs.SetInt (PlayerPrefsKeys.PurchasedMoreCards, 
				PlayerPrefs.GetInt (PlayerPrefsKeys.PurchasedMoreCards) + rewardInts [day - 1]);
		}
		// Progress is saved after every payout.
		UserData.SavePlayerProgress ();
		if(updateCoins != null) {
			updateCoins ();
		}
	}

	IEnumerator ActivateCloseButton(float delay) {
		yield return new WaitForSeconds (delay);
		closeButton.gameObject.SetActive (true);
		// The button becomes active at alpha 0 and fades to full over 0.2s; Escape works from
		// activation.
		ColorTool.SetAlpha (closeButton.gameObject, 0f);
		RCTween.FadeIn (closeButton.gameObject, 0.2f, 0f, "linear", 1f);
	}

	/// <summary>
	/// Order matters. The checkmark animates at the old progress, which is the count already
	/// collected. The counter is then incremented and the new value is passed as the 1-based day.
	/// Example: progress 2 animates checkmark[2], becomes 3, and pays day 3 at 1.8s.
	/// </summary>
	void GetNextDayReward() {
		ShowCheckmarkGetAnimation (PlayerPrefs.GetInt (PlayerPrefsKeys.DailyRewardProgress));
		PlayerPrefs.SetInt (PlayerPrefsKeys.DailyRewardProgress, PlayerPrefs.GetInt (PlayerPrefsKeys.DailyRewardProgress) + 1);
		DailyRewardHandler.DailyRewardCollected ();
		StartCoroutine (GiveReward (1.8f, PlayerPrefs.GetInt  (PlayerPrefsKeys.DailyRewardProgress)));

		// At 5 the counter wraps to 0 even at the max level. The payout coroutine already holds
		// day 5 as its argument, so the wrap does not change it.
		if (PlayerPrefs.GetInt (PlayerPrefsKeys.DailyRewardProgress) == 5) {//LEVEL UP
			if(PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) != DailyRewardHandler.maxPlayerLevel) {
				ShowLevelUpAnimation ();
			}
			PlayerPrefs.SetInt (PlayerPrefsKeys.DailyRewardProgress, 0);
		}
	}

	/// <summary>
	/// Checkmarks whose 1-based position is at most checkmarkNum show active; the rest show
	/// inactive. Then the checkmark at index checkmarkNum animates in. Example: 2 gives two active
	/// and the third animating.
	/// </summary>
	void ShowCheckmarkGetAnimation(int checkmarkNum) {
		int counter = 0;
		foreach (DailyRewardCheckmark checkmark in checkmarks) {
			counter++;
			if (checkmarkNum >= counter) {
				checkmark.ShowActiveState ();
			} else {
				checkmark.ShowInactiveState ();
			}
		}
		if (checkmarkNum < 5) { //5 because progress hasn't increased yet, day 5 is the highest
			checkmarks [checkmarkNum].ShowInAnimation ();
		}
	}

	void IsSameDay() {
		// Otherwise the first DailyRewardProgress checkmarks show active.
		if (PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) == DailyRewardHandler.maxPlayerLevel) { //No level up option anymore, all green
			foreach (DailyRewardCheckmark checkmark in checkmarks) {
				checkmark.ShowActiveState ();
			}
		} else {
			int counter = 0;
			foreach (DailyRewardCheckmark checkmark in checkmarks) {
				counter++;
				if (PlayerPrefs.GetInt (PlayerPrefsKeys.DailyRewardProgress) >= counter) {
					checkmark.ShowActiveState ();
				} else {
					checkmark.ShowInactiveState ();
				}
			}
		}
	}

	void UserMissedADay() {
		// The handler resets the streak, then the reward is granted from the reset progress as on
		// a normal new day.
		DailyRewardHandler.ResetDailyProgress ();
		GetNextDayReward ();
	}

	//DESCRIBES WHERE A GIVEN WORLDSPACE OBJECT IS ON THE CANVAS SPACE OVER THE CAMERA VIEW
	public static Vector2 WorldToCanvasPosition (RectTransform canvas, Camera camera, Vector3 position) {
		// Viewport coordinates from 0 to 1 are scaled to canvas size, then shifted so the canvas
		// pivot is the origin. Example: viewport (0.5, 0.5) on a 1080x1920 canvas with pivot 0.5
		// gives (0, 0).
		Vector2 canvasPosition = camera.WorldToViewportPoint (position);
		canvasPosition.x *= canvas.sizeDelta.x;
		canvasPosition.y *= canvas.sizeDelta.y;
		canvasPosition.x -= canvas.sizeDelta.x * canvas.pivot.x;
		canvasPosition.y -= canvas.sizeDelta.y * canvas.pivot.y;
		return canvasPosition;
	}

	IEnumerator ShowFirework(float delay, int id) {
		yield return new WaitForSeconds (delay);
		// Ids 1 to 7 map to the firework fields; any other id does nothing.
		if (id == 1) {
			firework1.SetActive (true);
			SoundManager.instance.PlaySound (SoundManager.snd_fireworks1);
		} else if (id == 2) {
			firework2.SetActive (true);
			SoundManager.instance.PlaySound (SoundManager.snd_fireworks1);
		} else if (id == 3) {
			firework3.SetActive (true);
			SoundManager.instance.PlaySound (SoundManager.snd_fireworks2);
		} else if (id == 4) {
			firework4.SetActive (true);
			SoundManager.instance.PlaySound (SoundManager.snd_fireworks1);
		} else if (id == 5) {
			firework5.SetActive (true);
			SoundManager.instance.PlaySound (SoundManager.snd_fireworks2);
		} else if (id == 6) {
			firework6.SetActive (true);
			SoundManager.instance.PlaySound (SoundManager.snd_fireworks1);
		} else if (id == 7) {
			firework7.SetActive (true);
			SoundManager.instance.PlaySound (SoundManager.snd_fireworks2);
		} 
	}

	public void CloseButtonPressed() {
		// The click sound plays before Hide deactivates the popup.
		SoundManager.instance.PlaySound (SoundManager.snd_button1);
		Hide ();
	}
}
