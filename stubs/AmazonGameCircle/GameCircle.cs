// Stand-in for Amazon GameCircle (AGSClient, GameCircleSocial): the service is not reachable here,
// so its social platform reports nobody signed in, and scores, progress and the UIs are refused.
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public static class AGSClient
{
	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
	{
		Debug.Log("GameCircle: service not ready (no Amazon device)");
	}
}

public class GameCircleSocial : ISocialPlatform, ILocalUser
{
	private static readonly GameCircleSocial instance = new GameCircleSocial();

	public static GameCircleSocial Instance { get { return instance; } }

	public ILocalUser localUser { get { return this; } }

	public bool authenticated { get { return false; } }

	public void Authenticate(Action<bool> callback)
	{
		if (callback != null)
			callback(false);
	}

	public void ReportScore(long score, string board, Action<bool> callback)
	{
		if (callback != null)
			callback(false);
	}

	public void ReportProgress(string achievementID, double progress, Action<bool> callback)
	{
		if (callback != null)
			callback(false);
	}

	public void ShowAchievementsUI() { }

	public void ShowLeaderboardUI() { }
}
