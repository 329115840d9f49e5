// Stand-in for the Toutiao/Pangle ads SDK wrapper (CMPBUAdsManager): ads load at once and report
// themselves ready; a shown ad raises the SDK's events one frame apart through the frame loop
// (reward video: opening, rewarded, closed; interstitial: opening, closed).
using System;
using System.Collections;
using UnityEngine;

public class CMPBUAdsEventArgs : EventArgs
{
	public string extraMessage;

	public CMPBUAdsEventArgs(string extraMessage) { this.extraMessage = extraMessage; }
}

public class CMPBUAdsManager : MonoBehaviour
{
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsInterstitialOnAdLoaded;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsInterstitialOnAdFailedToLoad;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsInterstitialOnAdOpening;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsInterstitialOnAdClosed;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsInterstitialOnAdClick;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsRewardVideoOnAdLoaded;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsRewardVideoDidFailToLoad;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsRewardVideoOnAdOpening;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsRewardVideoOnAdClosed;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsRewardVideoOnAdRewarded;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsRewardVideoOnAdClick;
	public event EventHandler<CMPBUAdsEventArgs> CMPBUAdsRewardVideoShowFailed;

	private static CMPBUAdsManager instance;
	private string interstitialPlacement;
	private string rewardedPlacement;

	public static CMPBUAdsManager Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject host = new GameObject("CMPBUAdsManager");
				DontDestroyOnLoad(host);
				instance = host.AddComponent<CMPBUAdsManager>();
			}
			return instance;
		}
	}

	public static void Initialize(string appID, bool personalisedAds)
	{
		Debug.Log("CMPBUAds: initialised " + appID + ", personalised ads " + personalisedAds);
	}

	public void RequestInterstitialAd(string placementID, bool isExpress)
	{
		StartCoroutine(LoadInterstitial(placementID));
	}

	public bool IsInterstitialReady() { return interstitialPlacement != null; }

	public void ShowInterstitialAd(int scene, int levelID, int levelCompleted, int fromRetry)
	{
		StartCoroutine(ShowInterstitial());
	}

	public void RequestRewardedVideoAd(string placementID, bool isExpress)
	{
		StartCoroutine(LoadRewardedVideo(placementID));
	}

	public bool IsRewardedVideoReady() { return rewardedPlacement != null; }

	public void ShowRewardedVideoAd(int scene, int levelID, int levelCompleted, int fromRetry)
	{
		StartCoroutine(ShowRewardedVideo());
	}

	private IEnumerator LoadInterstitial(string placementID)
	{
		yield return null;
		interstitialPlacement = placementID;
		Raise(CMPBUAdsInterstitialOnAdLoaded, placementID);
	}

	private IEnumerator LoadRewardedVideo(string placementID)
	{
		yield return null;
		rewardedPlacement = placementID;
		Raise(CMPBUAdsRewardVideoOnAdLoaded, placementID);
	}

	private IEnumerator ShowInterstitial()
	{
		yield return null;
		string placement = interstitialPlacement;
		if (placement == null)
			yield break;
		interstitialPlacement = null;
		Raise(CMPBUAdsInterstitialOnAdOpening, placement);
		yield return null;
		Raise(CMPBUAdsInterstitialOnAdClosed, placement);
	}

	private IEnumerator ShowRewardedVideo()
	{
		yield return null;
		string placement = rewardedPlacement;
		if (placement == null)
		{
			Raise(CMPBUAdsRewardVideoShowFailed, "no ad loaded");
			yield break;
		}
		rewardedPlacement = null;
		Raise(CMPBUAdsRewardVideoOnAdOpening, placement);
		yield return null;
		Raise(CMPBUAdsRewardVideoOnAdRewarded, placement);
		yield return null;
		Raise(CMPBUAdsRewardVideoOnAdClosed, placement);
	}

	private void Raise(EventHandler<CMPBUAdsEventArgs> handler, string message)
	{
		if (handler != null)
			handler(this, new CMPBUAdsEventArgs(message));
	}
}
