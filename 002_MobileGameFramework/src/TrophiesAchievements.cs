/*
 * Reads the trophy count from ChallengeHandler.instance and sets the four challenge tiers of 1,
 * 10, 100 and 1000; a single trophy completes the first.
 */
using UnityEngine;

public static class TrophiesAchievements
{
    public static void UpdateTrophiesAchievement()
    {
        int trophyCount = ChallengeHandler.instance.GetTrophyQuantity();


        AchievementIDs.CHALLENGES_1.SetAchievementTo(trophyCount);
        AchievementIDs.CHALLENGES_2.SetAchievementTo(trophyCount);
        AchievementIDs.CHALLENGES_3.SetAchievementTo(trophyCount);
        AchievementIDs.CHALLENGES_4.SetAchievementTo(trophyCount);
    }
}
