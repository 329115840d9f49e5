// Stand-in for the AppLovin ads plugin: ads load at once and report themselves ready; the plugin's
// events go, one frame apart through the frame loop, as the message "onAppLovinEventReceived" to
// the listener object named by SetUnityAdListener (loaded, displayed, reward approved, hidden).
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.StandIn;

public static class AppLovin
{
	private static string listenerName;
	private static bool interstitialLoaded;
	private static bool rewardedLoaded;

	public static void SetHasUserConsent(string hasConsent) { Debug.Log("AppLovin: user consent " + hasConsent); }

	public static void SetSdkKey(string sdkKey) { }

	public static void InitializeSdk() { Debug.Log("AppLovin: initialised"); }

	public static void SetUnityAdListener(string gameObjectName) { listenerName = gameObjectName; }

	public static void PreloadInterstitial(string zoneId = null)
	{
		interstitialLoaded = true;
		Send("LOADEDINTER");
	}

	public static bool HasPreloadedInterstitial() { return interstitialLoaded; }

	public static void ShowInterstitial()
	{
		if (!interstitialLoaded)
			return;
		interstitialLoaded = false;
		Send("DISPLAYEDINTER", "HIDDENINTER");
	}

	public static void LoadRewardedInterstitial(string zoneId = null)
	{
		rewardedLoaded = true;
		Send("LOADEDREWARDED");
	}

	public static bool IsIncentInterstitialReady() { return rewardedLoaded; }

	public static void ShowRewardedInterstitial()
	{
		if (!rewardedLoaded)
			return;
		rewardedLoaded = false;
		Send("DISPLAYEDREWARDED", "REWARDAPPROVEDINFO", "HIDDENREWARDED");
	}

	private static void Send(params string[] events)
	{
		SdkLoop.Run(SendOneAFrame(events));
	}

	private static IEnumerator SendOneAFrame(string[] events)
	{
		foreach (string ev in events)
		{
			yield return null;
			// As the plugin's native side does: the listener object's scripts get the message.
			GameObject listener = listenerName == null ? null : GameObject.Find(listenerName);
			if (listener == null)
				continue;
			foreach (MonoBehaviour script in listener.GetComponents<MonoBehaviour>())
			{
				MethodInfo method = script.GetType().GetMethod("onAppLovinEventReceived", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (method != null)
					method.Invoke(script, new object[] { ev });
			}
		}
	}
}
