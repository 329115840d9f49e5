/*
 * Counts matched cards of value 14 that land while a streak is running, and finishes once
 * targetQuantity is reached. CardMatched only records the value of the latest match.
 * SetCurrentStreakNum decides whether that recorded card counts, so for each match the card must
 * be recorded before its streak number arrives. DrawCard wipes both the count and the recorded
 * card.
 */
using I2.Loc;

public class ChallengeAcesWithinStreak : Challenge
{
    private bool playerHasStreak;
    /// <summary>
    /// -1 means no card has been recorded since Init or the last draw, and it never equals 14.
    /// </summary>
    private int lastMatchedCard;

    public ChallengeAcesWithinStreak (int targetQuantity)
    {
        this.challengeType = ChallengeHandler.ChallengeType.Quantity;

        this.targetQuantity = targetQuantity;
        this.challengeFinished = false;
        this.challengeFailed = false;
        this.description = LocalizationManager.GetTranslation("challengeAcesWithinStreak").Replace("$x", targetQuantity.ToString());
    }

    public override void Init (bool isFinished)
    {
        this.currentQuantity = 0;
        this.lastMatchedCard = -1;

        this.challengeFinished = isFinished;
        this.challengeFailed = false;
        this.playerHasStreak = false;
    }

    public override void SetCurrentStreakNum(int streakNum)
    {
        if (this.challengeFinished == true || this.challengeFailed == true)
        {
            return;
        }
        if (streakNum > 0)
        {
            this.playerHasStreak = true;
        }
        else
        {
            this.playerHasStreak = false;
        }
        // Example: with target 2, a match of value 14 at streak 1 and another at streak 2 give
        // counts 1 and 2, which finishes the challenge. A streak number of 0 never counts.
        if (this.lastMatchedCard == 14 && this.playerHasStreak)
        {
            this.currentQuantity++;
            challengeHandler.UpdateUI();
        }

        if (this.currentQuantity >= this.targetQuantity)
        {
            this.challengeFinished = true;
            challengeHandler.ChallengeFinished();
        }
    }

    public override void CardMatched(Card card)
    {
        if (this.challengeFinished == true || this.challengeFailed == true)
        {
            return;
        }
        lastMatchedCard = card.value;
    }

    public override void DrawCard()
    {
        if (this.challengeFinished == true || this.challengeFailed == true)
        {
            return;
        }
        // A draw restarts from zero, so the whole target has to be reached within one run of
        // matches without a draw.
        this.playerHasStreak = false;

        this.currentQuantity = 0;
        this.lastMatchedCard = -1;
        challengeHandler.UpdateUI();
    }
}
