/*
 * Sets the three card-streak achievements from one streak; a streak of 10 gives 100, 50 and 25
 * percent.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class CardAchievements
{
    public static void UpdateCardStreakAchievements(int streak)
    {
        AchievementIDs.REACH_5_CARD_STREAK.SetAchievementTo(streak);
        AchievementIDs.REACH_20_CARD_STREAK.SetAchievementTo(streak);
        AchievementIDs.REACH_40_CARD_STREAK.SetAchievementTo(streak);

    }

}
