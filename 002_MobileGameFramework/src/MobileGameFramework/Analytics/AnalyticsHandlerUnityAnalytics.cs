/*
 * Implements IAnalyticsHandler for Unity Analytics. Init and the plain TrackEvent are empty. The
 * valued overloads each build a one-entry dictionary keyed by the event ID plus "_Data", e.g.
 * "level" with 3 gives "level_Data" → 3.
 */
using UnityEngine;
using System.Collections.Generic;

namespace MobileGameFramework.Analytics
{
	public class AnalyticsHandlerUnityAnalytics : IAnalyticsHandler 
	{
		public AnalyticsHandlerUnityAnalytics ()
		{
			
		}
		
		public void Init(AnalyticsConfiguration configuration)
		{

		}
		
		#region implemented abstract members of IAnalyticsHandler
		
		public void TrackEvent(string eventID)
		{
		}
		
		public void TrackEvent(string eventID, float value)
		{
			Dictionary<string, object> valueList = new Dictionary<string, object>()
			{
				{eventID + "_Data", value }
			};
		}
		
		public void TrackEvent(string eventID, int value)
		{
			Dictionary<string, object> valueList = new Dictionary<string, object>()
			{
				{eventID + "_Data", value }
			};
		}

		#endregion
	}
}
