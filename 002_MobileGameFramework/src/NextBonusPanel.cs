/*
 * Shows either the next level's streak bonus and coin reward or a max-level variant, chosen from
 * PlayerLevel in Init. It also offers delay-driven animations for the daily reward popup: a jump
 * with a sunburst and sounds, a scale-and-fade entrance, and a delayed deactivation. Each
 * animation schedules its tweens, sounds or coroutines at call time using the given delay.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class NextBonusPanel : MonoBehaviour {

	public GameObject nextLevelContentHolder;
	public GameObject maxLevelContentHolder;

	public Text nextLevelStreakBonusText;
	public Text nextLevelCoinsText;

	public GameObject sunburst;
	public LevelImageSwitcher imageSwitcherNextLevel;

	void Start() {

	}

	public void Init() {
		sunburst.SetActive (false);
		imageSwitcherNextLevel.UpdateImage ();
		if (PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) != DailyRewardHandler.maxPlayerLevel) {
			// Indexed by the current level rather than level minus one, so it reads the next
			// level's entry. For example, level 2 reads element 2, which is level 3's value.
			nextLevelStreakBonusText.text = DailyRewardHandler.streakBonusPerc [PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel)] + "% STREAK\nBONUS";
			// "{0:n0}" adds group separators and no decimals, for example 25000 becomes "25,000"
			// under an English culture.
			nextLevelCoinsText.text = string.Format("{0:n0}",DailyRewardHandler.coinsPerLevelUp[PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel)]);
			nextLevelContentHolder.SetActive (true);
			maxLevelContentHolder.SetActive (false);
		} else {
			nextLevelContentHolder.SetActive (false);
			maxLevelContentHolder.SetActive (true);
		}
	}

	/// <summary>
	/// The panel grows to 1.3 over 0.25s and settles back to 1. The sunburst appears, then scales
	/// and fades out from delay+1, with both sounds starting at delay.
	/// </summary>
	public void JumpAnimation(float delay) {
		RCTweenObject tweenUp = new RCTweenObject (1.3f, 1.3f, 1.3f, 0.25f, delay, RCTween.EaseType_easeInOutQuad, true);
		RCTweenObject tweenBack = new RCTweenObject (1f, 1f, 1f, 0.5f, delay + 0.25f, RCTween.EaseType_easeOutBack, true);
		RCTween.ScaleTo (gameObject, tweenUp);
		RCTween.ScaleTo (gameObject, tweenBack);
		sunburst.SetActive (true);
		sunburst.transform.localScale = new Vector3 (0, 0, 0);
		ColorTool.SetAlpha(sunburst, 0);
		RCTween.ScaleIn (sunburst, 0.5f, delay, RCTween.EaseType_easeOutQuad);
		RCTween.FadeIn (sunburst, 0.25f, delay, "linear", 1);
		RCTween.ScaleOut(sunburst, 0.75f, delay + 1, RCTween.EaseType_easeInQuad);
		RCTween.FadeOut (sunburst, 0.75f, delay + 1, "linear", 0);
		SoundManager.instance.PlaySoundWithDelay (SoundManager.snd_crowd_good_large, delay);
		SoundManager.instance.PlaySoundWithDelay (SoundManager.snd_GetStar2, delay); //call sound 
	}

	public void FadeIn(float delay) {
		// The panel goes invisible at once. A coroutine restores full alpha at delay, when the
		// scale and fade tweens also begin.
		ColorTool.SetAlpha (gameObject, 0);
		StartCoroutine (FadeInActivate (delay));
		RCTweenObject tweenUp = new RCTweenObject (1.1f, 1.1f, 1.1f, 0.2f, delay, RCTween.EaseType_easeOutQuad, true);
		RCTweenObject tweenBack = new RCTweenObject (1f, 1f, 1f, 0.5f, delay + 0.2f, RCTween.EaseType_easeOutBack, true);
		RCTween.ScaleTo (gameObject, tweenUp);
		RCTween.ScaleTo (gameObject, tweenBack);
		RCTween.FadeIn (gameObject, 0.25f, delay, "linear", 1);
		SoundManager.instance.PlaySoundWithDelay (SoundManager.snd_round_start, delay);
	}

	/// <summary>
	/// Deactivates the object after the delay with no tween.
	/// </summary>
	public void FadeOut(float delay) {
		StartCoroutine (FadeOutDeactivate (delay));
	}

	IEnumerator FadeInActivate(float delay) {
		yield return new WaitForSeconds (delay);
		ColorTool.SetAlpha (gameObject, 1);
	}

	IEnumerator FadeOutDeactivate(float delay) {
		yield return new WaitForSeconds (delay);
		gameObject.SetActive (false);
	}
}
