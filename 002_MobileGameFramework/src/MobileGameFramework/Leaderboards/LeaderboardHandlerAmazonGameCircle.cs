/*
 * Points Unity's Social API at GameCircle and authenticates the local user only when achievements
 * are not in use; the authentication callback and the other calls come from
 * LeaderboardHandlerUnitySocial.
 */
using UnityEngine;

namespace MobileGameFramework.Leaderboards
{
    /// <summary>
    /// Diese Klasse entspricht LeaderboardHandlerUnitySocial
    /// </summary>
	public class LeaderboardHandlerAmazonGameCircle : LeaderboardHandlerUnitySocial
	{
		public LeaderboardHandlerAmazonGameCircle()
		{

		}

		public override void Init(bool usesAchievements)
		{
			UnityEngine.Social.Active = GameCircleSocial.Instance;

			if (usesAchievements == false)
			{
				UnityEngine.Social.localUser.Authenticate(OnAuthenticationFinished);
			}
		}
    }
}
