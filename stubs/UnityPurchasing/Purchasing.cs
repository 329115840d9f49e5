// Stand-in for Unity IAP (UnityEngine.Purchasing): the store answers unpaid. Initialisation succeeds
// with the products the configuration gives (no store prices here: empty metadata strings; one with
// an empty store id is not listed, so not available to purchase), and
// every purchase ends in the listener's OnPurchaseFailed. Answers come through the frame loop,
// a frame after the call, as a store's answers come later.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;
using UnityEngine.StandIn;

namespace UnityEngine.Purchasing
{
	public enum ProductType { Consumable, NonConsumable, Subscription }

	public enum FakeStoreUIMode { StandardUser }

	public enum PurchaseProcessingResult { Complete }

	public enum PurchaseFailureReason { PaymentDeclined }

	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

	public static class GooglePlay { public const string Name = "GooglePlay"; }
	public static class AppleAppStore { public const string Name = "AppleAppStore"; }
	public static class AmazonApps { public const string Name = "AmazonApps"; }

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product i, PurchaseFailureReason p);
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(string productId);
		void InitiatePurchase(string productId, string payload);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IGooglePlayConfiguration : IStoreConfiguration
	{
		void SetPublicKey(string key);
	}

	public interface IAppleConfiguration : IStoreConfiguration
	{
		string appReceipt { get; }
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public class StandardPurchasingModule
	{
		public FakeStoreUIMode useFakeStoreUIMode { get; set; }

		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	/// <summary>Product ids per store, filled by a collection initializer.</summary>
	public class IDs : IEnumerable<KeyValuePair<string, string>>
	{
		private readonly Dictionary<string, string> idsByStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				idsByStore[store] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return idsByStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
		internal readonly HashSet<string> unlisted = new HashSet<string>();
		internal readonly StoreConfiguration configuration = new StoreConfiguration();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The store-specific id is the one given for a store, else the product's own id. A product
			// named for a store with only empty ids is not listed there: it is not available to purchase.
			string storeSpecificId = null;
			bool storeNamed = false;
			foreach (KeyValuePair<string, string> entry in storeIDs)
			{
				storeNamed = true;
				if (!string.IsNullOrEmpty(entry.Value))
					storeSpecificId = entry.Value;
			}
			if (storeNamed && storeSpecificId == null)
				unlisted.Add(id);
			products.Add(new ProductDefinition(id, storeSpecificId ?? id, type));
			return this;
		}

		public T Configure<T>() where T : IStoreConfiguration
		{
			return (T)(IStoreConfiguration)configuration;
		}
	}

	internal class StoreConfiguration : IGooglePlayConfiguration, IAppleConfiguration, IAppleExtensions, IExtensionProvider
	{
		internal string publicKey;

		public void SetPublicKey(string key) { publicKey = key; }

		// No App Store receipt exists on this device.
		public string appReceipt { get { return null; } }

		public void RestoreTransactions(Action<bool> callback)
		{
			// Nothing was ever bought, so the restore completes with nothing restored.
			PurchasingLoop.Later(() => callback(true));
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return (T)(IStoreExtension)this;
		}
	}

	public class ProductDefinition
	{
		public string id { get; private set; }
		public string storeSpecificId { get; private set; }
		public ProductType type { get; private set; }

		public ProductDefinition(string id, string storeSpecificId, ProductType type)
		{
			this.id = id;
			this.storeSpecificId = storeSpecificId;
			this.type = type;
		}
	}

	public class ProductMetadata
	{
		public string localizedPriceString { get; private set; }
		public string localizedTitle { get; private set; }
		public string isoCurrencyCode { get; private set; }

		public ProductMetadata(string priceString, string title, string currencyCode)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			isoCurrencyCode = currencyCode;
		}
	}

	public class Product
	{
		public ProductDefinition definition { get; private set; }
		public ProductMetadata metadata { get; private set; }
		public bool availableToPurchase { get; private set; }
		// Unpaid: no product ever has a receipt or a transaction.
		public string receipt { get { return null; } }
		public bool hasReceipt { get { return receipt != null; } }
		public string transactionID { get { return null; } }

		internal Product(ProductDefinition definition, bool listed)
		{
			this.definition = definition;
			metadata = new ProductMetadata(string.Empty, string.Empty, string.Empty);
			availableToPurchase = listed;
		}
	}

	public class ProductCollection
	{
		public Product[] all { get; private set; }

		internal ProductCollection(Product[] all) { this.all = all; }

		internal Product WithID(string id)
		{
			foreach (Product product in all)
			{
				if (product.definition.id == id)
					return product;
			}
			return null;
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
	}

	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			PurchasingLoop.Later(() =>
			{
				if (builder.products.Count == 0)
				{
					listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
					return;
				}
				Product[] products = builder.products.ConvertAll(d => new Product(d, !builder.unlisted.Contains(d.id))).ToArray();
				listener.OnInitialized(new StoreController(listener, new ProductCollection(products)), builder.configuration);
			});
		}
	}

	internal class StoreController : IStoreController
	{
		private readonly IStoreListener listener;

		public ProductCollection products { get; private set; }

		internal StoreController(IStoreListener listener, ProductCollection products)
		{
			this.listener = listener;
			this.products = products;
		}

		public void InitiatePurchase(string productId)
		{
			InitiatePurchase(productId, null);
		}

		public void InitiatePurchase(string productId, string payload)
		{
			Product product = products.WithID(productId);
			Debug.Log("Store: purchase of " + productId + " not paid");
			PurchasingLoop.Later(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
		}
	}

	/// <summary>Runs the store's answers on the next frame.</summary>
	internal static class PurchasingLoop
	{
		internal static void Later(Action answer)
		{
			SdkLoop.Run(NextFrame(answer));
		}

		private static IEnumerator NextFrame(Action answer)
		{
			yield return null;
			answer();
		}
	}

	/// <summary>Subscription details read from a product's receipt.</summary>
	public class SubscriptionInfo
	{
		private readonly DateTime expireDate;
		private readonly Result freeTrial;

		internal SubscriptionInfo(DateTime expireDate, Result freeTrial)
		{
			this.expireDate = expireDate;
			this.freeTrial = freeTrial;
		}

		public DateTime getExpireDate() { return expireDate; }
		public Result isFreeTrial() { return freeTrial; }
	}

	public enum Result { True, False }

	public class StoreSubscriptionInfoNotSupportedException : Exception
	{
		public StoreSubscriptionInfoNotSupportedException(string message) : base(message) { }
	}

	public class SubscriptionManager
	{
		private readonly Product product;

		public SubscriptionManager(Product product, string introJson)
		{
			this.product = product;
		}

		public SubscriptionInfo getSubscriptionInfo()
		{
			// No store here issues receipts, so no receipt carries subscription details.
			throw new StoreSubscriptionInfoNotSupportedException("no subscription receipt for " + product.definition.id);
		}
	}
}
