using I2.Loc;

public class ChallengeNeverTapWrongCard : Challenge
{
    public ChallengeNeverTapWrongCard ()
    {
        this.challengeType = ChallengeHandler.ChallengeType.Binary;

        this.challengeFinished = false;
        this.challengeFailed = false;
        this.description = LocalizationManager.GetTranslation("challengeNeverTapWrongCard");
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

    public override void WrongCardSelected()
    {
        if (this.challengeFinished == true || this.challengeFailed == true)
        {
            return;
        }

        //One way we can fail the challenge is through wrong card selection
        this.challengeFailed = true;
        challengeHandler.ChallengeFailed();
    }
}
