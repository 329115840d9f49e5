/*
 * Opens Unity's generic leaderboard UI for both show calls and ignores the requested ID; Init and
 * SubmitScore are inherited unchanged from LeaderboardHandlerUnitySocial.
 */
using UnityEngine;

namespace MobileGameFramework.Leaderboards
{
    /// <summary>
    /// Overrite die Methoden, die im Grunde die GooglePlay-Version überspringen
    /// </summary>
    public class LeaderboardHandlerAppleGameCenter : LeaderboardHandlerUnitySocial
    {
        public LeaderboardHandlerAppleGameCenter()
        {
            
        }

        public override void ShowLeaderboards()
        {
            UnityEngine.Social.ShowLeaderboardUI();
        }
        
        public override void ShowLeaderboard(string leaderboardID)
        {
            UnityEngine.Social.ShowLeaderboardUI();
        }
    }
}
