// Stand-in for the GameAnalytics SDK (GameAnalyticsSDK): logs each design event it is given;
// nothing is sent anywhere.
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		private static bool initialized;

		public static void Initialize()
		{
			initialized = true;
			Debug.Log("GameAnalytics: initialised");
		}

		public static void NewDesignEvent(string eventName)
		{
			Debug.Log("GameAnalytics: design event " + eventName + (initialized ? string.Empty : " (before Initialize)"));
		}

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Debug.Log("GameAnalytics: design event " + eventName + " = " + eventValue + (initialized ? string.Empty : " (before Initialize)"));
		}
	}
}
