using UnityEngine;

namespace MobileGameFramework.Ads
{
	public class InterstitialAdHandlerDebug : IInterstitialAdHandler
	{
		public InterstitialAdHandlerDebug ()
		{
			
		}
		public void Init(string adID)
		{
		}

		public void ShowAd (System.Action callback)
		{
			
		}

	    public bool IsReady()
	    {
	        return false;
	    }

	    public void CheckIfInterstitialNeedsReload()
	    {
	    }
	}
}
