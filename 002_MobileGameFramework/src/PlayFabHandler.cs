/*
 * The player's cloud side. It lives across scenes; at start it loads the player's progress from
 * PlayerPrefs (the start screen waits for that) and, if the player signed in before, signs in again
 * without asking. Sign-in goes through Facebook to PlayFab; once signed in it fetches the server's
 * time, the player's Facebook name and picture, and the progress saved in the cloud, which replaces
 * the local one on a first start or when it holds more stars. The server's time is kept as an
 * offset to the device clock, so GetRealTime answers from the device clock with the saved offset
 * when the server does not. SaveDataToCloud uploads the progress while signed in.
 */
using System;
using System.Collections.Generic;
using Facebook.Unity;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

public class PlayFabHandler : MonoBehaviour
{
	private const string cloudDataKey = "PlayerProgress";

	private static string[] cloudStringKeys = new string[] { PlayerPrefsKeys.StarsForEachModule, PlayerPrefsKeys.MedalsForEachLevel, PlayerPrefsKeys.FinishedModules, PlayerPrefsKeys.UnlockedModules, PlayerPrefsKeys.FinishedChallenges, PlayerPrefsKeys.CollectedCoinCards, PlayerPrefsKeys.CollectedWildCards, PlayerPrefsKeys.CollectedSprintCards, PlayerPrefsKeys.RetryData, PlayerPrefsKeys.ContinueRetryModules, PlayerPrefsKeys.GotPurseForTrack };
	private static string[] cloudIntKeys = new string[] { PlayerPrefsKeys.CoinAmount, PlayerPrefsKeys.WildCardAmount, PlayerPrefsKeys.SprintAmount, PlayerPrefsKeys.MaxUnlockedModuleID, PlayerPrefsKeys.PlayerLevel, PlayerPrefsKeys.DailyRewardProgress, PlayerPrefsKeys.PurchasedRewinds, PlayerPrefsKeys.PurchasedMoreCards, PlayerPrefsKeys.LocalStarCount, PlayerPrefsKeys.LocalTrophyCount };

	public bool isFirstStart;
	public bool isLoggedIn { get; private set; }
	public bool isFetchingTime { get; private set; }
	public string firstName { get; private set; }
	public string lastName { get; private set; }
	public Sprite profilePic { get; private set; }

	private static PlayFabHandler _instance;

	public static PlayFabHandler instance
	{
		get
		{
			if (!_instance)
			{
				_instance = FindObjectOfType(typeof(PlayFabHandler)) as PlayFabHandler;
			}

			return _instance;
		}
	}

