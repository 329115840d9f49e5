/*
 * Opens a popup that scales its content in, fades in a backdrop and shows only the achievement and
 * leaderboard buttons for the current store platform. Each button plays a click sound, opens the
 * matching framework screen and hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.NiceVibrations;
using MobileGameFramework;

public class HallOfFamePopup : MonoBehaviour
{
    public GameObject fader;
    public GameObject contentHolder;

    public GameObject achievementsButtonGPlay;
    public GameObject leaderboardsButtonGPlay;
    public GameObject achievementsButtonAmazon;
    public GameObject leaderboardsButtonAmazon;

    public void Show()
    {
        gameObject.SetActive(true);

        // Zero scale is set before the tween runs, so every opening starts from an invisible
        // panel.
        contentHolder.transform.localScale = new Vector3(0, 0, 0);
        RCTween.ScaleIn(contentHolder, 0.5f, 0, RCTween.EaseType_easeOutBack);

        // Keeps the fader's RGB but sets alpha to zero, so the fade always starts from
        // transparent.
        fader.GetComponent<Image>().color = new Color(fader.GetComponent<Image>().color.r, fader.GetComponent<Image>().color.g, fader.GetComponent<Image>().color.b, 0);
        RCTween.FadeIn(fader, 0.5f, 0, RCTween.EaseType_linear, 0.8f);

        // Any platform other than FIREOS gets the Google Play pair and FIREOS gets the Amazon
        // pair, so exactly one pair is visible.
        if (CurrentPlatform.instance.platform != CurrentPlatform.FIREOS)
        {
            achievementsButtonGPlay.SetActive(true);
            leaderboardsButtonGPlay.SetActive(true);
            achievementsButtonAmazon.SetActive(false);
            leaderboardsButtonAmazon.SetActive(false);
        }
        else
        {
            achievementsButtonGPlay.SetActive(false);
            leaderboardsButtonGPlay.SetActive(false);
            achievementsButtonAmazon.SetActive(true);
            leaderboardsButtonAmazon.SetActive(true);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void AchievementsButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        MGF.achievements.ShowAchievementUI();

        Hide();
    }

    public void LeaderboardsButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        MGF.leaderboards.ShowLeaderboards();

        Hide();
    }

    public void CloseButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        Hide();
    }

    private void LateUpdate()
    {
        // Hide deactivates the object, which stops LateUpdate, so a held Escape closes the popup
        // once per opening.
        if(Input.GetKey(KeyCode.Escape))
        {
            CloseButtonPressed();
        }
    }
}
