/*
 * Runs the popup shown after a lost level. Show clears the press guards, writes the per-level cost
 * into both labels and animates the no-ad content in. Retry spends that cost and fades into the
 * game scene, or opens the coin shop when coins fall short. Map fades toward the last map scene.
 * For eligible users it first waits a second, pauses time, mutes audio and shows an interstitial,
 * then restores everything and loads the map when the ad closes. The two press flags block any
 * further action once a retry or map transition has begun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameLostPopup : MonoBehaviour
{	
	public GameCore gameCore;
	public GameObject faderBackground;
	public GameObject contentHolderAd;
	public GameObject contentHolderNoAd;
	public GameUI gameUI;
	public Text retryCostTextAd;
	public Text retryCostTextNoAd;
	public Fader fader;

	/// <summary>
	/// Set when a button starts a transition, checked by both handlers and cleared only in Show.
	/// </summary>
	bool retryButtonPressed = false;
	bool mapButtonPressed = false;

	public NativeAdContainer nativeAdContainer;

	public void Show()
	{
		this.gameObject.SetActive(true);
		retryButtonPressed = false;
		mapButtonPressed = false;
		retryCostTextAd.text = CoinAmounts.costsPerLevel.ToString("N0");
		retryCostTextNoAd.text = CoinAmounts.costsPerLevel.ToString("N0");
		// Alpha is zeroed first so the fade-in always starts from fully transparent.
		ColorTool.SetAlpha(faderBackground, 0);
		RCTween.FadeIn(faderBackground, 0.25f, 0, RCTween.EaseType_linear, 0.7f);
		contentHolderAd.SetActive(false);
		contentHolderNoAd.SetActive(true);
		contentHolderNoAd.transform.localScale = new Vector3(0.75f, 0.75f, 0.75f);
		RCTween.ScaleIn(contentHolderNoAd, 0.5f, 0, RCTween.EaseType_easeOutBack);

		SoundManager.instance.PlaySound(SoundManager.snd_loose);
	}

	public void Hide()
	{
		gameUI.RemoveTouchBlocker();
		gameUI.gameEnded = false;

		this.gameObject.SetActive(false);
	}

	public void RetryButtonPressed()
	{
		if (!retryButtonPressed && !mapButtonPressed)
		{
			SoundManager.instance.PlaySound(SoundManager.snd_button1);

			// Coins are charged only when the balance covers the cost. Otherwise the flag stays
			// clear, so retry can be pressed again after buying coins.
			if (UserData.coins >= CoinAmounts.costsPerLevel)
			{
				retryButtonPressed = true;

				gameCore.RemoveCoins(CoinAmounts.costsPerLevel);
				fader.FadeIn(1f, GameCore.GetGameSceneName(), false);
			}
			else
			{
				gameUI.OpenCoinShop(true);
			}
		}
	}

	public void MapButtonPressed()
	{
		if (!retryButtonPressed && !mapButtonPressed)
		{
			mapButtonPressed = true;
			SoundManager.instance.PlaySound(SoundManager.snd_button1);

			// An ad is shown only when the module is at least 8, no purchase is recorded, an
			// interstitial is ready and no subscription is active. If any condition fails, the map
			// loads directly.
			bool showAd = UserData.currActiveModule >= 8 && PlayerPrefs.GetInt(PlayerPrefsKeys.HasMadePurchase) == 0 && MGF.ads.IsInterstitialAdReady() && !SubscriptionHandler.IsSubscriptionActive(string.Empty);

			if (showAd)
			{
				fader.FadeIn(1f, "", true);
				StartCoroutine(ShowAdWithDelay(1f));
			}
			else
			{
				fader.FadeIn(1f, LevelSelection.lastMapScene, true);
			}
		}
	}

	IEnumerator ShowAdWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		ShowAd();
	}

	void ShowAd()
	{
		Debug.Log("SHOW AD. Ad Ready: " + MGF.ads.IsInterstitialAdReady());
		Debug.Log("UserData.currActiveModule: " + UserData.currActiveModule);

		// Only the channels the user has switched on are muted, so OnInterstitialAdClosed restores
		// exactly those channels to full volume.
		Time.timeScale = 0;

		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn) == 1)
		{
			SoundManager.instance.ChangeVolumeAll(0f);
		}

		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1)
		{
			SoundManager.instance.ChangeVolumeAmbiantSound(0f);
		}

		// Subscribed before the ad is shown so the close is caught. The handler unsubscribes
		// itself, which keeps one subscription per ad.
		MGF.ads.OnInterstitialAdClosedEvent += OnInterstitialAdClosed;
		
		MobileGameFramework.Ads.InterstitialAdHandlerToutiao.currentLevelID = GameCore.levelID;
		MobileGameFramework.Ads.InterstitialAdHandlerToutiao.currentLevelCompleted = 0;
		MobileGameFramework.Ads.InterstitialAdHandlerToutiao.fromLevelRetry = GameCore.currentLevelIsRetry ? 1 : 0;

		MGF.ads.ShowInterstitialAd();
	}

	void OnInterstitialAdClosed()
	{
		Time.timeScale = 1;

		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn) == 1)
		{
			SoundManager.instance.ChangeVolumeAll(1f);
		}

		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1)
		{
			SoundManager.instance.ChangeVolumeAmbiantSound(1f);
		}

		MGF.ads.OnInterstitialAdClosedEvent -= OnInterstitialAdClosed;
		fader.FadeIn(1f, LevelSelection.lastMapScene, true);
	}
}
