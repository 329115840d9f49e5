/*
 * Drives the sponsorship button every frame from SponsorshipHandler's state. The button shows as
 * available when the cooldown has run out and at least one purse has been claimed. When a purse
 * was claimed but the cooldown is still running, it shows a countdown. Otherwise it shows how many
 * first-track levels remain or asks for a purse claim. The popup only opens once all levels of the
 * first track have stars.
 */
using System;
using I2.Loc;
using TMPro;
using UnityEngine;

public class SponsorshipUI : MonoBehaviour
{
    public TextMeshProUGUI timerText;

    public TextMeshProUGUI notAvailableText;

    public GameObject AvailableHolder;

    public GameObject NotAvailableHolder;

    public SponsorshipPopup sponsorshipPopup;

    public void ShowInactiveTimer()
    {
        AvailableHolder.SetActive(false);
        NotAvailableHolder.SetActive(true);
    }

    public void ShowInactive()
    {
        AvailableHolder.SetActive(false);
        NotAvailableHolder.SetActive(true);
    }

    public void ShowActive()
    {
        AvailableHolder.SetActive(true);
        NotAvailableHolder.SetActive(false);
    }

    /// <summary>
    /// This runs every frame, so it reads PlayerPrefs and the star data again each time instead of
    /// caching them.
    /// </summary>
    private void Update()
    {
        if (SponsorshipHandler.GetRemainingSeconds() == 0 && SponsorshipHandler.HasClaimedPurse())
        {
            ShowActive();
            return;
        }
        ShowInactive();
        if (SponsorshipHandler.HasClaimedPurse())
        {
            timerText.text = FormatTime(SponsorshipHandler.GetRemainingSeconds());
            notAvailableText.text = string.Empty;
            return;
        }
        if (GetLevelsUntilSponsorship() > 0)
        {
            if (GetLevelsUntilSponsorship() <= 1)
            {
                // Translations may hold a literal backslash-n sequence. It is replaced with a real
                // newline for display.
                notAvailableText.text = LocalizationManager.GetTranslation("sponsorship_text_unlocksIn1Level", true, 0, true, false, null, null).Replace("\\n", "\n");
            }
            else
            {
                string translation = LocalizationManager.GetTranslation("sponsorship_text_unlocksInXLevels", true, 0, true, false, null, null);
                translation = translation.Replace("$x", GetLevelsUntilSponsorship().ToString());
                notAvailableText.text = translation.Replace("\\n", "\n");
            }
        }
        else
        {
            notAvailableText.text = LocalizationManager.GetTranslation("sponsorship_text_claimPurseToUnlock", true, 0, true, false, null, null).Replace("\\n", "\n");
        }
        timerText.text = string.Empty;
    }

    private string FormatTime(int seconds)
    {
        // Integer division happens before Mathf.Floor. For example, 5400 gives hours "1", minutes
        // "30" and seconds "00", so the result is "1:30:00". Hours are not zero-padded.
        string hours = Mathf.Floor(seconds / 3600).ToString();
        string minutes = Mathf.Floor(seconds / 60 % 60).ToString("00");
        string secs = Mathf.Floor(seconds % 60).ToString("00");
        return hours + ":" + minutes + ":" + secs;
    }

    /// <summary>
    /// Finds the first level ID from 1 to levelsPerTrack with no stars and returns how many levels
    /// remain from there. With 10 levels and levels 1 to 3 starred, it returns 10 - 3 = 7. It
    /// returns 0 once the whole first track has stars.
    /// </summary>
    private int GetLevelsUntilSponsorship()
    {
        for (int i = 0; i < LevelSelection.levelsPerTrack; i++)
        {
            if (!UserData.starsInModules.ContainsKey(i + 1) || UserData.starsInModules[i + 1] == 0)
            {
                return LevelSelection.levelsPerTrack - i;
            }
        }
        return 0;
    }

    public void SponsorshipButtonPressed()
    {
        if (GetLevelsUntilSponsorship() <= 0)
        {
            SoundManager.instance.PlaySound(SoundManager.snd_button1);
            sponsorshipPopup.Show();
        }
    }
}
