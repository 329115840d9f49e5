/*
 * Holds the game's coin prices and rewards as public static, non-readonly fields, so any code can
 * read them and change them at runtime. Nothing in this class reads them or links them to each
 * other.
 */
using UnityEngine;

public class CoinAmounts
{
    // Rewinds Amounts
    public static int rewind1 = 0;
    /// <summary>
    /// Rewind prices rise by 500 per step, from 0 for the first rewind up to 2500.
    /// </summary>
    public static int rewind2 = 500;
    public static int rewind3 = 1000;
    public static int rewind4 = 1500;
    public static int rewind5 = 2000;
    public static int rewind6 = 2500;
    // Powerup Amounts
    public static int powerup1 = 1500;
    public static int powerup2 = 3000;
    /// <summary>
    /// Powerup prices double at each tier: 1500, 3000, 6000.
    /// </summary>
    public static int powerup3 = 6000;
    public static int powerupRefillDiscount = 10;
    /// <summary>
    /// This is a float near 33.33, unlike the integer refill discount above it.
    /// </summary>
    public static float powerupRefillPopupDiscount = 100f / 3;
    // Extra Amounts
    public static int extraCards1 = 3000;
    public static int extraCards2 = 4500;
    public static int extraCards3 = 6000;
    public static int extraCards4 = 7500;
    public static int extraCards5 = 9000;
    // Reward Amounts
    public static int rewardForStreakPerCard = 6;
    public static int rewardForGoldCard = 200;
    public static int rewardForUnusedStockCard = 8;

    public static int rewardFreeCoinsCollect = 200;
    public static int rewardFbInvite = 400;
    public static int rewardRewardedVideo = 500;
    public static int rewardRoundDone1Star = 40;
    public static int rewardRoundDone2Star = 40;
    public static int rewardRoundDone3Star = 80;
    public static int costsPerLevel = 500;

}
