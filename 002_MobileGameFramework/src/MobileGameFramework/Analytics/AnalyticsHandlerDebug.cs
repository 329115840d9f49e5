/*
 * Implements IAnalyticsHandler with empty methods, so Init and every TrackEvent overload accept
 * their arguments and do nothing.
 */
using UnityEngine;

namespace MobileGameFramework.Analytics
{
	public class AnalyticsHandlerDebug : IAnalyticsHandler 
	{
		public AnalyticsHandlerDebug ()
		{

		}
		
		public void Init(AnalyticsConfiguration configuration)
		{

		}

		public void TrackEvent(string eventID)
		{
			
		}

		public void TrackEvent(string eventID, float value)
		{
			
		}

		public void TrackEvent(string eventID, int value)
		{
			
		}
	}
}
