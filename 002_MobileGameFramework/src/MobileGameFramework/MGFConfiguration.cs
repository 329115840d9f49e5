/*
 * Scene component that starts the framework once per run. The first Awake applies the Amazon
 * platform override, starts GameCircle on FireOS or removes its manager object elsewhere, and then
 * initializes each enabled subsystem with its sibling configuration component. RequireComponent
 * keeps all six configuration components on the same object, so the GetComponent calls find them.
 * A static flag makes later instances, such as one in a reloaded scene, skip all of this.
 */
using UnityEngine;
using MobileGameFramework.Purchase;
using MobileGameFramework.Leaderboards;
using MobileGameFramework.Achievements;
using MobileGameFramework.Ads;
using MobileGameFramework.PlatformString;
using MobileGameFramework.Analytics;

namespace MobileGameFramework
{
    [RequireComponent(typeof(PurchaseConfiguration))]
    [RequireComponent(typeof(LeaderboardConfiguration))]
    [RequireComponent(typeof(AchievementConfiguration))]
    [RequireComponent(typeof(AdConfiguration))]
    [RequireComponent(typeof(PlatformStringConfiguration))]
    [RequireComponent(typeof(AnalyticsConfiguration))]
    public class MGFConfiguration : MonoBehaviour
    {
        [Header ("Services")]
		public bool IAP = false;
		public bool CloudSave = false;
		public bool Achievements = false;
		public bool Leaderboards = false;
		public bool Ads = false;
		public bool Sharing = false;
        public bool Notifications = false;
        public bool Analytics = false;

		[Header ("Android")]
		public bool isAmazon = false;

		/// <summary>
		/// Static, so it is shared by every instance and scene load; once set, nothing in this
		/// class resets it.
		/// </summary>
		private static bool isInitialised = false;
		private static bool startedWithoutInternetConnection = false;
	
		void Awake()
		{
			if (isInitialised == true)
			{
                return;
			}

			Init();

			// Connectivity is sampled once, after Init, and only on the first Awake.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				startedWithoutInternetConnection = true;
			}
		}

		private void Init()
		{
			isInitialised = true;

			// Must come before everything below, because the FireOS check and every manager's Init
			// read the platform.
			if (isAmazon == true)
			{
				CurrentPlatform.instance.SetPlatformToAmazon();
			}

			if (CurrentPlatform.instance.platform == CurrentPlatform.FIREOS)
			{
				if (CloudSave == true || Achievements == true || Leaderboards == true)
				{
					AGSClient.Init(Leaderboards, Achievements, CloudSave);
				}
			}
            else
            {
                // On non-FireOS platforms the GameCircle manager object is removed from the scene.
                Destroy(GameObject.Find("AmazonGameCircleManager"));
            }

            // Platform strings are initialized whatever the service flags say.
            InitPlatformString();
			if (IAP == true)
			{
				InitPurchasing();
			}
			// Achievements start before leaderboards; the leaderboard handlers authenticate on
			// their own only when the Achievements flag passed to them is false.
			if (Achievements == true)
			{
				InitAchievements();
			}
			if (Leaderboards == true)
			{
				InitLeaderboards();
			}
			if (Ads == true)
			{
				InitAds();
			}
			if (Notifications == true)
			{
				InitNotifications();
			}
			if (Analytics == true)
			{
				InitAnalytics();
			}
		}

		void Update ()
		{
			if (startedWithoutInternetConnection == true)
			{
			}
		}
		
		#region Start SubSystems
		
		void InitPlatformString()
		{
			PlatformStringManager.instance.Init(GetComponent<PlatformStringConfiguration>());
		}
		
		void InitPurchasing()
		{
            MGF.purchase.Init(GetComponent<PurchaseConfiguration>());
		}
		
		public void InitAchievements()
		{
            MGF.achievements.Init(GetComponent<AchievementConfiguration>());
        }
		
		void InitLeaderboards()
		{
            MGF.leaderboards.Init(GetComponent<LeaderboardConfiguration>(), Achievements);
        }
		
		void InitAds()
		{
			// The ads helper prefab is instantiated and stored on the configuration before
			// MGF.ads.Init receives that configuration.
			GetComponent<AdConfiguration>().facebookAdsHelperGO = Instantiate(GetComponent<AdConfiguration>().facebookAdsHelper);
            MGF.ads.Init(GetComponent<AdConfiguration>());
        }

		void InitNotifications()
		{
            MGF.notifications.Init();
        }

        void InitAnalytics()
        {
            // The provider's SDK object is instantiated before MGF.analytics.Init; other providers
            // instantiate nothing here.
            if(GetComponent<AnalyticsConfiguration>().serviceProvider == AnalyticsProvider.ServiceProvider.GameAnalytics)
            {
                Instantiate(GetComponent<AnalyticsConfiguration>().gameAnalyticsObject);
            }
            else if(GetComponent<AnalyticsConfiguration>().serviceProvider == AnalyticsProvider.ServiceProvider.Adjust)
            {
                Instantiate(GetComponent<AnalyticsConfiguration>().adjustObject);
            }

            MGF.analytics.Init(GetComponent<AnalyticsConfiguration>());
        }
		
		#endregion
	}
}
