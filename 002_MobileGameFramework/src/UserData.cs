/*
 * Keeps the player's progress in static fields backed by PlayerPrefs: currency counts, eight
 * horseshoe slots, best stars and medals per module, collected special cards, unlocked and
 * finished modules, finished challenges and per-module retry strings. Init seeds defaults on a
 * first start or converts an older save, and allocates the horseshoe array, so it has to run
 * before LoadPlayerProgress writes into that array. LoadPlayerProgress parses the delimited
 * PlayerPrefs strings into the collections, which stay null until then. Most mutators change a
 * collection and call SavePlayerProgress, which rebuilds every string, stores it, and asks
 * PlayFabHandler for a cloud save when an instance exists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using MobileGameFramework;
using MobileGameFramework.Localization;

public class UserData
{
	/// <summary>
	/// Module ID to its best star count; ModuleFinished only ever raises the value. Saved as
	/// "id:stars;".
	/// </summary>
	public static Dictionary<int, int> starsInModules;
	/// <summary>
	/// Module ID to the medal IDs gathered while the module is in progress; FinishLevel appends,
	/// duplicates included, and ModuleFinished drops the whole entry. Saved as "id:m1:m2;".
	/// </summary>
	public static Dictionary<int, List<int>> medalsInLevels;
	/// <summary>
	/// Module ID to a retry string such as "1-30+2-30+3-30" created by StartLevel; the retry
	/// methods read and patch single characters at fixed positions, so every field in it must stay
	/// one digit.
	/// </summary>
	public static Dictionary<int, string> retryData;
	/// <summary>
	/// Level IDs at which a card of each kind was collected; entries are appended without a
	/// duplicate check, and the Is*Collected methods look across a whole track, not at one level.
	/// </summary>
	public static List<int> coinCardsCollected;
	public static List<int> wildCardsCollected;
	public static List<int> sprintCardsCollected;
	/// <summary>
	/// Kept free of duplicates by the Contains checks in the methods that add to them.
	/// </summary>
	public static List<int> finishedModules;
	public static List<int> unlockedModules;
	/// <summary>
	/// Modules where the player must spend a retry before continuing; set by
	/// UserHasToUseRetryToContinue and cleared by UserUsedRetryToContinue.
	/// </summary>
	public static List<int> continueRetryModules;
	public static List<int> finishedChallenges;
	/// <summary>
	/// Highest unlocked module ID, mirrored in MaxUnlockedModuleID; UnlockNewModule only ever
	/// raises it.
	/// </summary>
	public static int currActiveModule = 0;

	/// <summary>
	/// Set at the end of Init and LoadPlayerProgress respectively; nothing in this class reads
	/// them.
	/// </summary>
	public static bool isInitialized = false;
	public static bool dataLoaded = false;

	/// <summary>
	/// Cached counts, filled by LoadPlayerProgress. The Add methods re-read the stored value before
	/// adding, while the Remove methods subtract from the cache and write it back, so the cache
	/// must already hold the stored amount.
	/// </summary>
	public static int coins { get; private set; }
	public static int wildCards { get; private set; }
	public static int sprints { get; private set; }
	/// <summary>
	/// Slot i holds horseshoe value i + 2, stored under HorseShoe2Amount through HorseShoe9Amount;
	/// e.g. value 5 lives in slot 3.
	/// </summary>
	public static int[] horseshoeAmounts { get; private set; }

	/// <summary>
	/// PlayerPrefs.GetInt returns 0 for a missing key, so a zero NumberOfStarts marks a fresh
	/// install. The start counters are incremented at the very end, so every check above them sees
	/// the values from before this launch.
	/// </summary>
	public static void Init()
	{
		// Allocated on every call; LoadPlayerProgress fills it from PlayerPrefs afterwards.
		horseshoeAmounts = new int[8];

		// Data defaults for first start
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.NumberOfStarts) == 0)
		{
			PlayerPrefs.SetInt(PlayerPrefsKeys.CoinAmount, 6000);
			PlayerPrefs.SetInt(PlayerPrefsKeys.WildCardAmount, 0);
			PlayerPrefs.SetInt(PlayerPrefsKeys.SprintAmount, 1);
			
			PlayerPrefs.SetInt(PlayerPrefsKeys.OptionsMusicOn, 1);
			PlayerPrefs.SetInt(PlayerPrefsKeys.OptionsSoundOn, 1);
			PlayerPrefs.SetInt(PlayerPrefsKeys.OptionsNotificationsOn, 1);
			
			// Last startup uses the culture-dependent default format, while the first session date
			// uses the sortable "s" format.
			PlayerPrefs.SetString(PlayerPrefsKeys.LastStartupDateTime, DateTime.Now.ToString());
			PlayerPrefs.SetString(PlayerPrefsKeys.DateOfFirstSession, DateTime.Now.ToString("s"));
			PlayerPrefs.SetInt(PlayerPrefsKeys.LevelsUntilSpecialCard, UnityEngine.Random.Range(2, 6)); // min, max exclusiv -> 2,3,4,5
			PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, 2);

			PlayerPrefs.SetInt(PlayerPrefsKeys.DayStreakMax, 0);
			PlayerPrefs.SetInt(PlayerPrefsKeys.DayStreakCurrent, 0);
			PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardLastTimeFromPlayFab, 0);
			PlayerPrefs.SetFloat(PlayerPrefsKeys.PlayFabServerTimeOffset, 0);

			PlayerPrefs.SetInt(PlayerPrefsKeys.GotFreeSprint, 1);

			PlayerPrefs.SetInt(PlayerPrefsKeys.SubIsActive, 0);
			PlayerPrefs.SetInt(PlayerPrefsKeys.SubPurchaseIsMadeByUser, 0);
            PlayerPrefs.SetInt(PlayerPrefsKeys.SubTrialIsAvailable, 1);
        }
        else if (PlayerPrefs.GetInt(PlayerPrefsKeys.NumberOfStarts2_0) == 0)
			// differences between 1.0 and 2.1 should be seen if user still not started gameplay after 2.1
		{
			// Players already logged in with Facebook are flagged as having received the login
			// coins.
			if(PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLoggedInWithFacebook) == 1)
			{
				PlayerPrefs.SetInt(PlayerPrefsKeys.UserGotLoginCoins, 1);
			}

			// Rewrites the module-based save keys into the per-level layout before
			// LoadPlayerProgress parses them.
			ConvertSaveGameToNewMapFormat();
		}

		// Grants the sprint once to players whose flag is still 0. This sets SprintAmount to 1
		// rather than adding to it, and fresh installs already have the flag at 1, so they skip
		// this.
		if(PlayerPrefs.GetInt(PlayerPrefsKeys.GotFreeSprint) == 0)
		{
			PlayerPrefs.SetInt(PlayerPrefsKeys.GotFreeSprint, 1);
			PlayerPrefs.SetInt(PlayerPrefsKeys.SprintAmount, 1);
		}

		// A PlayerLevel of 0 means it was never set; level 1 is stored and DailyRewardProgress is
		// reset along with it.
		if(PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel) == 0)
		{
			PlayerPrefs.SetInt(PlayerPrefsKeys.PlayerLevel, 1);
			PlayerPrefs.SetInt(PlayerPrefsKeys.DailyRewardProgress, 0);
		}

		// The current streak is lifted to at least the daily reward progress; e.g. current 2 and
		// progress 5 store 5, while current 6 and progress 5 keep 6.
		PlayerPrefs.SetInt(PlayerPrefsKeys.DayStreakCurrent, Mathf.Max(PlayerPrefs.GetInt(PlayerPrefsKeys.DayStreakCurrent), PlayerPrefs.GetInt(PlayerPrefsKeys.DailyRewardProgress)));
		if(PlayerPrefs.GetInt(PlayerPrefsKeys.DayStreakMax) == 0)
		{
			// A missing maximum streak becomes the current streak, but at least 1; current 0 gives
			// 1, current 5 gives 5.
			PlayerPrefs.SetInt(PlayerPrefsKeys.DayStreakMax, Mathf.Max(PlayerPrefs.GetInt(PlayerPrefsKeys.DayStreakCurrent), 1));
		}

		PlayerPrefs.SetInt(PlayerPrefsKeys.NumberOfStarts, PlayerPrefs.GetInt(PlayerPrefsKeys.NumberOfStarts) + 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.NumberOfStarts2_0, PlayerPrefs.GetInt(PlayerPrefsKeys.NumberOfStarts2_0)+ 1);

		isInitialized = true;
	}

	/// <summary>
	/// Adds to the stored value, not the cache, then refreshes the cache. Unlike the other Add
	/// methods, it writes only the coin key and does not call SavePlayerProgress.
	/// </summary>
	public static void AddCoins(int amount)
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.CoinAmount, PlayerPrefs.GetInt(PlayerPrefsKeys.CoinAmount) + amount);
        coins = PlayerPrefs.GetInt(PlayerPrefsKeys.CoinAmount);
    }
	/// <summary>
	/// Subtracts from the cached balance and stores the result; nothing here clamps it at zero.
	/// </summary>
	public static void RemoveCoins(int amount)
	{
		coins -= amount;
		PlayerPrefs.SetInt(PlayerPrefsKeys.CoinAmount, coins);
		// Fires on every removal that leaves fewer than 1500 coins, not only on crossing the line;
		// e.g. 1600 minus 200 fires, and any later removal fires again.
		if(coins < 1500)
		{
			MGF.analytics.TrackEvent(MobileGameFramework.Analytics.AnalyticsHandlerAdjust.LESS_THEN_1500_COINS);
		}
		SavePlayerProgress();
    }

	public static void AddWildCards(int amount)
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.WildCardAmount, PlayerPrefs.GetInt(PlayerPrefsKeys.WildCardAmount) + amount);
		wildCards = PlayerPrefs.GetInt(PlayerPrefsKeys.WildCardAmount);
		SavePlayerProgress();
    }
	public static void RemoveWildCards(int amount)
	{
		wildCards -= amount;
		PlayerPrefs.SetInt(PlayerPrefsKeys.WildCardAmount, wildCards);
		SavePlayerProgress();
    }

	public static void AddSprints(int amount)
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.SprintAmount, PlayerPrefs.GetInt(PlayerPrefsKeys.SprintAmount) + amount);
		sprints = PlayerPrefs.GetInt(PlayerPrefsKeys.SprintAmount);
		SavePlayerProgress();
    }
	public static void RemoveSprints(int amount)
	{
		sprints -= amount;
		PlayerPrefs.SetInt(PlayerPrefsKeys.SprintAmount, sprints);
		SavePlayerProgress();
    }

	/// <summary>
	/// Sets all eight slots to 1, both in PlayerPrefs and in the cached array, so the two stay in
	/// step. SavePlayerProgress is not called.
	/// </summary>
	public static void RestockAllHorseshoes()
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe2Amount, 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe3Amount, 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe4Amount, 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe5Amount, 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe6Amount, 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe7Amount, 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe8Amount, 1);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe9Amount, 1);

		horseshoeAmounts[0] = 1;
		horseshoeAmounts[1] = 1;
		horseshoeAmounts[2] = 1;
		horseshoeAmounts[3] = 1;
		horseshoeAmounts[4] = 1;
		horseshoeAmounts[5] = 1;
		horseshoeAmounts[6] = 1;
		horseshoeAmounts[7] = 1;
    }

	/// <summary>
	/// Sets all eight slots to 0, in PlayerPrefs and in the cache; no progress save follows.
	/// </summary>
	public static void RemoveAllHorseshoes()
	{
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe2Amount, 0);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe3Amount, 0);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe4Amount, 0);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe5Amount, 0);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe6Amount, 0);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe7Amount, 0);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe8Amount, 0);
		PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe9Amount, 0);

		horseshoeAmounts[0] = 0;
		horseshoeAmounts[1] = 0;
		horseshoeAmounts[2] = 0;
		horseshoeAmounts[3] = 0;
		horseshoeAmounts[4] = 0;
		horseshoeAmounts[5] = 0;
		horseshoeAmounts[6] = 0;
		horseshoeAmounts[7] = 0;
	}

	/// <summary>
	/// Marks the slot for horseshoe value 2–9 as 1 instead of incrementing it, so adding twice
	/// still leaves 1. Any other value falls to default and changes nothing.
	/// </summary>
	public static void AddHorseShoe(int value)
	{
		switch (value)
		{
			case 2: horseshoeAmounts[0] = 1; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe2Amount, horseshoeAmounts[0]); break;
			case 3: horseshoeAmounts[1] = 1; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe3Amount, horseshoeAmounts[1]); break;
			case 4: horseshoeAmounts[2] = 1; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe4Amount, horseshoeAmounts[2]); break;
			case 5: horseshoeAmounts[3] = 1; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe5Amount, horseshoeAmounts[3]); break;
			case 6: horseshoeAmounts[4] = 1; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe6Amount, horseshoeAmounts[4]); break;
			case 7: horseshoeAmounts[5] = 1; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe7Amount, horseshoeAmounts[5]); break;
			case 8: horseshoeAmounts[6] = 1; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe8Amount, horseshoeAmounts[6]); break;
			case 9: horseshoeAmounts[7] = 1; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe9Amount, horseshoeAmounts[7]); break;
			default: break;
		}
	}
	/// <summary>
	/// Decrements the slot for value 2–9 by one and stores it; a slot at 0 would become -1. Other
	/// values are ignored.
	/// </summary>
	public static void RemoveHorseShoe(int value)
	{
		switch (value)
		{
			case 2: horseshoeAmounts[0]--; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe2Amount, horseshoeAmounts[0]); break;
			case 3: horseshoeAmounts[1]--; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe3Amount, horseshoeAmounts[1]); break;
			case 4: horseshoeAmounts[2]--; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe4Amount, horseshoeAmounts[2]); break;
			case 5: horseshoeAmounts[3]--; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe5Amount, horseshoeAmounts[3]); break;
			case 6: horseshoeAmounts[4]--; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe6Amount, horseshoeAmounts[4]); break;
			case 7: horseshoeAmounts[5]--; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe7Amount, horseshoeAmounts[5]); break;
			case 8: horseshoeAmounts[6]--; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe8Amount, horseshoeAmounts[6]); break;
			case 9: horseshoeAmounts[7]--; PlayerPrefs.SetInt(PlayerPrefsKeys.HorseShoe9Amount, horseshoeAmounts[7]); break;
			default: break;
		}
	}

	/// <summary>
	/// Maps the value straight to a slot with value - 2, e.g. 9 reads slot 7; a value outside 2–9
	/// throws IndexOutOfRangeException.
	/// </summary>
	public static int GetNumberOfHorseShoes(int value)
	{
		return horseshoeAmounts[value - 2];
    }

	public static int GetNumberOfWildCards()
	{
		return wildCards;
    }

	/// <summary>
	/// Only raises the stored maximum; lower or equal IDs are ignored. This does not touch
	/// unlockedModules or save progress; ModuleUnlockedAnimationDone adds the ID to the list.
	/// </summary>
	public static void UnlockNewModule(int moduleID)
	{
		if(moduleID > currActiveModule)
		{
			currActiveModule = moduleID;
			PlayerPrefs.SetInt(PlayerPrefsKeys.MaxUnlockedModuleID, moduleID);
		}
	}

	/// <summary>
	/// The default retry string is added only when the module has none yet, so an entry with
	/// retries already used is left as it is. The GetAmountOfFreeRetries and Use*Retry methods
	/// index retryData directly and throw KeyNotFoundException unless this ran first.
	/// </summary>
	public static void StartLevel(int moduleID)
	{
		if (!UserData.retryData.ContainsKey(moduleID))
		{
			// every level start a new set of 3 new retries
			// 3 current segments of 3 retries
			UserData.retryData.Add(moduleID, "1-30+2-30+3-30");
		}

		SavePlayerProgress();
	}

	/// <summary>
	/// Appends the medal to the module's list, creating the list on the first medal; the same medal
	/// can be added more than once.
	/// </summary>
	public static void FinishLevel(int moduleID, int medalID)
	{
		// update medal dict
		if (medalsInLevels.ContainsKey(moduleID))
		{
			medalsInLevels[moduleID].Add(medalID);
		}
		else
		{
			List<int> additionalMedalList = new List<int>();
			additionalMedalList.Add(medalID);
			medalsInLevels.Add(moduleID, additionalMedalList);
		}

		SavePlayerProgress();
	}

	/// <summary>
	/// Drops the in-progress medal list and keeps the best star count; e.g. stored 2 and new 3
	/// store 3, while a new 1 keeps 2. Achievements are updated before saving, so they see the new
	/// stars.
	/// </summary>
	public static void ModuleFinished(int moduleID, int stars)
	{
		// finish module in medal dict
		if (medalsInLevels.ContainsKey(moduleID))
		{
			medalsInLevels.Remove(moduleID);
		}

		// update module with most stars
		if (starsInModules.ContainsKey(moduleID))
		{
			if(starsInModules[moduleID] < stars)
			{
				starsInModules[moduleID] = stars;
			}
		}
		else
		{
			starsInModules.Add(moduleID, stars);
		}

		StarAchievements.UpdateStarsAchievement();
		TrackAchievements.UpdateTrackFinishedAchievements();
		SavePlayerProgress();
	}

	/// <summary>
	/// Adds the module to finishedModules once, then saves.
	/// </summary>
	public static void ModuleFinishedAnimationDone(int moduleID)
	{
		// set module finished
		if (!finishedModules.Contains(moduleID))
		{
			finishedModules.Add(moduleID);
		}
		
		SavePlayerProgress();
	}

	/// <summary>
	/// LoadPlayerProgress passes saveData false so that loading does not immediately write
	/// everything back.
	/// </summary>
	public static void ModuleUnlockedAnimationDone(int moduleID, bool saveData = true)
	{
		// set module unlocked
		if(!unlockedModules.Contains(moduleID))
		{
			unlockedModules.Add(moduleID);
		}

		if(saveData)
		{
			SavePlayerProgress();
		}
	}

	/// <summary>
	/// Appends the ID without a duplicate check, then saves.
	/// </summary>
	public static void CoinCardCollected(int moduleID)
	{
		coinCardsCollected.Add(moduleID);
		SavePlayerProgress();
	}

	public static void WildCardCollected(int levelID)
	{
		wildCardsCollected.Add(levelID);
		SavePlayerProgress();
	}

	public static void SprintCardCollected(int levelID)
	{
		sprintCardsCollected.Add(levelID);
		SavePlayerProgress();
	}

	/// <summary>
	/// Finds the track that holds levelID and reports whether any coin card was collected anywhere
	/// in it. With levelsPerTrack 18, level 20 gives (20 - 1) / 18 = 1, so track 2 covers levels
	/// 19–36.
	/// </summary>
	public static bool IsCoinCardCollected(int levelID)
	{
		int levelsPerTrack = LevelSelection.levelsPerTrack; // only 18 levels in each track
		int trackID = (levelID - 1) / levelsPerTrack;
		trackID++;

		// Simplifies to trackID * levelsPerTrack; first and last bound the track inclusively.
		int lastLevelID = (trackID - 1) * levelsPerTrack + levelsPerTrack;
		int firstLevelID = (trackID - 1) * levelsPerTrack + 1;
		for (int i = firstLevelID; i <= lastLevelID; i++)
		{
			if (coinCardsCollected.Contains(i))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same track-range search as IsCoinCardCollected, run on the wild card list; level 18 with 18
	/// per track gives track 1, levels 1–18.
	/// </summary>
	public static bool IsWildCardCollected(int levelID)
	{
		int levelsPerTrack = LevelSelection.levelsPerTrack; // only 18 levels in each track
		int trackID = (levelID - 1) / levelsPerTrack + 1;
		
		int lastLevelID = (trackID - 1) * levelsPerTrack + levelsPerTrack;
		int firstLevelID = (trackID - 1) * levelsPerTrack + 1;
		for (int i = firstLevelID; i <= lastLevelID; i++)
		{
			if (wildCardsCollected.Contains(i))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Same track-range search, run on the sprint card list.
	/// </summary>
	public static bool IsSprintCardCollected(int levelID)
	{
		int levelsPerTrack = LevelSelection.levelsPerTrack; // only 18 levels in each track
		int trackID = (levelID - 1) / levelsPerTrack + 1;
		
		int lastLevelID = (trackID - 1) * levelsPerTrack + levelsPerTrack;
		int firstLevelID = (trackID - 1) * levelsPerTrack + 1;
		for (int i = firstLevelID; i <= lastLevelID; i++)
		{
			if (sprintCardsCollected.Contains(i))
			{
				return true;
			}
		}

		return false;
	}

	public static bool IsModuleFinished(int levelID)
	{
		return finishedModules.Contains(levelID);
	}

	public static bool IsChallengeFinished(int challengeID)
	{
		return finishedChallenges.Contains(challengeID);
	}

	public static bool IsModuleUnlocked(int levelID)
	{
		return unlockedModules.Contains(levelID);
	}

	/// <summary>
	/// Records the challenge once, then saves.
	/// </summary>
	public static void ChallengeFinished(int challengeID)
	{
		if(!finishedChallenges.Contains(challengeID))
		{
			finishedChallenges.Add(challengeID);
		}

		SavePlayerProgress();
	}

	/// <summary>
	/// Splits the retry string on '+' and reads each segment by character: position 0 is the
	/// segment index, 2 the retry count and 3 the video flag. Returns the count of the first
	/// segment with index 1; e.g. "1-30+2-30+3-30" yields 3. Returns 0 when no segment has index 1.
	/// </summary>
	public static int GetAmountOfFreeRetries(int moduleID)
	{
		string retryInfo = retryData[moduleID];
		Debug.Log("GetAmountOfFreeRetries: " + moduleID+" data: "+ retryInfo);

		string[] segments = retryInfo.Split('+');
		foreach (string segment in segments)
		{
			int index = int.Parse(segment[0].ToString());
			int total = int.Parse(segment[2].ToString());
			int fromVideo = int.Parse(segment[3].ToString());

			if(index == 1) // we need index 1 for the extra retries from video
			{
				return total;
			}
		}

		return 0;
	}

	/// <summary>
	/// Parses the segments the same way and reports whether the index 1 segment's video flag is 1;
	/// "1-21+..." gives true.
	/// </summary>
	public static bool HasUsedRewardedVideoForRetry(int moduleID)
	{
		string retryInfo = retryData[moduleID];
		string[] segments = retryInfo.Split('+');
		foreach (string segment in segments)
		{
			int index = int.Parse(segment[0].ToString());
			int total = int.Parse(segment[2].ToString());
			int fromVideo = int.Parse(segment[3].ToString());
			
			if(index == 1) // we need index 1 for the extra retries from video
			{
				return fromVideo == 1;
			}
		}

		return false;
	}

	/// <summary>
	/// Position 2 of the whole string is the retry count of the first segment. For "1-30+2-30+3-30"
	/// the '3' becomes '2', giving "1-20+2-30+3-30". The count is clamped at 0, so it never turns
	/// negative and always fits in one character.
	/// </summary>
	public static void UseFreeRetry(int moduleID)
	{
		string retryInfo = retryData[moduleID];
		int retriesIndex = 2;

		int retriesLeft = int.Parse(retryInfo[retriesIndex].ToString());
		retriesLeft -= 1;
		retriesLeft = Mathf.Max(0, retriesLeft);
		System.Text.StringBuilder sb = new System.Text.StringBuilder(retryInfo);
		sb[retriesIndex] = retriesLeft.ToString()[0];
		retryInfo = sb.ToString();
		retryData[moduleID] = retryInfo;
		SavePlayerProgress();
	}

	/// <summary>
	/// Sets position 3 of the whole string, the first segment's video flag, to '1'; "1-20+..."
	/// becomes "1-21+...". The retry count itself is not changed here.
	/// </summary>
	public static void UseVideoRetry(int moduleID)
	{
        string retryInfo = retryData[moduleID];
		int retryFromVideoIndex = 3;

		System.Text.StringBuilder sb = new System.Text.StringBuilder(retryInfo);
		sb[retryFromVideoIndex] = "1"[0];
		retryInfo = sb.ToString();
		retryData[moduleID] = retryInfo;

		SavePlayerProgress();
	}

	/// <summary>
	/// Flags the module once, then saves.
	/// </summary>
	public static void UserHasToUseRetryToContinue(int moduleID)
	{
		if (!continueRetryModules.Contains(moduleID))
		{
			continueRetryModules.Add(moduleID);
		}

		SavePlayerProgress();
	}

	/// <summary>
	/// List.Remove does nothing if the module was not flagged; the save still happens.
	/// </summary>
	public static void UserUsedRetryToContinue(int moduleID)
	{
		continueRetryModules.Remove(moduleID);
		SavePlayerProgress();
	}

	public static bool HasToUseRetryToContinue(int moduleID)
	{
		return continueRetryModules.Contains(moduleID);
	}

	/// <summary>
	/// Every string is rebuilt from the in-memory collections, so all of them must be loaded, or
	/// the foreach loops throw on null. Dictionaries are written as "key:value;", medals as
	/// "key:m1:m2;" and lists as "id;". The trailing ';' yields an empty last segment, which the
	/// loaders skip.
	/// </summary>
	public static void SavePlayerProgress()
	{
		// Marked first, so every local save counts as not yet uploaded until something sets the
		// flag again.
		PlayerPrefs.SetInt(PlayerPrefsKeys.LocalDataSuccessfullyUploaded, -1); // no data was successfully uploaded yet

		string retryDataStr = string.Empty;
		string starsInModulesStr = string.Empty;
		string medalsInLevelsStr = string.Empty;
		string coinCardsCollectedStr = string.Empty;
		string wildCardsCollectedStr = string.Empty;
		string sprintCardsCollectedStr = string.Empty;
		string finishedModulesStr = string.Empty;
		string unlockedModulesStr = string.Empty;
		string retryStr = string.Empty;
		string challengesStr = string.Empty;

		// retry data
		foreach (var entry in retryData)
		{
			// e.g. {5: "1-30+2-30+3-30"} becomes "5:1-30+2-30+3-30;"; the retry string holds no
			// ':' or ';', so splitting on them restores it.
			retryDataStr += entry.Key + ":" + entry.Value + ";";
		}

		// starsInModules
		foreach (var entry in starsInModules)
		{
			starsInModulesStr += entry.Key + ":" + entry.Value + ";";
		}

		// medalsInLevels
		foreach (var entry in medalsInLevels)
		{
			// e.g. {4: [1, 2]} becomes "4:1:2;"; an empty list writes "4;", which reloads as key 4
			// with no medals.
			medalsInLevelsStr += entry.Key.ToString();
			foreach (int medal in entry.Value)
			{
				medalsInLevelsStr += ":" + medal;
			}
			medalsInLevelsStr += ";";
		}

		// coinCardsCollected
		foreach (int levelID in coinCardsCollected)
		{
			coinCardsCollectedStr += levelID + ";";
		}

		// wildCardsCollected
		foreach (int levelID in wildCardsCollected)
		{
			wildCardsCollectedStr += levelID + ";";
		}

		// sprintCardsCollected
		foreach (int levelID in sprintCardsCollected)
		{
			sprintCardsCollectedStr += levelID + ";";
		}

		// finishedModules
		foreach (int moduleID in finishedModules)
		{
			finishedModulesStr += moduleID + ";";
		}

		// unlockedModules
		foreach (int moduleID in unlockedModules)
		{
			unlockedModulesStr += moduleID + ";";
		}

		// continueRetryModules
		foreach (int moduleID in continueRetryModules)
		{
			retryStr += moduleID + ";";
		}

		foreach (int challengeID in finishedChallenges)
		{
			challengesStr += challengeID + ";";
		}

		PlayerPrefs.SetString(PlayerPrefsKeys.RetryData, retryDataStr);
		PlayerPrefs.SetString(PlayerPrefsKeys.StarsForEachModule, starsInModulesStr);
		PlayerPrefs.SetString(PlayerPrefsKeys.MedalsForEachLevel, medalsInLevelsStr);
		PlayerPrefs.SetString(PlayerPrefsKeys.CollectedCoinCards, coinCardsCollectedStr);
		PlayerPrefs.SetString(PlayerPrefsKeys.CollectedWildCards, wildCardsCollectedStr);
		PlayerPrefs.SetString(PlayerPrefsKeys.CollectedSprintCards, sprintCardsCollectedStr);
		PlayerPrefs.SetString(PlayerPrefsKeys.FinishedModules, finishedModulesStr);
		PlayerPrefs.SetString(PlayerPrefsKeys.UnlockedModules, unlockedModulesStr);
		PlayerPrefs.SetString(PlayerPrefsKeys.ContinueRetryModules, retryStr);
		PlayerPrefs.SetString(PlayerPrefsKeys.FinishedChallenges, challengesStr);
		PlayerPrefs.SetString(PlayerPrefsKeys.SaveDate, System.DateTime.Now.ToString());

		// Star and trophy totals are stored only when ChallengeHandler has an instance. Any
		// exception is swallowed, so the keys written above stay stored and the cloud save below
		// still runs.
		try
		{
			if (ChallengeHandler.instance != null)
			{
				PlayerPrefs.SetInt(PlayerPrefsKeys.LocalStarCount, SponsorshipHandler.GetTotalStars(false));
				PlayerPrefs.SetInt(PlayerPrefsKeys.LocalTrophyCount, ChallengeHandler.instance.GetTrophyQuantity());
			}
		}
		catch (Exception) { }

		// cloud save
		if (PlayFabHandler.instance != null)
		{
			// The cloud save runs only when a PlayFabHandler instance exists; otherwise the data
			// stays in PlayerPrefs only.
			PlayFabHandler.instance.SaveDataToCloud();
		}
	}

	/// <summary>
	/// Writes into horseshoeAmounts, so Init must have allocated it. Each collection is replaced
	/// with a new one parsed from its string, which drops any state held before the call.
	/// </summary>
	public static void LoadPlayerProgress()
	{
		Debug.Log("::::::::::::::::::::: LoadPlayerProgress :::::::::::::::::::::");
		// Safety measurement
		if(PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialIntroDone) == 1 
		&& PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialExtraCardsDone) == 1
		&& PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialPowerupsDone) == 1
		&& PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialRewindDone) == 1
		&& PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialWrongCardDone) == 1
		&& PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialGameOverDone) == 1
		&& PlayerPrefs.GetInt(PlayerPrefsKeys.MaxUnlockedModuleID) > 1)
		{
			PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialDailyRewardDone, 1);
		}
		
		coins = PlayerPrefs.GetInt(PlayerPrefsKeys.CoinAmount);
		wildCards = PlayerPrefs.GetInt(PlayerPrefsKeys.WildCardAmount);
		sprints = PlayerPrefs.GetInt(PlayerPrefsKeys.SprintAmount);

		horseshoeAmounts[0] = PlayerPrefs.GetInt(PlayerPrefsKeys.HorseShoe2Amount);
		horseshoeAmounts[1] = PlayerPrefs.GetInt(PlayerPrefsKeys.HorseShoe3Amount);
		horseshoeAmounts[2] = PlayerPrefs.GetInt(PlayerPrefsKeys.HorseShoe4Amount);
		horseshoeAmounts[3] = PlayerPrefs.GetInt(PlayerPrefsKeys.HorseShoe5Amount);
		horseshoeAmounts[4] = PlayerPrefs.GetInt(PlayerPrefsKeys.HorseShoe6Amount);
		horseshoeAmounts[5] = PlayerPrefs.GetInt(PlayerPrefsKeys.HorseShoe7Amount);
		horseshoeAmounts[6] = PlayerPrefs.GetInt(PlayerPrefsKeys.HorseShoe8Amount);
		horseshoeAmounts[7] = PlayerPrefs.GetInt(PlayerPrefsKeys.HorseShoe9Amount);

		// A stored 0 means nothing is unlocked; UnlockNewModule(1) sets both the field and
		// MaxUnlockedModuleID to 1.
		currActiveModule = PlayerPrefs.GetInt(PlayerPrefsKeys.MaxUnlockedModuleID);
		if(currActiveModule == 0) // No levels unlocked, yet -> Bug-fixing
		{
			UnlockNewModule(1);
		}

		// starsInModules
		starsInModules = new Dictionary<int, int>();
		// An empty string splits into one empty segment, which the check below skips. A segment
		// without ':' throws IndexOutOfRangeException on [1], a non-number throws FormatException,
		// and a repeated key throws ArgumentException from Add.
		string[] starsSegments = PlayerPrefs.GetString(PlayerPrefsKeys.StarsForEachModule).Split(';');
		foreach (string starsSegmentStr in starsSegments)
		{
			string[] starsSegment = starsSegmentStr.Split(':');
			if (starsSegment[0] != string.Empty)
			{
				starsInModules.Add(int.Parse(starsSegment[0]), int.Parse(starsSegment[1]));
			}
		}

		// medalsInLevels
		medalsInLevels = new Dictionary<int, List<int>>();
		// Every part after the first is a medal ID, so "4:1:2" loads as key 4 with [1, 2], and "4"
		// alone gives key 4 with an empty list.
		string[] medalSegments = PlayerPrefs.GetString(PlayerPrefsKeys.MedalsForEachLevel).Split(';');
		foreach (string medalSegmentStr in medalSegments)
		{
			string[] medalSegment = medalSegmentStr.Split(':');
			if (medalSegment[0] != string.Empty)
			{
				List<int> medals = new List<int>();
				for (int i = 1; i < medalSegment.Length; i++)
				{
					medals.Add(int.Parse(medalSegment[i]));
				}
				medalsInLevels.Add(int.Parse(medalSegment[0]), medals);
			}
		}

		// coinCardsCollected
		coinCardsCollected = new List<int>();
		string[] coinCardSegments = PlayerPrefs.GetString(PlayerPrefsKeys.CollectedCoinCards).Split(';');
		foreach (string coinCardSegment in coinCardSegments)
		{
			if (coinCardSegment != string.Empty)
			{
				coinCardsCollected.Add(int.Parse(coinCardSegment));
			}
		}

		// wildCardsCollected
		wildCardsCollected = new List<int>();
		string[] wildCardSegments = PlayerPrefs.GetString(PlayerPrefsKeys.CollectedWildCards).Split(';');
		foreach (string wildCardSegment in wildCardSegments)
		{
			if (wildCardSegment != string.Empty)
			{
				wildCardsCollected.Add(int.Parse(wildCardSegment));
			}
		}

		// sprintCardsCollected
		sprintCardsCollected = new List<int>();
		string[] sprintCardSegments = PlayerPrefs.GetString(PlayerPrefsKeys.CollectedSprintCards).Split(';');
		foreach (string sprintCardSegment in sprintCardSegments)
		{
			if (sprintCardSegment != string.Empty)
			{
				sprintCardsCollected.Add(int.Parse(sprintCardSegment));
			}
		}

		// finishedModules
		finishedModules = new List<int>();
		string[] finishedModulesSegments = PlayerPrefs.GetString(PlayerPrefsKeys.FinishedModules).Split(';');
		foreach (string finishedModulesSegment in finishedModulesSegments)
		{
			if (finishedModulesSegment != string.Empty)
			{
				finishedModules.Add(int.Parse(finishedModulesSegment));
			}
		}

		// finishedChallenges
		finishedChallenges = new List<int>();
		string[] finishedChallengesSegments = PlayerPrefs.GetString(PlayerPrefsKeys.FinishedChallenges).Split(';');
		foreach (string finishedChallengesSegment in finishedChallengesSegments)
		{
			if (finishedChallengesSegment != string.Empty)
			{
				finishedChallenges.Add(int.Parse(finishedChallengesSegment));
			}
		}
		
		// convert data if current save data looks wrong
		if(finishedChallenges.Count == 0 || finishedChallenges.Contains(0))
		{
			ConvertChallengeData();
		}

		// unlockedModules
		unlockedModules = new List<int>();
		string[] unlockedModulesSegments = PlayerPrefs.GetString(PlayerPrefsKeys.UnlockedModules).Split(';');
		foreach (string unlockedModulesSegment in unlockedModulesSegments)
		{
			if (unlockedModulesSegment != string.Empty)
			{
				unlockedModules.Add(int.Parse(unlockedModulesSegment));
			}
		}

		// retryData
		retryData = new Dictionary<int, string>();
		// Splits "5:1-30+2-30+3-30" into key 5 and the retry string that follows.
		string[] retrySegments = PlayerPrefs.GetString(PlayerPrefsKeys.RetryData).Split(';');
		foreach (string retrySegmentStr in retrySegments)
		{
			string[] retrySegment = retrySegmentStr.Split(':');
			if (retrySegment[0] != string.Empty)
			{
				retryData.Add(int.Parse(retrySegment[0]), retrySegment[1]);
			}
		}

		// continueRetryModules
		continueRetryModules = new List<int>();
		string[] retryStrSegments = PlayerPrefs.GetString(PlayerPrefsKeys.ContinueRetryModules).Split(';');
		foreach (string retryStrSegment in retryStrSegments)
		{
			if (retryStrSegment != string.Empty)
			{
				continueRetryModules.Add(int.Parse(retryStrSegment));
			}
		}

		// Runs after every collection is filled, so the achievement updates read loaded data.
		CheckForReachedAchievements();

		// Makes sure the highest unlocked module is in unlockedModules without a save.
		ModuleUnlockedAnimationDone(currActiveModule, false);

		dataLoaded = true;
	}

	/// <summary>
	/// Refreshes the jockey level, star and track achievements, in that order.
	/// </summary>
	private static void CheckForReachedAchievements()
	{
		LoginRewardAchievement.UpdateJockeyLevelAchievements();
		StarAchievements.UpdateStarsAchievement();
		TrackAchievements.UpdateTrackFinishedAchievements();
	}
	#region MAP PORTING

	/// <summary>
	/// Converts a save that stored one entry per module into one entry per level, three levels per
	/// module: module k becomes levels 3k-2, 3k-1 and 3k. Bonus modules keep the bonusIDOffset, so
	/// key offset+2 becomes levels offset+4 to offset+6. Old and new values are logged for
	/// comparison.
	/// </summary>
	private static void ConvertSaveGameToNewMapFormat()
	{
		Debug.Log("ConvertSaveGameToNewMapFormat");

		Debug.Log("OLD DATA");
		Debug.Log("MaxUnlockedModuleID: " + PlayerPrefs.GetInt(PlayerPrefsKeys.MaxUnlockedModuleID));
		Debug.Log("StarsForEachModule: " + PlayerPrefs.GetString(PlayerPrefsKeys.StarsForEachModule));
		Debug.Log("FinishedModules: " + PlayerPrefs.GetString(PlayerPrefsKeys.FinishedModules));
		Debug.Log("UnlockedModules: " + PlayerPrefs.GetString(PlayerPrefsKeys.UnlockedModules));
		Debug.Log("ChallengeFinished: " + PlayerPrefs.GetInt(PlayerPrefsKeys.ChallengeFinished));
		Debug.Log("CollectedCoinCards: " + PlayerPrefs.GetString(PlayerPrefsKeys.CollectedCoinCards));
		Debug.Log("CollectedWildCards: " + PlayerPrefs.GetString(PlayerPrefsKeys.CollectedWildCards)); 
		Debug.Log("CollectedSprintCards: " + PlayerPrefs.GetString(PlayerPrefsKeys.CollectedSprintCards)); 
		Debug.Log("GotPurseForTrack: " + PlayerPrefs.GetString(PlayerPrefsKeys.GotPurseForTrack));
		Debug.Log("LastSelectedLevelDot: " + PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot));

		// load old data 
		Dictionary<int, int> oldStarsInModules = new Dictionary<int, int>();
		string[] starsSegments = PlayerPrefs.GetString(PlayerPrefsKeys.StarsForEachModule).Split(';');
		foreach (string starsSegmentStr in starsSegments)
		{
			string[] starsSegment = starsSegmentStr.Split(':');
			if (starsSegment[0] != string.Empty)
			{
				oldStarsInModules.Add(int.Parse(starsSegment[0]), int.Parse(starsSegment[1]));
			}
		}

		// convert data
		string newStarsForEachLevelData = string.Empty;
		string newLevelsFinishedData = string.Empty;
		string newUnlockedLevelsData = string.Empty;
		int currLevelID = 0;
		int levelsInTotal = 0;
		int maxModuleUnlocked = 0;

		// get max unlocked module
		foreach (var kvp in oldStarsInModules)
		{
			if(kvp.Key > maxModuleUnlocked && kvp.Key < ChallengeHandler.bonusIDOffset)
			{
				maxModuleUnlocked = kvp.Key;
			}
		}
		
		// Turns the highest module into the first level after its three levels; keys 1, 2 and 3
		// give 3 * 3 + 1 = 10, and no stars at all give 1.
		maxModuleUnlocked *= 3;
		maxModuleUnlocked += 1;
	
		foreach (var kvp in oldStarsInModules)
		{
			levelsInTotal++;

			// special case for bonus levels
			if (kvp.Key > ChallengeHandler.bonusIDOffset)
			{
				currLevelID = (kvp.Key - ChallengeHandler.bonusIDOffset) * 3;
				currLevelID += ChallengeHandler.bonusIDOffset; // fix new bonus tracks
			}
			else
			{
				currLevelID = kvp.Key * 3;
			}

			// StarsForEachModule
			newStarsForEachLevelData += (currLevelID - 2) + ":" + kvp.Value + ";";
			newStarsForEachLevelData += (currLevelID - 1) + ":" + kvp.Value + ";";
			newStarsForEachLevelData += (currLevelID) + ":" + kvp.Value + ";";

			// FinishedModules
			newLevelsFinishedData += (currLevelID - 2) + ";";
			newLevelsFinishedData += (currLevelID - 1) + ";";
			newLevelsFinishedData += (currLevelID) + ";";

			// UnlockedModules
			newUnlockedLevelsData += (currLevelID - 2) + ";";
			newUnlockedLevelsData += (currLevelID - 1) + ";";
			newUnlockedLevelsData += (currLevelID) + ";";
		}

		// Drops the trailing ';'; the loaders accept the strings with or without it.
		if (newStarsForEachLevelData.Length > 0) { 
			newStarsForEachLevelData = newStarsForEachLevelData.Remove(newStarsForEachLevelData.Length - 1);
		}
		if (newLevelsFinishedData.Length > 0) { 
			newLevelsFinishedData = newLevelsFinishedData.Remove(newLevelsFinishedData.Length - 1);
		}
		
		// The unlocked list keeps its trailing ';', so the first new level is appended as its last
		// entry, e.g. "...;9;10".
		newUnlockedLevelsData += maxModuleUnlocked;

		// save data in new format
		PlayerPrefs.SetInt(PlayerPrefsKeys.MaxUnlockedModuleID, maxModuleUnlocked);
		PlayerPrefs.SetString(PlayerPrefsKeys.StarsForEachModule, newStarsForEachLevelData);
		PlayerPrefs.SetString(PlayerPrefsKeys.FinishedModules, newLevelsFinishedData);
		PlayerPrefs.SetString(PlayerPrefsKeys.UnlockedModules, newUnlockedLevelsData);

		// convert challenge PlayerPrefs keys
		Dictionary<int, int> oldChallengeFinishedInfotOld = new Dictionary<int, int>();
		foreach (var kvp in oldStarsInModules)
		{
			oldChallengeFinishedInfotOld.Add(kvp.Key, PlayerPrefs.GetInt(PlayerPrefsKeys.ChallengeFinished + kvp.Key));
		}
		
		currLevelID = 0;
		foreach (var kvp in oldChallengeFinishedInfotOld)
		{
			// bonus levels keep their offset, as in the stars above
			if (kvp.Key > ChallengeHandler.bonusIDOffset)
				currLevelID = (kvp.Key - ChallengeHandler.bonusIDOffset) * 3 + ChallengeHandler.bonusIDOffset;
			else
				currLevelID = kvp.Key * 3;
			// The old module's finished flag is copied to each of its three new level keys; keys
			// are formed by appending the ID to ChallengeFinished.
			if(kvp.Value == 1)
			{
				PlayerPrefs.SetInt(PlayerPrefsKeys.ChallengeFinished + (currLevelID - 2), 1);
				PlayerPrefs.SetInt(PlayerPrefsKeys.ChallengeFinished + (currLevelID - 1), 1);
				PlayerPrefs.SetInt(PlayerPrefsKeys.ChallengeFinished + (currLevelID), 1);
			} else
			{
				PlayerPrefs.SetInt(PlayerPrefsKeys.ChallengeFinished + (currLevelID - 2), 0);
				PlayerPrefs.SetInt(PlayerPrefsKeys.ChallengeFinished + (currLevelID - 1), 0);
				PlayerPrefs.SetInt(PlayerPrefsKeys.ChallengeFinished + (currLevelID), 0);
			}
		}

		// load OLD data
		List<int> oldCoinCardsCollected = new List<int>();
		string[] coinCardSegments = PlayerPrefs.GetString(PlayerPrefsKeys.CollectedCoinCards).Split(';');
		foreach (string coinCardSegment in coinCardSegments)
		{
			if (coinCardSegment != string.Empty)
			{
				oldCoinCardsCollected.Add(int.Parse(coinCardSegment));
			}
		}

		List<int> oldWildCardsCollected = new List<int>();
		string[] wildCardSegments = PlayerPrefs.GetString(PlayerPrefsKeys.CollectedWildCards).Split(';');
		foreach (string wildCardSegment in wildCardSegments)
		{
			if (wildCardSegment != string.Empty)
			{
				oldWildCardsCollected.Add(int.Parse(wildCardSegment));
			}
		}

		List<int> oldSprintCardsCollected = new List<int>();
		string[] sprintCardSegments = PlayerPrefs.GetString(PlayerPrefsKeys.CollectedSprintCards).Split(';');
		foreach (string sprintCardSegment in sprintCardSegments)
		{
			if (sprintCardSegment != string.Empty)
			{
				oldSprintCardsCollected.Add(int.Parse(sprintCardSegment));
			}
		}
		
		// convert data
		string specialCardCoinData = string.Empty;
		for (int i = 0; i < oldCoinCardsCollected.Count; i++)
		{
			// old = cardID, new = first level for card ID
			specialCardCoinData += (oldCoinCardsCollected[i] * 3 - 2) + ";";
			specialCardCoinData += (oldCoinCardsCollected[i] * 3 - 1) + ";";
			specialCardCoinData += (oldCoinCardsCollected[i] * 3) + ";";
		}

		string specialCardWildData = string.Empty;
		for (int i = 0; i < oldWildCardsCollected.Count; i++)
		{
			// old = cardID, new = first level for card ID
			specialCardWildData += (oldWildCardsCollected[i] * 3 - 2) + ";";
			specialCardWildData += (oldWildCardsCollected[i] * 3 - 1) + ";";
			specialCardWildData += (oldWildCardsCollected[i] * 3) + ";";
		}
		string specialCardSprintData = string.Empty;
		for (int i = 0; i < oldSprintCardsCollected.Count; i++)
		{
			// old = cardID, new = first level for card ID
			specialCardSprintData += (oldSprintCardsCollected[i] * 3 - 2) + ";";
			specialCardSprintData += (oldSprintCardsCollected[i] * 3 - 1) + ";";
			specialCardSprintData += (oldSprintCardsCollected[i] * 3) + ";";
		}

		if (specialCardCoinData.Length > 0)
		{
			specialCardCoinData = specialCardCoinData.Remove(specialCardCoinData.Length - 1);
		}
		if (specialCardWildData.Length > 0)
		{
			specialCardWildData = specialCardWildData.Remove(specialCardWildData.Length - 1);
		}
		if (specialCardSprintData.Length > 0)
		{
			specialCardSprintData = specialCardSprintData.Remove(specialCardSprintData.Length - 1);
		}
		
		PlayerPrefs.SetString(PlayerPrefsKeys.CollectedCoinCards, specialCardCoinData);
		PlayerPrefs.SetString(PlayerPrefsKeys.CollectedWildCards, specialCardWildData);
		PlayerPrefs.SetString(PlayerPrefsKeys.CollectedSprintCards, specialCardSprintData);
		// Cleared, then rebuilt with a zero-based track index plus ',' for each track lying fully
		// below the first unlocked level. With 18 levels per track and maxModuleUnlocked 40: 39 >=
		// 18 adds track 0, 39 >= 36 adds track 1, 39 >= 54 fails, giving "0,1,".
		PlayerPrefs.SetString(PlayerPrefsKeys.GotPurseForTrack, string.Empty);

		for (int i = 0; i < LevelSelection.tracksTotal; i++)
		{
			if (maxModuleUnlocked - 1 >= (i + 1) * LevelSelection.levelsPerTrack)
			{
				PlayerPrefs.SetString(PlayerPrefsKeys.GotPurseForTrack, PlayerPrefs.GetString(PlayerPrefsKeys.GotPurseForTrack) + i + ",");
			}
		}

		// The level selection starts on the first newly unlocked level, and the map part is reset
		// to -1.
		PlayerPrefs.SetInt(PlayerPrefsKeys.LastSelectedLevelDot, maxModuleUnlocked);
		LevelSelection.currentMapPartID = -1;

		Debug.Log("NEW DATA");
		Debug.Log("MaxUnlockedModuleID: " + PlayerPrefs.GetInt(PlayerPrefsKeys.MaxUnlockedModuleID));
		Debug.Log("StarsForEachModule: " + PlayerPrefs.GetString(PlayerPrefsKeys.StarsForEachModule));
		Debug.Log("FinishedModules: " + PlayerPrefs.GetString(PlayerPrefsKeys.FinishedModules));
		Debug.Log("UnlockedModules: " + PlayerPrefs.GetString(PlayerPrefsKeys.UnlockedModules));
		Debug.Log("ChallengeFinished: " + PlayerPrefs.GetInt(PlayerPrefsKeys.ChallengeFinished));
		Debug.Log("CollectedCoinCards: " + PlayerPrefs.GetString(PlayerPrefsKeys.CollectedCoinCards));
		Debug.Log("CollectedWildCards: " + PlayerPrefs.GetString(PlayerPrefsKeys.CollectedWildCards));
		Debug.Log("GotPurseForTrack: " + PlayerPrefs.GetString(PlayerPrefsKeys.GotPurseForTrack));
		Debug.Log("LastSelectedLevelDot: " + PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot));
	}

	
	/// <summary>
	/// Rebuilds finishedChallenges from the per-level keys ChallengeFinished1 through
	/// ChallengeFinished plus levelAmount; only a stored 1 counts as finished. Nothing is saved
	/// here.
	/// </summary>
	private static void ConvertChallengeData()
	{
		Debug.Log("ConvertChallengeData");

		// clear previous wrong data
		finishedChallenges.Clear();

		for (int i = 0; i < LevelSelection.levelAmount; i++)
		{
			if(PlayerPrefs.GetInt(PlayerPrefsKeys.ChallengeFinished + (i+1)) == 1)
			{
				finishedChallenges.Add(i + 1);
			}
		}
	}
	#endregion

	/// <summary>
	/// Clears the list in memory only; it reaches PlayerPrefs with the next SavePlayerProgress.
	/// </summary>
	public static void DebugResetChallenges()
	{
		finishedChallenges.Clear();
	}

	/// <summary>
	/// Marks levels 1 through levelAmount as finished, in memory only until the next save.
	/// </summary>
	public static void DebugCompleteChallenges()
	{
		finishedChallenges.Clear();
		for (int i = 0; i < LevelSelection.levelAmount; i++)
		{
			finishedChallenges.Add(i + 1);
		}
	}
}
