// Stand-in for the Unity engine's WWW download, handed on to System.Net.Http. The frame that first
// asks whether it is done waits for the answer (at most ten seconds), so runs are repeatable.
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
			request = client.GetStringAsync(url);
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
