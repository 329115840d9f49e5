/*
 * Counts completed long streaks: a streak counts once it has reached at least 5 and then drops
 * back to 0. The challenge finishes when that count reaches the target.
 */
using I2.Loc;

public class ChallengeStreakMultipleTimes : Challenge
{
    bool playerHasStreak;

    public ChallengeStreakMultipleTimes(int targetQuantity) 
    {
        challengeType = ChallengeHandler.ChallengeType.Quantity;
        this.targetQuantity = targetQuantity;
        this.challengeFinished = false;
        this.challengeFailed = false;
        description = LocalizationManager.GetTranslation("challengeStreakMultipleTimes").Replace("$x", targetQuantity.ToString());
    }

    public override void Init(bool isFinished)
    {
        currentQuantity = 0;
        challengeFinished = isFinished;
        challengeFailed = false;
        playerHasStreak = false;
    }

    public override void SetCurrentStreakNum(int streakNum)
    {
        if (challengeFinished || challengeFailed) return;

        // The flag stays set until the streak resets. For example, streak 6 then 0 counts 1, and
        // streak 3 then 0 counts nothing.
        if (streakNum >= 5) playerHasStreak = true;

        if (streakNum == 0 && playerHasStreak)
        {
            playerHasStreak = false;
            currentQuantity ++;
            challengeHandler.UpdateUI();

            if (currentQuantity >= targetQuantity) 
            {
                challengeFinished = true;
                challengeHandler.ChallengeFinished();
            }
        }
    }
}
