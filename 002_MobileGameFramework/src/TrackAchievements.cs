/*
 * Derives the highest track from the unlocked module IDs below the bonus offset and sets the 5,
 * 10, 15 and 20 track achievements from it; with no such IDs the count is 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public static class TrackAchievements
{
    public static void UpdateTrackFinishedAchievements()
    {
        int TrackIDHighestLevel = 0;

        foreach (int id in UserData.unlockedModules)
        {
            if (id >= ChallengeHandler.bonusIDOffset)
                continue;
            // Integer division gives a zero-based track index: if levelsPerTrack were 10, ID 25
            // would give 2, and IDs 1 to 10 would give 0.
            TrackIDHighestLevel = Mathf.Max(TrackIDHighestLevel, (id - 1) / LevelSelection.levelsPerTrack);
        }
        AchievementIDs.COMPLETE_TRACK_5.SetAchievementTo(TrackIDHighestLevel);
        AchievementIDs.COMPLETE_TRACK_10.SetAchievementTo(TrackIDHighestLevel);
        AchievementIDs.COMPLETE_TRACK_15.SetAchievementTo(TrackIDHighestLevel);
        AchievementIDs.COMPLETE_TRACK_20.SetAchievementTo(TrackIDHighestLevel);
    }
}
