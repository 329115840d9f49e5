/*
 * Tracks the current run of matched cards that share one exact suit and finishes when the run
 * reaches targetQuantity. Each match is compared with lastCardSuit, and a draw clears both the run
 * and the remembered suit. Init restores the finished flag, so a challenge that is already done
 * ignores matches.
 */
using I2.Loc;

public class ChallengeCardsSameSuit : Challenge
{
    private int lastCardSuit;

    public ChallengeCardsSameSuit (int targetQuantity)
    {
        this.challengeType = ChallengeHandler.ChallengeType.Quantity;

        this.targetQuantity = targetQuantity;
        this.challengeFinished = false;
        this.challengeFailed = false;
        this.description = LocalizationManager.GetTranslation("challengeCardsSameSuit").Replace("$x", targetQuantity.ToString());
    }

    public override void Init (bool isFinished)
    {
        this.lastCardSuit = -1;

        this.currentQuantity = 0;

        this.challengeFinished = isFinished;
        this.challengeFailed = false;
    }

    public override void DrawCard()
    {
        this.currentQuantity = 0;
        this.lastCardSuit = -1;
        challengeHandler.UpdateUI();
    }

    public override void CardMatched(Card card)
    {
        if (this.challengeFinished == true)
        {
            return;
        }
        if (lastCardSuit != -1)
        {
            // Example: suits 2, 2, 3, 3, 3 give 1, 2, 1, 2, 3. A change of suit restarts at 1,
            // counting the new card.
            if (lastCardSuit == card.suit)
            {
                this.currentQuantity++;
            }
            else
            {
                this.currentQuantity = 1;
            }
        }
        else
        {
            this.currentQuantity = 1;
        }
        // Stored after the comparison, so the next match is compared with this card.
        lastCardSuit = card.suit;
        challengeHandler.UpdateUI();
        if (this.currentQuantity >= this.targetQuantity)
        {
            this.challengeFinished = true;
            challengeHandler.ChallengeFinished();
        }
    }
}
