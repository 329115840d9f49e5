using UnityEngine;

namespace MobileGameFramework.Leaderboards
{
    /// <summary>
    /// Wird von LeaderboardManager aufgerufen, um die Plattform abzufragen
    /// </summary>
    public class LeaderboardHandlerUnitySocial : ILeaderboardHandler
    {
        /// <summary>
        /// Hält sich, ob der Authentifizierungsprozess erfolgreich war. Falls ja, werden folgende Authentifizierungsaufrufe ignoriert, kommt es zu einem Fehler, bleibt daruaf folgend die Authentifizierung aus
        /// </summary>
        protected bool userAuthenticated = false;

        public LeaderboardHandlerUnitySocial()
        {
        }

        /// <summary>
        /// Shortcut für "Social.Active = GooglePlayGames.PlayGamesPlatform.Instance;". Authentifizierung, falls Achievements nicht genutzt wird
        /// </summary>
        /// <param name="usesAchievements"></param>
        public virtual void Init(bool usesAchievements)
        {
            if (usesAchievements == false)
            {
                Social.Active = GooglePlayGames.PlayGamesPlatform.Instance;

                //Falls Achievements NICHT benutzt wird, sonst wurde die Authentifizierung bereits gestartet
                GooglePlayGames.PlayGamesPlatform.Activate();
                Social.localUser.Authenticate(OnAuthenticationFinished);
            }
        }

        /// <summary>
        /// Setzt ggf. userAuth auf false/true
        /// </summary>
        /// <param name="success"></param>
        protected virtual void OnAuthenticationFinished(bool success)
        {	
            if (userAuthenticated == true)
            {
                return;
            }

            if (success == true)
            {
                userAuthenticated = true;
            }
            else
            {
                Debug.LogWarning("Failed to authenticate");
                userAuthenticated = false;
            }
        }

        /// <summary>
        /// Reporte Score
        /// </summary>
        public virtual void SubmitScore(string leaderboardID, long score)
        {
            //Die Überschrift und die Wertung vertauscht sich scheinbar im Play Store, deshalb nicht als Parameter überführt
            Social.ReportScore(score, leaderboardID, OnSubmitScoreFinished);
        }

        /// <summary>
        /// Nur für Debugging
        /// </summary>
        /// <param name="success"></param>
        protected virtual void OnSubmitScoreFinished(bool success)
        {
            if (success == true)
            {
            }
            else
            {
            }
        }

        /// <summary>
        /// Wird von LeaderboardManager aufgerufen
        /// </summary>
        public virtual void ShowLeaderboard(string leaderboardID)
        {
            Social.ShowLeaderboardUI();
        }

        /// <summary>
        /// Wird von LeaderboardManager aufgerufen
        /// </summary>
        public virtual void ShowLeaderboards()
        {
            Social.ShowLeaderboardUI();
        }
    }
}
