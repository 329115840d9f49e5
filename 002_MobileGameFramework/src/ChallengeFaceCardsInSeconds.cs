/*
 * Timed challenge that counts matched cards of value 11, 12 or 13 and finishes at targetQuantity.
 * RaceStarted reads the start from UnbiasedTime and hands it to challengeHandler.StartTimer.
 * TimerDone fails the challenge if it hasn't finished by then. Other values neither add to nor
 * reset the count.
 */
using I2.Loc;

public class ChallengeFaceCardsInSeconds : Challenge
{
    private System.DateTime startTime;

    public ChallengeFaceCardsInSeconds (int targetQuantity, int availableTime)
    {
        this.challengeType = ChallengeHandler.ChallengeType.QuantityAndTime;

        this.targetQuantity = targetQuantity;
        this.availableTime = availableTime;
        this.challengeFinished = false;
        this.challengeFailed = false;
        this.description = LocalizationManager.GetTranslation("challengeFaceCardsInSeconds").Replace("$x", targetQuantity.ToString()).Replace("$y", availableTime.ToString());
    }

    public override void Init (bool isFinished)
    {
        // Holds the default DateTime until RaceStarted sets the real start.
        this.startTime = new System.DateTime();
        this.currentQuantity = 0;

        this.challengeFinished = isFinished;
        this.challengeFailed = false;
    }

    public override void RaceStarted()
    {
        this.startTime = UnbiasedTime.Instance.Now();
        challengeHandler.StartTimer(this.startTime);
    }

    public override void CardMatched(Card card)
    {
        if (this.challengeFinished == true || this.challengeFailed == true)
        {
            return;
        }
        if (card.value == 11 || card.value == 12 || card.value == 13)
        {
            this.currentQuantity++;
            challengeHandler.UpdateUI();
        }

        // This check runs on every match that gets past the guard, not only on counting ones, so a
        // target of 0 finishes on the first match.
        if (this.currentQuantity >= this.targetQuantity)
        {
            this.challengeFinished = true;
            challengeHandler.ChallengeFinished();
        }
    }

    public override void TimerDone()
    {
        if (challengeFailed || challengeFinished)
        {
            return;
        }
        // Once failed, the guard in CardMatched ignores all later matches.
        this.challengeFailed = true;
        challengeHandler.ChallengeFailed();
    }
}
