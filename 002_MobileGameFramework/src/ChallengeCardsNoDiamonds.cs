/*
 * Counts an unbroken run of matched cards that are not Diamonds and finishes when the run reaches
 * targetQuantity. A Diamonds match or a drawn card clears the run, and each change refreshes the
 * UI through challengeHandler. Init restores the finished flag, so a challenge that is already
 * done ignores matches.
 */
using I2.Loc;

public class ChallengeCardsNoDiamonds : Challenge
{
    public ChallengeCardsNoDiamonds (int targetQuantity)
    {
        this.challengeType = ChallengeHandler.ChallengeType.Quantity;

        this.targetQuantity = targetQuantity;
        this.challengeFinished = false;
        this.challengeFailed = false;
        this.description = LocalizationManager.GetTranslation("challengeCardsNoDiamonds").Replace("$x", targetQuantity.ToString());
    }

    public override void Init (bool isFinished)
    {
        this.currentQuantity = 0;

        this.challengeFinished = isFinished;
        this.challengeFailed = false;
    }

    public override void DrawCard()
    {
        this.currentQuantity = 0;
        challengeHandler.UpdateUI();
    }

    public override void CardMatched(Card card)
    {
        if (this.challengeFinished == true)
        {
            return;
        }
        // Example: target 2 with Hearts, Diamonds, suit 1, suit 4 gives 1, 0, 1, 2, which finishes
        // the challenge.
        if (card.suit != Suits.Diamonds)
        {
            this.currentQuantity++;
        }
        else
        {
            this.currentQuantity = 0;
        }
        challengeHandler.UpdateUI();
        if (this.currentQuantity >= this.targetQuantity)
        {
            this.challengeFinished = true;
            challengeHandler.ChallengeFinished();
        }
    }
}
