// Stand-in for the Facebook SDK for Unity (Facebook.Unity): the SDK initialises, but no Facebook
// service is reachable here, so nobody is logged in, a login fails, and Graph API calls and app
// requests answer with a plain 'no service' error.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET }

	public interface IResult
	{
		string Error { get; }
		IDictionary<string, object> ResultDictionary { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult { }

	public interface IGraphResult : IResult
	{
		Texture2D Texture { get; }
	}

	public interface IAppRequestResult : IResult
	{
		IEnumerable<string> To { get; }
	}

	public class AccessToken
	{
		public string TokenString { get; private set; }

		/// <summary>Null while nobody is logged in.</summary>
		public static AccessToken CurrentAccessToken { get; private set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
				onInitComplete();
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Debug.Log("Facebook: login failed, no service");
			if (callback != null)
				callback(new NoServiceResult());
		}

		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null)
		{
			if (callback != null)
				callback(new NoServiceResult());
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null,
			int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			if (callback != null)
				callback(new NoServiceResult());
		}

		private class NoServiceResult : ILoginResult, IGraphResult, IAppRequestResult
		{
			public string Error { get { return "no service: Facebook cannot be reached"; } }
			public IDictionary<string, object> ResultDictionary { get { return new Dictionary<string, object>(); } }
			public bool Cancelled { get { return false; } }
			public Texture2D Texture { get { return null; } }
			public IEnumerable<string> To { get { return null; } }
		}
	}
}
