/*
 * Sums the stars over all entries of UserData.starsInModules and sets the 100, 500 and 1000 star
 * achievements from the total; an empty dictionary gives 0.
 */
using System.Collections.Generic;
using UnityEngine;

public static class StarAchievements
{
    public static void UpdateStarsAchievement()
    {
        int sum = 0;

        foreach (KeyValuePair<int, int> pair in UserData.starsInModules)
        {
            sum += pair.Value;
        }

        AchievementIDs.GET_100_STARS.SetAchievementTo(sum);
        AchievementIDs.GET_500_STARS.SetAchievementTo(sum);
        AchievementIDs.GET_1000_STARS.SetAchievementTo(sum);

    }
}
