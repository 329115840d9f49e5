/*
 * Uses LeaderboardHandlerUnitySocial unchanged, whose Init activates Google Play Games and
 * authenticates.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

namespace MobileGameFramework.Leaderboards
{
    public class LeaderboardHandlerGooglePlay : LeaderboardHandlerUnitySocial
    {
        public LeaderboardHandlerGooglePlay()
        {
        }
    }
}
