using MobileGameFramework.Ads;
using System;
using UnityEngine;

public class AppLovinHelper : MonoBehaviour
{
    public Action interstitialAdClosed;
    public Action interstitialAdLoadFailed;
    public Action videoAdClosed;
    public Action videoAdLoadFailed;

    private float secCounterVideo;
    private float secCounterInterstitial;
    private bool interstitialLoadFailed;
    private bool videoLoadFailed;

    void Start()
    {
        secCounterVideo = 0;
        secCounterInterstitial = 0;

        DontDestroyOnLoad(this.gameObject);
    }

    void onAppLovinEventReceived(string ev)
    {
        if (ev.Contains("DISPLAYEDINTER"))
        {
        }
        else if (ev.Contains("HIDDENINTER"))
        {
            if (interstitialAdClosed != null)
            {
                interstitialAdClosed();
            }
        }
        else if (ev.Contains("LOADEDINTER"))
        {
            interstitialLoadFailed = false;
        }
        else if (string.Equals(ev, "LOADINTERFAILED"))
        {
            Debug.Log("FAILED INTERSTITIAL");

            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                interstitialLoadFailed = true;    
            }
            
            if (interstitialAdLoadFailed != null)
            {
                interstitialAdLoadFailed();
            }
        }


        if (ev.Contains("REWARDAPPROVEDINFO"))
        {
            Debug.Log("REWARD");
        }
        else if (ev.Contains("LOADEDREWARDED"))
        {
            videoLoadFailed = false;
        }
        else if (ev.Contains("LOADREWARDEDFAILED"))
        {
            Debug.Log("FAILED VIDEO");

            if(Application.internetReachability != NetworkReachability.NotReachable)
            {
                videoLoadFailed = true;
            }
            
            if (videoAdLoadFailed != null)
            {
                videoAdLoadFailed();
            }
        }
        else if (ev.Contains("HIDDENREWARDED"))
        {
            Debug.Log("CLOSED");
            if (videoAdClosed != null)
            {
                videoAdClosed();
            }
        }
    }

    void Update()
    {
        if (interstitialLoadFailed)
        {
            secCounterInterstitial += Time.deltaTime;

            if (secCounterInterstitial >= 5)
            {
                secCounterInterstitial = 0;
                interstitialLoadFailed = false;
                AppLovin.PreloadInterstitial(null);
            }
        }

        if (videoLoadFailed)
        {
            secCounterVideo += Time.deltaTime;

            if (secCounterVideo >= 5)
            {
                secCounterVideo = 0;
                videoLoadFailed = false;
                AppLovin.LoadRewardedInterstitial(null);
            }
        }
    }
}
