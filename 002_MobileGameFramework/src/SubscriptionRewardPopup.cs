/*
 * The jockey club's rewards: coins once a day and more coins once a week, each claimable again when
 * its time is up (the times LevelSelection's club button counts too). Only a player with an active
 * subscription can claim. The callback given to Show updates the caller's coin display after a
 * claim; without one, the map's.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SubscriptionRewardPopup : MonoBehaviour
{
    private const int dailyWaitingSeconds = 86000;
    private const int weeklyWaitingSeconds = 602000;

    public int dailyRewardCoins = 1000;
    public int weeklyRewardCoins = 5000;

    public GameObject fader;
    public GameObject contentHolder;
    public Button dailyClaimButton;
    public Button weeklyClaimButton;
    public TextMeshProUGUI dailyTimerText;
    public TextMeshProUGUI weeklyTimerText;

    private Action updateCoins;

    public void Show(Action updateCoins)
    {
        this.updateCoins = updateCoins;
        gameObject.SetActive(true);
        UpdateClaimButtons();

        contentHolder.transform.localScale = new Vector3(0, 0, 0);
        RCTween.ScaleIn(contentHolder, 0.5f, 0, RCTween.EaseType_easeOutBack);
        ColorTool.SetAlpha(fader, 0);
        RCTween.FadeIn(fader, 0.5f, 0, RCTween.EaseType_linear, 0.8f);
    }

    public void CloseButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        gameObject.SetActive(false);
    }

    public void DailyClaimButtonPressed()
    {
        Claim(PlayerPrefsKeys.SubscriptionDailyLastClaimed, dailyWaitingSeconds, dailyRewardCoins);
    }

    public void WeeklyClaimButtonPressed()
    {
        Claim(PlayerPrefsKeys.SubscriptionWeeklyLastClaimed, weeklyWaitingSeconds, weeklyRewardCoins);
    }

    private void Claim(string lastClaimedKey, int waitingSeconds, int coins)
    {
        if (!SubscriptionHandler.IsSubscriptionActive() || CountdownHelper.GetRemainingSeconds(lastClaimedKey, waitingSeconds) > 0)
        {
            return;
        }

        CountdownHelper.SetTimer(lastClaimedKey);
        UserData.AddCoins(coins);
        UserData.SavePlayerProgress();
        SoundManager.instance.PlaySound(SoundManager.snd_coins);

        if (updateCoins != null)
        {
            updateCoins();
        }
        else if (LevelSelection.instance != null)
        {
            LevelSelection.instance.UpdateCoins();
        }
        UpdateClaimButtons();
    }

    void Update()
    {
        UpdateClaimButtons();
    }

    private void UpdateClaimButtons()
    {
        bool isActive = SubscriptionHandler.IsSubscriptionActive();
        int dailySeconds = CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.SubscriptionDailyLastClaimed, dailyWaitingSeconds);
        int weeklySeconds = CountdownHelper.GetRemainingSeconds(PlayerPrefsKeys.SubscriptionWeeklyLastClaimed, weeklyWaitingSeconds);

        dailyClaimButton.interactable = isActive && dailySeconds == 0;
        weeklyClaimButton.interactable = isActive && weeklySeconds == 0;
        dailyTimerText.text = PackPopup.FormatTime(dailySeconds);
        weeklyTimerText.text = PackPopup.FormatTime(weeklySeconds);
    }
}
