/*
 * Stores timestamps as strings in PlayerPrefs and measures how many seconds of a waiting period
 * remain since then. GetCurrentTime uses PlayFab server time when logged in and not mid-fetch, and
 * falls back to UnbiasedTime otherwise. Both SetTimer and GetRemainingSeconds read time through
 * it.
 */
using System;
using UnityEngine;

public class CountdownHelper : MonoBehaviour
{
    static DateTime lastFetchedServerTime;

    public static void SetTimer(string playerPrefID)
    {
        PlayerPrefs.SetString(playerPrefID, GetCurrentTime().ToString());
    }

    public static DateTime GetCurrentTime()
    {
        DateTime currentTime = UnbiasedTime.Instance.Now();
        if (PlayFabHandler.instance.isLoggedIn && !PlayFabHandler.instance.isFetchingTime)
        {
            currentTime = PlayFabHandler.instance.GetRealTime();
        }

        return currentTime;
    }

    public static int GetRemainingSeconds(string playerPrefID, int waitingTimeSeconds)
    {
        DateTime currentTime = GetCurrentTime();

        // An unset key reads as an empty string and counts as no running timer.
        if (PlayerPrefs.GetString(playerPrefID) == string.Empty)
        {
            return 0;
        }
        DateTime lastTime = DateTime.Parse(PlayerPrefs.GetString(playerPrefID));

        TimeSpan timeSinceLastTime = currentTime - lastTime;
        // Fractions are floored: with 300 s to wait and 100.7 s elapsed, 100 s count and 200
        // remain; elapsed time beyond the wait clamps to 0.
        int secondsPassed = Mathf.FloorToInt((float)timeSinceLastTime.TotalSeconds);
        int remainingTime = waitingTimeSeconds - secondsPassed;

        return Mathf.Max(0, remainingTime);
    }
}
