using UnityEngine;
using Facebook.Unity;
using System.Collections;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using com.adjust.sdk;

public class StartScreen : MonoBehaviour
{
	public static int levelsPerTrack = 18;
	public static int tracksPerMapPart = 10;

	public GameObject coinPrefab;
	public Fader fader;

	private GameObject splashImage;
	private bool startButtonPressed;
	public static bool fromLevelSelection;
	private bool backButtonIsUp;
	float timeCounter;
	public GameObject startButton;
	public GameObject facebookSyncHolder;
	public GameObject facebookTextbubble;
	public GameObject playerDataLoader;

	public string[] MapSceneNames;
	
	bool waitingForPlayerData;
	bool waitForInternetConnection;

    void Awake()
    {
        IronSource.Agent.setAdaptersDebug (false);
		#if UNITY_IOS || UNITY_ANDROID
		string appToken = "YOUR_ADJUST_APP_TOKEN";
		AdjustEnvironment environment = AdjustEnvironment.Sandbox;
		//NOTE: Switch to ADJPEnvironment.Sandbox for testing
		com.adjust.sdk.purchase.ADJPEnvironment purchaseEnv = com.adjust.sdk.purchase.ADJPEnvironment.Sandbox;
		environment = AdjustEnvironment.Production;
		purchaseEnv = com.adjust.sdk.purchase.ADJPEnvironment.Production;

		AdjustConfig config = new AdjustConfig (appToken, environment, false);
		config.setLogLevel (AdjustLogLevel.Info);
		config.setEventBufferingEnabled (true);
		config.setSendInBackground (false);
		config.setLaunchDeferredDeeplink (true);
		config.setLogDelegate(msg => Debug.Log(msg));

		Adjust.start (config);
		
		com.adjust.sdk.purchase.ADJPConfig purchaseConfig = new com.adjust.sdk.purchase.ADJPConfig (appToken, purchaseEnv);
		purchaseConfig.SetLogLevel (com.adjust.sdk.purchase.ADJPLogLevel.Info);
		com.adjust.sdk.purchase.AdjustPurchase.Init (purchaseConfig);
		#endif

        Application.targetFrameRate = 60;
		if (!UserData.isInitialized)
		{
            UserData.Init();
        }
    }

    // Use this for initialization
    void Start () {

		if (!fromLevelSelection)
		{
			CMPlaySDKUtils.Initialize();
			string LanguageCode = "en"; 
			CMPlaySDKUtils.Instance.PullCloudConfigData(LanguageCode);
			CMPlaySDKUtils.Instance.SetUnityInit(true);            
			InitAppsFlyer();
		}

		waitingForPlayerData = true;
		UpdateSoundSettings();

		startButton.SetActive(false);
		playerDataLoader.SetActive(true);
		facebookSyncHolder.SetActive(false);

		if (PlayerPrefs.GetInt(PlayerPrefsKeys.NumberOfStarts2_0) == 1)
		{
			PlayFabHandler.instance.isFirstStart = true;
		}
		else
		{
			PlayFabHandler.instance.isFirstStart = false;
		}

		if (!fromLevelSelection)
		{
			fader.fadeInInstantly = true;
			SoundManager.instance.LoopSound(SoundManager.snd_menu_music);
		}
		else
		{
			fader.fadeInInstantly = false;
		}

		fader.gameObject.SetActive(true);
		LevelSelection.fromStartScreen = true;
		GameCore.levelID = -1;
    }

	public void OpenCoinShopGlobal()
	{
	}

	public void UpdateCoins()
	{
	}

	public void UpdateWildcards()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		timeCounter += Time.deltaTime;
		if (Input.GetKeyDown(KeyCode.Escape) && timeCounter > 0.5f)
		{
			if(!GlobalStoreHandler.instance.mainShop.gameObject.activeSelf)
			{
				AndroidJavaClass activityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject activityObject = activityClass.GetStatic<AndroidJavaObject>("currentActivity");
				activityObject.Call<bool>("moveTaskToBack", true);
			}
		}

		if (UserData.dataLoaded && waitingForPlayerData && !ObbAndPermissionCheck.obbFileNotAvailable)
		{
			PlayerDataLoaded();
		}
		else if(!UserData.dataLoaded && !waitingForPlayerData)
		{
			waitingForPlayerData = true;
			startButton.SetActive(false);
			playerDataLoader.SetActive(true);
		}

