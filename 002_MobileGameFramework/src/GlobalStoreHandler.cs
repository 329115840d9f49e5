/*
 * Sends store events from the MGF.purchase service to whichever shop popup is open, and keeps one
 * handler alive across scene loads. OnEnable subscribes to the service's events and OnDisable
 * removes them, so only an enabled handler receives results. Each result handler checks the main
 * shop first, then the starter, holiday and weekend pack popups, and forwards the event to the
 * first one that is active. Purchase and reward results first reopen the popup that matches the
 * product id, so the result has a receiver. Callers set the purchaseInProcess flag and the loader
 * object around a purchase.
 */
using UnityEngine;
using MobileGameFramework.Purchase;
using System;

public class GlobalStoreHandler : MonoBehaviour
{
    public CoinShop mainShop;
    public PackPopup starterPackPopup;
    public PackPopup holidayPackPopup;
    public PackPopup weekendPackPopup;
    public Subscription subscriptionPopup;
    public SubscriptionRewardPopup subscriptionRewardPopup;
    public SubscriptionPromoPopup subscriptionPromoPopup;
    public GameObject loader;
    public Camera storeCamera;

    private static GlobalStoreHandler _instance;
    /// <summary>
    /// Returns the cached handler, or searches the loaded scenes when none is cached or the cached
    /// one was destroyed. It returns null if no handler exists.
    /// </summary>
    public static GlobalStoreHandler instance
    {
        get
        {
            if (!_instance)
            {
                _instance = FindObjectOfType(typeof(GlobalStoreHandler)) as GlobalStoreHandler;
            }

            return _instance;
        }
    }

    /// <summary>
    /// Set by StartPurchase and cleared only by EndPurchase. None of the service event handlers
    /// here change it.
    /// </summary>
    public bool purchaseInProcess { get; private set; }

    /// <summary>
    /// A duplicate that Awake destroys still subscribes here and unsubscribes in OnDisable when
    /// Unity destroys it, so every += needs a matching -= below.
    /// </summary>
    private void OnEnable()
    {
        MGF.purchase.OnInitialisedEvent += OnInitialised;
        MGF.purchase.OnProductPurchasedEvent += OnProductPurchased;
        MGF.purchase.OnPurchaseDeferredEvent += OnPurchaseDeferred;
        MGF.purchase.OnInitialisedFailedEvent += OnInitialisedFailed;
        MGF.purchase.OnProductPurchasedFailedEvent += OnProductPurchasedFailed;
        MGF.purchase.OnPurchaseRestoredEvent += OnPurchaseRestoredEvent;
        MGF.purchase.OnPurchaseRestoredFailedEvent += OnPurchaseRestoredFailedEvent;
    }

    private void OnDisable()
    {
        MGF.purchase.OnInitialisedEvent -= OnInitialised;
        MGF.purchase.OnProductPurchasedEvent -= OnProductPurchased;
        MGF.purchase.OnPurchaseDeferredEvent -= OnPurchaseDeferred;
        MGF.purchase.OnInitialisedFailedEvent -= OnInitialisedFailed;
        MGF.purchase.OnProductPurchasedFailedEvent -= OnProductPurchasedFailed;
        MGF.purchase.OnPurchaseRestoredEvent -= OnPurchaseRestoredEvent;
        MGF.purchase.OnPurchaseRestoredFailedEvent -= OnPurchaseRestoredFailedEvent;
    }

    /// <summary>
    /// The first handler to wake claims the instance and survives scene loads. Any later copy, such
    /// as one in a reloaded scene, destroys its own GameObject.
    /// </summary>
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

