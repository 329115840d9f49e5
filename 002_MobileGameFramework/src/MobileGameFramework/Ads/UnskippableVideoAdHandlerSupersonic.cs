using UnityEngine;

namespace MobileGameFramework.Ads
{
	public class UnskippableVideoAdHandlerSupersonic : IUnskippableVideoAdHandler
	{
		private bool videoIsReady = false;
		private bool initFailed = false;
		private System.Action<bool> OnVideoFinishedcallback;
		private string appKey;
	    private bool getReward = false;
	    private bool adIsShowing = false;

		public UnskippableVideoAdHandlerSupersonic ()
		{
		    //Add AdInfo Rewarded Video Events
		    IronSourceEvents.onRewardedVideoAdOpenedEvent += RewardedVideoAdOpenedEvent;
		    IronSourceEvents.onRewardedVideoAdRewardedEvent += RewardedVideoAdRewardedEvent;
		    IronSourceEvents.onRewardedVideoAdClosedEvent += RewardedVideoAdClosedEvent;
		    IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
		    IronSourceEvents.onRewardedVideoAdStartedEvent += VideoStartEvent;
		    IronSourceEvents.onRewardedVideoAdEndedEvent += VideoEndEvent;
		    IronSourceEvents.onRewardedVideoAdShowFailedEvent += RewardedVideoAdShowFailedEvent;    
		}

		public void Init (string adID)
		{	
			IronSource.Agent.init (adID, IronSourceAdUnits.REWARDED_VIDEO, IronSourceAdUnits.INTERSTITIAL);
		}

		public void ShowAd (System.Action<bool> callback)
		{
			OnVideoFinishedcallback = callback;
		    getReward = false;

            IronSource.Agent.showRewardedVideo ();
		}

		public bool IsReady ()
		{
		    return IronSource.Agent.isRewardedVideoAvailable();
		}

		//Event Methods

		private void RewardedVideoAdOpenedEvent ()
		{
            Debug.Log("RewardedVideoAdOpenedEvent");
		    adIsShowing = true;
		}

	    private void RewardedVideoAdClosedEvent()
	    {
	        Debug.Log("RewardedVideoAdClosedEvent");
	        adIsShowing = false;

            OnVideoFinishedcallback(getReward);
        }

		private void VideoAvailabilityChangedEvent (bool available)
		{
		    Debug.Log("VideoAvailabilityChangedEvent: " + available);
            videoIsReady = available;
		}

        private void VideoStartEvent()
        {
            Debug.Log("VideoStartEvent");

            AdManager.instance.OnUnskippableVideoAdOpened();
        }

        private void VideoEndEvent()
        {
            Debug.Log("VideoEndEvent");
        }

		private void RewardedVideoAdRewardedEvent (IronSourcePlacement placement)
		{                
            Debug.Log("RewardedVideoAdRewardedEvent");
            getReward = true;

            if (!adIsShowing && OnVideoFinishedcallback != null)
		    {
                OnVideoFinishedcallback(getReward);
		    }
		}

		private void RewardedVideoAdShowFailedEvent(IronSourceError error)
		{
		    Debug.Log("RewardedVideoAdShowFailedEvent");

            OnVideoFinishedcallback(false);
		    
        }
	}
}
