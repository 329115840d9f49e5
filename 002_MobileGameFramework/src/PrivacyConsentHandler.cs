/*
 * Decides on each launch whether ad and analytics tracking may run, then starts the ad networks.
 * Start keeps one persistent instance, hides the consent popup and either checks at once or lets
 * Update poll until the device is online. CheckConsent reads the stored state from PlayerPrefs.
 * States that are not yet settled trigger an IP lookup, which RequestFinished turns into
 * NotNeeded, UnknownCountry or the consent popup. Settled states go straight to ConsentReceived,
 * which applies the state to ironSource, GameAnalytics and AppsFlyer and, on its first run only,
 * sets the language and initializes ads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PrivacyConsentHandler : MonoBehaviour
{
    /// <summary>
    /// Stored in PlayerPrefs by member name rather than number, so renaming a member makes an
    /// already stored value fail Enum.Parse in GetSavedUserConsentState, while reordering members
    /// is harmless.
    /// </summary>
    public enum UserConsentStates { NotAsked, NotNeeded, ConsentGivenNo, ConsentGivenYes, UnknownCountry}

    private static PrivacyConsentHandler _instance { get; set; }

    public static PrivacyConsentHandler instance
    {
        get
        {
            // The getter can fill this lazily through FindObjectOfType before any Start runs, so
            // Start's duplicate check compares against whichever instance was found first.
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(PrivacyConsentHandler)) as PrivacyConsentHandler;
            }

            return _instance;
        }
    }

    public ConsentPopup consentPopup;
    /// <summary>
    /// Set true by an EU lookup result or by any stored ConsentGivenYes or ConsentGivenNo state; it
    /// is set back to false only on the NotNeeded path of CheckConsent.
    /// </summary>
    public bool userWithinEU { get; private set; }

    /// <summary>
    /// Set by Start when offline so that Update runs CheckConsent exactly once, on the first frame
    /// the device reports any reachability.
    /// </summary>
    private bool waitForInternetConnection;
    /// <summary>
    /// Guards SetLanguage and InitAdNetworks so they run once per session, even though
    /// ConsentReceived can run again and gameAnalyticsInitialized likewise limits Initialize to one
    /// call.
    /// </summary>
    private bool adNetworkInitialized;
    private bool gameAnalyticsInitialized;

    private string playerPrefKey = "PrivacyConsentGiven";
    
    private void Start()
    {
        if (!_instance)
        {
            _instance = this;
        }

        if (_instance && _instance != this)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);

            consentPopup.Hide();

            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                waitForInternetConnection = true;
            }
            else
            {
                CheckConsent();
            }
        }
    }

    void Update()
    {
        if (waitForInternetConnection && Application.internetReachability != NetworkReachability.NotReachable)
        {
            waitForInternetConnection = false;
            CheckConsent();
        }
    }

    void CheckConsent()
    {
        // NotAsked and UnknownCountry both mean the region is still unsettled, so a lookup that
        // failed on one launch is retried on the next.
        if (GetSavedUserConsentState() == UserConsentStates.NotAsked || GetSavedUserConsentState() == UserConsentStates.UnknownCountry)
        {
            StartCoroutine(RequestLocationData());
        }
        else
        {
            // A settled consent state with no stored country code only needs the lookup for the
            // country, not a new consent decision.
            if (PlayerPrefs.GetString(PlayerPrefsKeys.UserCountryCode) == string.Empty)
            {
                StartCoroutine(RequestLocationDataForLanguageSettings());
            }
            else
            {
                if (GetSavedUserConsentState() == UserConsentStates.NotNeeded)
                {
                    userWithinEU = false;
                }
                else
                {
                    userWithinEU = true;
                }

                ConsentReceived();
            }
        }
    }

    public void ShowConsentPopup()
    {
        consentPopup.Show(GetSavedUserConsentState() != UserConsentStates.NotAsked);
    }

    IEnumerator RequestLocationData()
    {
        string url = "http://api.ipstack.com/check?access_key=YOUR_IPSTACK_ACCESS_KEY&output=json";

        WWW www = new WWW(url);
        yield return www;

        LocationData locationData = null;
        if (www.error == null && www.text != null)
        {
            locationData = JsonUtility.FromJson<LocationData>(www.text);
        }
        else
        {
            Debug.Log("WWW error: " + www.error);
        }

        RequestFinished(locationData);
    }

    void RequestFinished(LocationData locationData)
    {
        if (locationData == null)
        {
            SaveUserConsentState(UserConsentStates.UnknownCountry);
            ConsentReceived();
            return;
        }

        SetCountryCode(locationData.country_code);

        if (locationData.location.is_eu)
        {
            userWithinEU = true;
        }

        // EU users get the popup and nothing is saved here; this path does not call
        // ConsentReceived, so ads start only when the public ConsentReceived is called from
        // outside this class.
        if (userWithinEU)
        {
            ShowConsentPopup();
        }
        else
        {
            SaveUserConsentState(UserConsentStates.NotNeeded);
            ConsentReceived();
        }
    }

    public void ConsentReceived()
    {
        Debug.Log("Consent Received: " + MobileGameFramework.CurrentPlatform.instance.platform);
        // NotNeeded, ConsentGivenYes and UnknownCountry enable tracking; NotAsked and
        // ConsentGivenNo fall through to the else branch and disable it.
        if (GetSavedUserConsentState() == UserConsentStates.NotNeeded || GetSavedUserConsentState() == UserConsentStates.ConsentGivenYes || GetSavedUserConsentState() == UserConsentStates.UnknownCountry)
        {
            if (MobileGameFramework.CurrentPlatform.instance.platform == MobileGameFramework.CurrentPlatform.FIREOS)
            {

            }
            else
            {
                if(!PlayerPrefs.GetString(PlayerPrefsKeys.UserCountryCode).Equals("CN"))
                    IronSource.Agent.setConsent(true);
            }

            if (!gameAnalyticsInitialized)
            {
                gameAnalyticsInitialized = true;
                GameAnalyticsSDK.GameAnalytics.Initialize();
            }

            // stopTracking(false) is sent only for an explicit yes or an unknown region; for
            // NotNeeded, AppsFlyer is left untouched.
            if (GetSavedUserConsentState() != UserConsentStates.NotNeeded)
            {
                AppsFlyer.stopTracking(false);
            }
        }
        else
        {
            if (MobileGameFramework.CurrentPlatform.instance.platform == MobileGameFramework.CurrentPlatform.FIREOS)
            {

            }
            else
            {
                if (!PlayerPrefs.GetString(PlayerPrefsKeys.UserCountryCode).Equals("CN"))
                    IronSource.Agent.setConsent(false);
            }
            AppsFlyer.stopTracking(true);
        }

        // Reached from both branches, so ads initialize even when consent is refused, after the
        // stored state has already been pushed to the SDKs above.
        if (!adNetworkInitialized)
        {
            adNetworkInitialized = true;
            SetLanguage();
            MGF.ads.InitAdNetworks();
        }
    }

    public void SaveUserConsentState(UserConsentStates state)
    {
        PlayerPrefs.SetString(playerPrefKey, state.ToString());
    }

    public UserConsentStates GetSavedUserConsentState()
    {
        // An empty value means nothing was stored yet, so NotAsked is written first and Enum.Parse
        // always receives a member name.
        if (PlayerPrefs.GetString(playerPrefKey) == string.Empty)
        {
            SaveUserConsentState(UserConsentStates.NotAsked);
        }

        return (UserConsentStates)Enum.Parse(typeof(UserConsentStates), PlayerPrefs.GetString(playerPrefKey));
    }

    IEnumerator RequestLocationDataForLanguageSettings()
    {
        Debug.Log("RequestLocationDataForLanguageSettings!");
        string url = "http://api.ipstack.com/check?access_key=YOUR_IPSTACK_ACCESS_KEY&output=json";

        WWW www = new WWW(url);
        yield return www;

        LocationData locationData = null;
        if (www.error == null && www.text != null)
        {
            locationData = JsonUtility.FromJson<LocationData>(www.text);
        }
        else
        {
            Debug.Log("WWW error: " + www.error);
        }

        // Unlike RequestLocationData, a failed lookup here saves nothing, so the country request
        // repeats on the next launch; consent is applied either way.
        if (locationData != null)
        {
            SetCountryCode(locationData.country_code);
            ConsentReceived();
        }
        else
        {
            ConsentReceived();
        }
    }

    void SetCountryCode(string code)
    {
        PlayerPrefs.SetString(PlayerPrefsKeys.UserCountryCode, code);
        SetLanguage();
    }

    void SetLanguage()
    {
        if (PlayerPrefs.GetString(PlayerPrefsKeys.UserCountryCode).Equals("CN"))
        {
            I2.Loc.LocalizationManager.CurrentLanguage = "Chinese";
        }
        else
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
    }


    /// <summary>
    /// JsonUtility fills these classes by matching public field names to the keys of the lookup
    /// response; this class reads only country_code and location.is_eu.
    /// </summary>
    [System.Serializable]
    public class LocationData
    {
        public string ip;
        public string type;
        public string continent_code;
        public string continent_name;
        public string country_code;
        public string country_name;
        public string region_code;
        public string region_name;
        public string city;
        public string zip;
        public double latitude;
        public double longitude;
        public Location location;
    }

    [System.Serializable]
    public class Location
    {
        public int geoname_id;
        public string capital;
        public List<Language> languages;
        public string country_flag;
        public string country_flag_emoji;
        public string country_flag_emoji_unicode;
        public string calling_code;
        public bool is_eu;
    }

    [System.Serializable]
    public class Language
    {
        public string code;
        public string name;
        public string native;
    }
}