	void Awake()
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
		}
	}

	void Start()
	{
		if (_instance != this)
		{
			return;
		}

		if (!UserData.isInitialized)
		{
			UserData.Init();
		}
		UserData.LoadPlayerProgress();

		if (PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLoggedInWithFacebook) == 1)
		{
			LoginWithFacebook(null, true);
		}
	}

	void OnApplicationPause(bool pause)
	{
		if (!pause && isLoggedIn)
		{
			FetchServerTime();
		}
	}

	public DateTime GetRealTime()
	{
		return DateTime.Now.AddSeconds(-PlayerPrefs.GetFloat(PlayerPrefsKeys.PlayFabServerTimeOffset));
	}

	/// <summary>
	/// A silent sign-in uses an existing Facebook session only and never opens Facebook's dialog.
	/// The callback, if any, gets whether the player is signed in to PlayFab.
	/// </summary>
	public void LoginWithFacebook(Action<bool> callback, bool silent)
	{
		if (!FB.IsInitialized)
		{
			FB.Init(() =>
			{
				if (FB.IsInitialized)
				{
					LoginWithFacebook(callback, silent);
				}
				else
				{
					LoginFinished(callback, false);
				}
			});
		}
		else if (FB.IsLoggedIn)
		{
			LoginWithPlayFab(callback);
		}
		else if (silent)
		{
			LoginFinished(callback, false);
		}
		else
		{
			FB.LogInWithReadPermissions(new List<string> { "public_profile", "user_friends" }, result =>
			{
				if (FB.IsLoggedIn)
				{
					LoginWithPlayFab(callback);
				}
				else
				{
					LoginFinished(callback, false);
				}
			});
		}
	}

	private void LoginWithPlayFab(Action<bool> callback)
	{
		LoginWithFacebookRequest request = new LoginWithFacebookRequest { AccessToken = AccessToken.CurrentAccessToken.TokenString, CreateAccount = true };
		PlayFabClientAPI.LoginWithFacebook(request, result =>
		{
			isLoggedIn = true;
			PlayerPrefs.SetInt(PlayerPrefsKeys.PlayerLoggedInWithFacebook, 1);
			FetchServerTime();
			LoadFacebookProfile();
			LoadDataFromCloud();
			LoginFinished(callback, true);
		}, error =>
		{
			Debug.Log("PlayFab login failed: " + error.GenerateErrorReport());
			LoginFinished(callback, false);
		});
	}

	private void LoginFinished(Action<bool> callback, bool success)
	{
		if (callback != null)
		{
			callback(success);
		}
	}

	private void FetchServerTime()
	{
		isFetchingTime = true;
		PlayFabClientAPI.GetTime(new GetTimeRequest(), result =>
		{
			PlayerPrefs.SetFloat(PlayerPrefsKeys.PlayFabServerTimeOffset, (float)(DateTime.Now - result.Time.ToLocalTime()).TotalSeconds);
			isFetchingTime = false;
		}, error =>
		{
			isFetchingTime = false;
		});
	}

	private void LoadFacebookProfile()
	{
		FB.API("/me?fields=first_name,last_name", HttpMethod.GET, result =>
		{
			if (string.IsNullOrEmpty(result.Error))
			{
				firstName = result.ResultDictionary["first_name"] as string;
				lastName = result.ResultDictionary["last_name"] as string;
			}
		});
		FB.API("/me/picture?type=square&width=128&height=128", HttpMethod.GET, result =>
		{
			if (string.IsNullOrEmpty(result.Error) && result.Texture != null)
			{
				profilePic = Sprite.Create(result.Texture, new Rect(0, 0, result.Texture.width, result.Texture.height), new Vector2(0.5f, 0.5f));
			}
		});
	}

	public void SaveDataToCloud()
	{
		if (!isLoggedIn)
		{
			return;
		}

		string progress = string.Empty;
		foreach (string key in cloudStringKeys)
		{
			progress += key + "=" + PlayerPrefs.GetString(key) + "\n";
		}
		foreach (string key in cloudIntKeys)
		{
			progress += key + "=" + PlayerPrefs.GetInt(key) + "\n";
		}

		UpdateUserDataRequest request = new UpdateUserDataRequest { Data = new Dictionary<string, string> { { cloudDataKey, progress } } };
		PlayFabClientAPI.UpdateUserData(request, result =>
		{
			PlayerPrefs.SetInt(PlayerPrefsKeys.LocalDataSuccessfullyUploaded, 1);
		}, error =>
		{
			Debug.Log("Cloud save failed: " + error.GenerateErrorReport());
		});
	}

	private void LoadDataFromCloud()
	{
		PlayFabClientAPI.GetUserData(new GetUserDataRequest(), result =>
		{
			UserDataRecord record;
			if (result.Data == null || !result.Data.TryGetValue(cloudDataKey, out record))
			{
				SaveDataToCloud();
				return;
			}

			Dictionary<string, string> cloudData = new Dictionary<string, string>();
			foreach (string line in record.Value.Split('\n'))
			{
				int separator = line.IndexOf('=');
				if (separator > 0)
				{
					cloudData[line.Substring(0, separator)] = line.Substring(separator + 1);
				}
			}

			int cloudStars = cloudData.ContainsKey(PlayerPrefsKeys.LocalStarCount) ? int.Parse(cloudData[PlayerPrefsKeys.LocalStarCount]) : 0;
			if (!isFirstStart && cloudStars <= PlayerPrefs.GetInt(PlayerPrefsKeys.LocalStarCount))
			{
				SaveDataToCloud();
				return;
			}

			foreach (string key in cloudStringKeys)
			{
				if (cloudData.ContainsKey(key))
				{
					PlayerPrefs.SetString(key, cloudData[key]);
				}
			}
			foreach (string key in cloudIntKeys)
			{
				if (cloudData.ContainsKey(key))
				{
					PlayerPrefs.SetInt(key, int.Parse(cloudData[key]));
				}
			}
			UserData.LoadPlayerProgress();
		}, error =>
		{
			Debug.Log("Cloud load failed: " + error.GenerateErrorReport());
		});
	}
}
