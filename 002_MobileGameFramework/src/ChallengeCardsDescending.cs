/*
 * Counts a run of matches whose values fall by one, where 2 followed by 14 also continues the run.
 * The challenge finishes when the run reaches targetQuantity. lastCardValue links each match to
 * the one before it, and DrawCard clears both the run and that link.
 */
using I2.Loc;

public class ChallengeCardsDescending : Challenge
{
    private int lastCardValue;

    public ChallengeCardsDescending (int targetQuantity)
    {
        this.challengeType = ChallengeHandler.ChallengeType.Quantity;

        this.targetQuantity = targetQuantity;
        this.challengeFinished = false;
        this.challengeFailed = false;
        this.description = LocalizationManager.GetTranslation("challengeCardsDescending").Replace("$x", targetQuantity.ToString());

        this.usesSilvers = true;
    }

    public override void Init (bool isFinished)
    {
        this.lastCardValue = -1;

        this.currentQuantity = 0;

        this.challengeFinished = isFinished;
        this.challengeFailed = false;
    }

    public override void DrawCard()
    {
        this.currentQuantity = 0;
        this.lastCardValue = -1;
        challengeHandler.UpdateUI();
    }

    public override void CardMatched(Card card)
    {
        if (this.challengeFinished == true)
        {
            return;
        }
        if (lastCardValue != -1)
        {
            if (lastCardValue == card.value + 1 || (lastCardValue == 2 && card.value == 14)) //normal streak order from K through A and streak from A to K, ending with A
            {
                // A suit-6 card keeps the run going without raising the count, and lastCardValue
                // still moves to its value. Example: values 4, 3, 2, 14 with target 4 give 1, 2,
                // 3, 4 and finish.
                if (card.suit != 6)
                {
                    this.currentQuantity++;
                }
            }
            else
            {
                // A break restarts the run at 1, counting the breaking card as its first.
                this.currentQuantity = 1;
            }
        }
        else
        {
            this.currentQuantity = 1;
        }
        lastCardValue = card.value;
        challengeHandler.UpdateUI();
        if (this.currentQuantity >= this.targetQuantity)
        {
            this.challengeFinished = true;
            challengeHandler.ChallengeFinished();
        }
    }
}
