/*
 * Counts matched cards since the last draw and finishes when that run reaches the target. Each
 * DrawCard resets the count to zero, so the target has to be met between two draws.
 */
using I2.Loc;

public class ChallengeRemoveCards : Challenge
{
    public ChallengeRemoveCards(int targetQuantity) 
    {
        challengeType = ChallengeHandler.ChallengeType.Quantity;
        this.targetQuantity = targetQuantity;
        this.challengeFinished = false;
        this.challengeFailed = false;
        description = LocalizationManager.GetTranslation("challengeRemoveCards").Replace("$x", targetQuantity.ToString());
    }

    public override void Init(bool isFinished)
    {
        currentQuantity = 0;
        challengeFinished = isFinished;
        challengeFailed = false;
    }

    public override void DrawCard()
    {
        currentQuantity = 0;
        challengeHandler.UpdateUI();
    }

    public override void CardMatched(Card card)
    {
        // Only the finished flag is checked, because no method in this class sets failed.
        if (challengeFinished) return;

        currentQuantity ++;
        challengeHandler.UpdateUI();

        if (currentQuantity >= targetQuantity) 
        {
            challengeFinished = true;
            challengeHandler.ChallengeFinished();
        }
    }
}
