// Stand-in for the PlayFab client SDK (PlayFab, PlayFab.ClientModels): no PlayFab service is
// reachable here, so every request calls its error callback with a plain 'no service' error.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;

namespace PlayFab
{
	public class PlayFabError
	{
		public string ErrorMessage { get; private set; }

		internal PlayFabError(string errorMessage) { ErrorMessage = errorMessage; }

		public string GenerateErrorReport() { return ErrorMessage; }
	}

	public static class PlayFabClientAPI
	{
		public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			NoService(errorCallback);
		}

		public static void GetTime(GetTimeRequest request, Action<GetTimeResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			NoService(errorCallback);
		}

		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			NoService(errorCallback);
		}

		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			NoService(errorCallback);
		}

		public static void ValidateGooglePlayPurchase(ValidateGooglePlayPurchaseRequest request,
			Action<ValidateGooglePlayPurchaseResult> resultCallback, Action<PlayFabError> errorCallback)
		{
			NoService(errorCallback);
		}

		private static void NoService(Action<PlayFabError> errorCallback)
		{
			if (errorCallback != null)
				errorCallback(new PlayFabError("no service: PlayFab cannot be reached"));
		}
	}
}

namespace PlayFab.ClientModels
{
	public class LoginWithFacebookRequest
	{
		public string AccessToken;
		public bool? CreateAccount;
	}

	public class LoginResult { }

	public class GetTimeRequest { }

	public class GetTimeResult
	{
		public DateTime Time;
	}

	public class UserDataRecord
	{
		public string Value;
	}

	public class GetUserDataRequest { }

	public class GetUserDataResult
	{
		public Dictionary<string, UserDataRecord> Data;
	}

	public class UpdateUserDataRequest
	{
		public Dictionary<string, string> Data;
	}

	public class UpdateUserDataResult { }

	public class ValidateGooglePlayPurchaseRequest
	{
		public string CurrencyCode;
		public uint? PurchasePrice;
		public string ReceiptJson;
		public string Signature;
	}

	public class ValidateGooglePlayPurchaseResult { }
}
