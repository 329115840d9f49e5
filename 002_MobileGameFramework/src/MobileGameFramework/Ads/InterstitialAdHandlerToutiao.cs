using UnityEngine;
using System;

namespace MobileGameFramework.Ads
{
	public class InterstitialAdHandlerToutiao : IInterstitialAdHandler
	{
        public static int currentLevelCompleted = 0;
        public static int currentLevelID = 0;
        public static int fromLevelRetry = 0;
        
        private System.Action OnAdClosed;
        private DateTime interstitialLoadedTime;
        private string placementID = "YOUR_TOUTIAO_INTERSTITIAL_PLACEMENT_ID";

		public InterstitialAdHandlerToutiao ()
		{
		}

		public void Init (string adID)
		{
		    interstitialLoadedTime = DateTime.Now;
            CMPBUAdsManager.Instance.CMPBUAdsInterstitialOnAdLoaded += InterstitialLoadedEvent;
            CMPBUAdsManager.Instance.CMPBUAdsInterstitialOnAdFailedToLoad += InterstitialLoadFailedEvent;
            CMPBUAdsManager.Instance.CMPBUAdsInterstitialOnAdOpening += InterstitialOpening;
            CMPBUAdsManager.Instance.CMPBUAdsInterstitialOnAdClosed += InterstitialClosed;
            CMPBUAdsManager.Instance.CMPBUAdsInterstitialOnAdClick += InterstitialClick;

            CMPBUAdsManager.Instance.RequestInterstitialAd(placementID, false);
		}

		public void ShowAd (System.Action callback)
		{
			OnAdClosed = callback;
            CMPBUAdsManager.Instance.ShowInterstitialAd(1, currentLevelID, currentLevelCompleted, fromLevelRetry);
		}

		public bool IsReady ()
		{	    
		    return CMPBUAdsManager.Instance.IsInterstitialReady();
		}

	  public void CheckIfInterstitialNeedsReload()
	  {
	    TimeSpan timeSpan = DateTime.Now - interstitialLoadedTime;
	    Debug.Log("Interstitial loaded for " + timeSpan.Minutes + " minutes.");

	    if (timeSpan.TotalMinutes >= 60)
	    {
	        interstitialLoadedTime = DateTime.Now;
	        CMPBUAdsManager.Instance.RequestInterstitialAd(placementID, false);
	    }
	  }
        
        private void InterstitialLoadedEvent (object sender, CMPBUAdsEventArgs e)
        {
            Debug.Log ("INTERSTITIAL AD: InterstitialLoadedEvent: " + e.extraMessage);
        }

        private void InterstitialLoadFailedEvent (object sender, CMPBUAdsEventArgs e)
        {
            Debug.Log ("INTERSTITIAL AD: InterstitialLoadFailedEvent: " + e.extraMessage);
        }

        private void InterstitialOpening (object sender, CMPBUAdsEventArgs e)
        {
            Debug.Log ("INTERSTITIAL AD: InterstitialOpening: " + e.extraMessage);
        }

        private void InterstitialClosed (object sender, CMPBUAdsEventArgs e)
        {
            Debug.Log ("INTERSTITIAL AD: InterstitialClosed: " + e.extraMessage);

            interstitialLoadedTime = DateTime.Now;
            CMPBUAdsManager.Instance.RequestInterstitialAd(placementID, false);
            
            OnAdClosed ();
        }

        private void InterstitialClick (object sender, CMPBUAdsEventArgs e)
        {
            Debug.Log ("INTERSTITIAL AD: InterstitialClick: " + e.extraMessage);
        }

	}
}
