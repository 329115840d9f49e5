/*
 * Drives a two-screen consent popup: Show always opens on the first screen, declining switches to
 * a confirmation screen, and either final choice saves a state through
 * PrivacyConsentHandler.instance, reports consent received, then hides.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsentPopup : MonoBehaviour
{
	public GameObject closeButton;
	public GameObject contentHolder1;
	public GameObject contentHolder2; 

	/// <summary>
	/// Every Show call sets the close button's visibility again, and closing through that button
	/// hides the popup without saving any consent state.
	/// </summary>
	public void Show(bool enableCloseButton)
	{
		closeButton.SetActive(enableCloseButton);
		gameObject.SetActive(true);
		ShowContent1();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void ShowContent1()
	{
		contentHolder1.SetActive(true);
		contentHolder2.SetActive(false);
	}

	private void ShowContent2()
	{
		contentHolder1.SetActive(false);
		contentHolder2.SetActive(true);
	}

	public void YesButtonPressed()
	{
		PrivacyConsentHandler.instance.SaveUserConsentState(PrivacyConsentHandler.UserConsentStates.ConsentGivenYes);
		PrivacyConsentHandler.instance.ConsentReceived();
		Hide();
	}

	public void NoButtonPressed()
	{
		ShowContent2();
	}

	public void AgreeButtonPressed()
	{
		// Agreeing on the second screen records a refusal, ConsentGivenNo, not a yes.
		PrivacyConsentHandler.instance.SaveUserConsentState(PrivacyConsentHandler.UserConsentStates.ConsentGivenNo);
		PrivacyConsentHandler.instance.ConsentReceived();
		Hide();
	}

	public void BackButtonPressed()
	{
		ShowContent1();
	}

	public void PrivacyPolicyURLButtonPressed()
	{
		Application.OpenURL("http://brilaro.example/privacy");
	}

	public void CloseButtonPressed()
	{
		Hide();
	}
}
