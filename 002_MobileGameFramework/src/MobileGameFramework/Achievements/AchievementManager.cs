using UnityEngine;
using System.Collections.Generic;
using System;

namespace MobileGameFramework.Achievements
{
    public class AchievementManager
    {
        public static AchievementManager instance { get { return _instance; } }
        private static readonly AchievementManager _instance = new AchievementManager();

        private AchievementManager() {}

        Dictionary<string, string> achievementIDs;

        /// <summary>
        /// Sets the platform's social service and starts the authentication, which the leaderboards then share
        /// </summary>
        public void Init(AchievementConfiguration configuration)
        {
            achievementIDs = new Dictionary<string, string>();

            foreach (AchievementConfigurationData achievementDatum in configuration.achievementData)
            {
                Dictionary<string, string> platformIDs = new Dictionary<string, string>();
                platformIDs.Add(CurrentPlatform.IOS, achievementDatum.idApple);
                platformIDs.Add(CurrentPlatform.ANDROID, achievementDatum.idGoogle);
                platformIDs.Add(CurrentPlatform.FIREOS, achievementDatum.idAmazon);
                platformIDs.Add(CurrentPlatform.EDITOR, achievementDatum.idApple);

                achievementIDs.Add(achievementDatum.id, platformIDs[CurrentPlatform.instance.platform]);
            }

            if (CurrentPlatform.instance.platform == CurrentPlatform.ANDROID)
            {
                Social.Active = GooglePlayGames.PlayGamesPlatform.Instance;
                GooglePlayGames.PlayGamesPlatform.Activate();
            }
            else if (CurrentPlatform.instance.platform == CurrentPlatform.FIREOS)
            {
                Social.Active = GameCircleSocial.Instance;
            }

            Login(null);
        }

        /// <summary>
        /// Authenticates the player; the callback runs only when this succeeds
        /// </summary>
        public void Login(Action callback)
        {
            Social.localUser.Authenticate(success =>
            {
                if (success == false)
                {
                    Debug.LogWarning("Failed to authenticate");
                }
                else if (callback != null)
                {
                    callback();
                }
            });
        }

        public void ShowAchievementUI()
        {
            Social.ShowAchievementsUI();
        }

        /// <summary>
        /// Reports the progress (0 to 100) of an achievement; with loginIfNeeded a player who is not logged in is asked first
        /// </summary>
        public void UpdateAchievement(string achievementID, double percent, bool loginIfNeeded = false)
        {
            if (achievementIDs.ContainsKey(achievementID) == false)
            {
                throw new ArgumentException("achievementID \"" + achievementID + "\" not found. Check AchievementConfiguration.", "achievementID");
            }

            if (loginIfNeeded == true && Social.localUser.authenticated == false)
            {
                Login(() => UpdateAchievement(achievementID, percent));
                return;
            }

            Social.ReportProgress(achievementIDs[achievementID], percent, success => Debug.Log("ReportProgress " + achievementID + ": " + success));
        }
    }
}
