/*
 * A singleton that picks a store handler for the current platform and routes buy, restore and
 * subscription queries through it, turning the handler's callbacks into C# events. Init must run
 * first, because it creates the handler. Only the init success callback fills the product list
 * that BuyProduct and GetPurchaseProduct search. An isBusy flag allows one buy or restore at a
 * time, and every success or failure callback clears it. The id of the product being bought is
 * kept between the call and its callback, so the callback can unlock and report it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace MobileGameFramework.Purchase
{
    public class PurchaseEvent : EventArgs
    {
        /// <summary>
        /// Read through GetPurchaseProduct after the unlock, so a bought non-consumable already has
        /// isPurchased set to true.
        /// </summary>
        public PurchaseProduct product;
    }

    public class PurchaseFailedEvent : EventArgs
    {
        /// <summary>
        /// The error string from the handler's failure callback, passed on unchanged.
        /// </summary>
        public string error;
    }

    /// <summary>
    /// Purchase manager. Wrapper for stores like iAP, FireOStore, GooglePlay
    /// </summary>
    public class PurchaseManager
    {
        public delegate void PurchaseManagerInitialisedEventHandler();

        public delegate void PurchaseRestoredEventHandler();

        public delegate void PurchaseEventHandler(PurchaseEvent e);

        public delegate void PurchaseFailedEventHandler(PurchaseFailedEvent e);

        public event PurchaseManagerInitialisedEventHandler OnInitialisedEvent;
        public event PurchaseEventHandler OnProductPurchasedEvent;
        public event PurchaseRestoredEventHandler OnPurchaseRestoredEvent;
        public event PurchaseEventHandler OnPurchaseDeferredEvent;
        public event PurchaseFailedEventHandler OnInitialisedFailedEvent;
        public event PurchaseFailedEventHandler OnProductPurchasedFailedEvent;
        public event PurchaseFailedEventHandler OnPurchaseRestoredFailedEvent;

        /// <summary>
        /// Set true only by the init success callback and back to false on init failure. While the
        /// first attempt is still pending, both this flag and isFailed are false.
        /// </summary>
        public bool isReady { get; private set; }
        public bool isFailed { get; private set; }

        /// <summary>
        /// True only between an explicit iOS RestorePurchases call and its callback; the silent
        /// restore started after init leaves it unchanged.
        /// </summary>
        public bool isRestoring { get; private set; }

        /// <summary>
        /// Maps platform names to handler factories; it is rebuilt on every Init.
        /// </summary>
        private Dictionary<string, Func<IPurchaseHandler>> handler;
        /// <summary>
        /// There is no timeout, so the flag stays set until the handler calls back with success or
        /// failure.
        /// </summary>
        private bool isBusy;
        /// <summary>
        /// Null until init succeeds, so GetPurchaseProduct, and everything that uses it, needs a
        /// finished init.
        /// </summary>
        private PurchaseProduct[] products;
        private IPurchaseHandler purchaseHandler;
        /// <summary>
        /// Assigned only on iOS; elsewhere it stays null, which the silent restore check after init
        /// depends on.
        /// </summary>
        private IPurchaseHandlerAppleExtension purchaseHandlerAppleExtension;
        private string currProductID;
        private PurchaseConfiguration purchasingConfiguration;
        private static readonly PurchaseManager _instance = new PurchaseManager();

        private PurchaseManager()
        {
            isReady = false;
            isFailed = false;
            isRestoring = false;
        }

        public static PurchaseManager instance
        {
            get { return _instance; }
        }

        public void Init(PurchaseConfiguration purchasingConfiguration)
        {
            this.purchasingConfiguration = purchasingConfiguration;
            handler = new Dictionary<string, Func<IPurchaseHandler>>
            {
                { CurrentPlatform.IOS, HandlerCreator<PurchaseHandlerAppleAppStore>.Create },
                { CurrentPlatform.ANDROID, HandlerCreator<PurchaseHandlerGooglePlay>.Create },
                { CurrentPlatform.FIREOS, HandlerCreator<PurchaseHandlerAmazonStore>.Create },

                // Just for editor testing on win or macos
                { CurrentPlatform.EDITOR, HandlerCreator<PurchaseHandlerGooglePlay>.Create }
            };

            // The Dictionary indexer throws KeyNotFoundException if the current platform has no
            // entry.
            purchaseHandler = handler[CurrentPlatform.instance.platform]();
            if (CurrentPlatform.instance.platform == CurrentPlatform.IOS)
                purchaseHandlerAppleExtension = (IPurchaseHandlerAppleExtension) purchaseHandler;

            // Results arrive only through the two callbacks, which set the ready and failed flags
            // and raise the events.
            purchaseHandler.Init(purchasingConfiguration, OnInitSuccessful, OnInitFailed);
        }

        public void RetryInit()
        {
            // Reuses the handler and configuration stored by Init, so Init must have run before
            // this; the handler is not recreated.
            purchaseHandler.Init(purchasingConfiguration, OnInitSuccessful, OnInitFailed);
        }

        public void BuyProduct(string productID)
        {
            // A request made while a buy or restore is pending is dropped with only a warning, and
            // no failure event is raised.
            if (isBusy)
            {
                Debug.LogWarning(
                    "PurchaseManager is busy! Call will be ignored. Deactivate users UI while PurchaseManager is busy to prevent this warning.");
                return;
            }

            PurchaseProduct product;
            // An unknown id is rethrown as an ArgumentException with the same message before
            // isBusy is set, so no state changes.
            try
            {
                product = GetPurchaseProduct(productID);
            }
            catch (ArgumentException)
            {
                throw new ArgumentException("productID " + productID + " not found", "productID");
            }

            // Stored before the store call because the success callback takes no product argument
            // and reads the id from here.
            currProductID = productID;

            // Consumables and subscriptions always go to the store. An owned non-consumable skips
            // the store: OnBuyProductSuccessful runs at once and synchronously, and raises the
            // purchased event without setting isBusy.
            if (!product.isPurchased ||
                product.productType == ProductConfiguration.ProductType.Subscription ||
                product.productType == ProductConfiguration.ProductType.Consumable)
            {
                isBusy = true;
                purchaseHandler.BuyProduct(productID, OnBuyProductSuccessful, OnBuyProductFailed);
            } else
            {
                Debug.LogWarning("Product already purchased");
                OnBuyProductSuccessful();
                return;
            }
        }

        public void RestorePurchases()
        {
            // On other platforms the restored event fires at once and synchronously, with no store
            // call, and isBusy is not checked.
            if (CurrentPlatform.instance.platform != CurrentPlatform.IOS)
            {
                Debug.LogWarning("RestorePurchases is only necessary on iOS. This will be ignored on other platforms.");
                if (OnPurchaseRestoredEvent != null)
                    OnPurchaseRestoredEvent();

                return;
            }

            if (isBusy)
            {
                Debug.LogWarning(
                    "PurchaseManager is busy! Call will be ignored. Deactivate users UI while PurchaseManager is busy to prevent this warning.");
                return;
            }

            // Both flags are cleared again by OnRestoreSuccessful or OnRestoreFailed.
            isBusy = true;
            isRestoring = true;
            purchaseHandlerAppleExtension.RestorePurchase(OnRestoreSuccessful, OnRestoreFailed);
        }

        public PurchaseProduct GetPurchaseProduct(string productID)
        {
            // A linear search using ordinal, case-sensitive string equality; if ids repeat, the
            // first match wins.
            foreach (PurchaseProduct product in products)
            {
                if (product.id.Equals(productID))
                    return product;
            }

            throw new ArgumentException("productID " + productID + " not found", "productID");
        }

        private void UnlockProduct(string productID)
        {
            PurchaseProduct product = GetPurchaseProduct(productID);

            // Only non-consumables are marked as owned, so consumables and subscriptions keep
            // reaching the store in BuyProduct. The flag is set on the shared object in the
            // products array, so later lookups see it.
            if (product.productType == ProductConfiguration.ProductType.NonConsumable)
                product.isPurchased = true;
        }

        /// @brief Return the expiration date of a subscription
        /// @return The expiration date as DateTime
        public virtual DateTime GetSubscriptionExpirationDate(string productID)
        {
            // These queries go straight to the handler and do not check isReady.
            return purchaseHandler.GetSubscriptionExpirationDate(productID);
        }

        /// @brief Returns if the subscription is active
        /// @return true, if subscription is active
        public bool IsSubscriptionActive(string productID)
        {
            return purchaseHandler.IsSubscriptionActive(productID);
        }

        /// @brief Returns if the prescribed free trial is active
        /// @return true, if user is in free trial
        public bool IsFreeTrialActive(string productID)
        {
            return purchaseHandler.IsFreeTrialActive(productID);
        }

        /// @brief Returns if a free trial is available
        /// @return true, if free trial is available
        public bool IsFreeTrialAvailable(string productID)
        {
            return purchaseHandler.IsFreeTrialAvailable(productID);
        }

        /// <summary>
        /// Handler for successful initialised event
        /// </summary>
        /// <param name="products">Products.</param>
        private void OnInitSuccessful(PurchaseProduct[] products)
        {
            isReady = true;
            isFailed = false;
            isBusy = false;

            // Replaces the whole array with the handler's list, so on a later init any isPurchased
            // flags set by UnlockProduct come only from the new list.
            this.products = products;

            // check if subscription went inactive (expired) and restore silently
            bool subWasActive = PlayerPrefs.GetInt(PlayerPrefsKeys.SubIsActive) == 1 ? true : false;
            if (!SubscriptionHandler.IsSubscriptionActive(string.Empty) &&
                subWasActive && purchaseHandlerAppleExtension != null)
            {
                Debug.Log("Subscription went inactive. Restore to look for new subs...");
                // Started without setting isBusy or isRestoring. Its results go to the background
                // callbacks, not to products or the restore events.
                purchaseHandlerAppleExtension.RestorePurchase(OnBackgroundRestoreSuccessful, OnBackgroundRestoreFailed);
            }

            // Raised right after the silent restore is started, not after it finishes.
            if (OnInitialisedEvent != null)
                OnInitialisedEvent();
        }

        private void OnBackgroundRestoreSuccessful(PurchaseProduct[] products)
        {
        }

        private void OnBackgroundRestoreFailed(string error)
        {
        }

        private void OnInitFailed(string error)
        {
            // Clearing isBusy and setting isFailed lets callers retry through RetryInit, which
            // uses the same handler.
            isReady = false;
            isBusy = false;
            isFailed = true;

            if (OnInitialisedFailedEvent != null)
            {
                var evt = new PurchaseFailedEvent();
                evt.error = error;
                OnInitialisedFailedEvent(evt);
            }
        }

        /// <summary>
        /// Handler for successful product purchased event
        /// </summary>
        private void OnBuyProductSuccessful()
        {
            // Cleared first, so a listener of the purchased event can start another buy.
            isBusy = false;

            UnlockProduct(currProductID);

            if (OnProductPurchasedEvent != null)
            {
                var evt = new PurchaseEvent();
                evt.product = GetPurchaseProduct(currProductID);
                OnProductPurchasedEvent(evt);
            }
        }

        /// <summary>
        /// Handler for unsuccessful product purchased event
        /// </summary>
        private void OnBuyProductFailed(string error)
        {
            isBusy = false;

            if (OnProductPurchasedFailedEvent != null)
            {
                var evt = new PurchaseFailedEvent();
                evt.error = error;
                OnProductPurchasedFailedEvent(evt);
            }
        }

        /// <summary>
        /// Handler for successful product restored event
        /// </summary>
        /// <param name="products">Products.</param>
        private void OnRestoreSuccessful(PurchaseProduct[] products)
        {
            isBusy = false;
            isRestoring = false;
            // Replaces the product list with the restored one, so ownership afterwards reflects
            // the store's result.
            this.products = products;

            if (OnPurchaseRestoredEvent != null)
            {
                OnPurchaseRestoredEvent();
            }
        }

        /// <summary>
        /// Handler for unsuccessful product restored event
        /// </summary>
        private void OnRestoreFailed(string error)
        {
            // On failure the product list is kept as it was.
            isBusy = false;
            isRestoring = false;
            if (OnPurchaseRestoredFailedEvent != null)
            {
                var evt = new PurchaseFailedEvent();
                evt.error = error;
                OnPurchaseRestoredFailedEvent(evt);
            }
        }
    }
}
