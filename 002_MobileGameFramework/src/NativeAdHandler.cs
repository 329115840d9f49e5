/*
 * Keeps one native ad holder across scenes, storing the last loaded native ad and reloading on a
 * countdown. The load handler stores the ad and sets a ready flag; callers check IsNativeAdReady,
 * take the ad with GetNativeAdToShow and then call NativeAdDisplayed, which clears the flag and
 * schedules the next load one second later. A failed load schedules a retry ten seconds later.
 */
using GoogleMobileAds.Api;
using UnityEngine;

public class NativeAdHandler : MonoBehaviour
{
    private UnifiedNativeAd nativeAd;
    private bool nativeAdLoaded;
    private AdLoader adLoader;
    private float retryTimer;

    #region Singletion

    private static NativeAdHandler _instance { get; set; }

    public static NativeAdHandler instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(NativeAdHandler)) as NativeAdHandler;
            }
            return _instance;
        }
    }

    #endregion

    #region Unity Functions

    /// <summary>
    /// The claim runs in Start rather than Awake, so a duplicate is destroyed only after its Awake;
    /// only the surviving instance initializes.
    /// </summary>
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
            Initialization();
        }
    }

    #endregion

    #region Public Functions

    public void Initialization() {
    }

    #endregion

    #region Private Functions

    private void HandleUnifiedNativeAdLoaded(object sender, UnifiedNativeAdEventArgs args)
    {
        Debug.Log("Native ad loaded!");
        nativeAd = args.nativeAd;
        nativeAdLoaded = true;
    }

    private void HandleNativeAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Native ad failed to load: " + args.Message);
        retryTimer = 10f;
    }

    public bool IsNativeAdReady()
    {
        return nativeAdLoaded;
    }

    public UnifiedNativeAd GetNativeAdToShow()
    {
        return nativeAd;
    }

    public void NativeAdDisplayed()
    {
        nativeAdLoaded = false;
        retryTimer = 1f;
    }

    private void LoadNextAd()
    {
        retryTimer = 0;
        adLoader.LoadAd(new AdRequest.Builder().Build());
    }

    /// <summary>
    /// A positive retryTimer means a load is scheduled; LoadNextAd resets it to zero, so each
    /// countdown triggers exactly one request.
    /// </summary>
    private void Update()
    {
        if (retryTimer > 0) {
            retryTimer -= Time.deltaTime;
            if (retryTimer <= 0) {
                LoadNextAd();
            }
        }
    }

    #endregion
}
