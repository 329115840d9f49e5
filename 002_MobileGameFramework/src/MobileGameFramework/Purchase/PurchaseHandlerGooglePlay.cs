/*
 * Handles Unity In-App Purchasing for Google Play. Init sets the store's public key, registers
 * each product under its Google Play ID and starts UnityPurchasing with this object as the
 * listener. The subscription queries search storeController's product list, so they must run only
 * after that controller has been set. For the expiration date, SubscriptionManager is tried first.
 * Receipts it cannot read are collected and then checked with CrossPlatformValidator instead. The
 * free-trial check uses SubscriptionManager only.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;

namespace MobileGameFramework.Purchase
{
    public class PurchaseHandlerGooglePlay : PurchaseHandlerUnity
    {
        ConfigurationBuilder builder;
        private IGooglePlayConfiguration playConfig;

        public override void Init(PurchaseConfiguration purchasingConfiguration, Action<PurchaseProduct[]> successfulCallback, Action<string> failureCallback)
        {
            this.OnInitializedSuccessfulCallback = successfulCallback;
            this.OnInitializedFailureCallback = failureCallback;

            var module = StandardPurchasingModule.Instance();
            module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
            this.builder = ConfigurationBuilder.Instance(module);

            playConfig = builder.Configure<IGooglePlayConfiguration>();
            // Passes the Google Play public key from the purchasing configuration to the store
            // configuration.
            builder.Configure<IGooglePlayConfiguration>().SetPublicKey(purchasingConfiguration.googlePlayPublicKey);

            ProductConfiguration[] productConfigurations = purchasingConfiguration.productConfigurations;
            for (int i = 0; i < productConfigurations.Length; i++)
            {
                ProductConfiguration productConfiguration = productConfigurations[i];

                // Starts as Consumable, so a product type that matches none of the branches below
                // is registered as consumable.
                ProductType googlePlayProductType = ProductType.Consumable;
                if (productConfiguration.productType == ProductConfiguration.ProductType.Consumable)
                {
                    googlePlayProductType = ProductType.Consumable;
                }
                else if (productConfiguration.productType == ProductConfiguration.ProductType.NonConsumable)
                {
                    googlePlayProductType = ProductType.NonConsumable;
                }
                else if (productConfiguration.productType == ProductConfiguration.ProductType.Subscription)
                {
                    googlePlayProductType = ProductType.Subscription;
                }

                // Register in Google Play
                this.builder.AddProduct(productConfiguration.id, googlePlayProductType, new IDs {
                                          {
                                              productConfiguration.GooglePlayID, GooglePlay.Name
                                          }
                                      });
            }

            // Initialization is asynchronous; the results arrive later through this object's
            // listener methods.
            UnityPurchasing.Initialize(this, this.builder);
        }

        public override DateTime GetSubscriptionExpirationDate(string productID)
        {
            // Holds the subscription receipts that SubscriptionManager could not handle. As soon
            // as one receipt can be handled, the method returns, so that receipt never reaches the
            // fallback below.
            List<string> productReceiptList = new List<string>();

            foreach (var p in this.storeController.products.all)
            {
                // Matches on the product definition ID and skips products that are not available
                // to purchase.
                if (p.definition.id == productID && p.availableToPurchase)
                {
                    if (p.receipt != null)
                    {
                        if (p.definition.type == ProductType.Subscription)
                        {
                            productReceiptList.Add(p.receipt);
                            // The inherited check decides whether this receipt can be parsed by
                            // SubscriptionManager. If it cannot, the receipt stays in the list and
                            // is handled by the fallback.
                            if (CheckIfProductIsAvailableForSubscriptionManager(p.receipt))
                            {
                                // The second argument is the optional introductory-price data,
                                // which is left null here.
                                SubscriptionManager sm = new SubscriptionManager(p, null);
                                SubscriptionInfo info = sm.getSubscriptionInfo();

                                // The first matching product that SubscriptionManager can read
                                // decides the result.
                                return info.getExpireDate();
                            }
                            else
                            {
                                Debug.Log("This product is not available for SubscriptionManager class, only products that are purchase by 1.19+ SDK can use this class.");
                            }
                        }
                        else
                        {
                            Debug.Log("the product is not a subscription product");
                        }
                    }
                    else
                    {
                        Debug.Log("the product " + p.definition.id + "should have a valid receipt");
                    }
                }
            }

            // DateTime.MinValue is returned if no receipt in the list is in the Purchased state.
            DateTime dateTime = new DateTime();
            dateTime = DateTime.MinValue;
            if (productReceiptList.Count != 0)
            {
                // Validates against the Google Play and Apple tangle data and the app's bundle
                // identifier. A receipt that fails validation throws, and the exception is not
                // caught here.
                var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);

                foreach (string productReceipt in productReceiptList)
                {
                    var result = validator.Validate(productReceipt);

                    // Takes the first validated receipt and casts it to a Google Play receipt; the
                    // cast throws if that entry is of another type.
                    GooglePlayReceipt googlePlayReceipt = (GooglePlayReceipt)result[0];
                    if (googlePlayReceipt.purchaseState == GooglePurchaseState.Purchased)
                    {
                        // Both values come from purchaseDate. Across all receipts in the Purchased
                        // state, the latest of these dates is kept.
                        DateTime startTime = (DateTime)googlePlayReceipt.purchaseDate;
                        DateTime endTime = (DateTime)googlePlayReceipt.purchaseDate;

                        if (dateTime.CompareTo(endTime) < 0)
                        {
                            dateTime = endTime;
                        }
                    }
                }
            }
            return dateTime;
        }
        public override bool IsFreeTrialActive(string productID)
        {
            //loop the product list that contains subscriptin data
            foreach (var p in this.storeController.products.all)
            {
                // Returns at the first matching subscription that SubscriptionManager can read.
                // Only Result.True counts as active; both False and Unsupported give false.
                if (p.definition.id == productID && p.availableToPurchase)
                {
                    if (p.receipt != null)
                    {
                        if (p.definition.type == ProductType.Subscription)
                        {
                            if (CheckIfProductIsAvailableForSubscriptionManager(p.receipt))
                            {
                                SubscriptionManager sm = new SubscriptionManager(p, null);
                                SubscriptionInfo info = sm.getSubscriptionInfo();
                                return (info.isFreeTrial() == Result.True);
                            }
                        }
                    }
                }
            }

            // Returns false when no matching subscription with a readable receipt is found.
            return false;
        }
    }
}
