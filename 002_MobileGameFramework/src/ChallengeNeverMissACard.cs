using I2.Loc;

public class ChallengeNeverMissACard : Challenge
{
    public ChallengeNeverMissACard ()
    {
        this.challengeType = ChallengeHandler.ChallengeType.Binary;

        this.challengeFinished = false;
        this.challengeFailed = false;
        this.description = LocalizationManager.GetTranslation("challengeNeverMissACard");
    }

    public override void Init(bool isFinished)
    {
        this.challengeFinished = isFinished;
        this.challengeFailed = false;
    }

    public override void GotBronceMedal()
    {
        if (challengeFailed || challengeFinished)
        {
            return;
        }

        //Solving the challenge is the way we can win gold or even silver medal
        this.challengeFinished = true;
        challengeHandler.ChallengeFinished();
    }

    public override void CardMissed()
    {
        if (this.challengeFinished == true || this.challengeFailed == true)
        {
            return;
        }

        //One way we can fail the challenge is through an missed card
        this.challengeFailed = true;
        challengeHandler.ChallengeFailed();
    }
}
