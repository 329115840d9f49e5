/*
 * Keeps the sponsorship and purse rewards in PlayerPrefs and works them out from the per-level
 * stars in UserData.starsInModules. SetTimer saves a claim timestamp. GetRemainingSeconds measures
 * a 7200-second cooldown from that timestamp. Purses claimed per track are kept as a
 * comma-separated list of track IDs. Regular tracks use IDs 0 to tracksTotal-1, and bonus tracks
 * use IDs from ChallengeHandler.bonusIDOffset upward. The totals only count tracks that are both
 * completed and have a saved purse.
 */
using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SponsorshipHandler : MonoBehaviour
{
    /// <summary>
    /// Cooldown in seconds between sponsorships, which is 2 hours.
    /// </summary>
    public static int waitingTime = 7200;

    public static int starsPerLevel = 3;

    public static int coinsPurseTrack = 3600;

    public static int coinsSponsorshipTrack = 400;

    private static DateTime lastFetchedServerTime;

    /// <summary>
    /// The notification is only scheduled when the notifications option is stored as 1, and it is
    /// passed waitingTime so it lines up with the cooldown. The claim time is always saved, in the
    /// sortable "s" format (yyyy-MM-ddTHH:mm:ss), so DateTime.Parse can read it back.
    /// </summary>
    public static void SetTimer()
    {
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsNotificationsOn) == 1)
        {
            MGF.notifications.ScheduleNotification(LocalizationManager.GetTranslation("common_text_gameName", true, 0, true, false, null, null), LocalizationManager.GetTranslation("notification_text_sponsorship", true, 0, true, false, null, null), 100, waitingTime);
        }
        PlayerPrefs.SetString(PlayerPrefsKeys.LastTimeGotSponsorship, CountdownHelper.GetCurrentTime().ToString("s"));
    }

    /// <summary>
    /// No saved claim time means 0, so a sponsorship counts as available. Example: a claim 1800.7 s
    /// ago floors to 1800 elapsed, which leaves 5400. A claim 9000 s ago gives -1800, which is
    /// clamped to 0.
    /// </summary>
    public static int GetRemainingSeconds()
    {
        if (PlayerPrefs.GetString(PlayerPrefsKeys.LastTimeGotSponsorship) == string.Empty)
        {
            return 0;
        }
        DateTime lastClaimTime = DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.LastTimeGotSponsorship));
        TimeSpan elapsed = CountdownHelper.GetCurrentTime() - lastClaimTime;
        int elapsedSeconds = Mathf.FloorToInt((float)elapsed.TotalSeconds);
        int remainingSeconds = waitingTime - elapsedSeconds;
        // A result above 7300 means the saved time is more than 100 s in the future, for example
        // after the clock was moved back. The timestamp is then reset to now, and a full cooldown
        // is reported.
        if (remainingSeconds > waitingTime + 100)
        {
            FixTimeIssue();
            remainingSeconds = waitingTime;
        }
        return Mathf.Max(0, remainingSeconds);
    }

    public static void FixTimeIssue()
    {
        PlayerPrefs.SetString(PlayerPrefsKeys.LastTimeGotSponsorship, CountdownHelper.GetCurrentTime().ToString("s"));
    }

    public static int GetTotalSponsorship()
    {
        int totalSponsorship = 0;
        for (int i = 0; i < LevelSelection.tracksTotal; i++)
        {
            if (IsTrackCompleted(i) && HasGotPurseForTrackID(i))
            {
                totalSponsorship += GetSponsorshipForStars(GetStarsForTrack(i), i);
            }
        }
        // Bonus tracks are walked by their offset IDs, from bonusIDOffset to bonusIDOffset +
        // bonusTracksTotal - 1, so they can never collide with regular track IDs.
        for (int j = ChallengeHandler.bonusIDOffset; j < LevelSelection.bonusTracksTotal + ChallengeHandler.bonusIDOffset; j++)
        {
            if (IsTrackCompleted(j) && HasGotPurseForTrackID(j))
            {
                totalSponsorship += GetSponsorshipForStars(GetStarsForTrack(j), j);
            }
        }
        return totalSponsorship;
    }

    public static int GetTotalClaimedPurses()
    {
        int claimedPurses = 0;
        for (int i = 0; i < LevelSelection.tracksTotal; i++)
        {
            if (IsTrackCompleted(i) && HasGotPurseForTrackID(i))
            {
                claimedPurses++;
            }
        }
        for (int j = ChallengeHandler.bonusIDOffset; j < LevelSelection.bonusTracksTotal + ChallengeHandler.bonusIDOffset; j++)
        {
            if (IsTrackCompleted(j) && HasGotPurseForTrackID(j))
            {
                claimedPurses++;
            }
        }
        return claimedPurses;
    }

    /// <summary>
    /// True as soon as any purse ID has been saved, whatever the track.
    /// </summary>
    public static bool HasClaimedPurse()
    {
        if (PlayerPrefs.GetString(PlayerPrefsKeys.GotPurseForTrack) != string.Empty)
        {
            return true;
        }
        return false;
    }

    public static int GetTotalStars(bool onlyForClaimedPurses = false)
    {
        int totalStars = 0;
        for (int i = 0; i < LevelSelection.tracksTotal; i++)
        {
            if (onlyForClaimedPurses)
            {
                if (IsTrackCompleted(i) && HasGotPurseForTrackID(i))
                {
                    totalStars += GetStarsForTrack(i);
                }
            }
            else
            {
                totalStars += GetStarsForTrack(i);
            }
        }
        for (int j = ChallengeHandler.bonusIDOffset; j < LevelSelection.bonusTracksTotal + ChallengeHandler.bonusIDOffset; j++)
        {
            if (onlyForClaimedPurses)
            {
                if (IsTrackCompleted(j) && HasGotPurseForTrackID(j))
                {
                    totalStars += GetStarsForTrack(j);
                }
            }
            else
            {
                totalStars += GetStarsForTrack(j);
            }
        }
        return totalStars;
    }

    public static int GetSponsorshipForStars(int stars, int trackID)
    {
        if (trackID >= ChallengeHandler.bonusIDOffset)
        {
            trackID -= ChallengeHandler.bonusIDOffset;
        }
        int result = 0;
        // Share of the track's maximum stars, that is, levels times 3. If levelsPerTrack were 10,
        // then 15 stars gives 15/30 = 0.5 and 400 * 0.5 = 200 coins. The cast to int truncates, so
        // 14 stars gives 186.
        float starRatio = (float)stars / (LevelSelection.levelsPerTrack * starsPerLevel);
        result = (int)(coinsSponsorshipTrack * starRatio);
        return result;
    }

    /// <summary>
    /// Keys of starsInModules are 1-based level IDs. Subtracting 1 and dividing by levelsPerTrack
    /// gives the track. For example, with 10 levels per track, key 11 gives index 10, which is
    /// track 1.
    /// </summary>
    public static int GetStarsForTrack(int trackID)
    {
        int stars = 0;
        bool isBonusTrack = false;
        if (trackID >= ChallengeHandler.bonusIDOffset)
        {
            isBonusTrack = true;
            trackID -= ChallengeHandler.bonusIDOffset;
        }
        if (isBonusTrack)
        {
            foreach (KeyValuePair<int, int> entry in UserData.starsInModules)
            {
                int levelIndex = entry.Key - 1;
                // Bonus levels are recognised by an index at or above the offset. The offset is
                // then removed, so bonus levels group into tracks the same way as regular ones.
                if (levelIndex >= ChallengeHandler.bonusIDOffset)
                {
                    levelIndex -= ChallengeHandler.bonusIDOffset;
                    if (levelIndex / LevelSelection.levelsPerTrack == trackID)
                    {
                        stars += entry.Value;
                    }
                }
            }
        }
        else
        {
            foreach (KeyValuePair<int, int> entry in UserData.starsInModules)
            {
                int levelIndex = entry.Key - 1;
                if (levelIndex / LevelSelection.levelsPerTrack == trackID)
                {
                    stars += entry.Value;
                }
            }
        }
        return stars;
    }

    public static bool IsTrackCompleted(int trackID)
    {
        // A track counts as completed when its last level ID has a non-zero star entry. For
        // regular track 2 with 10 levels per track, that is key 30. For bonus tracks, the offset
        // is removed before the multiplication and added back after.
        int lastLevelID = (trackID + 1) * LevelSelection.levelsPerTrack;
        if (trackID >= ChallengeHandler.bonusIDOffset)
        {
            lastLevelID = (trackID + 1 - ChallengeHandler.bonusIDOffset) * LevelSelection.levelsPerTrack;
            lastLevelID += ChallengeHandler.bonusIDOffset;
        }
        if (UserData.starsInModules.ContainsKey(lastLevelID))
        {
            int stars = UserData.starsInModules[lastLevelID];
            if (stars != 0)
            {
                return true;
            }
        }
        return false;
    }

    public static bool HasGotPurseForTrackID(int trackID)
    {
        // The stored string looks like "3,12,". Splitting it on ',' leaves a trailing empty entry,
        // which is skipped. Any entry that is not an integer makes int.Parse throw.
        string[] purseTrackIDs = PlayerPrefs.GetString(PlayerPrefsKeys.GotPurseForTrack).Split(","[0]);
        for (int i = 0; i < purseTrackIDs.Length; i++)
        {
            if (!(purseTrackIDs[i] == string.Empty) && int.Parse(purseTrackIDs[i]) == trackID)
            {
                return true;
            }
        }
        return false;
    }

    public static void SavePurseReceived(int trackID)
    {
        if (!HasGotPurseForTrackID(trackID))
        {
            // Appends "id," so that the list keeps its trailing-comma form. The check above stops
            // the same track from being added twice.
            PlayerPrefs.SetString(PlayerPrefsKeys.GotPurseForTrack, PlayerPrefs.GetString(PlayerPrefsKeys.GotPurseForTrack) + trackID + ",");
        }
    }

    public static int GetPurseForStars(int stars, int trackID)
    {
        if (trackID >= ChallengeHandler.bonusIDOffset)
        {
            trackID -= ChallengeHandler.bonusIDOffset;
        }
        int result = 0;
        // Same ratio as GetSponsorshipForStars, applied to 3600 coins. Half of the stars gives
        // 1800.
        float starRatio = (float)stars / (LevelSelection.levelsPerTrack * starsPerLevel);
        result = (int)(coinsPurseTrack * starRatio);
        return result;
    }
}
