// Stand-in for the Unity engine's WWW download, handed on to System.Net.Http. The request goes to the
// host (and port, as host:port) that the setting STANDIN_WWW_HOST names (this machine unless set), not
// to the server the code names. The frame that first asks whether it is done waits for the answer (at most ten seconds).
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task<string> request;

		public WWW(string url)
		{
			var host = (Environment.GetEnvironmentVariable("STANDIN_WWW_HOST") ?? "localhost").Split(':');
			var address = new UriBuilder(url) { Host = host[0] };
			if (host.Length > 1) address.Port = int.Parse(host[1]);
			request = client.GetStringAsync(address.Uri);
		}

		public override bool keepWaiting
		{
			get
			{
				try { request.Wait(TimeSpan.FromSeconds(10)); } catch (AggregateException) { }
				return false;
			}
		}

		public string text => request.IsCompletedSuccessfully ? request.Result : null;
		public string error => request.IsCompletedSuccessfully ? null : request.IsCompleted ? request.Exception?.GetBaseException().Message : "timed out";
	}
}
