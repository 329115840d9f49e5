using I2.Loc;
using System;
using System.Collections.Generic;
using UnityEngine;

public class SponsorshipHandler : MonoBehaviour
{
    public static int waitingTime = 7200;

    public static int starsPerLevel = 3;

    public static int coinsPurseTrack = 3600;

    public static int coinsSponsorshipTrack = 400;

    private static DateTime lastFetchedServerTime;

    public static void SetTimer()
    {
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsNotificationsOn) == 1)
        {
            MGF.notifications.ScheduleNotification(LocalizationManager.GetTranslation("common_text_gameName", true, 0, true, false, null, null), LocalizationManager.GetTranslation("notification_text_sponsorship", true, 0, true, false, null, null), 100, waitingTime);
        }
        PlayerPrefs.SetString(PlayerPrefsKeys.LastTimeGotSponsorship, CountdownHelper.GetCurrentTime().ToString("s"));
    }

    public static int GetRemainingSeconds()
    {
        if (PlayerPrefs.GetString(PlayerPrefsKeys.LastTimeGotSponsorship) == string.Empty)
        {
            return 0;
        }
        DateTime dateTime = DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.LastTimeGotSponsorship));
        TimeSpan timeSpan = CountdownHelper.GetCurrentTime() - dateTime;
        int num = Mathf.FloorToInt((float)timeSpan.TotalSeconds);
        int num2 = waitingTime - num;
        if (num2 > waitingTime + 100)
        {
            FixTimeIssue();
            num2 = waitingTime;
        }
        return Mathf.Max(0, num2);
    }

    public static void FixTimeIssue()
    {
        PlayerPrefs.SetString(PlayerPrefsKeys.LastTimeGotSponsorship, CountdownHelper.GetCurrentTime().ToString("s"));
    }

    public static int GetTotalSponsorship()
    {
        int num = 0;
        for (int i = 0; i < LevelSelection.tracksTotal; i++)
        {
            if (IsTrackCompleted(i) && HasGotPurseForTrackID(i))
            {
                num += GetSponsorshipForStars(GetStarsForTrack(i), i);
            }
        }
        for (int j = ChallengeHandler.bonusIDOffset; j < LevelSelection.bonusTracksTotal + ChallengeHandler.bonusIDOffset; j++)
        {
            if (IsTrackCompleted(j) && HasGotPurseForTrackID(j))
            {
                num += GetSponsorshipForStars(GetStarsForTrack(j), j);
            }
        }
        return num;
    }

    public static int GetTotalClaimedPurses()
    {
        int num = 0;
        for (int i = 0; i < LevelSelection.tracksTotal; i++)
        {
            if (IsTrackCompleted(i) && HasGotPurseForTrackID(i))
            {
                num++;
            }
        }
        for (int j = ChallengeHandler.bonusIDOffset; j < LevelSelection.bonusTracksTotal + ChallengeHandler.bonusIDOffset; j++)
        {
            if (IsTrackCompleted(j) && HasGotPurseForTrackID(j))
            {
                num++;
            }
        }
        return num;
    }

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
        int num = 0;
        for (int i = 0; i < LevelSelection.tracksTotal; i++)
        {
            if (onlyForClaimedPurses)
            {
                if (IsTrackCompleted(i) && HasGotPurseForTrackID(i))
                {
                    num += GetStarsForTrack(i);
                }
            }
            else
            {
                num += GetStarsForTrack(i);
            }
        }
        for (int j = ChallengeHandler.bonusIDOffset; j < LevelSelection.bonusTracksTotal + ChallengeHandler.bonusIDOffset; j++)
        {
            if (onlyForClaimedPurses)
            {
                if (IsTrackCompleted(j) && HasGotPurseForTrackID(j))
                {
                    num += GetStarsForTrack(j);
                }
            }
            else
            {
                num += GetStarsForTrack(j);
            }
        }
        return num;
    }

    public static int GetSponsorshipForStars(int stars, int trackID)
    {
        if (trackID >= ChallengeHandler.bonusIDOffset)
        {
            trackID -= ChallengeHandler.bonusIDOffset;
        }
        int result = 0;
        float num = (float)stars / (float)(LevelSelection.levelsPerTrack * starsPerLevel);
        result = (int)((float)coinsSponsorshipTrack * num);
        return result;
    }

    public static int GetStarsForTrack(int trackID)
    {
        int num = 0;
        bool flag = false;
        if (trackID >= ChallengeHandler.bonusIDOffset)
        {
            flag = true;
            trackID -= ChallengeHandler.bonusIDOffset;
        }
        if (flag)
        {
            foreach (KeyValuePair<int, int> current in UserData.starsInModules)
            {
                int num2 = current.Key - 1;
                if (num2 >= ChallengeHandler.bonusIDOffset)
                {
                    num2 -= ChallengeHandler.bonusIDOffset;
                    if (num2 / LevelSelection.levelsPerTrack == trackID)
                    {
                        num += current.Value;
                    }
                }
            }
        }
        else
        {
            foreach (KeyValuePair<int, int> current2 in UserData.starsInModules)
            {
                int num3 = current2.Key - 1;
                if (num3 / LevelSelection.levelsPerTrack == trackID)
                {
                    num += current2.Value;
                }
            }
        }
        return num;
    }

    public static bool IsTrackCompleted(int trackID)
    {
        int num = (trackID + 1) * LevelSelection.levelsPerTrack;
        if (trackID >= ChallengeHandler.bonusIDOffset)
        {
            num = (trackID + 1 - ChallengeHandler.bonusIDOffset) * LevelSelection.levelsPerTrack;
            num += ChallengeHandler.bonusIDOffset;
        }
        if (UserData.starsInModules.ContainsKey(num))
        {
            int num2 = UserData.starsInModules[num];
            if (num2 != 0)
            {
                return true;
            }
        }
        return false;
    }

    public static bool HasGotPurseForTrackID(int trackID)
    {
        string[] array = PlayerPrefs.GetString(PlayerPrefsKeys.GotPurseForTrack).Split(","[0]);
        for (int i = 0; i < array.Length; i++)
        {
            if (!(array[i] == string.Empty) && int.Parse(array[i]) == trackID)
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
            string @string = PlayerPrefs.GetString(PlayerPrefsKeys.GotPurseForTrack);
            PlayerPrefs.SetString(PlayerPrefsKeys.GotPurseForTrack, @string + trackID + ",");
        }
    }

    public static int GetPurseForStars(int stars, int trackID)
    {
        if (trackID >= ChallengeHandler.bonusIDOffset)
        {
            trackID -= ChallengeHandler.bonusIDOffset;
        }
        int result = 0;
        float num = (float)stars / (float)(LevelSelection.levelsPerTrack * starsPerLevel);
        result = (int)((float)coinsPurseTrack * num);
        return result;
    }
}