    /// <summary>
    /// Opens the popup that sells the given product id unless it is already showing. The three pack
    /// ids each map to their popup, and any other id falls through to the main coin shop.
    /// </summary>
    public void ShowShopIfNeeded(string id)
    {
        switch (id)
        {
            case "starterPack":

                if (!starterPackPopup.gameObject.activeSelf)
                {
                    ShowStarterPackPopup();
                }
                break;

            case "holidayPack":

                if (!holidayPackPopup.gameObject.activeSelf)
                {
                    ShowHolidayPackPopup();
                }
                break;

            case "weekendPack":

                if (!weekendPackPopup.gameObject.activeSelf)
                {
                    ShowWeekendPackPopup();
                }
                break;

            // Subscription ids open nothing, so their results reach a popup only if one is already
            // active.
            case "subWeekly":
            case "subMonthly":
            case "subYearly":
                break;

            default:

                if (!mainShop.gameObject.activeSelf)
                {
                    ShowMainShop();
                }
                break;
        }
    }

    public void StartPurchase()
    {
        purchaseInProcess = true;
    }

    /// <summary>
    /// Clears the flag and also hides the loader if it is still showing.
    /// </summary>
    public void EndPurchase()
    {
        purchaseInProcess = false;
        if (loader.activeSelf)
        {
            HideLoader();
        }
    }

    public void ShowMainShop(Action updateCoins = null, bool opendedFromOverlay = false, bool showHorseshoeSection = false, bool showSprintSection =false)
    {
        mainShop.Show(updateCoins, opendedFromOverlay, showHorseshoeSection, showSprintSection);
    }

    /// <summary>
    /// Each pack popup gets its own PlayerPrefs start-time key and its own active-time value from
    /// LevelSelection.
    /// </summary>
    public void ShowStarterPackPopup(Action updateCoins = null)
    {
        starterPackPopup.Show(PlayerPrefsKeys.StarterBundleStartTime, LevelSelection.starterBundleActiveTime, updateCoins);
    }

    public void ShowHolidayPackPopup(Action updateCoins = null)
    {
        holidayPackPopup.Show(PlayerPrefsKeys.HolidayBundleStartTime, LevelSelection.holidayBundleActiveTime, updateCoins);
    }

    public void ShowWeekendPackPopup(Action updateCoins = null)
    {
        weekendPackPopup.Show(PlayerPrefsKeys.WeekendBundleStartTime, LevelSelection.weekendBundleActiveTime, updateCoins);
    }

    public void ShowLoader()
    {
        loader.SetActive(true);
    }

    public void HideLoader()
    {
        loader.SetActive(false);
    }

    /// <summary>
    /// Only the first active shop, checked in this fixed order, is told the store connection is
    /// ready. If no shop is open, the event is ignored.
    /// </summary>
    void OnInitialised()
    {
        if (mainShop.gameObject.activeSelf)
        {
            mainShop.StoreConnectionInitialised();
        }
        else if (starterPackPopup.gameObject.activeSelf)
        {
            starterPackPopup.StoreConnectionInitialised();
        }
        else if (holidayPackPopup.gameObject.activeSelf)
        {
            holidayPackPopup.StoreConnectionInitialised();
        }
        else if (weekendPackPopup.gameObject.activeSelf)
        {
            weekendPackPopup.StoreConnectionInitialised();
        }
    }

    void OnProductPurchased(PurchaseEvent e)
    {
        // The main shop is checked first, so if it is open it receives the result even for a pack
        // id whose popup was just reopened.
        ShowShopIfNeeded(e.product.id);
        // The loader is hidden here whether or not EndPurchase is ever called, but
        // purchaseInProcess stays set.
        HideLoader();

        if (mainShop.gameObject.activeSelf)
        {
            mainShop.OnProductPurchased(e);
        }
        else if (starterPackPopup.gameObject.activeSelf)
        {
            starterPackPopup.OnProductPurchased(e);
        }
        else if (holidayPackPopup.gameObject.activeSelf)
        {
            holidayPackPopup.OnProductPurchased(e);
        }
        else if (weekendPackPopup.gameObject.activeSelf)
        {
            weekendPackPopup.OnProductPurchased(e);
        }
    }

