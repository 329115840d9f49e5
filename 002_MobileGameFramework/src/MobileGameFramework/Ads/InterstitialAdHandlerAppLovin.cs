using UnityEngine;
using System;

namespace MobileGameFramework.Ads
{
	public class InterstitialAdHandlerAppLovin : IInterstitialAdHandler
	{
		private System.Action OnAdClosed;

		private string adID;

		private AppLovinHelper appLovinHelper;

	    private DateTime interstitialLoadedTime;

		public InterstitialAdHandlerAppLovin ()
		{
		}

		public void Init (string adID)
		{
			this.adID = adID;

			appLovinHelper = GameObject.Find ("AppLovinHelper").GetComponent<AppLovinHelper> ();
			appLovinHelper.interstitialAdClosed = InterstitialClosed;
			appLovinHelper.interstitialAdLoadFailed = InterstitialFailedToLoad;

			AppLovin.PreloadInterstitial ();
		}

		public void ShowAd (Action callback)
		{
			OnAdClosed = callback;

			AppLovin.ShowInterstitial ();
		}

	    public bool IsReady()
	    {
	        return AppLovin.HasPreloadedInterstitial();
	    }

	    public void CheckIfInterstitialNeedsReload()
	    {
	        TimeSpan timeSpan = DateTime.Now - interstitialLoadedTime;
	        Debug.Log("Interstitial loaded for " + timeSpan.Minutes + " minutes.");

	        if (timeSpan.TotalMinutes >= 60)
	        {
	            interstitialLoadedTime = DateTime.Now;
	            AppLovin.PreloadInterstitial();
	        }
	    }

		//Event Methods

		private void InterstitialClosed ()
		{
			AppLovin.PreloadInterstitial ();
			OnAdClosed ();
		}

	    private void InterstitialFailedToLoad()
	    {
	        Debug.Log("InterstitialFailedToLoad!");
	    }
	}
}
