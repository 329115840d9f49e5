namespace MobileGameFramework.Ads
{
	public interface IInterstitialAdHandler
	{
		void Init (string adID);
		void ShowAd (System.Action callback);
		bool IsReady ();
		void CheckIfInterstitialNeedsReload ();
	}
}
