/*
 * Stands in for a leaderboard platform inside the Unity editor: construction and Init do nothing,
 * and every submit or show call only writes a message to the Unity console.
 */
using UnityEngine;

namespace MobileGameFramework.Leaderboards
{
    public class LeaderboardHandlerUnityEditor : ILeaderboardHandler
    {
        public LeaderboardHandlerUnityEditor()
        {
            
        }

        public void Init(bool usesAchievements)
        {
            
        }

        public void SubmitScore(string leaderboardID, long score)
        {
            Debug.Log("SubmitScore " + score + " to leaderboard: " + leaderboardID);
        }
        public void ShowLeaderboard(string leaderboardID)
        {
            // The ID only appears in the log message, and no leaderboard UI opens.
            Debug.Log("ShowLeaderboard " + leaderboardID + " (Leaderboard UI not available in editor)");
        }
        public void ShowLeaderboards()
        {
            Debug.Log("Leaderboard UI not available in editor");
        }
    }    
}