		if(waitForInternetConnection && Application.internetReachability != NetworkReachability.NotReachable && !ObbAndPermissionCheck.obbFileNotAvailable)
		{
			PlayerDataLoaded();
		}
	}

	void PlayerDataLoaded()
	{
		waitingForPlayerData = false;
		startButton.SetActive(true);
		playerDataLoader.SetActive(false);

		if (Application.internetReachability == NetworkReachability.NotReachable)
		{
			waitForInternetConnection = true;
		}
		else
		{
			waitForInternetConnection = false;
		}

		if (PlayFabHandler.instance != null && PlayFabHandler.instance.isLoggedIn || waitForInternetConnection)
		{
			facebookSyncHolder.SetActive(false);
		}
		else
		{
			facebookSyncHolder.SetActive(true);
			if (PlayerPrefs.GetInt(PlayerPrefsKeys.UserGotLoginCoins) == 1)
			{
				facebookTextbubble.SetActive(false);
			}
			else
			{
				facebookTextbubble.SetActive(true);
			}
		}
	}

	public void StartButtonPressed()
	{
		if (!startButtonPressed)
		{
			PlayFabHandler.instance.isFirstStart = false;

			startButtonPressed = true;
			SoundManager.instance.PlaySound(SoundManager.snd_button1);

			if(ChallengeHandler.instance == null)
				new ChallengeHandler();

			int testLevelId = PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot);

			if(testLevelId > ChallengeHandler.bonusIDOffset)
            {
				testLevelId -= ChallengeHandler.bonusIDOffset;
            }

			int testTracksIndex = (testLevelId - 1) / (levelsPerTrack * tracksPerMapPart);

			if(testTracksIndex >= ChallengeHandler.bonusIDOffset)
            {
				testTracksIndex = 2;
            }

			fader.FadeIn(0.5f, MapSceneNames[testTracksIndex], true);

			if (!PlayFabHandler.instance.isLoggedIn)
				PlayerPrefs.SetString(PlayerPrefsKeys.SaveDate, DateTime.Now.ToString());
		}
	}

	private void UpdateSoundSettings() {
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn) == 1) {
			SoundManager.instance.ChangeVolumeAll(1);
		} else {
			SoundManager.instance.ChangeVolumeAll(0);
		}
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1) {
			SoundManager.instance.ChangeVolumeAmbiantSound(1);
		} else {
			SoundManager.instance.ChangeVolumeAmbiantSound(0);
		}
	}

	public void FacebookLoginButtonPressed()
	{
		PlayFabHandler.instance.LoginWithFacebook(FBLoginCallback, false);
	}

	private void FBLoginCallback(bool success)
	{
		float delay = 0f;
		if (success)
		{
			if (PlayerPrefs.GetInt(PlayerPrefsKeys.UserGotLoginCoins) != 1)
			{
				delay = 1.3f;
				UserData.AddCoins(CoinAmounts.rewardFbInvite);
				UserData.SavePlayerProgress();
				SoundManager.instance.PlaySound(SoundManager.snd_coins);
				PlayerPrefs.SetInt(PlayerPrefsKeys.UserGotLoginCoins, 1);
				for (int i = 0; i < 10; i++)
				{
					GameObject coin = Instantiate(coinPrefab, facebookSyncHolder.transform.Find("FacebookButton").position, Quaternion.identity, facebookSyncHolder.transform.Find("FacebookButton"));
				}
			}
			StartCoroutine(HideFacebookButtonWithDelay(delay));
		}
	}

	IEnumerator HideFacebookButtonWithDelay(float delay)
	{
		yield return new WaitForSeconds(delay);
		facebookSyncHolder.SetActive(false);
	}

	private void InitAppsFlyer()
    {
        AppsFlyer.setAppsFlyerKey("YOUR_APPSFLYER_DEV_KEY");
        AppsFlyer.setCollectIMEI(false);
        AppsFlyer.setCollectAndroidID(false);
        #if UNITY_IOS
            AppsFlyer.setAppID("YOUR_APP_ID");
        #elif UNITY_ANDROID
            AppsFlyer.setAppID("YOUR_APP_ID");
        #endif
        AppsFlyer.init("YOUR_APPSFLYER_DEV_KEY","AppsFlyerTrackerCallbacks");
    }
}
