/*
 * Forwards each TrackEvent overload to GameAnalytics.NewDesignEvent, passing the value where one
 * is given. Init does nothing, so the SDK depends on the GameAnalytics object that
 * MGFConfiguration instantiates for this provider.
 */
using UnityEngine;
using System.Collections.Generic;
using GameAnalyticsSDK;

namespace MobileGameFramework.Analytics
{
	public class AnalyticsHandlerGameAnalytics : IAnalyticsHandler 
	{
		private Dictionary<string, int> platformIndices;
		private Dictionary<string, string> gameKeys;
		private Dictionary<string, string> secretKeys;

		public AnalyticsHandlerGameAnalytics ()
		{
			
		}

		public void Init(AnalyticsConfiguration configuration)
		{
		}

		#region implemented abstract members of IAnalyticsHandler
		
		public void TrackEvent(string eventID)
		{
			GameAnalytics.NewDesignEvent(eventID);
		}

		public void TrackEvent(string eventID, float value)
		{
			GameAnalytics.NewDesignEvent(eventID, value);
		}

		public void TrackEvent(string eventID, int value)
		{
			GameAnalytics.NewDesignEvent(eventID, value);
		}
		
		#endregion
	}
}
