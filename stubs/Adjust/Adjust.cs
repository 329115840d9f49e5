// Stand-in for the Adjust attribution SDK (com.adjust.sdk): keeps the configuration it is started
// with and logs each tracked event (token, revenue, callback parameters) through the configured log
// delegate, else the engine log. Nothing is sent anywhere.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.adjust.sdk
{
	public enum AdjustEnvironment { Sandbox, Production }

	public enum AdjustLogLevel { Info }

	public class AdjustConfig
	{
		internal readonly string appToken;
		internal readonly AdjustEnvironment environment;
		internal Action<string> logDelegate;

		public AdjustConfig(string appToken, AdjustEnvironment environment, bool allowSuppressLogLevel)
		{
			this.appToken = appToken;
			this.environment = environment;
		}

		public void setLogLevel(AdjustLogLevel logLevel) { }
		public void setEventBufferingEnabled(bool eventBufferingEnabled) { }
		public void setSendInBackground(bool sendInBackground) { }
		public void setLaunchDeferredDeeplink(bool launchDeferredDeeplink) { }
		public void setLogDelegate(Action<string> logDelegate) { this.logDelegate = logDelegate; }
	}

	public class AdjustEvent
	{
		internal readonly string eventToken;
		internal readonly List<string> callbackParameters = new List<string>();
		internal string revenue;

		public AdjustEvent(string eventToken) { this.eventToken = eventToken; }

		public void addCallbackParameter(string key, string value) { callbackParameters.Add(key + "=" + value); }

		public void setRevenue(double amount, string currency) { revenue = amount + " " + currency; }
	}

	public static class Adjust
	{
		private static AdjustConfig config;

		public static void start(AdjustConfig adjustConfig)
		{
			config = adjustConfig;
			Log("started for " + config.appToken + " (" + config.environment + ")");
		}

		public static void trackEvent(AdjustEvent adjustEvent)
		{
			if (config == null)
			{
				Log("not started: event " + adjustEvent.eventToken + " dropped");
				return;
			}
			Log("event " + adjustEvent.eventToken
				+ (adjustEvent.revenue != null ? " revenue " + adjustEvent.revenue : string.Empty)
				+ (adjustEvent.callbackParameters.Count > 0 ? " [" + string.Join(", ", adjustEvent.callbackParameters) + "]" : string.Empty));
		}

		private static void Log(string message)
		{
			message = "Adjust: " + message;
			if (config != null && config.logDelegate != null)
				config.logDelegate(message);
			else
				Debug.Log(message);
		}
	}
}
