/*
 * Full-screen fade overlay. On Start it fades out to reveal the scene unless told to stay or to
 * vanish instantly. FadeIn covers the screen and can then load a scene asynchronously, optionally
 * showing a spinner, while FadeOut uncovers it and deactivates the overlay afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class Fader : MonoBehaviour
{
	public GameObject spinner;

	public bool fadeInInstantly = false;
	public bool dontFadeOut = false;

	private bool showSpinner = false;
	private string leadSceneName;

	private IEnumerator deactivateMethod = null;
	private IEnumerator loadSceneMethod = null;

	private void Start()
	{
		if(spinner)
			spinner.SetActive(false);

		if(!dontFadeOut)
		{
			if(!fadeInInstantly)
			{
				FadeOut(1.0f);
			}
			else
			{
				ColorTool.SetAlpha(gameObject, 0);
				if(spinner)
					ColorTool.SetAlpha(spinner, 1);

				gameObject.SetActive(false);
			}
		}
	}

	public void FadeOut(float time)
	{
		gameObject.SetActive(true);

		// The duration is fixed at 0.4 seconds whatever is passed, so the overlay deactivates
		// after 0.8 seconds.
		time = 0.4f;

		RCTween.FadeOut(gameObject, time, 0, "linear", 0);

		deactivateMethod = SetActiveFalseWithDelay(time*2);
		StartCoroutine(deactivateMethod);
	}

	public void FadeIn(float time, string loadScene = "", bool showSpinner = false)
	{	
		// Stopping the tween and the pending deactivation keeps an unfinished fade-out from hiding
		// the overlay mid-fade-in.
		RCTween.Stop(gameObject, false);

		if(deactivateMethod != null)
			StopCoroutine(deactivateMethod);

		gameObject.SetActive(true);

		time = 0.4f;

		this.showSpinner = showSpinner;

		RCTween.FadeIn(gameObject, time, 0, "linear", 1);

		// A scene loads only when a name is given.
		if(loadScene != string.Empty)
		{
			leadSceneName = loadScene;

			loadSceneMethod = LoadSceneWithDelay(time);
			StartCoroutine(loadSceneMethod);
		}
	}

	IEnumerator SetActiveFalseWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);

		gameObject.SetActive(false);
	}

	IEnumerator LoadSceneWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);

		if(showSpinner && spinner != null)
		{
			spinner.SetActive(true);
			showSpinner = false;
		}

		// Loading starts once the fade-in time has passed, so the screen is covered during the
		// switch.
		SceneManager.LoadSceneAsync(leadSceneName);
	}
}
