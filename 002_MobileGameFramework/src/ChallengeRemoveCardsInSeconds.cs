/*
 * A timed challenge that counts every matched card, whatever its suit, and finishes when the count
 * reaches the target before the timer runs out. If the timer runs out first, it fails. Init resets
 * the state, RaceStarted takes the start time from UnbiasedTime and hands it to the handler's
 * timer, and TimerDone reports the failure.
 */
using System;
using I2.Loc;

public class ChallengeRemoveCardsInSeconds : Challenge
{
    DateTime startTime;

    public ChallengeRemoveCardsInSeconds(int targetQuantity, int availableTime)
    {
        challengeType = ChallengeHandler.ChallengeType.QuantityAndTime;
        this.targetQuantity = targetQuantity;
        this.availableTime = availableTime;
        this.challengeFinished = false;
        this.challengeFailed = false;
        description = LocalizationManager.GetTranslation("challengeRemoveCardsInSeconds").Replace("$x", targetQuantity.ToString()).Replace("$y", availableTime.ToString());
    }

    public override void Init(bool isFinished)
    {
        // new DateTime() is DateTime.MinValue, so the actual start time comes only from
        // RaceStarted.
        startTime = new DateTime();
        currentQuantity = 0;
        challengeFinished = isFinished;
        challengeFailed = false;
    }

    public override void RaceStarted()
    {
        startTime = UnbiasedTime.Instance.Now();
        challengeHandler.StartTimer(startTime);
    }

    public override void CardMatched(Card card)
    {
        if (challengeFinished || challengeFailed) return;
        
        currentQuantity ++;
        challengeHandler.UpdateUI();

        // The check comes after the UI update, so the final count is shown before the finish is
        // reported.
        if (currentQuantity >= targetQuantity) 
        {
            challengeFinished = true;
            challengeHandler.ChallengeFinished();
        }
    }

    public override void TimerDone()
    {	
        if (challengeFailed || challengeFinished) return;
        
        challengeFailed = true;
        challengeHandler.ChallengeFailed();
    }
}
