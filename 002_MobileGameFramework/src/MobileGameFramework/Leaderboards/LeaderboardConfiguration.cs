/*
 * Inspector component holding the leaderboard entries that LeaderboardManager maps to the current
 * platform.
 */
using UnityEngine;

namespace MobileGameFramework.Leaderboards
{
	public class LeaderboardConfiguration : MonoBehaviour
	{
		public LeaderboardData[] leaderboardData;
	}
}
