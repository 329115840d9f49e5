using UnityEngine;

public static class TrophiesAchievements
{
    public static void UpdateTrophiesAchievement()
    {
        int playerUnlockedModules = ChallengeHandler.instance.GetTrophyQuantity();


        AchievementIDs.CHALLENGES_1.SetAchievementTo(playerUnlockedModules);
        AchievementIDs.CHALLENGES_2.SetAchievementTo(playerUnlockedModules);
        AchievementIDs.CHALLENGES_3.SetAchievementTo(playerUnlockedModules);
        AchievementIDs.CHALLENGES_4.SetAchievementTo(playerUnlockedModules);
    }
}
