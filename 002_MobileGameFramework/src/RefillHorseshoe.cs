/*
 * Shows one horseshoe slot in an active or inactive look. At Init, only the inactive look can show
 * a checkmark, and only when the AlwaysRefill preference is 1. Activate and ShowCheckmark animate
 * only when the object was hidden beforehand, so repeated calls don't restart the pop-in.
 */
using UnityEngine;

public class RefillHorseshoe : MonoBehaviour
{
	public GameObject horeshoeActive;
	public GameObject horeshoeInactive;
	public GameObject checkmark;

	private bool isActive;

	public void Init(bool isActive)
	{
		this.isActive = isActive;

		if (isActive)
		{
			horeshoeActive.SetActive (true);
			horeshoeInactive.SetActive (false);
			checkmark.SetActive (false);
		}
		else
		{
			horeshoeActive.SetActive (false);
			horeshoeInactive.SetActive (true);
			checkmark.SetActive (PlayerPrefs.GetInt (PlayerPrefsKeys.AlwaysRefill) == 1);
		}
	}

	public void Activate()
	{
		bool wasDeactivated = false;
		// The visibility is read before SetActive below changes it.
		if (horeshoeActive.activeSelf == false)
		{
			wasDeactivated = true;
		}

		horeshoeActive.SetActive (true);
		horeshoeInactive.SetActive (false);
		checkmark.SetActive (false);

		if (wasDeactivated)
		{
			// The scale is preset to 0.75 just before ScaleIn runs, so the pop-in begins from this
			// smaller size.
			horeshoeActive.transform.localScale = new Vector3 (0.75f, 0.75f, 0.75f);
			RCTween.ScaleIn (horeshoeActive, 0.5f, 0f, RCTween.EaseType_easeOutElastic);
		}
	}

	public void ShowCheckmark()
	{
		bool wasDeactivated = false;
		if (checkmark.activeSelf == false)
		{
			wasDeactivated = true;
		}

		checkmark.SetActive (true);

		if (wasDeactivated)
		{
			checkmark.transform.localScale = new Vector3 (0.5f, 0.5f, 0.5f);
			RCTween.ScaleIn (checkmark, 0.5f, 0f, RCTween.EaseType_easeOutElastic);
		}
	}

	public void HideCheckmark()
	{
		checkmark.SetActive (false);
		// The tween is stopped and the scale restored, so hiding mid-animation can't leave a
		// shrunken checkmark for later.
		RCTween.Stop (checkmark, false);

		checkmark.transform.localScale = new Vector3 (1f, 1f, 1f);
	}
}
