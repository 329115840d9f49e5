/*
 * A binary challenge that arms itself when a streak reaches at least 5. It checks only when that
 * streak later drops back to 0. At that point it finishes if the stored player level meets
 * targetQuantity, and otherwise it disarms and waits for the next streak.
 */
using I2.Loc;
using UnityEngine;

public class ChallengeStreakBonusWithJockey : Challenge
{
    bool playerHasStreak;

    public ChallengeStreakBonusWithJockey(int targetQuantity) 
    {
        challengeType = ChallengeHandler.ChallengeType.Binary;
        this.targetQuantity = targetQuantity;
        this.challengeFinished = false;
        this.challengeFailed = false;
        description = LocalizationManager.GetTranslation("challengeStreakBonusWithJockey").Replace("$x", targetQuantity.ToString());
    }

    public override void Init(bool isFinished)
    {
        challengeFinished = isFinished;
        challengeFailed = false;
        playerHasStreak = false;
    }

    public override void SetCurrentStreakNum(int streakNum)
    {
        if (challengeFinished || challengeFailed) return;

        if (streakNum >= 5) playerHasStreak = true;

        if (streakNum == 0 && playerHasStreak)
        {
            playerHasStreak = false;

            // targetQuantity is compared with the stored level, not with a count. A missing key
            // reads as 0.
            if (PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel) >= targetQuantity) 
            {
                challengeFinished = true;
                challengeHandler.ChallengeFinished();
            }
        }
    }
}
