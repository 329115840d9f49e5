/*
 * The state of the player's jockey club subscription, kept in the Sub* PlayerPrefs keys: which
 * subscription runs (SubActiveId), until when (SubExpirationDate, universal time) and whether it is
 * active (SubIsActive). Only a purchase starts one: the purchase handler sets the keys after the
 * store has sold it, and a restore takes a running one over from the store's receipts. Once its date
 * has passed it counts as inactive and SubIsActive is cleared. isTrial tells whether it is the free
 * trial.
 */
using System;
using UnityEngine;

public static class SubscriptionHandler
{
	public static bool isTrial = false;

	private static string[] subscriptionIDs = new string[3] { "subWeekly", "subMonthly", "subYearly" };

	/// <summary>
	/// Set while the store is asked; a store handler without its own dates answers with this class's
	/// stored one, which must not ask the store again.
	/// </summary>
	private static bool askingStore = false;

	/// <summary>
	/// An empty productId asks for any subscription, otherwise for that one.
	/// </summary>
	public static bool IsSubscriptionActive(string productId = "")
	{
		string activeId = PlayerPrefs.GetString(PlayerPrefsKeys.SubActiveId);
		if (PlayerPrefs.GetInt(PlayerPrefsKeys.SubIsActive) == 0 || activeId == string.Empty || (productId != string.Empty && productId != activeId))
		{
			return false;
		}

		if (GetStoredExpirationDate() <= CountdownHelper.GetCurrentTime().ToUniversalTime())
		{
			PlayerPrefs.SetInt(PlayerPrefsKeys.SubIsActive, 0);
			return false;
		}

		return true;
	}

	/// <summary>
	/// The store's date for the running subscription once the store is ready, else the stored one.
	/// </summary>
	public static DateTime GetExpirationDate()
	{
		string activeId = PlayerPrefs.GetString(PlayerPrefsKeys.SubActiveId);
		if (activeId != string.Empty && MGF.purchase.isReady && !askingStore)
		{
			DateTime storeDate;
			askingStore = true;
			try
			{
				storeDate = MGF.purchase.GetSubscriptionExpirationDate(activeId);
			}
			finally
			{
				askingStore = false;
			}

			if (storeDate != DateTime.MaxValue)
			{
				return storeDate;
			}
		}

		return GetStoredExpirationDate();
	}

	public static void SetExpirationDate(DateTime expirationDate)
	{
		PlayerPrefs.SetString(PlayerPrefsKeys.SubExpirationDate, expirationDate.ToString());
	}

	/// <summary>
	/// Takes over a subscription that the store's receipts show running longer than the stored one.
	/// Returns false while the store is not ready, so the caller tries again later.
	/// </summary>
	public static bool SubscriptionRestore()
	{
		if (!MGF.purchase.isReady)
		{
			return false;
		}

		DateTime now = CountdownHelper.GetCurrentTime().ToUniversalTime();
		foreach (string subscriptionID in subscriptionIDs)
		{
			DateTime expirationDate = MGF.purchase.GetSubscriptionExpirationDate(subscriptionID);
			if (expirationDate != DateTime.MaxValue && expirationDate > now && expirationDate > GetStoredExpirationDate())
			{
				PlayerPrefs.SetString(PlayerPrefsKeys.SubActiveId, subscriptionID);
				PlayerPrefs.SetInt(PlayerPrefsKeys.SubIsActive, 1);
				SetExpirationDate(expirationDate);
			}
		}

		return true;
	}

	private static DateTime GetStoredExpirationDate()
	{
		string expirationDate = PlayerPrefs.GetString(PlayerPrefsKeys.SubExpirationDate);
		return expirationDate == string.Empty ? DateTime.MinValue : DateTime.Parse(expirationDate);
	}
}
