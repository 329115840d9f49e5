using System;

#if UNITY_IPHONE || UNITY_ANDROID
namespace MobileGameFramework.Ads
{
	public class InterstitialAdHandlerFacebook : IInterstitialAdHandler
	{
		private System.Action OnAdClosed;
		bool isLoaded = false;
	  private string adID;
			bool initFailedNoInternet = false;
	  DateTime interstitialLoadedTime;

		public InterstitialAdHandlerFacebook ()
		{
		
		}

		public void Init (string adID)
		{
		
		}

		public void ShowAd (System.Action callback)
		{
			
		}

	    public bool IsReady()
	    {
	        return isLoaded;
	    }

	  public void CheckIfInterstitialNeedsReload()
	  {
	    TimeSpan timeSpan = DateTime.Now - interstitialLoadedTime;
	    UnityEngine.Debug.Log("Interstitial loaded for " + timeSpan.Minutes + " minutes.");

	    if (timeSpan.TotalMinutes >= 60)
	    {
	      interstitialLoadedTime = DateTime.Now;
	    }
	  }

	  private void LoadAd()
	  {
	    
	  }
	}
}
#endif