    void OnPurchaseDeferred(PurchaseEvent e)
    {
        ShowShopIfNeeded(e.product.id);
        HideLoader();

        if (mainShop.gameObject.activeSelf)
        {
            mainShop.OnPurchaseDeferred(e);
        }
        else if (starterPackPopup.gameObject.activeSelf)
        {
            starterPackPopup.OnPurchaseDeferred(e);
        }
        else if (holidayPackPopup.gameObject.activeSelf)
        {
            holidayPackPopup.OnPurchaseDeferred(e);
        }
        else if (weekendPackPopup.gameObject.activeSelf)
        {
            weekendPackPopup.OnPurchaseDeferred(e);
        }
    }

    /// <summary>
    /// Failure events reopen no popup, so they are dropped when nothing is showing.
    /// </summary>
    void OnInitialisedFailed(PurchaseFailedEvent e)
    {
        if (mainShop.gameObject.activeSelf)
        {
            mainShop.OnInitialisedFailed(e);
        }
        else if (starterPackPopup.gameObject.activeSelf)
        {
            starterPackPopup.OnInitialisedFailed(e);
        }
        else if (holidayPackPopup.gameObject.activeSelf)
        {
            holidayPackPopup.OnInitialisedFailed(e);
        }
        else if (weekendPackPopup.gameObject.activeSelf)
        {
            weekendPackPopup.OnInitialisedFailed(e);
        }
    }

    void OnProductPurchasedFailed(PurchaseFailedEvent e)
    {
        if (mainShop.gameObject.activeSelf)
        {
            mainShop.OnProductPurchasedFailed(e);
        }
        else if (starterPackPopup.gameObject.activeSelf)
        {
            starterPackPopup.OnProductPurchasedFailed(e);
        }
        else if (holidayPackPopup.gameObject.activeSelf)
        {
            holidayPackPopup.OnProductPurchasedFailed(e);
        }
        else if (weekendPackPopup.gameObject.activeSelf)
        {
            weekendPackPopup.OnProductPurchasedFailed(e);
        }
    }

    /// <summary>
    /// Public entry point for delivering items by product id. It uses the same reopen, hide-loader
    /// and first-active routing as a completed purchase.
    /// </summary>
    public void RewardItems(string id)
    {
        ShowShopIfNeeded(id);
        HideLoader();
        Debug.Log("REQRD ITEM GLOBELSTOREHANDLER");
        if (mainShop.gameObject.activeSelf)
        {
            mainShop.RewardItems(id);
        }
        else if (starterPackPopup.gameObject.activeSelf)
        {
            starterPackPopup.RewardItems(id);
        }
        else if (holidayPackPopup.gameObject.activeSelf)
        {
            holidayPackPopup.RewardItems(id);
        }
        else if (weekendPackPopup.gameObject.activeSelf)
        {
            weekendPackPopup.RewardItems(id);
        }
    }

    /// <summary>
    /// Restore results go only to the main shop. The activeInHierarchy check is stricter than the
    /// activeSelf used elsewhere, because it also needs every parent to be active.
    /// </summary>
    void OnPurchaseRestoredEvent()
    {
        HideLoader();

        if (mainShop.gameObject.activeInHierarchy)
        {
            mainShop.OnPurchaseRestoredEvent();
        }
    }

    /// <summary>
    /// A failed restore still hides the loader even when the main shop is not showing.
    /// </summary>
    void OnPurchaseRestoredFailedEvent(PurchaseFailedEvent e)
    {
        HideLoader();

        if (mainShop.gameObject.activeInHierarchy)
        {
            mainShop.OnPurchaseRestoredFailedEvent(e);
        }
    }

    /// <summary>
    /// Hides the promo popup, if it is showing, before opening the subscription popup.
    /// ShowPromotedSubscriptionPopup opens the subscription popup without this step.
    /// </summary>
    public void ShowSubscriptionPopup()
    {
        if(subscriptionPromoPopup.gameObject.activeSelf)
        {
            subscriptionPromoPopup.Hide();
        }
        subscriptionPopup.Show();
    }

    public void ShowSubscriptionPromoPopup()
    {
        subscriptionPromoPopup.Show();
    }

    public void ShowSubscriptionRewardsPopup()
    {
        subscriptionRewardPopup.Show(null);
    }

    public void ShowPromotedSubscriptionPopup()
    {
        subscriptionPopup.Show();
    }
}
