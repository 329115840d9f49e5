using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

namespace MobileGameFramework.Ads
{
	public class UnskippableVideoAdHandlerToutiao : IUnskippableVideoAdHandler
	{
        private string appID = "YOUR_TOUTIAO_APP_ID";
        private string placementID = "YOUR_TOUTIAO_REWARDED_PLACEMENT_ID";

        private bool videoIsReady = false;
        private bool initFailed = false;
        private System.Action<bool> OnVideoFinishedcallback;
        private string appKey;
        private bool getReward = false;
        private bool adIsShowing = false;
        private bool waitingToRetryLoad = false;
        private GameObject surrogate;

		public UnskippableVideoAdHandlerToutiao ()
		{
		}

		public void Init (string adID)
		{
            bool personalisedAds = true;
            if (PrivacyConsentHandler.instance.GetSavedUserConsentState() == PrivacyConsentHandler.UserConsentStates.ConsentGivenYes
                || PrivacyConsentHandler.instance.GetSavedUserConsentState() == PrivacyConsentHandler.UserConsentStates.NotNeeded
                || PrivacyConsentHandler.instance.GetSavedUserConsentState() == PrivacyConsentHandler.UserConsentStates.UnknownCountry)
            {
                personalisedAds = true;
            }
            else
            {
                personalisedAds = false;
            }

            surrogate = GameObject.Find("PrivacyConsentHandler");

            CMPBUAdsManager.Initialize(appID, personalisedAds);
            CMPBUAdsManager.Instance.CMPBUAdsRewardVideoOnAdLoaded += RewardedVideoLoaded;
            CMPBUAdsManager.Instance.CMPBUAdsRewardVideoDidFailToLoad += RewardedVideoLoadFailed;
            CMPBUAdsManager.Instance.CMPBUAdsRewardVideoOnAdOpening += RewardedVideoAdOpenedEvent;
            CMPBUAdsManager.Instance.CMPBUAdsRewardVideoOnAdClosed += RewardedVideoAdClosedEvent;
            CMPBUAdsManager.Instance.CMPBUAdsRewardVideoOnAdRewarded += RewardedVideoAdRewardedEvent;
            CMPBUAdsManager.Instance.CMPBUAdsRewardVideoOnAdClick += RewardedVideoClicked;
            CMPBUAdsManager.Instance.CMPBUAdsRewardVideoShowFailed += RewardedVideoAdShowFailedEvent;

            CMPBUAdsManager.Instance.RequestRewardedVideoAd(placementID, false);
		}

		public void ShowAd (System.Action<bool> callback)
		{
			OnVideoFinishedcallback = callback;
		    getReward = false;

            CMPBUAdsManager.Instance.ShowRewardedVideoAd(0, 0, 0, 0);
		}

		public bool IsReady ()
		{
		    return CMPBUAdsManager.Instance.IsRewardedVideoReady();
		}

        private IEnumerator VideoLoadRetry()
        {
            Debug.Log("VIDEO AD: VideoLoadRetry...");
            waitingToRetryLoad = true;

            yield return new WaitForSeconds(5f);

            CMPBUAdsManager.Instance.RequestRewardedVideoAd(placementID, false);
            waitingToRetryLoad = false;
        }

        //Event Methods
        private void RewardedVideoLoaded(object sender, CMPBUAdsEventArgs e)
        {
            Debug.Log("VIDEO AD: RewardedVideoLoaded");
        }

        private void RewardedVideoLoadFailed(object sender, CMPBUAdsEventArgs e)
        {
            Debug.Log("VIDEO AD: RewardedVideoLoadFailed");

            if(surrogate != null && !waitingToRetryLoad)
            {
                surrogate.GetComponent<MonoBehaviour>().StartCoroutine(VideoLoadRetry());
            }
        }
        
        private void RewardedVideoClicked(object sender, CMPBUAdsEventArgs e)
        {
            Debug.Log("VIDEO AD: RewardedVideoClicked");
        }

        private void RewardedVideoAdOpenedEvent(object sender, CMPBUAdsEventArgs e)
        {
            Debug.Log("VIDEO AD: RewardedVideoAdOpenedEvent");
            adIsShowing = true;
            AdManager.instance.OnUnskippableVideoAdOpened();
        }

	    private void RewardedVideoAdClosedEvent(object sender, CMPBUAdsEventArgs e)
	    {
	        Debug.Log("VIDEO AD: RewardedVideoAdClosedEvent");
	        adIsShowing = false;

            OnVideoFinishedcallback(getReward);
        }

        private void RewardedVideoAdRewardedEvent(object sender, CMPBUAdsEventArgs e)
		{                
            Debug.Log("VIDEO AD: RewardedVideoAdRewardedEvent");
            getReward = true;

            if (!adIsShowing && OnVideoFinishedcallback != null)
		    {
                OnVideoFinishedcallback(getReward);
		    }
		}

        private void RewardedVideoAdShowFailedEvent(object sender, CMPBUAdsEventArgs e)
        {
            Debug.Log("VIDEO AD: RewardedVideoAdShowFailedEvent");
            OnVideoFinishedcallback(false);
		}
    }
}
