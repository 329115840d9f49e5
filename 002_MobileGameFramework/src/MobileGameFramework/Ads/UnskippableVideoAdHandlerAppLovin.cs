using UnityEngine;

namespace MobileGameFramework.Ads
{
	public class UnskippableVideoAdHandlerAppLovin : IUnskippableVideoAdHandler
	{
		private System.Action<bool> OnVideoFinishedcallback;
		private AppLovinHelper appLovinHelper;

		public UnskippableVideoAdHandlerAppLovin ()
		{
		}

		public void Init (string adID)
		{
			appLovinHelper = GameObject.Find ("AppLovinHelper").GetComponent<AppLovinHelper> ();
			appLovinHelper.videoAdClosed = AdClosed;
			appLovinHelper.videoAdLoadFailed = AdFailedToLoad;

			AppLovin.LoadRewardedInterstitial ();
		}

		public void ShowAd (System.Action<bool> callback)
		{

			OnVideoFinishedcallback = callback;

			if (AppLovin.IsIncentInterstitialReady ()) {
				AppLovin.ShowRewardedInterstitial ();
			}
		}

		public bool IsReady ()
		{
			return AppLovin.IsIncentInterstitialReady ();
		}

		//Event Methods

		private void AdClosed ()
		{
			AppLovin.LoadRewardedInterstitial ();
			OnVideoFinishedcallback (true);
		}

		private void AdFailedToLoad ()
		{
			UnityEngine.Debug.LogWarning ("InterstitialFailedToLoad!");
		}
	}
}
