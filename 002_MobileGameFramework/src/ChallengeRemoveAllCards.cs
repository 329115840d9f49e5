/*
 * A binary challenge that finishes on the first AllCardsRemoved call. Init may restore it as
 * already finished, which suppresses a repeat finish report.
 */
using I2.Loc;

public class ChallengeRemoveAllCards : Challenge
{
    public ChallengeRemoveAllCards() 
    {
        challengeType = ChallengeHandler.ChallengeType.Binary;
        challengeFinished = false;
        challengeFailed = false;
        description = LocalizationManager.GetTranslation("challengeRemoveAllCards");
    }

    public override void Init(bool isFinished)
    {
        challengeFinished = isFinished;
        challengeFailed = false;
    }

    public override void AllCardsRemoved()
    {
        if (challengeFailed || challengeFinished) return;

        challengeFinished = true;
        challengeHandler.ChallengeFinished();
    }
}
