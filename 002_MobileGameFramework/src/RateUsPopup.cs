/*
 * A two-step rating prompt. Show activates the popup, scales its content in from zero, fades the
 * backdrop in from zero alpha and opens on the first step. Answering yes tracks an analytics event
 * and swaps to the second step, where the player can open the platform's store URL or decline.
 * Each button plays the same click sound, and each button except yes closes the whole popup.
 */
using UnityEngine;
using MobileGameFramework.Analytics;

public class RateUsPopup : MonoBehaviour
{
	public GameObject step1;
	public GameObject step2;
	public GameObject fader;
	public GameObject contentHolder;
	public LevelSelection levelSelection;

	public void Show()
	{
		gameObject.SetActive (true);

		contentHolder.transform.localScale = new Vector3(0f, 0f, 0f);
		RCTween.ScaleIn (contentHolder, 0.5f, 0f, RCTween.EaseType_easeOutBack);

		// Only alpha is zeroed and the backdrop's own RGB is kept, so each Show fades in from
		// fully transparent.
		fader.GetComponent<UnityEngine.UI.Image> ().color = new Color (fader.GetComponent<UnityEngine.UI.Image> ().color.r, fader.GetComponent<UnityEngine.UI.Image> ().color.g, fader.GetComponent<UnityEngine.UI.Image> ().color.b, 0f);
		RCTween.FadeIn (fader, 0.5f, 0f, RCTween.EaseType_linear, 0.8f);

		// Resetting the steps means a popup closed from step two reopens on step one.
		step2.SetActive(false);
		step1.SetActive(true);
	}

	public void Hide()
	{
		gameObject.SetActive (false);
	}

	public void NotReallyButtonPressed()
	{
		SoundManager.instance.PlaySound (SoundManager.snd_button1);
		MGF.analytics.TrackEvent (AnalyticsHandlerAdjust.REVIEW_ENJOYING_NOT_REALLY);
		Hide ();
	}

	public void YesButtonPressed()
	{
		SoundManager.instance.PlaySound (SoundManager.snd_button1);
		MGF.analytics.TrackEvent (AnalyticsHandlerAdjust.REVIEW_ENJOYING_YES);
		step1.SetActive (false);
		step2.SetActive (true);
	}

	public void NoThanksButtonPressed()
	{
		SoundManager.instance.PlaySound (SoundManager.snd_button1);
		Hide ();
	}

	public void OkSureButtonPressed()
	{
		SoundManager.instance.PlaySound (SoundManager.snd_button1);
		Application.OpenURL (MGF.platformString.GetString ("storeURL"));
		Hide ();
	}

	public void CloseButtonPressed()
	{
		SoundManager.instance.PlaySound (SoundManager.snd_button1);
		Hide ();
	}
}
