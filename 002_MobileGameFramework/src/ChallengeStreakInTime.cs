/*
 * A timed challenge that finishes when the current streak reaches the target before the timer runs
 * out, and fails if the timer runs out first. RaceStarted records the start time and starts the
 * handler's timer. Streak updates drive progress, and TimerDone reports failure unless the
 * challenge has already finished.
 */
using System;
using I2.Loc;

public class ChallengeStreakInTime : Challenge
{
    DateTime startTime;

    public ChallengeStreakInTime(int targetQuantity, int availableTime)
    {
        challengeType = ChallengeHandler.ChallengeType.QuantityAndTime;
        this.targetQuantity = targetQuantity;
        this.availableTime = availableTime;
        this.challengeFinished = false;
        this.challengeFailed = false;
        description = LocalizationManager.GetTranslation("challengeStreakInTime").Replace("$x", targetQuantity.ToString()).Replace("$y", availableTime.ToString());
    }

    public override void Init(bool isFinished)
    {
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

    public override void SetCurrentStreakNum(int streakNum)
    {
        if (challengeFinished || challengeFailed) return;

        // Progress is assigned, not added, so it falls back when a streak breaks. The target
        // therefore needs one unbroken streak of that length; streaks of 3 and then 4 never reach
        // a target of 5.
        currentQuantity = streakNum;
        challengeHandler.UpdateUI();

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
