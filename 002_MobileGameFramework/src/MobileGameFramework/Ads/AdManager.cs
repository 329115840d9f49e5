using UnityEngine;
using System.Collections.Generic;
using MobileGameFramework.Ads;

namespace MobileGameFramework.Ads
{
	  public class AdManager
	  {
		    public delegate void AdEventHandler();
		    public event AdEventHandler OnInterstitialAdClosedEvent;
		    public event AdEventHandler OnUnskippableVideoAdFinishedEvent;
		    public event AdEventHandler OnUnskippableVideoAdAbortedEvent;
		    public event AdEventHandler OnUnskippableVideoAdOpenedEvent;

			private static readonly AdManager _instance = new AdManager ();

			public static AdManager instance {
				get { return _instance; }
			}

			private Dictionary<string, string> videoAdIDs;
			private Dictionary<string, string> interstitialAdIDs;
			private IUnskippableVideoAdHandler unskippableVideoHandler;
			private IInterstitialAdHandler interstitialAdHandler;
			private string unskippableVideoAdID;
			private string interstitialAdID;

		    public AdConfiguration configuration
		    {
		      	get;
		      	private set;
		    }

			private AdManager ()
			{
			}

			public void Init (AdConfiguration configuration)
			{
				this.configuration = configuration;

				videoAdIDs = new Dictionary<string, string> ();
				videoAdIDs.Add (CurrentPlatform.IOS, configuration.unskippableVideoAd.iOSID);
				videoAdIDs.Add (CurrentPlatform.ANDROID, configuration.unskippableVideoAd.androidID);
				videoAdIDs.Add (CurrentPlatform.FIREOS, configuration.unskippableVideoAd.kindleFireID);
				videoAdIDs.Add (CurrentPlatform.EDITOR, configuration.unskippableVideoAd.iOSID);

				interstitialAdIDs = new Dictionary<string, string> ();
				interstitialAdIDs.Add (CurrentPlatform.IOS, configuration.intersitialAd.iOSID);
				interstitialAdIDs.Add (CurrentPlatform.ANDROID, configuration.intersitialAd.androidID);
				interstitialAdIDs.Add (CurrentPlatform.FIREOS, configuration.intersitialAd.kindleFireID);
				interstitialAdIDs.Add (CurrentPlatform.EDITOR, configuration.intersitialAd.iOSID);

				unskippableVideoAdID = videoAdIDs [CurrentPlatform.instance.platform];
				interstitialAdID = interstitialAdIDs [CurrentPlatform.instance.platform];
			}

			public void InitAdNetworks ()
			{
				if (CurrentPlatform.instance.platform == CurrentPlatform.FIREOS) {
					if (PrivacyConsentHandler.instance.GetSavedUserConsentState () == PrivacyConsentHandler.UserConsentStates.ConsentGivenYes
						|| PrivacyConsentHandler.instance.GetSavedUserConsentState () == PrivacyConsentHandler.UserConsentStates.NotNeeded
						|| PrivacyConsentHandler.instance.GetSavedUserConsentState () == PrivacyConsentHandler.UserConsentStates.UnknownCountry) {
						AppLovin.SetHasUserConsent ("true");
					} else {
						AppLovin.SetHasUserConsent ("false");
					}

					AppLovin.SetSdkKey ("YOUR_APPLOVIN_SDK_KEY");
					AppLovin.InitializeSdk ();
					AppLovin.SetUnityAdListener ("AppLovinHelper");

					unskippableVideoHandler = new UnskippableVideoAdHandlerAppLovin ();
					interstitialAdHandler = new InterstitialAdHandlerAppLovin ();
				} else {
					if (PlayerPrefs.GetString (PlayerPrefsKeys.UserCountryCode).Equals ("CN")) {
						unskippableVideoHandler = new UnskippableVideoAdHandlerToutiao ();
						interstitialAdHandler = new InterstitialAdHandlerToutiao ();
					} else {
						unskippableVideoHandler = new UnskippableVideoAdHandlerSupersonic ();
						interstitialAdHandler = new InterstitialAdHandlerSupersonic ();
					}
				}

				unskippableVideoHandler.Init (unskippableVideoAdID);
				interstitialAdHandler.Init (interstitialAdID);
			}

			public void ShowInterstitialAd ()
			{
				if (interstitialAdID == string.Empty) {
					throw new MissingValueInConfigurationException ("interstitialAdID not found in AdConfiguration");
				}

				interstitialAdHandler.ShowAd (OnInterstitialAdClosed);
			}

		    public void CheckIfInterstitialNeedsReload()
		    {
		        if (interstitialAdID == string.Empty)
		        {
		            throw new MissingValueInConfigurationException("interstitialAdID not found in AdConfiguration");
		        }

		        interstitialAdHandler.CheckIfInterstitialNeedsReload();
		    }

		    public void ShowUnskippableVideoAd ()
			{
				if (unskippableVideoAdID == string.Empty) {
					throw new MissingValueInConfigurationException ("unskippableVideoAdID not found in AdConfiguration");
				}

				unskippableVideoHandler.ShowAd (OnUnskippableVideoAdClosed);
			}

			public bool IsInterstitialAdReady ()
			{
				if (interstitialAdID == string.Empty) {
					throw new MissingValueInConfigurationException ("interstitialAdID not found in AdConfiguration");
				}

				if (interstitialAdHandler == null) {
					return false;
				}

				return interstitialAdHandler.IsReady ();
			}

			public bool IsUnskippableVideoAdReady ()
			{
				if (unskippableVideoAdID == string.Empty) {
					throw new MissingValueInConfigurationException ("unskippableVideoAdID not found in AdConfiguration");
				}

				if (unskippableVideoHandler == null) {
					return false;
				}

				return unskippableVideoHandler.IsReady ();
			}

			private void OnInterstitialAdClosed ()
			{
				if (OnInterstitialAdClosedEvent != null) {
					OnInterstitialAdClosedEvent ();
				}
			}

			private void OnUnskippableVideoAdClosed (bool finished)
			{
				if (finished) {
					if (OnUnskippableVideoAdFinishedEvent != null) {
						OnUnskippableVideoAdFinishedEvent ();
					}
				} else {
					if (OnUnskippableVideoAdAbortedEvent != null) {
						OnUnskippableVideoAdAbortedEvent ();
					}
				}
			}

			public void OnUnskippableVideoAdOpened ()
			{
				if (OnUnskippableVideoAdOpenedEvent != null) {
					OnUnskippableVideoAdOpenedEvent ();
				}
			}
	  }
}
