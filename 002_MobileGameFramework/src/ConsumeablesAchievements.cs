/*
 * Each method records one use of a consumable. It reports the matching one-shot achievement to
 * MGF.achievements as 100 percent and adds one step to each of the three counted tiers, which need
 * 5, 50 and 150 uses and keep their progress in PlayerPrefs. The silver method increments the
 * tiers before reporting; the other three methods report first.
 */
using UnityEngine;

public static class ConsumeablesAchievements
{
    public static void UpdateSilverHorseshoesAchievements()
    {

        AchievementIDs.USE_5_SILVER_HORSESHOES.IncrementAchievement();
        AchievementIDs.USE_50_SILVER_HORSESHOES.IncrementAchievement();
        AchievementIDs.USE_150_SILVER_HORSESHOES.IncrementAchievement();

        // The one-shot achievement keeps no stored progress and is reported complete on every
        // call.
        MGF.achievements.UpdateAchievement(AchievementIDs.USE_SILVER_HORSESHOE, 100f, false);

    }

    public static void UpdateGoldenHorseshoesAchievements()
    {
        MGF.achievements.UpdateAchievement(AchievementIDs.USE_GOLDEN_HORSESHOE, 100f, false);

        AchievementIDs.USE_5_GOLDEN_HORSESHOES.IncrementAchievement();
        AchievementIDs.USE_50_GOLDEN_HORSESHOES.IncrementAchievement();
        AchievementIDs.USE_150_GOLDEN_HORSESHOES.IncrementAchievement();

    }

    public static void UpdateAddFifeCardsAchievements()
    {

        MGF.achievements.UpdateAchievement(AchievementIDs.ADD_5_CARDS, 100f, false);

        // One use counts toward every tier at once, so 50 uses fill the 50 tier and a third of the
        // 150 tier.
        AchievementIDs.ADD_FIVE_CARDS_5_TIMES.IncrementAchievement();
        AchievementIDs.ADD_FIVE_CARDS_50_TIMES.IncrementAchievement();
        AchievementIDs.ADD_FIVE_CARDS_150_TIMES.IncrementAchievement();

    }

    public static void UpdateRewindsAchievements()
    {

        MGF.achievements.UpdateAchievement(AchievementIDs.REWIND, 100f, false);

        AchievementIDs.USE_5_REWINDS.IncrementAchievement();
        AchievementIDs.USE_50_REWINDS.IncrementAchievement();
        AchievementIDs.USE_150_REWINDS.IncrementAchievement();

    }


}
