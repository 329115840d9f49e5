namespace MobileGameFramework.Ads
{
	public interface IUnskippableVideoAdHandler
	{
		void Init (string adID);
		void ShowAd (System.Action<bool> callback);
		bool IsReady ();
	}
}
