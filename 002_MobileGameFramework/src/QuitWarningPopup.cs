/*
 * Confirms quitting the current round. Show always uses the no-ad layout, with the quit button and
 * text swapped for the home button and text when a challenge was just completed. When quit is
 * pressed, eligible players see a one-second fade and then an interstitial before the caller's
 * quitRound runs. Everyone else runs quitRound at once. quitButtonPressed is set for the rest of
 * that showing, so once quitting starts, neither a second quit nor a close is handled.
 */
using MobileGameFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class QuitWarningPopup : MonoBehaviour
{
    public GameObject contentHolderAd, contentHolderNoAd;
    public GameObject quitButtonAd, homeButtonAd, text1Ad, text2Ad;
    public GameObject quitButtonNoAd, homeButtonNoAd, text1NoAd, text2NoAd;
    public GameObject fader;
    public Fader gameFader;
    public NativeAdContainer nativeAdContainer;

    private System.Action quitRound;
    private bool quitButtonPressed;

    /// <summary>
    /// quitRound is kept and called either straight away or after the interstitial closes.
    /// </summary>
    public void Show(System.Action quitRound, bool challengeJustCompleted = false)
    {
        gameObject.SetActive(true);
        this.quitRound = quitRound;
        quitButtonPressed = false;

            contentHolderAd.SetActive(false);
            contentHolderNoAd.SetActive(true);
            quitButtonNoAd.SetActive(!challengeJustCompleted);
            text1NoAd.SetActive(!challengeJustCompleted);
            homeButtonNoAd.SetActive(challengeJustCompleted);
            text2NoAd.SetActive(challengeJustCompleted);

            contentHolderNoAd.transform.localScale = new Vector3(0, 0, 0);
            RCTween.ScaleIn(contentHolderNoAd, 0.5F, 0, RCTween.EaseType_easeOutBack);
            ColorTool.SetAlpha(fader, 0);
            RCTween.FadeIn(fader, 0.5f, 0, RCTween.EaseType_linear, 0.8f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void QuitButtonPressed() {
        if (!quitButtonPressed) {
            SoundManager.instance.PlaySound(SoundManager.snd_button1);

            quitButtonPressed = true;

            // The ad plays only from module 8 on, for players with no recorded purchase and no
            // active subscription, and only when an interstitial is ready.
            bool loadAd = UserData.currActiveModule >= 8 && PlayerPrefs.GetInt(PlayerPrefsKeys.HasMadePurchase) == 0 && MGF.ads.IsInterstitialAdReady() && !SubscriptionHandler.IsSubscriptionActive(string.Empty);

            if (loadAd)
            {
                // The 1 s coroutine delay matches the 1 s fade, so the ad opens over a faded
                // screen.
                gameFader.FadeIn(1, string.Empty, false);
                StartCoroutine(ShowAdWithDelay(1));
            }
            else
            {
                quitRound();
            }
        }
    }

    public void CloseButtonPressed()
    {
        if (!quitButtonPressed)
        {
            SoundManager.instance.PlaySound(SoundManager.snd_button1);
            Hide();
        }
    }

    /// <summary>
    /// Escape acts like the close button, so it does nothing once quit has been pressed.
    /// </summary>
    void LateUpdate() {
        if (Input.GetKey(KeyCode.Escape))
        {
            CloseButtonPressed();
        }
    }

    IEnumerator ShowAdWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        ShowAd();
    }

    /// <summary>
    /// Pauses time and mutes enabled audio, subscribes for the close event, and passes the level
    /// ID, a completed value of 0 and a 1/0 retry flag to the interstitial handler before showing
    /// the ad.
    /// </summary>
    void ShowAd()
    {
        Debug.Log("SHOW AD. Ad Ready: " + MGF.ads.IsInterstitialAdReady());
        Debug.Log("UserData.currActiveModule: " + UserData.currActiveModule);

        Time.timeScale = 0;

        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn) == 1)
        {
            SoundManager.instance.ChangeVolumeAll(0);
        }
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1)
        {
            SoundManager.instance.ChangeVolumeAmbiantSound(0);
        }

        MGF.ads.OnInterstitialAdClosedEvent += OnInterstitialAdClosed;

        MobileGameFramework.Ads.InterstitialAdHandlerToutiao.currentLevelID = GameCore.levelID;
        MobileGameFramework.Ads.InterstitialAdHandlerToutiao.currentLevelCompleted = 0;
        MobileGameFramework.Ads.InterstitialAdHandlerToutiao.fromLevelRetry = GameCore.currentLevelIsRetry ? 1 : 0;
        MGF.ads.ShowInterstitialAd();
    }

    /// <summary>
    /// Unsubscribes before quitting so that a later showing does not stack handlers.
    /// </summary>
    void OnInterstitialAdClosed()
    {
        Time.timeScale = 1;

        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn) == 1)
        {
            SoundManager.instance.ChangeVolumeAll(1);
        }
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1)
        {
            SoundManager.instance.ChangeVolumeAmbiantSound(1);
        }

        MGF.ads.OnInterstitialAdClosedEvent -= OnInterstitialAdClosed;

        quitRound();
    }
}
