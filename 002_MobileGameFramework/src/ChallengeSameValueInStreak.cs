/*
 * Finishes when enough matches of one card value are counted within a single stretch between
 * draws. CardMatched only remembers the value, and the next SetCurrentStreakNum call counts it if
 * the streak is positive. currentQuantity becomes the highest count for any single value. DrawCard
 * clears the counts and the remembered value, so CardMatched must come before the streak update
 * for that match to be counted.
 */
using I2.Loc;

public class ChallengeSameValueInStreak : Challenge
{
    bool playerHasStreak;
    int lastMatchedCard;
    int[] cardValueCounter;

    public ChallengeSameValueInStreak(int targetQuantity) 
    {
        challengeType = ChallengeHandler.ChallengeType.Quantity;
        this.targetQuantity = targetQuantity;
        this.challengeFinished = false;
        this.challengeFailed = false;
        description = LocalizationManager.GetTranslation("challengeSameValueInStreak").Replace("$x", targetQuantity.ToString());
    }

    public override void Init(bool isFinished)
    {
        currentQuantity = 0;
        lastMatchedCard = -1;
        cardValueCounter = new int[13];
        challengeFinished = isFinished;
        challengeFailed = false;
        playerHasStreak = false;
    }

    public override void SetCurrentStreakNum(int streakNum)
    {
        if (challengeFinished || challengeFailed) return;

        if (streakNum > 0) playerHasStreak = true;
        else playerHasStreak = false;

        if (playerHasStreak && lastMatchedCard != -1)
        {
            // Card values 2 to 14 map to slots 0 to 12. For example, matches 7, 7, 9 give slot 5 a
            // count of 2 and slot 7 a count of 1, so currentQuantity is 2.
            cardValueCounter[lastMatchedCard - 2] ++;

            // This starts from slot 0 and keeps the largest count, so progress reflects the best
            // single value, not the total.
            currentQuantity = cardValueCounter[0];
            for (int i = 0; i < cardValueCounter.Length; i++)
            {
                if (cardValueCounter[i] > currentQuantity)
                {
                    currentQuantity = cardValueCounter[i];
                }
            }
            challengeHandler.UpdateUI();
        }

        if (currentQuantity >= targetQuantity) 
        {
            challengeFinished = true;
            challengeHandler.ChallengeFinished();
        }
    }
    
    public override void CardMatched(Card card)
    {
        if (challengeFinished || challengeFailed) return;
        lastMatchedCard = card.value;
    }

    public override void DrawCard()
    {
        if (challengeFinished || challengeFailed) return;
        playerHasStreak = false;

        currentQuantity = 0;
        lastMatchedCard = -1;
        cardValueCounter = new int[13];
        challengeHandler.UpdateUI();
    }
}
