/*
 * Tracks the current run of matched cards whose colour flips on every match, with suits 1 and 4 on
 * one side and Hearts and Diamonds on the other. The challenge finishes when the run reaches
 * targetQuantity. Each match is compared with lastCardSuit, and a draw clears both the run and the
 * remembered suit.
 */
using I2.Loc;

public class ChallengeCardsAlternatingColors : Challenge
{
    /// <summary>
    /// -1 marks that there is no previous card, so the next match starts a run of 1.
    /// </summary>
    private int lastCardSuit;

    public ChallengeCardsAlternatingColors (int targetQuantity)
    {
        this.challengeType = ChallengeHandler.ChallengeType.Quantity;

        this.targetQuantity = targetQuantity;
        this.challengeFinished = false;
        this.challengeFailed = false;
        this.description = LocalizationManager.GetTranslation("challengeCardsAlternatingColors").Replace("$x", targetQuantity.ToString());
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
            // Example: suit 1, then Hearts, then Diamonds gives counts 1, 2, 1. The third card
            // keeps the colour, so the run restarts with that card as its first. A suit outside
            // these four never continues a run.
            if (((lastCardSuit == 1 || lastCardSuit == 4) && (card.suit == Suits.Hearts || card.suit == Suits.Diamonds)) ||
                ((lastCardSuit == Suits.Hearts || lastCardSuit == Suits.Diamonds) && (card.suit == 1 || card.suit == 4)))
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
