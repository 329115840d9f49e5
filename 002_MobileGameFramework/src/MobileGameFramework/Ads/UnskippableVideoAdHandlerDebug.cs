namespace MobileGameFramework.Ads
{
	public class UnskippableVideoAdHandlerDebug : IUnskippableVideoAdHandler
	{
		public UnskippableVideoAdHandlerDebug ()
		{

		}

		public void Init (string adID)
		{

		}

		public void ShowAd (System.Action<bool> callback)
		{
		}

	    public bool IsReady()
	    {
	        return false;
	    }
	}
}
