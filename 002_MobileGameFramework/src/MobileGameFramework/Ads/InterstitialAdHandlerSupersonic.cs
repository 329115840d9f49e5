using UnityEngine;
using System;

namespace MobileGameFramework.Ads
{
	public class InterstitialAdHandlerSupersonic : IInterstitialAdHandler
	{
		private System.Action OnAdClosed;
		private DateTime interstitialLoadedTime;

		public InterstitialAdHandlerSupersonic ()
		{
			//Add Interstitial Events
			IronSourceEvents.onInterstitialAdLoadFailedEvent += InterstitialAdLoadFailedEvent;
			IronSourceEvents.onInterstitialAdShowFailedEvent += InterstitialAdShowFailedEvent;
			IronSourceEvents.onInterstitialAdClosedEvent += InterstitialAdClosedEvent;
		}

		public void Init (string adID)
		{
			// The SDK was started for both ad units by UnskippableVideoAdHandlerSupersonic.Init
			interstitialLoadedTime = DateTime.Now;
			IronSource.Agent.loadInterstitial ();
		}

		public void ShowAd (System.Action callback)
		{
			OnAdClosed = callback;

			IronSource.Agent.showInterstitial ();
		}

		public bool IsReady ()
		{
			return IronSource.Agent.isInterstitialReady ();
		}

		public void CheckIfInterstitialNeedsReload ()
		{
			TimeSpan timeSpan = DateTime.Now - interstitialLoadedTime;
			Debug.Log ("Interstitial loaded for " + timeSpan.Minutes + " minutes.");

			if (timeSpan.TotalMinutes >= 60)
			{
				interstitialLoadedTime = DateTime.Now;
				IronSource.Agent.loadInterstitial ();
			}
		}

		//Event Methods

		private void InterstitialAdLoadFailedEvent (IronSourceError error)
		{
			Debug.Log ("InterstitialAdLoadFailedEvent");
		}

		private void InterstitialAdShowFailedEvent (IronSourceError error)
		{
			Debug.Log ("InterstitialAdShowFailedEvent");

			OnAdClosed ();
		}

		private void InterstitialAdClosedEvent ()
		{
			Debug.Log ("InterstitialAdClosedEvent");

			interstitialLoadedTime = DateTime.Now;
			IronSource.Agent.loadInterstitial ();

			OnAdClosed ();
		}
	}
}
