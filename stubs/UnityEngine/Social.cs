// Stand-in for the Unity engine's Social API (the platform's sign-in, leaderboards and achievements):
// nobody is signed in here; scores and progress reported are kept so a caller can see them.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	/// <summary>The platform the engine starts with: no account, so sign-in fails; reports are recorded.</summary>
	public class Local : ISocialPlatform, ILocalUser
	{
		public readonly List<(string board, long score)> reportedScores = new List<(string, long)>();
		public readonly List<(string id, double progress)> reportedProgress = new List<(string, double)>();
		public int leaderboardUIShown, achievementsUIShown;

		public ILocalUser localUser => this;
		public bool authenticated => false;
		public void Authenticate(Action<bool> callback) => callback?.Invoke(false);

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			reportedScores.Add((board, score));
			callback?.Invoke(false);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			reportedProgress.Add((achievementID, progress));
			callback?.Invoke(false);
		}

		public void ShowAchievementsUI() => achievementsUIShown++;
		public void ShowLeaderboardUI() => leaderboardUIShown++;
	}
}

namespace UnityEngine
{
	public static class Social
	{
		public static ISocialPlatform Active { get; set; } = new Local();
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) => Active.ReportProgress(achievementID, progress, callback);
		public static void ShowAchievementsUI() => Active.ShowAchievementsUI();
		public static void ShowLeaderboardUI() => Active.ShowLeaderboardUI();
	}
}
