/*
 * Singleton that routes leaderboard calls to the handler for the current platform and translates
 * the game's leaderboard IDs into store IDs. Init must run first: it builds a platform-keyed table
 * of handler factories, creates one handler, builds the ID map from the configuration and then
 * initializes the handler. SubmitScore and ShowLeaderboard validate the game ID and the mapped
 * store ID before delegating, while ShowLeaderboards delegates directly. Calls made before Init
 * reach null fields and throw NullReferenceException.
 */
using UnityEngine;
using System.Collections.Generic;
using MobileGameFramework.Purchase;
using System;

namespace MobileGameFramework.Leaderboards
{
    public class LeaderboardManager
    {
        public static LeaderboardManager instance { get { return _instance; } }
        private static readonly LeaderboardManager _instance = new LeaderboardManager();

        private LeaderboardManager() {}

        /// <summary>
        /// Factories keyed by platform string; used only inside Init to create the single handler.
        /// </summary>
        Dictionary<string, Func<ILeaderboardHandler>> handler;
        LeaderboardConfiguration configuration;
        ILeaderboardHandler leaderboardHandler;
        /// <summary>
        /// Maps each configured game ID to its store ID for the current platform only; filled by
        /// SetupLeaderboardIDs.
        /// </summary>
        Dictionary<string, string> leaderboardIDs;

        public void Init(LeaderboardConfiguration configuration, bool usesAchievements)
        {
            this.configuration = configuration;

            handler = new Dictionary<string, Func<ILeaderboardHandler>>();

            // The keys cover all four values CurrentPlatform.platform can take, so the lookup
            // below finds a factory.
            handler.Add(CurrentPlatform.IOS, HandlerCreator<LeaderboardHandlerAppleGameCenter>.Create);
            handler.Add(CurrentPlatform.ANDROID, HandlerCreator<LeaderboardHandlerGooglePlay>.Create);
            handler.Add(CurrentPlatform.FIREOS, HandlerCreator<LeaderboardHandlerAmazonGameCircle>.Create);
            handler.Add(CurrentPlatform.EDITOR, HandlerCreator<LeaderboardHandlerUnityEditor>.Create);

            // Reads the platform at this moment, so an Amazon override must already be applied;
            // one handler is created per Init.
            leaderboardHandler = handler[CurrentPlatform.instance.platform].Invoke();

            // Relies on configuration having been assigned at the top of Init.
            SetupLeaderboardIDs();

            leaderboardHandler.Init(usesAchievements);
        }

        /// <summary>
        /// Erstellt ein Dictionary, um die jeweiligen IDs leichter abfragen zu können
        /// </summary>
        void SetupLeaderboardIDs()
        {
            // Recreated on each call, so running Init again replaces the map instead of extending
            // it.
            leaderboardIDs = new Dictionary<string, string>();

            // Scratch table reused for every entry: filled with the four platform IDs, read once
            // and then cleared.
            Dictionary<string, string> platformIDs = new Dictionary<string, string>();

            foreach (LeaderboardData leaderboardDatum in configuration.leaderboardData)
            {
                platformIDs.Add(CurrentPlatform.IOS, leaderboardDatum.idApple);
                platformIDs.Add(CurrentPlatform.ANDROID, leaderboardDatum.idGoogle);
                platformIDs.Add(CurrentPlatform.FIREOS, leaderboardDatum.idAmazon);
                // The editor resolves to the Apple ID.
                platformIDs.Add(CurrentPlatform.EDITOR, leaderboardDatum.idApple);

                // A duplicate game ID makes Add throw ArgumentException. Example: id "best",
                // idApple "ios_best", idGoogle "gp_best" yields "best" → "gp_best" on Android and
                // "best" → "ios_best" in the editor.
                leaderboardIDs.Add(leaderboardDatum.id, platformIDs[CurrentPlatform.instance.platform]);
                // Clearing is required, because otherwise the next entry's Add calls would throw
                // on keys that already exist.
                platformIDs.Clear();
            }
        }

        /// <summary>
        /// Ruft den Handler auf, um den Score zu melden
        /// </summary>
        /// <param name="leaderboardID"></param>
        /// <param name="score"></param>
        public void SubmitScore(string leaderboardID, long score)
        {
            Debug.Log("leaderboardIDs: " + leaderboardIDs.ContainsKey(leaderboardID));

            // Checks run in order: unknown game ID, then negative score, then a platform ID left
            // empty in the configuration; a score of 0 passes.
            if (leaderboardIDs.ContainsKey(leaderboardID) == false)
            {
                throw new System.ArgumentException("leaderboardID \"" + leaderboardID + "\" not found. Check LeaderboardConfiguration.", "leaderboardID");
            }
            else if (score < 0)
            {
                throw new System.ArgumentException("score must be greater or equals 0", "score");
            }
            else if (leaderboardIDs[leaderboardID] == string.Empty)
            {
                throw new MissingValueInConfigurationException("leaderboardID \"" + leaderboardID + "\" for platform \"" + CurrentPlatform.instance.platform + "\" not found in LeaderboardConfiguration");
            }

            // Passes the store ID, not the game ID, to the handler.
            leaderboardHandler.SubmitScore(leaderboardIDs[leaderboardID], score);
        }

        /// <summary>
        /// Ruft den Handler auf, um die Leaderboards zu zeigen
        /// </summary>
        public void ShowLeaderboards()
        {
            leaderboardHandler.ShowLeaderboards();
        }
        
        /// <summary>
        /// Ruft den Handler auf, um spezielles Leaderboard zu zeigen
        /// </summary>
        /// <param name="leaderboardID"></param>
        public void ShowLeaderboard(string leaderboardID)
        {
            // Same ID checks as SubmitScore, without the score check.
            if (leaderboardIDs.ContainsKey(leaderboardID) == false)
            {
                throw new System.ArgumentException("leaderboardID \"" + leaderboardID + "\" not found. Check LeaderboardConfiguration.", "leaderboardID");
            }
            else if (leaderboardIDs[leaderboardID] == string.Empty)
            {
                throw new MissingValueInConfigurationException("leaderboardID \"" + leaderboardID + "\" for platform \"" + CurrentPlatform.instance.platform + "\" not found in LeaderboardConfiguration");
            }
            
            leaderboardHandler.ShowLeaderboard(leaderboardIDs[leaderboardID]);
        }
    }
}
