/*
 * The seven-day login reward, one LoginRewardDay cell a day, each showing its reward for the
 * player's jockey level as DailyRewardHandler lists them: coins, free rewinds on day four and extra
 * cards on day seven. Show claims the day that is due: the next day after a claim on the day
 * before, day one again after a missed day or the first time. A claim advances DailyRewardProgress,
 * pays the reward and records the claim; day seven also raises the jockey level and starts the
 * week over. The callback then updates the caller's coins. On the day of a claim Show only shows the
 * days claimed so far.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;

public class LoginRewardPopup : MonoBehaviour
{
    public GameObject fader;
    public GameObject contentHolder;
    public LoginRewardDay[] days;

    private Action updateCoins;
    private GameUI gameUI;

    public void Show(Action updateCoins)
    {
        this.updateCoins = updateCoins;
        GameObject gameUICanvas = GameObject.Find("GameUICanvas_Camera");
        if (gameUICanvas != null)
        {
            gameUI = gameUICanvas.GetComponent<GameUI>();
        }
        gameObject.SetActive(true);

        contentHolder.transform.localScale = new Vector3(0, 0, 0);
        RCTween.ScaleIn(contentHolder, 0.5f, 0, RCTween.EaseType_easeOutBack);
        ColorTool.SetAlpha(fader, 0);
        RCTween.FadeIn(fader, 0.5f, 0, RCTween.EaseType_linear, 0.8f);

        string dailyBonus = DailyRewardHandler.CanGetDailyBonus();
        if (dailyBonus == DailyRewardHandler.USER_MISSED_A_DAY)
        {
            DailyRewardHandler.ResetDailyProgress();
        }

        int[] rewards = DailyRewardHandler.GetRewardIntsForLevel(PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel));
        int progress = PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress);
        for (int i = 0; i < days.Length; i++)
        {
            TextMeshProUGUI rewardLabel = days[i].rewardText.GetComponent<TextMeshProUGUI>();
            if (rewardLabel != null)
            {
                rewardLabel.text = rewards[i].ToString("N0");
            }

            if (i < progress)
            {
                days[i].ShowClaimedState();
            }
            else
            {
                days[i].ShowBasicState();
            }
        }

        if (dailyBonus != DailyRewardHandler.DATE_IS_SAME_DAY)
        {
            ClaimDay(progress + 1, rewards);
        }
    }

    private void ClaimDay(int day, int[] rewards)
    {
        PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardProgress, day);
        if (day == 4)
        {
            PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedRewinds, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) + rewards[day - 1]);
        }
        else if (day == 7)
        {
            PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) + rewards[day - 1]);
        }
        else
        {
            UserData.AddCoins(rewards[day - 1]);
        }
        DailyRewardHandler.DailyRewardCollected();

        if (day == 7)
        {
            if (PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel) != DailyRewardHandler.maxPlayerLevel)
            {
                DailyRewardHandler.IncreasePlayerLevel();
                LoginRewardAchievement.UpdateJockeyLevelAchievements();
                foreach (GameObject imageSwitcher in GameObject.FindGameObjectsWithTag("UserImageHolder"))
                {
                    imageSwitcher.GetComponent<LevelImageSwitcher>().UpdateImage();
                }
            }
            PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardProgress, 0);
        }
        UserData.SavePlayerProgress();

        SoundManager.instance.PlaySound(SoundManager.snd_coins);
        if (updateCoins != null)
        {
            updateCoins();
        }

        if (day <= days.Length)
        {
            days[day - 1].ShowClaimableState();
            StartCoroutine(ShowClaimAnimationWithDelay(day));
        }
    }

    private IEnumerator ShowClaimAnimationWithDelay(int day)
    {
        yield return new WaitForSeconds(0.5f);
        days[day - 1].ShowClaimAnimation();

        if (day == 7)
        {
            yield return new WaitForSeconds(1.5f);
            foreach (LoginRewardDay loginRewardDay in days)
            {
                loginRewardDay.PlayFlipAnimationToBasicState();
            }
        }
    }

    public void CloseButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        gameObject.SetActive(false);

        if (gameUI != null)
        {
            gameUI.PopupClosed();
        }
        if (LevelSelection.instance != null)
        {
            LevelSelection.instance.DailyRewardPopupClosed();
        }
    }

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            CloseButtonPressed();
        }
    }
}
