/*
 * One leaderboard: the ID the game uses, plus its ID on each store; in the editor idApple is used.
 */
using UnityEngine;

namespace MobileGameFramework.Leaderboards
{
	[System.Serializable]
	public class LeaderboardData
	{
		public string id;
		public string idApple;
		public string idGoogle;
		public string idAmazon;
	}
}
