// Stand-in for the RateBox rating-prompt plugin (PaperPlaneTools.RateBox): the iOS review prompt
// exists only on iOS, and the game runs here as on Android. (AlertAndroidOptions is the game's own.)
using UnityEngine;

namespace PaperPlaneTools
{
	public class RateBox
	{
		private static readonly RateBox instance = new RateBox();

		public static RateBox Instance { get { return instance; } }

		public bool IsIOSReviewAvailable()
		{
			return Application.platform == RuntimePlatform.IPhonePlayer;
		}

		public void ShowIOSReview()
		{
			Debug.Log("RateBox: iOS review prompt");
		}
	}
}
