/*
 * Counts matched cards and finishes at the target, but any DrawCard call before that fails the
 * challenge. The whole target therefore has to be reached without a single draw.
 */
using I2.Loc;

public class ChallengeRemoveCardsAfterDealing : Challenge
{
    public ChallengeRemoveCardsAfterDealing(int targetQuantity) 
    {
        challengeType = ChallengeHandler.ChallengeType.Quantity;
        this.targetQuantity = targetQuantity;
        this.challengeFinished = false;
        this.challengeFailed = false;
        description = LocalizationManager.GetTranslation("challengeRemoveCardsAfterDealing").Replace("$x", targetQuantity.ToString());
    }

    public override void Init(bool isFinished)
    {
        currentQuantity = 0;
        challengeFinished = isFinished;
        challengeFailed = false;
    }

    public override void DrawCard()
    {
        // Drawing after the challenge has finished changes nothing, because this early return
        // keeps a finished challenge from turning into a failed one.
        if (challengeFinished || challengeFailed) return;
        challengeFailed = true;
        challengeHandler.ChallengeFailed();
    }

    public override void CardMatched(Card card)
    {
        if (challengeFinished || challengeFailed) return;

        currentQuantity ++;
        challengeHandler.UpdateUI();

        if (currentQuantity >= targetQuantity) 
        {
            challengeFinished = true;
            challengeHandler.ChallengeFinished();
        }
    }
}
