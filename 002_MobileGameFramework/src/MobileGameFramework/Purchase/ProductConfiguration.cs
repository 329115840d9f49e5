/*
 * One purchasable product: the game's ID, its ID on each store, and whether it is consumable,
 * non-consumable or a subscription.
 */
using UnityEngine;

namespace MobileGameFramework.Purchase
{
	[System.Serializable]
	public class ProductConfiguration
	{
		public string id;
		public string AppleAppStoreID;
		public string GooglePlayID;
		public string AmazonStoreID;
		public ProductType productType;
		
		public enum ProductType
		{
			Consumable,
			NonConsumable,
			Subscription
		}
	}
}
