/*
 * Counts one claimed sponsorship toward each of the 5, 50 and 150 tiers, kept in PlayerPrefs.
 */
using UnityEngine;

public static class SponsorshipAchievements
{
    public static void UpdateSponsorshipClaimedTimes()
    {
        AchievementIDs.REACH_5_SPONSORSHIPS.IncrementAchievement();
        AchievementIDs.REACH_50_SPONSORSHIPS.IncrementAchievement();
        AchievementIDs.REACH_150_SPONSORSHIPS.IncrementAchievement();
    }
}
