/*
 * Time challenge. RaceStarted takes the start from UnbiasedTime and hands it to
 * challengeHandler.StartTimer. Earning the bronze medal in fewer whole seconds than availableTime
 * finishes the challenge, and TimerDone fails it if it hasn't finished first. A medal earned too
 * late leaves the challenge open.
 */
using UnityEngine;
using I2.Loc;

public class ChallengeFinishRaceTime : Challenge
{
    private System.DateTime startTime;

    public ChallengeFinishRaceTime (int availableTime)
    {
        this.challengeType = ChallengeHandler.ChallengeType.Time;

        this.availableTime = availableTime;
        this.challengeFinished = false;
        this.challengeFailed = false;
        this.description = LocalizationManager.GetTranslation("challengeFinishRaceTime").Replace("$x", availableTime.ToString());
    }

    public override void Init (bool isFinished)
    {
        // Holds the default DateTime until RaceStarted sets the real start.
        this.startTime = new System.DateTime();

        this.challengeFinished = isFinished;
        this.challengeFailed = false;
    }

    public override void RaceStarted()
    {
        this.startTime = UnbiasedTime.Instance.Now();
        challengeHandler.StartTimer(this.startTime);
    }

    public override void GotBronceMedal()
    {
        if (challengeFailed || challengeFinished)
        {
            return;
        }

        System.TimeSpan timeElapsed = UnbiasedTime.Instance.Now() - startTime;
        // The elapsed time is floored to whole seconds. Example: with availableTime 60, 59.8 s
        // gives 59 and finishes, while 60.1 s gives 60 and does not.
        int elapsedSeconds = Mathf.FloorToInt((float)timeElapsed.TotalSeconds);

        challengeHandler.UpdateUI();
        if (elapsedSeconds < availableTime)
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
        this.challengeFailed = true;
        challengeHandler.ChallengeFailed();
    }
}
