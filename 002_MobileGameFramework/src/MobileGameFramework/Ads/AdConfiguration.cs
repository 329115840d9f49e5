using UnityEngine;

namespace MobileGameFramework.Ads
{
	public class AdConfiguration : MonoBehaviour
	{
		public AdConfigurationData intersitialAd;
		public AdConfigurationData unskippableVideoAd;

	  [Header("Don't change this:")]
	  public GameObject scriptUpdater;
	  public GameObject supersonicHelper;
	  public GameObject facebookAdsHelper;
	  public GameObject facebookAdsHelperGO { get; set; }
	}

	[System.Serializable]
	public class AdConfigurationData
	{
		public string iOSID;
		public string androidID;
		public string kindleFireID;
	}
}
