using MobileGameFramework.Purchase;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

public class PurchaseStandInTests : StandInTest
{
	[Fact]
	public void BuyingACoinPackThroughTheStoreFailsUnpaidWithNoCoinsAdded()
	{
		if (RunInFreshApp()) return;
		PurchaseConfiguration configuration = null;
		Host.Build(() =>
		{
			// The store handler that the purchase flow reports to, with its shops closed.
			GlobalStoreHandler store = new GameObject("GlobalStoreHandler").AddComponent<GlobalStoreHandler>();
			store.mainShop = Closed<CoinShop>("CoinShop");
			store.starterPackPopup = Closed<PackPopup>("StarterPackPopup");
			store.holidayPackPopup = Closed<PackPopup>("HolidayPackPopup");
			store.weekendPackPopup = Closed<PackPopup>("WeekendPackPopup");
			configuration = new GameObject("MGFConfiguration").AddComponent<PurchaseConfiguration>();
			configuration.productConfigurations = new[]
			{
				new ProductConfiguration { id = "coins1", GooglePlayID = "coins1", productType = ProductConfiguration.ProductType.Consumable },
				new ProductConfiguration { id = "removeAds", GooglePlayID = "removeads", productType = ProductConfiguration.ProductType.NonConsumable }
			};
		});

		// MGF.purchase lives on from earlier starts of the app, so the test waits for this init's answer.
		bool initialised = false;
		PurchaseManager.PurchaseManagerInitialisedEventHandler onInitialised = () => initialised = true;
		MGF.purchase.OnInitialisedEvent += onInitialised;
		MGF.purchase.Init(configuration);
		Assert.True(Host.StepUntil(() => initialised, 1f));
		MGF.purchase.OnInitialisedEvent -= onInitialised;
		Assert.Equal(ProductConfiguration.ProductType.Consumable, MGF.purchase.GetPurchaseProduct("coins1").productType);
		Assert.False(MGF.purchase.GetPurchaseProduct("removeAds").isPurchased);

		int coinsBefore = UserData.coins;
		string failure = null;
		bool purchased = false;
		PurchaseManager.PurchaseFailedEventHandler onFailed = e => failure = e.error;
		PurchaseManager.PurchaseEventHandler onPurchased = e => purchased = true;
		MGF.purchase.OnProductPurchasedFailedEvent += onFailed;
		MGF.purchase.OnProductPurchasedEvent += onPurchased;
		try
		{
			MGF.purchase.BuyProduct("coins1");
			Assert.True(Host.StepUntil(() => failure != null, 1f));
		}
		finally
		{
			MGF.purchase.OnProductPurchasedFailedEvent -= onFailed;
			MGF.purchase.OnProductPurchasedEvent -= onPurchased;
		}

		Assert.False(purchased);
		Assert.Equal(coinsBefore, UserData.coins);
		Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefsKeys.HasMadePurchase));
		Assert.False(GlobalStoreHandler.instance.purchaseInProcess);
		Assert.Empty(Host.exceptions);
	}

	private static T Closed<T>(string name) where T : Component
	{
		GameObject popup = new GameObject(name);
		popup.SetActive(false);
		return popup.AddComponent<T>();
	}
}
