/*
 * Shows the level's challenge panel and keeps it in step with ChallengeHandler. Show picks the
 * progress widget to display from the challenge type, or the trophy with its reward when the
 * level's challenge is already finished, and UpdateUI refreshes the same widgets later. StartTimer
 * and ChallengeFinished forward to whichever timer the type uses, and the finished and failed
 * paths play delayed icon animations in coroutines. Every display path hides all icon elements,
 * turns on one set, then lets CheckBackground choose the background from the trophy's visibility.
 * Show must come before the other public calls, since they read the stored challenge.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.UI;

using TMPro;

public class ChallengeUI : MonoBehaviour
{
	public GameObject background1;
	public GameObject background2;
	public GameObject checkbox;
	public GameObject checkbox_cross;
	public GameObject checkbox_check;
	public GameObject icon_trophy;
	public Text icon_trophy_text;

	public UITimer uiTimer_single;
	public UIChallengeCounter challengeCounter_single;

	public UITimer uiTimer_group;
	public UIChallengeCounter challengeCounter_group;

	public TextMeshProUGUI challengeDescriptionText;

	/// <summary>
	/// Set by Show and cleared by Hide; the other public methods dereference it, so they need a
	/// Show first.
	/// </summary>
	private Challenge currentChallenge;

	public void Show(Challenge currentChallenge)
	{
		this.currentChallenge = currentChallenge;

		// The panel is activated before anything else because CheckBackground reads
		// activeInHierarchy, which stays false while this object is inactive.
		gameObject.SetActive(true);

		HideIconElements();

		challengeDescriptionText.text = currentChallenge.description;

		// A challenge already finished for this level shows only the trophy and its reward,
		// whatever its type.
		if(ChallengeHandler.instance.IsChallengeFinished(GameCore.levelID))
		{
			icon_trophy_text.text = ChallengeHandler.instance.GetRewardAmount(GameCore.levelID).ToString();
			icon_trophy.gameObject.SetActive(true);
		}
		else
		{
			// Quantity and Time use the single widgets, QuantityAndTime uses the group pair, and
			// Binary shows just the empty checkbox; any other type leaves every icon hidden.
			if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.Quantity)
			{
				challengeCounter_single.gameObject.SetActive(true);
				challengeCounter_single.Init(currentChallenge.targetQuantity);
			}
			else if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.Time)
			{
				uiTimer_single.gameObject.SetActive(true);
				uiTimer_single.SetTime(currentChallenge.availableTime);
			}
			else if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.QuantityAndTime)
			{
				challengeCounter_group.gameObject.SetActive(true);
				challengeCounter_group.Init(currentChallenge.targetQuantity);

				uiTimer_group.gameObject.SetActive(true);
				uiTimer_group.SetTime(currentChallenge.availableTime);
			}
			else if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.Binary)
			{
				checkbox.gameObject.SetActive(true);
			}
		}

		CheckBackground();
	}

	public void Hide()
	{
		gameObject.SetActive(false);

		currentChallenge = null;
	}

	public void UpdateUI()
	{
			// Unlike Show, nothing is hidden first, so a widget turned on earlier stays on next to
			// the trophy.
			if(ChallengeHandler.instance.IsChallengeFinished(GameCore.levelID))
			{
			icon_trophy_text.text = ChallengeHandler.instance.GetRewardAmount(GameCore.levelID).ToString();
					icon_trophy.gameObject.SetActive(true);
			}
			else
					{
        if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.Quantity)
		{
			challengeCounter_single.UpdateQuantity(currentChallenge.currentQuantity);
		}
		else if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.Time)
		{
			// The timer's value is not touched here; for timed types this only makes sure the
			// timer is visible, and the counter gets the new currentQuantity.
			uiTimer_single.gameObject.SetActive(true);
		}
		else if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.QuantityAndTime)
		{
			challengeCounter_group.gameObject.SetActive(true);
			challengeCounter_group.UpdateQuantity(currentChallenge.currentQuantity);

			uiTimer_group.gameObject.SetActive(true);
		}
		else if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.Binary)
		{
			checkbox.gameObject.SetActive(true);
		}}

		CheckBackground();
	}

	private void CheckBackground()
	{
		// The two backgrounds are mutually exclusive, and the description text is hidden while the
		// trophy shows.
		background1.SetActive(!icon_trophy.activeInHierarchy);
		background2.SetActive(icon_trophy.activeInHierarchy);

		challengeDescriptionText.gameObject.SetActive(!icon_trophy.activeInHierarchy);
	}

	public void StartTimer(DateTime dateTime)
	{
		// Quantity and Binary challenges have no timer, so the call does nothing for them.
		if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.Time)
		{
			uiTimer_single.StartTimer(dateTime, currentChallenge.availableTime, currentChallenge);
		}
		else if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.QuantityAndTime)
		{
			uiTimer_group.StartTimer(dateTime, currentChallenge.availableTime, currentChallenge);
		}
	}

	public void ChallengeFinished()
	{
		if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.Time)
		{
			uiTimer_single.StopTimer();
		}
		else if(currentChallenge.challengeType == ChallengeHandler.ChallengeType.QuantityAndTime)
		{
			uiTimer_group.StopTimer();
		}

		// The timer stops at once, while the trophy appears 0.3 seconds later.
		StartCoroutine(ChallengeFinishedAnimation(0.3f));
	}

	IEnumerator ChallengeFinishedAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);

		SoundManager.instance.PlaySound(SoundManager.snd_challenge_completed);

		HideIconElements();

        icon_trophy_text.text = ChallengeHandler.instance.GetRewardAmount(GameCore.levelID).ToString();
		icon_trophy.gameObject.SetActive(true);

		// Scale and alpha start at zero so the fade and scale-in tweens grow the trophy from
		// nothing.
		icon_trophy.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		ColorTool.SetAlpha(icon_trophy, 0.0f);
		RCTween.FadeIn(icon_trophy, 0.5f, 0.0f, "linear", 1.0f);
		RCTween.ScaleIn(icon_trophy, 0.5f, 0.0f, RCTween.EaseType_easeOutBack);
	}

	public void ChallengeFailed()
	{
		Debug.Log("ChallengeFailed");
		// Hide deactivates this object, which in Unity also stops this coroutine if it is still
		// waiting.
		StartCoroutine(ChallengeFailedAnimation(0.0f));
	}

	IEnumerator ChallengeFailedAnimation(float delay)
	{
		yield return new WaitForSeconds(delay);

		SoundManager.instance.PlaySound(SoundManager.snd_gameover_no_medal);

		// Read before HideIconElements, which turns the checkbox off; a checkbox already visible
		// (Binary) is shown again without its pop-in animation.
		bool checkboxIsActive = checkbox.activeSelf;

		HideIconElements();

		checkbox.gameObject.SetActive(true);
		checkbox_cross.gameObject.SetActive(true);

		if(checkboxIsActive == false)
		{
			checkbox.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
			ColorTool.SetAlpha(checkbox, 0.0f);
			RCTween.FadeIn(checkbox, 0.25f, 0.0f, "linear", 1.0f);
			RCTween.ScaleIn(checkbox, 0.5f, 0.0f, RCTween.EaseType_easeOutBack);
		}

		checkbox_cross.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
		ColorTool.SetAlpha(checkbox_cross, 0.0f);
		// The cross starts 0.25 seconds after the checkbox so it appears inside it.
		RCTween.FadeIn(checkbox_cross, 0.25f, 0.25f, "linear", 1.0f);
		RCTween.ScaleIn(checkbox_cross, 0.5f, 0.25f, RCTween.EaseType_easeOutBack);
	}

	private void HideIconElements()
	{
		// Every icon widget is turned off so callers can enable exactly one set.
		checkbox.gameObject.SetActive(false);
		checkbox_cross.gameObject.SetActive(false);
		checkbox_check.gameObject.SetActive(false);
		icon_trophy.gameObject.SetActive(false);

		uiTimer_single.gameObject.SetActive(false);
		challengeCounter_single.gameObject.SetActive(false);

		uiTimer_group.gameObject.SetActive(false);
		challengeCounter_group.gameObject.SetActive(false);
	}
}
