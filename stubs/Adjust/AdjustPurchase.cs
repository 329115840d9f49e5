// Stand-in for the Adjust purchase verification SDK (com.adjust.sdk.purchase): no verification
// service is reachable here, so every verification answers not verified.
using System;
using UnityEngine;

namespace com.adjust.sdk.purchase
{
	public enum ADJPEnvironment { Sandbox, Production }

	public enum ADJPLogLevel { Info }

	public enum ADJPVerificationState
	{
		ADJPVerificationStatePassed,
		ADJPVerificationStateFailed,
		ADJPVerificationStateUnknown,
		ADJPVerificationStateNotVerified
	}

	public class ADJPConfig
	{
		internal readonly string appToken;

		public ADJPConfig(string appToken, ADJPEnvironment environment) { this.appToken = appToken; }

		public void SetLogLevel(ADJPLogLevel logLevel) { }
	}

	public class ADJPVerificationInfo
	{
		public string Message { get; private set; }
		public int? StatusCode { get; private set; }
		public ADJPVerificationState? VerificationState { get; private set; }

		internal ADJPVerificationInfo(string message, int? statusCode, ADJPVerificationState state)
		{
			Message = message;
			StatusCode = statusCode;
			VerificationState = state;
		}
	}

	public static class AdjustPurchase
	{
		private static ADJPConfig config;

		public static void Init(ADJPConfig adjpConfig)
		{
			config = adjpConfig;
			Debug.Log("AdjustPurchase: started for " + config.appToken);
		}

		public static void VerifyPurchaseAndroid(string itemSku, string itemToken, string developerPayload,
			Action<ADJPVerificationInfo> verificationInfoCallback, string sceneName = "AdjustPurchase")
		{
			Debug.Log("AdjustPurchase: " + itemSku + " not verified");
			verificationInfoCallback(new ADJPVerificationInfo("no verification service", null, ADJPVerificationState.ADJPVerificationStateNotVerified));
		}
	}
}
