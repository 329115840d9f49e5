// Stand-in for Google Play Games for Unity (GooglePlayGames, GooglePlayGames.BasicApi): the social
// platform reports nobody signed in, so sign-in fails and scores, progress and the UIs are refused;
// scores and progress reported are kept so a caller can see them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform, ILocalUser
	{
		private static readonly PlayGamesPlatform instance = new PlayGamesPlatform();

		public static PlayGamesPlatform Instance { get { return instance; } }

		public readonly List<(string board, long score)> reportedScores = new List<(string, long)>();
		public readonly List<(string id, double progress)> reportedProgress = new List<(string, double)>();

		public static PlayGamesPlatform Activate()
		{
			Social.Active = instance;
			return instance;
		}

		public ILocalUser localUser { get { return this; } }

		public bool authenticated { get { return false; } }

		public void Authenticate(Action<bool> callback)
		{
			Debug.Log("Play Games: no account signed in");
			if (callback != null)
				callback(false);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			reportedScores.Add((board, score));
			if (callback != null)
				callback(false);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reportedProgress.Add((achievementID, progress));
			if (callback != null)
				callback(false);
		}

		public void ShowAchievementsUI() { Debug.Log("Play Games: not signed in, no achievements UI"); }

		public void ShowLeaderboardUI() { Debug.Log("Play Games: not signed in, no leaderboard UI"); }
	}
}

// Only imported by the game's files.
namespace GooglePlayGames.BasicApi
{
	internal static class StandIn { }
}
