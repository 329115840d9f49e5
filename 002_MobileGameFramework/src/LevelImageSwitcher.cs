/*
 * Shows the PlayFab profile picture when one is loaded and allowed, otherwise the sprite for the
 * player's level, refreshing on Start, on enable and on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelImageSwitcher : MonoBehaviour {

	public bool dontShowFacebookProfilePic;
	public Sprite[] images;
	public Image targetImage;

	void Start() {
		UpdateImage ();
	}

	void OnEnable() {
		UpdateImage ();
	}

	public void UpdateImage() {
		if (PlayFabHandler.instance == null || PlayFabHandler.instance.profilePic == null || dontShowFacebookProfilePic) {
			// Level 1 uses images[0], so there must be one sprite per level.
			targetImage.sprite = images [PlayerPrefs.GetInt (PlayerPrefsKeys.PlayerLevel) - 1];
		} else {
			targetImage.sprite = PlayFabHandler.instance.profilePic;
		}
	}
}
