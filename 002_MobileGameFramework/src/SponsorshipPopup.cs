/*
 * Drives a popup that animates in and fills its labels from SponsorshipHandler and PlayerPrefs. It
 * swaps between claim and come-back-later buttons as the sponsorship timer runs out. Every way of
 * closing it goes through HideAnimation, which scales the content out and deactivates the object
 * half a second later. A Facebook login through PlayFabHandler grants a coin bonus once per
 * device, guarded by a PlayerPrefs flag.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SponsorshipPopup : MonoBehaviour
{
    public Text playerNameText;
    public Text dateText;

    public TextMeshProUGUI coinNameText;
    public TextMeshProUGUI memoText;
    public TextMeshProUGUI starsText;
    public TextMeshProUGUI coinText;

    public LevelSelection levelSelection;

    public GameObject fader;
    public GameObject contentHolder;
    public GameObject claimButton;
    public GameObject comebackLaterButton;
    public GameObject claimButtonInactive;
    public GameObject facebookButton;
    public GameObject coinPrefab;

    /// <summary>
    /// Set when a hide starts and cleared only by Show, so repeated close presses during the
    /// scale-out start just one coroutine.
    /// </summary>
    private bool HideAnimationPlaying;
    private IEnumerator HidePopupWithDelay;

    public void Show()
    {
        gameObject.SetActive(true);

        // Alpha is zeroed first so the fade always starts from transparent, even if a previous
        // hide left the fader opaque.
        ColorTool.SetAlpha(fader.gameObject, 0);
        RCTween.FadeIn(fader.gameObject, 0.25f, 0, RCTween.EaseType_linear, 0.7f);

        // The content starts at a quarter size so that ScaleIn, with its overshooting ease, grows
        // it back to full size.
        contentHolder.transform.localScale = new Vector3(0.25f, 0.25f, 0.25f);
        RCTween.ScaleIn(contentHolder, 0.5f, 0, RCTween.EaseType_easeOutBack);
        SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_sponsorship_info, 0.25f);
        int totalCoinPurse = SponsorshipHandler.GetTotalSponsorship();
        coinText.text = totalCoinPurse.ToString("N0");
        int totalPurses =  SponsorshipHandler.GetTotalClaimedPurses();
        int totalStars = SponsorshipHandler.GetTotalStars(true);
        if (totalPurses == 1)
        {
            memoText.text = I2.Loc.LocalizationManager.GetTranslation("sponsorship_text_oneCompletedTrack").Replace("$x", totalStars.ToString());
        }
        else
        {
            memoText.text = I2.Loc.LocalizationManager.GetTranslation("sponsorship_text_xCompletedTracks").Replace("$x", totalPurses.ToString()).Replace("$y", totalStars.ToString());
        }
        // The maximum is the product of the three constants, e.g. 10 tracks × 10 levels × 3 stars
        // gives "x/300".
        int totalAvailableStars = LevelSelection.tracksTotal * LevelSelection.levelsPerTrack * SponsorshipHandler.starsPerLevel;
        starsText.text =  totalStars + "/" + totalAvailableStars;

        // Users whose country code is "CN" get a year-first date and no spelled-out coin total;
        // everyone else gets month-first and English words.
        if (PlayerPrefs.GetString(PlayerPrefsKeys.UserCountryCode).Equals("CN"))
        {
            dateText.text = DateTime.Now.Date.ToString("yyyy/MM/dd");
        }
        else
        {
            dateText.text = DateTime.Now.Date.ToString("MM/dd/yyyy");
        }

        if (PlayerPrefs.GetString(PlayerPrefsKeys.UserCountryCode).Equals("CN"))
        {
            coinNameText.text = string.Empty;
        }
        else
        {
            coinNameText.text = NumberToWords(totalCoinPurse);

        }

        // Exactly one of the claim and come-back-later buttons is shown: claim only when no
        // seconds remain on the timer.
        claimButton.SetActive(SponsorshipHandler.GetRemainingSeconds() == 0);
        claimButton.GetComponent<Button>().interactable = SponsorshipHandler.GetRemainingSeconds() == 0;
        claimButtonInactive.SetActive(false);
        comebackLaterButton.SetActive(SponsorshipHandler.GetRemainingSeconds() != 0 ? true: false);
        HideAnimationPlaying = false;
    }

    public void Update()
    {
        // Polling runs only while the come-back-later button is visible; once the timer reaches
        // zero it swaps in the claim button and hides itself, which stops the polling.
        if (comebackLaterButton.activeSelf)
        {
            claimButton.SetActive(SponsorshipHandler.GetRemainingSeconds() == 0);
            claimButton.GetComponent<Button>().interactable = SponsorshipHandler.GetRemainingSeconds() == 0;
            comebackLaterButton.SetActive(SponsorshipHandler.GetRemainingSeconds() != 0 ? true : false);
        }
    }

    public void FaderPressed()
    {
        HideAnimation();
    }

    public void ComeBackLaterButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        HideAnimation();
    }

    /// <summary>
    /// Scales the content out over 0.5 s and pairs it with a coroutine that waits the same 0.5 s
    /// before deactivating the popup.
    /// </summary>
    private void HideAnimation()
    {
        if (HideAnimationPlaying)
            return;

        HideAnimationPlaying = true;

        RCTween.ScaleOut(contentHolder, 0.5f, 0, RCTween.EaseType_easeInBack);
        HidePopupWithDelay = OutAnimCompleted();
        StartCoroutine(HidePopupWithDelay);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds the words by recursing on millions, thousands and hundreds, then appends the
    /// remainder below 100. For example, 1234567 gives "One Million Two Hundred and Thirty-Four
    /// Thousand Five Hundred and Sixty-Seven". Zero or a negative number yields an empty string,
    /// and round values keep a trailing space, as in "Two Thousand ".
    /// </summary>
    private string NumberToWords(int number)
    {
        string words = "";

        if ((number / 1000000) > 0)
        {
            words += NumberToWords(number / 1000000) + " Million ";
            number %= 1000000;
        }
        if ((number / 1000) > 0)
        {
            words += NumberToWords(number / 1000) + " Thousand ";
            number %= 1000;
        }
        if ((number / 100) > 0)
        {
            words += NumberToWords(number / 100) + " Hundred ";
            number %= 100;
        }
        if (number > 0)
        {
            // "and" is inserted only when a larger part has already been written, so 45 reads
            // "Forty-Five" while 145 reads "One Hundred and Forty-Five".
            if (words != "")
                words += "and ";

            string[] unitsMap = { "Zero", "One", "Two", "Three", "Four", "Five", "Six", "Seven", "Eight", "Nine", "Ten", "Eleven", "Twelve", "Thirteen", "Fourteen", "Fifteen", "Sixteen", "Seventeen", "Eighteen", "Nineteen" };
            string[] tensMap = { "Zero", "Ten", "Twenty", "Thirty", "Forty", "Fifty", "Sixty", "Seventy", "Eighty", "Ninety" };

            if (number < 20)
                words += unitsMap[number];
            else
            {
                words += tensMap[number / 10];
                if ((number % 10) > 0)
                    words += "-" + unitsMap[number % 10];
            }
        }
        return words;
    }

    void LateUpdate()
    {

        if (Input.GetKey(KeyCode.Escape))
        {
            // Escape closes the popup at once, with no scale-out, and only when a LevelSelection
            // is assigned.
            if(levelSelection != null)
                Hide();
        }
    }

    public void ClaimButtonPressed()
    {
        // The hide starts first; the claim button is then replaced by its inactive twin so the
        // reward cannot be pressed again during the scale-out.
        HideAnimation();
        claimButton.SetActive(false);
        claimButtonInactive.SetActive(true);

        SoundManager.instance.PlaySound(SoundManager.snd_get_purse);
        SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_firstcall, 0.25f);

        MGF.analytics.TrackEvent(MobileGameFramework.Analytics.AnalyticsHandlerAdjust.SPONSORSHIP_CLAIMED);
        SponsorshipAchievements.UpdateSponsorshipClaimedTimes();
        SponsorshipHandler.SetTimer();
        // The label shows the sponsorship total as it is read after SetTimer has run.
        levelSelection.ShowGetCoinsLabel(SponsorshipHandler.GetTotalSponsorship(), new Vector3(0, 0, 0), true);

    }

    IEnumerator OutAnimCompleted()
    {
        yield return new WaitForSeconds(0.5f);
        Hide();
    }

    public void FacebookButtonPressed()
    {
        if (PlayFabHandler.instance != null)
        {
            PlayFabHandler.instance.LoginWithFacebook(FBLoginCallback, false);
        }
    }

    private void FBLoginCallback(bool success)
    {
        if (success)
        {
            // The PlayerPrefs flag makes the bonus one-time per device. It is set only after the
            // coins are added and saved.
            if (PlayerPrefs.GetInt(PlayerPrefsKeys.UserGotLoginCoins) != 1)
            {
                UserData.AddCoins(CoinAmounts.rewardFbInvite);

                GameObject.Find("LevelSelection").GetComponent<LevelSelection>().UpdateCoins();
                UserData.SavePlayerProgress();
                SoundManager.instance.PlaySound(SoundManager.snd_coins);
                PlayerPrefs.SetInt(PlayerPrefsKeys.UserGotLoginCoins, 1);

                // Ten coin prefabs are spawned at the name label and parented to it.
                for (int i = 0; i < 10; i++)
                {
                    GameObject go = Instantiate(coinPrefab, playerNameText.transform.position, Quaternion.identity, playerNameText.transform);
                }
            }

        }
    }

    public void UpdatePlayerName()
    {
        if (PlayFabHandler.instance != null)
        {
            string firstName = string.Empty;
            // Appending to an empty string turns a null firstName into "", so the length check
            // covers both null and empty names.
            firstName += PlayFabHandler.instance.firstName;

            // A known first name hides the Facebook button and shows the full name; otherwise the
            // button is shown and the name is cleared.
            if (firstName.Length != 0)
            {
                facebookButton.SetActive(false);
                playerNameText.text = PlayFabHandler.instance.firstName + " " + PlayFabHandler.instance.lastName;
            }
            else
            {
                facebookButton.SetActive(true);
                playerNameText.text = string.Empty;
            }
        }
        else
        {
            facebookButton.SetActive(true);
            playerNameText.text = string.Empty;
        }

    }

}
