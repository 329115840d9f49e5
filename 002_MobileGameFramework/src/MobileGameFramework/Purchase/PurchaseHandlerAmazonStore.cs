/*
 * Registers every configured product with Unity IAP and starts initialization, passing itself as
 * the IStoreListener that receives the result. The listener methods come from
 * PurchaseHandlerUnity.
 */
using UnityEngine;
using System.Security.Cryptography;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using System;

namespace MobileGameFramework.Purchase
{
	public class PurchaseHandlerAmazonStore : PurchaseHandlerUnity, IStoreListener
	{
		public PurchaseHandlerAmazonStore()
		{

		}
		
		public override void Init(PurchaseConfiguration purchasingConfiguration, Action<PurchaseProduct[]> successfulCallback, Action<string> failureCallback)
		{
			// The callbacks are stored before Initialize, so they are set when the store reports
			// success or failure.
			OnInitializedSuccessfulCallback = successfulCallback;
			OnInitializedFailureCallback = failureCallback;

			StandardPurchasingModule module = StandardPurchasingModule.Instance();

			// Affects only Unity's fake store, which stands in for a real store in the editor.
			module.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;

			ConfigurationBuilder builder = ConfigurationBuilder.Instance(module);

			foreach(ProductConfiguration productConfiguration in purchasingConfiguration.productConfigurations)
			{
				ProductType productType = ProductType.Consumable;

				if(productConfiguration.productType == ProductConfiguration.ProductType.Consumable)
				{
					productType = ProductType.Consumable;
				}
				else if(productConfiguration.productType == ProductConfiguration.ProductType.NonConsumable)
				{
					productType = ProductType.NonConsumable;
				}

				// Each product is added under its configuration id, with a store-specific ID
				// registered for the Amazon store name.
				builder.AddProduct(productConfiguration.id, productType, new IDs { { productConfiguration.GooglePlayID, AmazonApps.Name } });
			}
			
			UnityPurchasing.Initialize(this, builder);
		}
	}
}
