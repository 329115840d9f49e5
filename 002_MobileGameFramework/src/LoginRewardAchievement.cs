/*
 * Sets the three jockey-level achievements from the stored player level, 0 if unset; level 4 gives
 * 100, 80 and 40 percent.
 */
using UnityEngine;

public static class LoginRewardAchievement 
{
    public static void UpdateJockeyLevelAchievements()
    {

        int playerHighestLevel = PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel);
        AchievementIDs.REACH_JOCKEY_LEVEL_2.SetAchievementTo(playerHighestLevel);
        AchievementIDs.REACH_JOCKEY_LEVEL_5.SetAchievementTo(playerHighestLevel);
        AchievementIDs.REACH_JOCKEY_LEVEL_10.SetAchievementTo(playerHighestLevel);
    }
}
