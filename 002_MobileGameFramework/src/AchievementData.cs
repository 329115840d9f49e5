/*
 * Keeps each counted achievement's progress as a fraction from 0 to 1 in PlayerPrefs, keyed by its
 * ID, and reports it to MGF.achievements as a percentage. IncrementAchievement adds one step of
 * 1/FullAmount to the stored value. SetAchievementTo sets the value from an absolute count
 * instead. Both go through SetPercent, which caps the value, stores it and then reports it.
 * AchievementIDs holds plain string IDs for one-shot achievements, which callers report at 100
 * directly, and one static AchievementData for each counted achievement.
 */
using UnityEngine;

public class AchievementData
{
    /// <summary>
    /// The count at which the achievement is complete; one step of progress is 1/FullAmount.
    /// </summary>
    readonly float FullAmount;
    readonly string ID;

    public AchievementData(string id, float fullAmount)
    {
        FullAmount = fullAmount;
        ID = id;
    }

    public void IncrementAchievement()
    {
        // With FullAmount 5 the step is 0.2, so a stored 0.4 becomes 0.6; the first call reads 0
        // because the key is absent.
        float addend = 1 / FullAmount;
        SetPercent(addend + GetCurrent());


    }

    public void SetAchievementTo(int value)
    {
        // Sets rather than adds, so a smaller value than before lowers the stored progress; with
        // FullAmount 100 and value 37 it stores 0.37.
        SetPercent(1 / FullAmount * value);
    }
    void SetPercent(float value)
    {
        // Capping at 1 keeps counts beyond FullAmount at 100 percent, e.g. 7 of 5 stores 1.
        value = Mathf.Min(value, 1);
        PlayerPrefs.SetFloat(ID, value);

        MGF.achievements.UpdateAchievement(ID, GetPercent(value), false);
    }
    double GetPercent(float value)
    {
        // Turns the fraction into a percent with two decimals: 0.12346 becomes 1234.6, rounds to
        // 1235 and gives 12.35.
        return Mathf.Round(value * 10000) / 100;
    }

    float GetCurrent()
    {
        // PlayerPrefs.GetFloat returns 0 for a key that was never set, so new achievements start
        // from zero.
        return PlayerPrefs.GetFloat(ID);
    }
}
/// <summary>
/// The ID strings double as PlayerPrefs keys for the AchievementData entries, so each must stay
/// unique.
/// </summary>
public class AchievementIDs
{
    //in game
    public static string COMPLETE_TUTORIAL = "achievement1";
    public static string COLLECT_COIN_REWARD = "achievement2";
    public static string COMPLETE_RACE_1 = "achievement3";
    public static string COMPLETE_ROUND_1 = "achievement4";
    public static string COMPLETE_TRACK_1 = "achievement5";
    /// <summary>
    /// The static initializers create each AchievementData once, so every caller shares the same
    /// instance.
    /// </summary>
    public static AchievementData COMPLETE_TRACK_5 = new AchievementData("achievement6", 5);
    public static AchievementData COMPLETE_TRACK_10 = new AchievementData("achievement7", 10);
    public static string USE_SILVER_HORSESHOE = "achievement8";
    public static string USE_GOLDEN_HORSESHOE = "achievement9";
    public static string ADD_5_CARDS = "achievement10";
    public static string REWIND = "achievement11";
    public static string FINISH_WITH_WHITE_RIBBON = "achievement12";
    public static string FINISH_WITH_RED_RIBBON = "achievement13";
    public static string FINISH_WITH_BLUE_RIBBON = "achievement14";
    public static string MATCH_ALL_THE_CARDS = "achievement15";
    /// <summary>
    /// With FullAmount 1 a single increment or a count of 1 completes it.
    /// </summary>
    public static AchievementData CHALLENGES_1 = new AchievementData("achievement16", 1);
    public static AchievementData CHALLENGES_2 = new AchievementData("achievement17", 10);
    public static AchievementData CHALLENGES_3 = new AchievementData("achievement18", 100);
    public static AchievementData CHALLENGES_4 = new AchievementData("achievement19", 1000);
    public static AchievementData USE_5_SILVER_HORSESHOES = new AchievementData("achievement20", 5);
    public static AchievementData USE_50_SILVER_HORSESHOES = new AchievementData("achievement21", 50);
    public static AchievementData USE_150_SILVER_HORSESHOES = new AchievementData("achievement22", 150);
    public static AchievementData ADD_FIVE_CARDS_5_TIMES = new AchievementData("achievement23", 5);
    public static AchievementData ADD_FIVE_CARDS_50_TIMES = new AchievementData("achievement24", 50);
    public static AchievementData ADD_FIVE_CARDS_150_TIMES = new AchievementData("achievement25", 150);
    public static AchievementData USE_5_GOLDEN_HORSESHOES = new AchievementData("achievement26", 5);
    public static AchievementData USE_50_GOLDEN_HORSESHOES = new AchievementData("achievement27", 50);
    public static AchievementData USE_150_GOLDEN_HORSESHOES = new AchievementData("achievement28", 150);
    public static AchievementData USE_5_REWINDS = new AchievementData("achievement29", 5);
    public static AchievementData USE_50_REWINDS = new AchievementData("achievement30", 50);
    public static AchievementData USE_150_REWINDS = new AchievementData("achievement31", 150);
    public static AchievementData GET_100_STARS = new AchievementData("achievement32", 100);
    public static AchievementData GET_500_STARS = new AchievementData("achievement33", 500);
    public static AchievementData GET_1000_STARS = new AchievementData("achievement34", 1000);
    public static AchievementData REACH_JOCKEY_LEVEL_2 = new AchievementData("achievement35", 2);
    public static AchievementData REACH_JOCKEY_LEVEL_5 = new AchievementData("achievement36", 5);
    public static AchievementData REACH_JOCKEY_LEVEL_10 = new AchievementData("achievement37", 10);
    public static AchievementData REACH_5_SPONSORSHIPS = new AchievementData("achievement38", 5);
    public static AchievementData REACH_50_SPONSORSHIPS = new AchievementData("achievement39", 50);
    public static AchievementData REACH_150_SPONSORSHIPS = new AchievementData("achievement40", 150);
    public static AchievementData COMPLETE_TRACK_15 = new AchievementData("achievement41", 15);
    public static AchievementData COMPLETE_TRACK_20 = new AchievementData("achievement42", 20);
    public static AchievementData REACH_5_CARD_STREAK = new AchievementData("achievement43", 5);
    public static AchievementData REACH_20_CARD_STREAK = new AchievementData("achievement44", 20);
    public static AchievementData REACH_40_CARD_STREAK = new AchievementData("achievement45", 40);
}
