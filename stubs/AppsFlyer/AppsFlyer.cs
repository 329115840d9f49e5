// Stand-in for the AppsFlyer attribution plugin: keeps its settings, logs each event it is given
// while tracking is on (stopTracking(true) turns it off), and answers receipt validation not
// verified; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	private static string devKey;
	private static string appID;
	private static bool trackingStopped;

	public static void setAppsFlyerKey(string key) { devKey = key; }

	public static void setCollectIMEI(bool collect) { }

	public static void setCollectAndroidID(bool collect) { }

	public static void setAppID(string id) { appID = id; }

	public static void init(string key, string callbackObject)
	{
		devKey = key;
		Debug.Log("AppsFlyer: started for " + appID);
	}

	public static void stopTracking(bool isStopped)
	{
		trackingStopped = isStopped;
		Debug.Log("AppsFlyer: tracking " + (isStopped ? "stopped" : "on"));
	}

	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		if (trackingStopped)
			return;
		var values = new List<string>();
		foreach (KeyValuePair<string, string> entry in eventValues)
			values.Add(entry.Key + "=" + entry.Value);
		Debug.Log("AppsFlyer: event " + eventName + " [" + string.Join(", ", values) + "]");
	}

	public static void validateReceipt(string publicKey, string purchaseData, string signature, string price, string currency, Dictionary<string, string> additionalParameters)
	{
		Debug.Log("AppsFlyer: receipt not verified (no validation service)");
	}

	public static void createValidateInAppListener(string aObject, string callbackMethod, string callbackFailedMethod) { }
}
