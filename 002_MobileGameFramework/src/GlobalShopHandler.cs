/*
 * Public entry points, each taking one string, that forward purchase start, purchase end, purchase
 * success and the subscription prompt to the GlobalStoreHandler singleton, which drives the shop,
 * the loader and the subscription popup.
 */
using UnityEngine;
using UnityEngine.UI;
using MobileGameFramework.Leaderboards;
using MobileGameFramework.Achievements;
using MobileGameFramework.Ads;
using MobileGameFramework.SharingSystems;
using MobileGameFramework.Purchase;
using MobileGameFramework.PlatformString;

public class GlobalShopHandler : MonoBehaviour 
{
	// Use this for initialization
	void Awake () 
	{
		// Keeps this object across scene loads, so the entry points can still be called after a
		// scene change.
		DontDestroyOnLoad(this);
	}

	public void StartPurchaseFromiOS(string itemID)
    {
        Debug.Log("StartPurchaseFromiOS: " + itemID);
		GlobalStoreHandler.instance.ShowShopIfNeeded(itemID);
		GlobalStoreHandler.instance.ShowLoader();
		GlobalStoreHandler.instance.StartPurchase();
	}
	
	/// <summary>
	/// The item ID is not used here; ending only hides the loader and ends the purchase.
	/// </summary>
	public void EndPurchaseFromiOS(string itemID)
	{
		Debug.Log("EndPurchaseFromiOS");
		GlobalStoreHandler.instance.HideLoader();
		GlobalStoreHandler.instance.EndPurchase();
	}
	
	/// <summary>
	/// Unlike the start path, success hides the loader instead of showing it and does not start a
	/// purchase.
	/// </summary>
	public void ShowPurchaseSuccess(string itemID)
	{
        Debug.Log("ShowPurchaseSuccess: " + itemID);
		GlobalStoreHandler.instance.ShowShopIfNeeded(itemID);
		GlobalStoreHandler.instance.HideLoader();
		GlobalStoreHandler.instance.EndPurchase();
	}
	
	public void ShowSubscriptionPanel(string message)
	{
		Debug.Log("ShowSubscriptionPanel");
		GlobalStoreHandler.instance.ShowPromotedSubscriptionPopup();
	}
}
