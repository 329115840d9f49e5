// Stand-in for the ironSource ads SDK (IronSource.Agent and its events): ads load at once and
// report themselves ready; a shown ad raises the SDK's events one frame apart through the frame
// loop (rewarded video: opened, started, ended, rewarded, closed; interstitial: closed).
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.StandIn;

public static class IronSourceAdUnits
{
	public const string REWARDED_VIDEO = "rewardedvideo";
	public const string INTERSTITIAL = "interstitial";
}

public class IronSourcePlacement
{
	private readonly string placementName;

	public IronSourcePlacement(string placementName) { this.placementName = placementName; }

	public override string ToString() { return placementName; }
}

public class IronSourceError
{
	private readonly int code;
	private readonly string description;

	public IronSourceError(int code, string description)
	{
		this.code = code;
		this.description = description;
	}

	public override string ToString() { return code + " : " + description; }
}

public class IronSource
{
	private static readonly IronSource agent = new IronSource();

	public static IronSource Agent { get { return agent; } }

	internal bool rewardedVideoAvailable;
	internal bool interstitialReady;
	private bool consent;
	private string userId;

	public void setAdaptersDebug(bool enabled) { }

	public void setConsent(bool consent)
	{
		this.consent = consent;
		Debug.Log("IronSource: consent " + consent);
	}

	public void setUserId(string userId) { this.userId = userId; }

	public void onApplicationPause(bool isPaused) { }

	public void init(string appKey, params string[] adUnits)
	{
		Debug.Log("IronSource: init " + appKey + " for " + string.Join(", ", adUnits));
		if (Array.IndexOf(adUnits, IronSourceAdUnits.REWARDED_VIDEO) >= 0)
			SdkLoop.Run(IronSourceEvents.LoadRewardedVideo(this));
	}

	public bool isRewardedVideoAvailable() { return rewardedVideoAvailable; }

	public void showRewardedVideo() { SdkLoop.Run(IronSourceEvents.ShowRewardedVideo(this)); }

	public void loadInterstitial() { interstitialReady = true; }

	public bool isInterstitialReady() { return interstitialReady; }

	public void showInterstitial() { SdkLoop.Run(IronSourceEvents.ShowInterstitial(this)); }
}

/// <summary>The SDK's event hub; its object runs the SDK's answers in the frame loop.</summary>
public class IronSourceEvents : MonoBehaviour
{
	public static event Action onRewardedVideoAdOpenedEvent;
	public static event Action onRewardedVideoAdStartedEvent;
	public static event Action onRewardedVideoAdEndedEvent;
	public static event Action<IronSourcePlacement> onRewardedVideoAdRewardedEvent;
	public static event Action onRewardedVideoAdClosedEvent;
	public static event Action<bool> onRewardedVideoAvailabilityChangedEvent;
	public static event Action<IronSourceError> onRewardedVideoAdShowFailedEvent;
	public static event Action<IronSourceError> onInterstitialAdLoadFailedEvent;
	public static event Action<IronSourceError> onInterstitialAdShowFailedEvent;
	public static event Action onInterstitialAdClosedEvent;

	internal static IEnumerator LoadRewardedVideo(IronSource agent)
	{
		yield return null;
		agent.rewardedVideoAvailable = true;
		onRewardedVideoAvailabilityChangedEvent?.Invoke(true);
	}

	internal static IEnumerator ShowRewardedVideo(IronSource agent)
	{
		yield return null;
		if (!agent.rewardedVideoAvailable)
		{
			onRewardedVideoAdShowFailedEvent?.Invoke(new IronSourceError(509, "Show Fail - No ads to show"));
			yield break;
		}
		agent.rewardedVideoAvailable = false;
		onRewardedVideoAdOpenedEvent?.Invoke();
		onRewardedVideoAvailabilityChangedEvent?.Invoke(false);
		yield return null;
		onRewardedVideoAdStartedEvent?.Invoke();
		yield return null;
		onRewardedVideoAdEndedEvent?.Invoke();
		yield return null;
		onRewardedVideoAdRewardedEvent?.Invoke(new IronSourcePlacement("DefaultRewardedVideo"));
		yield return null;
		onRewardedVideoAdClosedEvent?.Invoke();
		// The next video loads at once.
		yield return null;
		agent.rewardedVideoAvailable = true;
		onRewardedVideoAvailabilityChangedEvent?.Invoke(true);
	}

	internal static IEnumerator ShowInterstitial(IronSource agent)
	{
		yield return null;
		if (!agent.interstitialReady)
		{
			onInterstitialAdShowFailedEvent?.Invoke(new IronSourceError(509, "Show Fail - No ads to show"));
			yield break;
		}
		agent.interstitialReady = false;
		yield return null;
		onInterstitialAdClosedEvent?.Invoke();
	}
}
