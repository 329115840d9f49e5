/*
 * Challenge is a base with empty virtual event hooks, RaceFinished returning false, for subclasses
 * to override; ChallengeData pairs one challenge instance with its trophy reward.
 */
using UnityEngine;
using I2.Loc;

public class Challenge
{
    public ChallengeHandler.ChallengeType challengeType;
    public string description;
    public int targetQuantity;
    public int availableTime;
    public int currentQuantity;
    public bool usesSilvers;

    /// <summary>
    /// Assigned by ChallengeHandler.SelectChallenge just before Init, so it is null until the
    /// challenge has been selected once.
    /// </summary>
    public ChallengeHandler challengeHandler;

    protected bool challengeFinished;
    protected bool challengeFailed;

    public virtual void Init(bool isFinished) { }
    public virtual void CardMatched(Card card) { }
    public virtual void RaceStarted() { }
    public virtual bool RaceFinished() { return false; }
    public virtual void CardMissed() { }
    public virtual void WrongCardSelected() { }
    public virtual void AllCardsRemoved() { }
    public virtual void SetCurrentStreakNum(int streakNum) { }
    public virtual void DrawCard() { }
    public virtual void GotBronceMedal() { }
    public virtual void TimerDone() { }
}

public class ChallengeData
{
    public Challenge challenge;
    public int reward;

    public ChallengeData(Challenge challenge, int reward)
    {
        this.challenge = challenge;
        this.reward = reward;
    }
}
