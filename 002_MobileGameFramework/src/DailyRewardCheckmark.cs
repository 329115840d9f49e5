/*
 * Switches a daily-reward checkmark between a checked look (image and green text shown) and an
 * unchecked look (white text shown), either at once or through delayed fades that cross-fade the
 * two texts.
 */
using UnityEngine;

public class DailyRewardCheckmark : MonoBehaviour
{
	public GameObject image;
	public GameObject whiteText;
	public GameObject greenText;
	private float tweenDelay = 1f;

	public void ShowActiveState()
	{
		image.SetActive(value: true);
		greenText.SetActive(value: true);
		whiteText.SetActive(value: false);
	}

	public void ShowInactiveState()
	{
		image.SetActive(value: false);
		greenText.SetActive(value: false);
		whiteText.SetActive(value: true);
	}

	public void ShowInAnimation()
	{
		image.SetActive(value: true);
		greenText.SetActive(value: true);
		whiteText.SetActive(value: true);
		// The image is first made transparent and oversized to 1.8, so the tweens after tweenDelay
		// start from that state.
		RCTween.FadeOut(image, 0.01f, 0f, "linear", 0f);
		image.transform.localScale = new Vector3(1.8f, 1.8f, 1.8f);
		RCTween.ScaleIn(image, 0.25f, tweenDelay, RCTween.EaseType_easeOutBack);
		RCTween.FadeIn(image, 0.25f, tweenDelay, "linear", 1f);
		SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar1, tweenDelay);
		ColorTool.SetAlpha(greenText, 0f);
		// The text cross-fade starts 0.05 s after the image tweens, which is 1.05 s with the
		// default delay.
		RCTween.FadeIn(greenText, 0.25f, tweenDelay + 0.05f, RCTween.EaseType_linear, 1f);
		RCTween.FadeOut(whiteText, 0.25f, tweenDelay + 0.05f, RCTween.EaseType_linear, 0f);
	}

	public void ShowOutAnimation(float delay)
	{
		image.SetActive(value: true);
		greenText.SetActive(value: true);
		whiteText.SetActive(value: true);
		// White text starts invisible so it can fade in while the image and green text fade out
		// over the same 0.5 s.
		ColorTool.SetAlpha(whiteText, 0f);
		RCTween.FadeOut(image, 0.5f, delay, "linear", 0f);
		RCTween.FadeOut(greenText, 0.5f, delay, "linear", 0f);
		RCTween.FadeIn(whiteText, 0.5f, delay, "linear", 1f);
	}
}
