/*
 * Sets up Unity In-App Purchasing for the Apple App Store and answers subscription questions from
 * the device's app receipt. Init registers each configured product under its App Store ID and
 * starts UnityPurchasing with this object as the listener. When the store is ready, OnInitialized
 * keeps the store controller and the Apple extensions, then passes the loaded products to the
 * success callback that Init stored. RestorePurchase uses those extensions, so it only works after
 * initialization has succeeded. The expiration and free-trial queries validate the app receipt
 * read from the Apple configuration captured in Init.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.Purchasing.Security;

namespace MobileGameFramework.Purchase
{
    public class PurchaseHandlerAppleAppStore : PurchaseHandlerUnity, IPurchaseHandlerAppleExtension
    {
        /// <summary>
        /// Assigned only in OnInitialized, so it stays null until the store has initialized.
        /// </summary>
        IAppleExtensions appleExtensions;
        /// <summary>
        /// Set by RestorePurchase and read when the restore result arrives; each new restore call
        /// replaces the pending pair.
        /// </summary>
        Action<PurchaseProduct[]> OnRestoredSuccessfulCallback;
        Action<string> OnRestoredFailedCallback;
        ConfigurationBuilder builder;
        /// <summary>
        /// Kept from Init so the receipt queries can read appReceipt later, after the builder has
        /// done its work.
        /// </summary>
        private IAppleConfiguration appleConfig;
        public override void Init(PurchaseConfiguration purchasingConfiguration, Action<PurchaseProduct[]> successfulCallback, Action<string> failureCallback)
        {
            this.OnInitializedSuccessfulCallback = successfulCallback;
            this.OnInitializedFailureCallback = failureCallback;

            var module = StandardPurchasingModule.Instance();
            // This setting only affects Unity's fake store, which is used when no real store is
            // present, such as in the editor.
            module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
            this.builder = ConfigurationBuilder.Instance(module);

            appleConfig = builder.Configure<IAppleConfiguration>();

            ProductConfiguration[] productConfigurations = purchasingConfiguration.productConfigurations;
            for (int i = 0; i < productConfigurations.Length; i++)
            {
                ProductConfiguration productConfiguration = productConfigurations[i];

                // Starts as Consumable, so a product type that matches none of the branches below
                // is registered as consumable.
                ProductType appleProductType = ProductType.Consumable;
                if (productConfiguration.productType == ProductConfiguration.ProductType.Consumable)
                {
                    appleProductType = ProductType.Consumable;
                }
                else if (productConfiguration.productType == ProductConfiguration.ProductType.NonConsumable)
                {
                    appleProductType = ProductType.NonConsumable;
                }
                else if (productConfiguration.productType == ProductConfiguration.ProductType.Subscription)
                {
                    appleProductType = ProductType.Subscription;
                }

                // Register in the Apple App Store
                this.builder.AddProduct(productConfiguration.id, appleProductType, new IDs {
                                          {
                                              productConfiguration.AppleAppStoreID, AppleAppStore.Name
                                          }
                                      });
            }
            // Initialization is asynchronous: the products and callbacks are delivered later
            // through this listener, for example in OnInitialized.
            UnityPurchasing.Initialize(this, this.builder);
        }

        public void RestorePurchase(Action<PurchaseProduct[]> callback, Action<string> failureCallback)
        {
            this.OnRestoredSuccessfulCallback = callback;
            this.OnRestoredFailedCallback = failureCallback;

            // Needs appleExtensions, which is only set once OnInitialized has run. The result
            // comes back through OnTransactionsRestored.
            this.appleExtensions.RestoreTransactions(OnTransactionsRestored);
        }
        /// <summary>
        /// On success it reports the product list; on failure it reports the fixed message "Restore
        /// Failed". Each callback is skipped if it was never set.
        /// </summary>
        void OnTransactionsRestored(bool success)
        {
            if (success)
            {
                if (this.OnRestoredSuccessfulCallback != null)
                {
                    // The list is built from the controller's loaded products by the inherited
                    // helper, not from the individual restored transactions.
                    OnRestoredSuccessfulCallback(CreatePurchaseProductsFromLoadedProducts());
                }
            }
            else
            {
                if (this.OnRestoredFailedCallback != null)
                {
                    OnRestoredFailedCallback("Restore Failed");
                }
            }
        }

        public override void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            this.storeController = controller;
            appleExtensions = extensions.GetExtension<IAppleExtensions>();

            // Called without a null check, so Init must have been given a success callback.
            this.OnInitializedSuccessfulCallback(CreatePurchaseProductsFromLoadedProducts());
        }

        public override DateTime GetSubscriptionExpirationDate(string productID)
        {

            // The short aliases are replaced by the full store product IDs used in receipt
            // entries. Any other ID is passed through unchanged.
            if (productID == "subWeekly")
            {
                productID = "com.brilaro.solitairehorseracing.jc.weekly";
            }
            else if (productID == "subMonthly")
            {
                productID = "com.brilaro.solitairehorseracing.jc.monthly";
            }
            else if (productID == "subYearly")
            {
                productID = "com.brilaro.solitairehorseracing.jc.yearly";
            }
            // DateTime.MinValue is the result when there is no receipt or no receipt entry matches
            // the ID.
            DateTime dateTime = new DateTime();
            dateTime = DateTime.MinValue;
            if (!string.IsNullOrEmpty(appleConfig.appReceipt))
            {
                // The receipt is Base64 text. Exceptions from decoding or from validator.Validate
                // are not caught and reach the caller.
                byte[] data = Convert.FromBase64String(appleConfig.appReceipt);
                var validator = new AppleValidator(AppleTangle.Data());
                AppleReceipt receiptData = validator.Validate(data);
                // A product can have several receipt entries, one per renewal, so the latest
                // expiration wins. For example, entries ending on day 10 and day 40 yield day 40.
                foreach (AppleInAppPurchaseReceipt product in receiptData.inAppPurchaseReceipts)
                {
                    if (product.productID == productID)
                    {
                        if (dateTime.CompareTo(product.subscriptionExpirationDate) < 0)
                        {
                            dateTime = product.subscriptionExpirationDate;
                        }
                    }
                }
            }

            return dateTime;
        }

        public override bool IsFreeTrialActive(string productID)
        {
            if (productID == "subWeekly")
            {
                productID = "com.brilaro.solitairehorseracing.jc.weekly";
            }
            else if (productID == "subMonthly")
            {
                productID = "com.brilaro.solitairehorseracing.jc.monthly";
            }
            else if (productID == "subYearly")
            {
                productID = "com.brilaro.solitairehorseracing.jc.yearly";
            }
            // Only the first receipt entry for the product is checked; any later entries for the
            // same ID are ignored.
            if (!string.IsNullOrEmpty(appleConfig.appReceipt))
            {
                byte[] data = Convert.FromBase64String(appleConfig.appReceipt);
                var validator = new AppleValidator(AppleTangle.Data());
                AppleReceipt receiptData = validator.Validate(data);
                foreach (AppleInAppPurchaseReceipt product in receiptData.inAppPurchaseReceipts)
                {
                    if (product.productID == productID)
                    {
                        return (product.isFreeTrial == 1);
                    }
                }
            }

            // Returns false when there is no receipt or no entry matches the ID.
            return false;
        }
    }
}
