/*
 * Connects the game to Unity IAP. Init registers the configured products, and the store's
 * purchasable products come back through a callback; BuyProduct starts a purchase, and Unity IAP
 * then calls ProcessPurchase or OnPurchaseFailed on this listener. ProcessPurchase records the
 * balances and subscription state from before the purchase and decides whether the transaction
 * earns rewards. It then runs Adjust receipt verification, PlayFab validation and RewardItems,
 * which writes rewards into UserData and PlayerPrefs. Adjust and AppsFlyer events are sent either
 * directly or from the Adjust verification callback, and they read fields set during
 * ProcessPurchase. Init must finish before any method that reads storeController.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using com.adjust.sdk.purchase;
using com.adjust.sdk;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using UnityEngine.Purchasing.Security;
using PlayFab;
using PlayFab.ClientModels;
using MobileGameFramework.Analytics;

namespace MobileGameFramework.Purchase {
	/// <summary>
	/// Acts as the store listener itself: Init passes this instance to UnityPurchasing.Initialize,
	/// so the IStoreListener methods below are called back by Unity IAP.
	/// </summary>
	public class PurchaseHandlerUnity : IPurchaseHandler, IStoreListener
	{
	    /// <summary>
	    /// Stays null until OnInitialized runs. BuyProduct,
	    /// CreatePurchaseProductsFromLoadedProducts and IsFreeTrialAvailable all dereference it, so
	    /// they need a successful initialization first.
	    /// </summary>
	    protected IStoreController storeController = null;

	    /// <summary>
	    /// Set by Init and invoked once from OnInitialized with the store's purchasable products.
	    /// </summary>
	    protected Action<PurchaseProduct[]> OnInitializedSuccessfulCallback;
	    /// <summary>
	    /// Set by Init and invoked from OnInitializeFailed with a readable reason.
	    /// </summary>
	    protected Action<string> OnInitializedFailureCallback;
	    /// <summary>
	    /// Set by BuyProduct and cleared at the end of ProcessPurchase. While it is non-null,
	    /// ProcessPurchase treats the transaction as one the user started in this session.
	    /// </summary>
	    protected Action OnPurchaseSuccessfulCallback;
	    /// <summary>
	    /// Set by BuyProduct. ProcessPurchase clears it, while OnPurchaseFailed calls it only if it
	    /// is still set.
	    /// </summary>
	    protected Action<string> OnPurchaseFailedCallback;

	    /// <summary>
	    /// BuyProduct sets it, and ProcessPurchase overwrites it with the delivered product. The
	    /// tracking methods and the Adjust verification callback read whatever value is current
	    /// when they run.
	    /// </summary>
	    protected string currProductID;
	    /// <summary>
	    /// Holds the store transaction id of the last purchase that passed the reward check in
	    /// ProcessPurchase.
	    /// </summary>
	    private string transactionID;
	    private int newSubCounter;
	    /// <summary>
	    /// Coin balance taken before RewardItems runs, so the analytics parameters report the
	    /// balance the player had before this purchase.
	    /// </summary>
	    private int prePurchaseCoinBalance;
		/// <summary>
		/// Wildcard count taken at the same point as the coin balance, for the same analytics
		/// report.
		/// </summary>
		private int prePurchaseHorseshoeBalance;
		/// <summary>
		/// True for a subscription transaction that the user did not start, for example a renewal
		/// delivered by the store. It selects the recurring analytics tokens and keeps the reward
		/// claim timers from being reset.
		/// </summary>
		private bool subscriptionIsActiveBeforePurchase;
		/// <summary>
		/// Latched true in ProcessPurchase when PlayerPrefs says a trial is available. The weekly
		/// subscription tracking consumes it and resets it to false, so only one trial event is
		/// reported.
		/// </summary>
		private bool isSubscriptionFreeTrialAvailable;

		// Google Play public key from the Google Play Developer Console
		private string googlePlayPublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";	
		
		/// <summary>
		/// Holds no setup of its own; Init does the work.
		/// </summary>
		public PurchaseHandlerUnity(){
		}
		// executed at start or when restoring
		public virtual void Init(PurchaseConfiguration purchasingConfiguration, Action<PurchaseProduct[]> successfulCallback, Action<string> failureCallback){
			// Stores the callbacks first, because UnityPurchasing.Initialize may call
			// OnInitialized or OnInitializeFailed later and those read these fields.
			OnInitializedSuccessfulCallback = successfulCallback;
			OnInitializedFailureCallback = failureCallback;

			// The FakeStoreUIMode setting only affects the simulated store used in the editor.
			var purchasingModule = StandardPurchasingModule.Instance();
			purchasingModule.useFakeStoreUIMode = FakeStoreUIMode.StandardUser;
			var builder = ConfigurationBuilder.Instance(purchasingModule);
			// Each configured product is registered under its generic id. Only Google Play gets a
			// store-specific id mapping, so other stores look the product up by config.id.
			foreach(var config in purchasingConfiguration.productConfigurations){
				//make sure productTypes match UnityIAPs Purchasing.ProductType
				ProductType productType = ProductType.Consumable;
				// Converts the framework's own enum to Unity IAP's ProductType. A type that
				// matches none of the branches keeps the Consumable default.
				if(config.productType == ProductConfiguration.ProductType.Consumable){
					productType = ProductType.Consumable;
				}else if(config.productType == ProductConfiguration.ProductType.NonConsumable){
					productType = ProductType.NonConsumable;
				} else if(config.productType == ProductConfiguration.ProductType.Subscription){
					productType = ProductType.Subscription;
				}
				builder.AddProduct(config.id, productType,new IDs{{config.GooglePlayID,GooglePlay.Name}});
			}
			// Initialization is asynchronous; its result arrives through OnInitialized or
			// OnInitializeFailed on this object.
			UnityPurchasing.Initialize (this, builder);
	    }
		/// <summary>
		/// Starts a store purchase. The result comes back later through ProcessPurchase or
		/// OnPurchaseFailed, which use the callbacks stored here.
		/// </summary>
		public virtual void BuyProduct(string productID, Action callback, Action<string> failureCallback){
			OnPurchaseSuccessfulCallback = callback;
			OnPurchaseFailedCallback = failureCallback;
			currProductID = productID;
			// Marks the store as busy. EndPurchase in ProcessPurchase or OnPurchaseFailed closes
			// this state, so every path that reaches the store needs one of those callbacks to
			// arrive.
			GlobalStoreHandler.instance.StartPurchase();

			// Only Android passes a 16-character random string as the developer payload. That
			// payload later shows up inside the Google Play receipt that AdjustValidation reads.
			if (CurrentPlatform.instance.platform != CurrentPlatform.ANDROID) {
				storeController.InitiatePurchase (productID);
				
			} else {
				storeController.InitiatePurchase (productID, GetRandomString(16));
			}
	    }
		/// <summary>
		/// Unity IAP calls this once initialization succeeds. The controller is kept for later
		/// purchases, and the success callback gets the product list built from it.
		/// </summary>
		public virtual void OnInitialized (IStoreController controller, IExtensionProvider extensions)
		{	        
			storeController = controller;

			OnInitializedSuccessfulCallback(CreatePurchaseProductsFromLoadedProducts());
	    }
		/// <summary>
		/// Uses two passes over the loaded products. The first counts the purchasable ones so the
		/// array can be sized exactly; the second fills it in store order. For example, with 5
		/// loaded products of which 3 are purchasable, the array has length 3, filled at positions
		/// 0 to 2.
		/// </summary>
		protected PurchaseProduct[] CreatePurchaseProductsFromLoadedProducts(){
			int availableProducts = 0;
			foreach(Product product in storeController.products.all){
				if(product.availableToPurchase){
					availableProducts ++;
				}
			}
			PurchaseProduct[] purchaseProducts = new PurchaseProduct[availableProducts];
			int arrayPos = 0;
			for(int i = 0; i < storeController.products.all.Length; i ++){
				Product unityIAPProduct = storeController.products.all[i];
				if(unityIAPProduct.availableToPurchase){
					PurchaseProduct purchaseHandlerProduct = new PurchaseProduct();
					purchaseHandlerProduct.id = unityIAPProduct.definition.id;
					purchaseHandlerProduct.title = unityIAPProduct.metadata.localizedTitle;
					purchaseHandlerProduct.description = unityIAPProduct.metadata.localizedTitle;
					purchaseHandlerProduct.currency = unityIAPProduct.metadata.isoCurrencyCode;
					purchaseHandlerProduct.price = unityIAPProduct.metadata.localizedPriceString;
					// hasReceipt marks products the store already holds a receipt for, such as
					// owned non-consumables or subscriptions.
					purchaseHandlerProduct.isPurchased = unityIAPProduct.hasReceipt;
					// Converts the Unity IAP type back to the framework enum, the reverse of the
					// mapping in Init.
					if(unityIAPProduct.definition.type == ProductType.Consumable){
						purchaseHandlerProduct.productType = ProductConfiguration.ProductType.Consumable;
					} else if(unityIAPProduct.definition.type == ProductType.NonConsumable){
						purchaseHandlerProduct.productType = ProductConfiguration.ProductType.NonConsumable;
					} else if(unityIAPProduct.definition.type == ProductType.Subscription){
						purchaseHandlerProduct.productType = ProductConfiguration.ProductType.Subscription;
					}
					// arrayPos only advances for purchasable products, so it ends equal to the
					// count from the first pass.
					purchaseProducts[arrayPos++] = purchaseHandlerProduct;
				}
			}
			return purchaseProducts;
		}

		/// <summary>
		/// Turns three of Unity IAP's failure reasons into readable messages for the failure
		/// callback stored by Init.
		/// </summary>
		public virtual void OnInitializeFailed (InitializationFailureReason error) { 
			switch(error){
				case(InitializationFailureReason.AppNotKnown):
					OnInitializedFailureCallback("App Not Known");
					break;
				case(InitializationFailureReason.PurchasingUnavailable		):
					OnInitializedFailureCallback("Purchasing Unavailable");
					break;
				case(InitializationFailureReason.NoProductsAvailable):
					OnInitializedFailureCallback("NoProducts Available");
					break;
			}
		}
	    
	    /// <summary>
	    /// Unity IAP calls this for every delivered transaction, including restores and renewals
	    /// the user did not start in this session. Returning Complete tells the store the
	    /// transaction is finished and should not be delivered again.
	    /// </summary>
	    public virtual PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
			Debug.Log("PURCHASE ID " + e.purchasedProduct.definition.id);
			
			// Without an event there is nothing to grant. The failure callback is told, and the
			// busy state is ended before the transaction is acknowledged.
			if(e == null){
				OnPurchaseFailedCallback("transaction is null");
				GlobalStoreHandler.instance.EndPurchase();
				return PurchaseProcessingResult.Complete;
			}
			// UserData must be loaded before balances are read and rewards are added below.
			if(!UserData.isInitialized){
				UserData.Init();
			}	
			// An empty stored date becomes DateTime.MinValue, so any real expiration date compares
			// later than it in the check further down. This value is read before the refresh
			// below, so it holds the old expiration date.
			DateTime subExpirationDate = PlayerPrefs.GetString(PlayerPrefsKeys.SubExpirationDate) == string.Empty ? DateTime.MinValue : DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.SubExpirationDate));
			string currSubID = PlayerPrefs.GetString(PlayerPrefsKeys.SubActiveId);

			// Any product id containing "sub" counts as a subscription, which covers subWeekly,
			// subMonthly and subYearly.
			if(e.purchasedProduct.definition.id.Contains("sub")){
				// The flag is 1 only when the user started the subscription purchase, which makes
				// this a new subscription. Any other value means the transaction arrived on its
				// own and is treated as already active.
				if(PlayerPrefs.GetInt(PlayerPrefsKeys.SubPurchaseIsMadeByUser) == 1){
					subscriptionIsActiveBeforePurchase = false;
				}else{
					subscriptionIsActiveBeforePurchase = true;
				}
				// Resets the flag so the next subscription transaction that arrives without user
				// action is classed as a renewal.
				PlayerPrefs.SetInt(PlayerPrefsKeys.SubPurchaseIsMadeByUser,0);
				
				// Refreshes the stored expiration from SubscriptionHandler, so
				// GetSubscriptionExpirationDate below returns the new date while subExpirationDate
				// still holds the old one.
				SubscriptionHandler.SetExpirationDate(SubscriptionHandler.GetExpirationDate());
			}
            
			// The snapshot is taken before RewardItems adds anything, because the analytics
			// parameters need the balances from before the purchase.
			prePurchaseCoinBalance = UserData.coins;
			prePurchaseHorseshoeBalance = UserData.GetNumberOfWildCards();
			
			//This has to be executed first due of incorrect coin balance in purchase history
			if(OnPurchaseSuccessfulCallback != null){
				OnPurchaseSuccessfulCallback();
			}
			
			// Because && binds tighter than ||, this grants the transaction in three cases. The
			// first is a purchase the user started in this session while not restoring. The second
			// is a newer expiration date than the stored one, when the stored subscription id is
			// empty or matches this product. The third is removeAds. For example, a restored
			// subMonthly with stored expiration in March and SubscriptionHandler reporting April
			// passes the second case.
			if ((MGF.purchase.isRestoring == false && OnPurchaseSuccessfulCallback != null) 
				|| subExpirationDate < MGF.purchase.GetSubscriptionExpirationDate(e.purchasedProduct.definition.id)
				&& (currSubID.Equals(e.purchasedProduct.definition.id) || currSubID.Equals(string.Empty))
				|| e.purchasedProduct.definition.id.Equals("removeAds")	)
			{
				transactionID = e.purchasedProduct.transactionID;
				currProductID = e.purchasedProduct.definition.id;
				
				// Must run before RewardItems, which sets SubTrialIsAvailable to 0 for subWeekly.
				// Otherwise the tracking could no longer tell that this purchase started a trial.
				if(PlayerPrefs.GetInt(PlayerPrefsKeys.SubTrialIsAvailable) == 1 && !isSubscriptionFreeTrialAvailable){
					isSubscriptionFreeTrialAvailable = true;
				}

				// On FireOS this tracks the purchase right away, before rewards are added. On
				// Android the tracking happens later in the Adjust callback, after RewardItems has
				// already run.
				AdjustValidation(e);
				PlayFabValidation(e);
				RewardItems(e);
			}
			// Clearing both callbacks means a later transaction the store delivers on its own will
			// not reach this purchase's caller, and it no longer counts as user-started in the
			// check above.
			OnPurchaseSuccessfulCallback = null;
			OnPurchaseFailedCallback = null;

			GlobalStoreHandler.instance.EndPurchase();
			return PurchaseProcessingResult.Complete;
		}

		/// <summary>
		/// Only Android and FireOS take part. Other platforms send no Adjust or AppsFlyer purchase
		/// event from here.
		/// </summary>
		private void AdjustValidation(PurchaseEventArgs e){
			if(CurrentPlatform.instance.platform == CurrentPlatform.ANDROID){
				
				// Prepare the validator with the secrets we prepared in the Editor
				// obfuscation window.
				var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(), Application.identifier);
			
				// On Google Play, result has a single product ID.
				// On Apple stores, receipts contain multiple products.
				var result = validator.Validate(e.purchasedProduct.receipt);

				// On Google Play the validated receipt list holds a single entry, the
				// GooglePlayReceipt that supplies the purchase token.
				var googleReceipt = (GooglePlayReceipt)result[0];
				// The Unity receipt string nests JSON three levels deep. The outer object's
				// Payload holds json and signature, and that json holds the developerPayload sent
				// by BuyProduct.
				var jsonReceipt =  JsonUtility.FromJson<RawPurchaseDataGooglePlay>(e.purchasedProduct.receipt);
				
				var payload = JsonUtility.FromJson<RawPurchaseDataGooglePlayJson>(jsonReceipt.Payload);
				var jsonPayload = JsonUtility.FromJson<RawPurchaseDataGooglePlayPayload>(payload.json);

				Debug.Log($"ID: {e.purchasedProduct.definition.storeSpecificId} \n resultReceipt.purchaseToken: {googleReceipt.purchaseToken} \n payload.developerPayload: {jsonPayload.developerPayload}");


				// Verification runs asynchronously. VerificationInfoDelegate receives the result
				// and decides which analytics events to send.
				AdjustPurchase.VerifyPurchaseAndroid(
					e.purchasedProduct.definition.storeSpecificId,
					googleReceipt.purchaseToken,
					jsonPayload.developerPayload,
					VerificationInfoDelegate,
					"AdjustPurchase");

			}else if(CurrentPlatform.instance.platform == CurrentPlatform.FIREOS){
				// FireOS receipts are not verified through Adjust; the purchase is tracked as
				// successful at once.
				TrackSuccessfullPurchase();
			}
		}

		/// <summary>
		/// Sends the receipt to PlayFab only when a PlayFab session exists. The result is only
		/// logged and does not affect rewards.
		/// </summary>
		private void PlayFabValidation(PurchaseEventArgs e){
			// Playfab validation
            if (PlayFabHandler.instance != null && PlayFabHandler.instance.isLoggedIn)
            {
				Debug.Log("Playfab validation: USD - " + GetPriceForPlayFabValidation(e.purchasedProduct.definition.id));

                // Reads the receipt in the Google Play layout whatever the platform, taking the
                // inner json and its signature from Payload.
                var googleReceipt = JsonUtility.FromJson<RawPurchaseDataGooglePlay>(e.purchasedProduct.receipt);
                var payload = JsonUtility.FromJson<RawPurchaseDataGooglePlayJson>(googleReceipt.Payload);
				
				System.Action<ValidateGooglePlayPurchaseResult> onValidateGooglePlayPurchaseSuccess = result =>
				{
					Debug.Log("Playfab Validation successful!");
				};
				System.Action<PlayFab.PlayFabError> onValidateGooglePlayPurchaseFailure = error =>
				{
					Debug.Log("Playfab Validation failed: " + error.GenerateErrorReport());
				};
                var request = new ValidateGooglePlayPurchaseRequest()
                {
					CurrencyCode = "USD",
                    PurchasePrice = (uint)GetPriceForPlayFabValidation(e.purchasedProduct.definition.id),
                    ReceiptJson = payload.json,
                    Signature = payload.signature
                };
				
                PlayFabClientAPI.ValidateGooglePlayPurchase(request, onValidateGooglePlayPurchaseSuccess, onValidateGooglePlayPurchaseFailure);
            }
		}
		/// <summary>
		/// Returns the USD price in cents for each product id, for example megaPack gives 3999 for
		/// 39.99. These cent values correspond to the decimal prices used in the tracking methods;
		/// an unlisted id gives 0.
		/// </summary>
		private int GetPriceForPlayFabValidation(string productID){
			int price = 0;
			switch(productID)
			{
			    case ("weekendPack"):
			        price = 499;
			        break;
			    case ("starterPack"):
			        price = 199;
			        break;
			    case ("holidayPack"):
			        price = 999;
			        break;
			    case ("promoPack"):
			        price = 299;
			        break;
			    case ("superPack"):
			        price = 1999;
			        break;
			    case ("megaPack"):
			        price = 3999;
			        break;
			    case ("winnersPack"):
			        price = 7999;
			        break;
			    case ("removeAds"):
			        price = 99;
			        break;
			    case ("coins1"):
			        price = 199;
			        break;
			    case ("coins2"):
			        price = 499;
			        break;
			    case ("coins3"):
			        price = 999;
			        break;
			    case ("coins4"):
			        price = 1999;
			        break;
			    case ("coins5"):
			        price = 4999;
			        break;
			    case ("coins6"):
			        price = 9999;
			        break;
			    case ("wildcards1"):
			        price = 199;
			        break;
			    case ("wildcards2"):
			        price = 499;
			        break;
			    case ("wildcards3"):
			        price = 999;
			        break;
			    case ("wildcards4"):
			        price = 1999;
			        break;
			    case ("wildcards5"):
			        price = 4999;
			        break;
			    case ("wildcards6"):
			        price = 9999;
			        break;
			    case ("sprints1"):
			        price = 399;
			        break;
			    case ("sprints2"):
			        price = 999;
			        break;
			    case ("sprints3"):
			        price = 1999;
			        break;
			    case ("sprints4"):
			        price = 2999;
			        break;
			    case ("sprints5"):
			        price = 4999;
			        break;
			    case ("sprints6"):
			        price = 9999;
			        break;
				case ("subWeekly"):
			        price = 199;
			        break;
			    case ("subMonthly"):
			        price = 499;
			        break;
			    case ("subYearly"):
			        price = 2999;
			        break;
			}
			return price;
		}
		/// <summary>
		/// Applies the purchased content to UserData and PlayerPrefs, then saves the player
		/// progress. An id with no case below grants nothing, but the purchase flag and the save
		/// still run.
		/// </summary>
		private void RewardItems(PurchaseEventArgs e){
			Debug.Log("REWARD ITEMS: " + e.purchasedProduct.definition.id);
			
			// In case of freetrial in a subscription, there is no purchase, to apply a different reward later on when convting from trial to paid. 
			if((e.purchasedProduct.definition.id.Contains("sub")) == false){
				// Subscriptions are left out here. A free trial has no payment, so marking a
				// purchase at this point would apply the wrong reward later when the trial
				// converts to paid.
				PlayerPrefs.SetInt(PlayerPrefsKeys.HasMadePurchase, 1);
			}

			
			switch(e.purchasedProduct.definition.id)
			{
			    //Special Offers
			    case ("specialOffer1"):
			        UserData.AddCoins(11000);
			        break;
			    case ("specialOffer2"):
			        UserData.AddCoins(32000);
			        UserData.AddWildCards(1);
			        break;
			    case ("specialOffer3"):
			        UserData.AddCoins(70000);
			        UserData.AddWildCards(2);
			        break;
			    
			    //Packs
			    case ("weekendPack"):
			        UserData.AddCoins(10000);
			        UserData.AddWildCards(1);
					UserData.AddSprints(1);
					// Counters are read, increased and written back. PlayerPrefs.GetInt returns 0
					// for a missing key, so the first weekendPack stores 10 rewinds and 2
					// more-cards.
					PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedRewinds, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) + 10);
			        PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) + 2);
					// Records that this one-time bundle has been bought.
					PlayerPrefs.SetInt(PlayerPrefsKeys.HasPurchasedWeekendBundle,1);
			        break;
			    case ("starterPack"):
			        UserData.AddCoins(5000);
			        UserData.AddWildCards(1);
					PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedRewinds, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) + 7);
			        PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) + 1);
					PlayerPrefs.SetInt(PlayerPrefsKeys.HasPurchasedStarterBundle,1);
			        break;
			    case ("holidayPack"):
			        UserData.AddCoins(50000);
			        UserData.AddWildCards(4);
					PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedRewinds, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) + 12);
			        PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) + 4);
					PlayerPrefs.SetInt(PlayerPrefsKeys.HasPurchasedHolidayBundle,1);
			        break;
			    case ("promoPack"):
			        UserData.AddCoins(7500);
			        UserData.AddWildCards(1);
					PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedRewinds, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) + 9);
			        PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) + 2);
			        break;
			    case ("superPack"):
			        UserData.AddCoins(120000);
			        UserData.AddWildCards(7);
					PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedRewinds, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) + 20);
			        PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) + 7);
			        break;
			    case ("megaPack"):
			        UserData.AddCoins(225000);
			        UserData.AddWildCards(10);
					PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedRewinds, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) + 35);
			        PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) + 10);
			        break;
			    case ("winnersPack"):
			        UserData.AddCoins(600000);
			        UserData.AddWildCards(22);
					PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedRewinds, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedRewinds) + 65);
			        PlayerPrefs.SetInt(PlayerPrefsKeys.PurchasedMoreCards, PlayerPrefs.GetInt(PlayerPrefsKeys.PurchasedMoreCards) + 22);
			        break;
			    
			    //In-app Purchases
			    case ("removeAds"):
			        break;
			    case ("coins1"):
			        UserData.AddCoins(10000);
			        break;
			    case ("coins2"):
			        UserData.AddCoins(30000);
			        break;
			    case ("coins3"):
			        UserData.AddCoins(64000);
			        break;
			    case ("coins4"):
			        UserData.AddCoins(140000);
			        break;
			    case ("coins5"):
			        UserData.AddCoins(400000);
			        break;
			    case ("coins6"):
			        UserData.AddCoins(840000);
			        break;
			    case ("wildcards1"):
			        UserData.AddWildCards(2);
			        break;
			    case ("wildcards2"):
			        UserData.AddWildCards(5);
			        break;
			    case ("wildcards3"):
			        UserData.AddWildCards(12);
			        break;
			    case ("wildcards4"):
			        UserData.AddWildCards(25);
			        break;
			    case ("wildcards5"):
			        UserData.AddWildCards(65);
			        break;
			    case ("wildcards6"):
			        UserData.AddWildCards(135);
			        break;
			    case ("sprints1"):
			        UserData.AddSprints(2);
			        break;
			    case ("sprints2"):
			        UserData.AddSprints(5);
			        break;
			    case ("sprints3"):
			        UserData.AddSprints(11);
			        break;
			    case ("sprints4"):
			        UserData.AddSprints(17);
			        break;
			    case ("sprints5"):
			        UserData.AddSprints(30);
			        break;
			    case ("sprints6"):
			        UserData.AddSprints(70);
			        break;
				
				//Subscriptions
				case ("subWeekly"):
			        // When a trial is still available, this purchase starts it. The weekly claim
			        // time is set to now and the trial flag is consumed, so the trial can only
			        // start once.
			        if(PlayerPrefs.GetInt(PlayerPrefsKeys.SubTrialIsAvailable) == 1){
						SubscriptionHandler.isTrial = true;
						PlayerPrefs.SetString(PlayerPrefsKeys.SubscriptionWeeklyLastClaimed, CountdownHelper.GetCurrentTime().ToString());
						PlayerPrefs.SetInt(PlayerPrefsKeys.SubTrialIsAvailable,0);
					}else{
						SubscriptionHandler.isTrial = false;
						// A renewal keeps the existing claim times, so the player cannot claim the
						// weekly reward again early. A new subscription clears them so the reward
						// can be claimed at once.
						if(subscriptionIsActiveBeforePurchase == false){
							PlayerPrefs.SetString(PlayerPrefsKeys.SubscriptionWeeklyLastClaimed, String.Empty);
						}
					}
					if(subscriptionIsActiveBeforePurchase == false){
						PlayerPrefs.SetString(PlayerPrefsKeys.SubscriptionDailyLastClaimed, String.Empty);
					}
					// Marks the subscription active and records which plan is active.
					// IsSubscriptionActive and the grant check in ProcessPurchase read this id.
					PlayerPrefs.SetInt(PlayerPrefsKeys.SubIsActive, 1);
					PlayerPrefs.SetString(PlayerPrefsKeys.SubActiveId,"subWeekly");
			        SubscriptionHandler.SetExpirationDate(SubscriptionHandler.GetExpirationDate());
			        break;
			    case ("subMonthly"):
					// Same claim-reset rule as the weekly plan, but there is no trial branch, and
					// both daily and weekly claims reset for a new subscription.
					if(subscriptionIsActiveBeforePurchase == false){
						PlayerPrefs.SetString(PlayerPrefsKeys.SubscriptionDailyLastClaimed, String.Empty);
						PlayerPrefs.SetString(PlayerPrefsKeys.SubscriptionWeeklyLastClaimed, String.Empty);
					}
					SubscriptionHandler.isTrial = false;
					PlayerPrefs.SetInt(PlayerPrefsKeys.SubIsActive, 1);
					PlayerPrefs.SetString(PlayerPrefsKeys.SubActiveId,"subMonthly");
			        SubscriptionHandler.SetExpirationDate(SubscriptionHandler.GetExpirationDate());
			        break;
			    case ("subYearly"):
					if(subscriptionIsActiveBeforePurchase == false){
						PlayerPrefs.SetString(PlayerPrefsKeys.SubscriptionDailyLastClaimed, String.Empty);
						PlayerPrefs.SetString(PlayerPrefsKeys.SubscriptionWeeklyLastClaimed, String.Empty);
					}
					SubscriptionHandler.isTrial = false;
					PlayerPrefs.SetInt(PlayerPrefsKeys.SubIsActive, 1);
					PlayerPrefs.SetString(PlayerPrefsKeys.SubActiveId,"subYearly");
			        SubscriptionHandler.SetExpirationDate(SubscriptionHandler.GetExpirationDate());
			        break;
			}
			// Any exception from saving is discarded. The rewards stay in memory, and the
			// transaction is still reported as complete.
			try{
				UserData.SavePlayerProgress();
			}
			catch
			{
			}
		}

		/// <summary>
		/// Unity IAP calls this when a purchase fails or is cancelled. The busy state is ended
		/// first, and the failure callback receives the enum name of the reason.
		/// </summary>
		public virtual void OnPurchaseFailed (Product item, PurchaseFailureReason r) {
			Debug.Log("PURCHASE FAILED: " + r.ToString());
	        GlobalStoreHandler.instance.EndPurchase();
			if(OnPurchaseFailedCallback != null){
				OnPurchaseFailedCallback(r.ToString());
			}
	    }

		/// <summary>
		/// Builds a string of the given length from 62 letters and digits. Each character comes
		/// from Random.Range with an exclusive upper bound, so every index from 0 to 61 can occur.
		/// A length of 0 returns an empty string.
		/// </summary>
		private string GetRandomString(int lenght){
			string _randomString = "";
			string _allowedChars = "1234567890abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
			for (int i = 0; i < lenght; i++){
				_randomString = _randomString + _allowedChars[UnityEngine.Random.Range(0, _allowedChars.Length)];
			}
			return _randomString;
		}
		/// <summary>
		/// Adds context about the player and past purchases to an Adjust event. When the user
		/// declined consent it returns at once and the event is sent without these parameters.
		/// </summary>
		private void AddCallbackParametersToAdjustEvent(AdjustEvent adjustEvent, string currProductID){
			if (PrivacyConsentHandler.instance.GetSavedUserConsentState() == PrivacyConsentHandler.UserConsentStates.ConsentGivenNo) {
                return;
            }
			if (CurrentPlatform.instance.platform == CurrentPlatform.ANDROID) {
				adjustEvent.addCallbackParameter("os", "android");
			} else if (CurrentPlatform.instance.platform == CurrentPlatform.FIREOS) {
				adjustEvent.addCallbackParameter("os", "amazon");
			} else if (CurrentPlatform.instance.platform == CurrentPlatform.IOS) {
				adjustEvent.addCallbackParameter("os", "ios");
			}

			
			int prePurchaseHistoryLenght = 0;
			double prePurchaseHistoryCosts = 0; 
			// Purchase history is stored as two semicolon-separated PlayerPrefs strings. Empty
			// entries are skipped, so an empty history, which splits into one empty string, counts
			// as 0 purchases.
			string[] prePurchaseHistoryIDs = PlayerPrefs.GetString(PlayerPrefsKeys.PurchaseHistoryID).Split(';');
			foreach(string purchaseID in prePurchaseHistoryIDs){
				if(purchaseID != string.Empty){
					prePurchaseHistoryLenght++;
				}
			}
			// Adds up the stored prices. For the history "1.99;0.99" the sum is the double total
			// of 1.99 and 0.99. Because TrackSuccessfullPurchase calls this before
			// AddToPurchaseHistory, the current purchase is not yet included.
			string[] prePurchaseHistoryCostsTemp = PlayerPrefs.GetString(PlayerPrefsKeys.PurchaseHistoryCosts).Split(';');
			foreach(string cost in prePurchaseHistoryCostsTemp){
				if(cost != string.Empty){
					prePurchaseHistoryCosts += double.Parse(cost);
				}
			}
			// Maps 29 product ids to display names. The indexer below throws KeyNotFoundException
			// for any currProductID outside this table.
			Dictionary<string,string> itemDict = new Dictionary<string, string>();
			itemDict.Add("coins1","Coins: Tiny Pack");
			itemDict.Add("coins2","Coins: Small Pack");
			itemDict.Add("coins3","Coins: Medium Pack");
			itemDict.Add("coins4","Coins: Big Pack");
			itemDict.Add("coins5","Coins: Mega Pack");
			itemDict.Add("coins6","Coins: Ultra Pack");
			itemDict.Add("wildcards1","Golden Horseshoes: Tiny Pack");
			itemDict.Add("wildcards2","Golden Horseshoes: Small Pack");
			itemDict.Add("wildcards3","Golden Horseshoes: Medium Pack");
			itemDict.Add("wildcards4","Golden Horseshoes: Big Pack");
			itemDict.Add("wildcards5","Golden Horseshoes: Mega Pack");
			itemDict.Add("wildcards6","Golden Horseshoes: Ultra Pack");
			itemDict.Add("sprints1","Sprints: Tiny Pack");
			itemDict.Add("sprints2","Sprints: Small Pack");
			itemDict.Add("sprints3","Sprints: Medium Pack");
			itemDict.Add("sprints4","Sprints: Big Pack");
			itemDict.Add("sprints5","Sprints: Mega Pack");
			itemDict.Add("sprints6","Sprints: Ultra Pack");
			itemDict.Add("removeAds","Remove Ads");
			itemDict.Add("promoPack","Promo Pack");
			itemDict.Add("superPack","Super Pack");
			itemDict.Add("starterPack","Starter Pack");
			itemDict.Add("holidayPack","Holiday Pack");
			itemDict.Add("megaPack","Mega Pack");
			itemDict.Add("winnersPack","Winner's Pack");
			itemDict.Add("weekendPack","Weekend Pack");
			itemDict.Add("subWeekly","Jockey Club Weekly");
			itemDict.Add("subMonthly","Jockey Club Monthly");
			itemDict.Add("subYearly","Jockey Club Yearly");
			
			string itemName = itemDict[currProductID];
			string track = PlayerPrefs.GetInt(PlayerPrefsKeys.LastPlayedTrack).ToString();
			string round = PlayerPrefs.GetInt(PlayerPrefsKeys.LastPlayedLevel).ToString();
			int _lastPlayedTrackBonus = PlayerPrefs.GetInt(PlayerPrefsKeys.LastPlayedTrackBonus);
			// Bonus tracks carry a B prefix, so track 3 played as a bonus track is reported as
			// "B3".
			if(_lastPlayedTrackBonus == 1){ track = "B" + track;}
			// These come from the snapshot in ProcessPurchase, so they show the balances from
			// before this purchase's rewards.
			string coinBalance = prePurchaseCoinBalance.ToString();
			string horseshoeBalance = prePurchaseHorseshoeBalance.ToString();
			string lastPlayedRaceRetries = PlayerPrefs.GetInt(PlayerPrefsKeys.LastPlayedRaceRetries).ToString();
			string priorPurchasesAmount = prePurchaseHistoryLenght.ToString();
			string priorPurchasesCostsSum = prePurchaseHistoryCosts.ToString();
			
			//SPECIAL EVENTS
			adjustEvent.addCallbackParameter("itemName", itemName);
			adjustEvent.addCallbackParameter("track", track);
			adjustEvent.addCallbackParameter("round", round);
			// The race is always reported as "-".
			adjustEvent.addCallbackParameter("race", "-");
			adjustEvent.addCallbackParameter("lastPlayedRaceRetries", lastPlayedRaceRetries);
			
			adjustEvent.addCallbackParameter("jockeyLevel", PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel).ToString());

			adjustEvent.addCallbackParameter("coinBalance", coinBalance);
			adjustEvent.addCallbackParameter("horseshoeBalance", horseshoeBalance);
			
			adjustEvent.addCallbackParameter("priorPurchasesAmount", priorPurchasesAmount);
			
			adjustEvent.addCallbackParameter("priorPurchasesCostsSum", priorPurchasesCostsSum);
		}
		/// <summary>
		/// Appends one purchase to both history strings, adding a separator only when a list
		/// already has entries. Starting empty, coins1 at 1.99 gives "coins1" and "1.99"; then
		/// removeAds at 0.99 gives "coins1;removeAds" and "1.99;0.99". The "R" format writes a
		/// value that double.Parse reads back exactly.
		/// </summary>
		private void AddToPurchaseHistory(string purchaseID, double price){
			string purchasesID = PlayerPrefs.GetString(PlayerPrefsKeys.PurchaseHistoryID);
			string purchasesCosts = PlayerPrefs.GetString(PlayerPrefsKeys.PurchaseHistoryCosts);
			
			if(purchasesID != string.Empty){ purchasesID += ";"; }
			if(purchasesCosts != string.Empty){ purchasesCosts += ";"; }
			purchasesID += purchaseID;
			purchasesCosts += price.ToString("R");
			
			PlayerPrefs.SetString(PlayerPrefsKeys.PurchaseHistoryID, purchasesID);
			PlayerPrefs.SetString(PlayerPrefsKeys.PurchaseHistoryCosts, purchasesCosts);
		}

		/// <summary>
		/// Checks whether a receipt holds what a subscription lookup needs. Every receipt needs
		/// Store and Payload. Google Play receipts must also carry json, then developerPayload, and
		/// inside it both trial keys. Apple, Amazon and Mac store receipts pass without further
		/// checks, and any other store returns false.
		/// </summary>
		public virtual bool CheckIfProductIsAvailableForSubscriptionManager(string receipt){
			Debug.Log("CheckIfProductIsAvailableForSubscriptionManager");
			var subscriptionReceipt = (Dictionary<string, object>)MiniJson.JsonDecode(receipt);
			if (!subscriptionReceipt.ContainsKey("Store") || !subscriptionReceipt.ContainsKey("Payload"))
			{
				Debug.Log("The product receipt does not contain enough information");
				return false;
			}
			var store = (string)subscriptionReceipt["Store"];
			var payload = (string)subscriptionReceipt["Payload"];

			if (payload != null)
			{
				switch (store)
				{
					case "GooglePlay":
						{
							var payloadDictionary = (Dictionary<string, object>)MiniJson.JsonDecode(payload);
							if (!payloadDictionary.ContainsKey("json"))
							{
								Debug.Log("The product receipt does not contain enough information, the 'json' field is missing");
								return false;
							}
							// Each nested level is a JSON string that has to be decoded separately
							// before the next key can be checked.
							var originalJsonPayload = (Dictionary<string, object>)MiniJson.JsonDecode((string)payloadDictionary["json"]);
							if (originalJsonPayload == null || !originalJsonPayload.ContainsKey("developerPayload"))
							{
								Debug.Log("The product receipt does not contain enough information, the 'developerPayload' field is missing");
								return false;
							}
							var developerPayloadJson = (string)originalJsonPayload["developerPayload"];
							var developerPayload = (Dictionary<string, object>)MiniJson.JsonDecode(developerPayloadJson);
							if (developerPayload == null || !developerPayload.ContainsKey("is_free_trial") || !developerPayload.ContainsKey("has_introductory_price_trial"))
							{
								Debug.Log("The product receipt does not contain enough information, the product is not purchased using 1.19 or later");
								return false;
							}
							return true;
						}
					case "AppleAppStore":
					case "AmazonApps":
					case "MacAppStore":
						{
							return true;
						}
					default:
						{
							return false;
						}
				}
			}
			return false;
		}
		/// <summary>
		/// The productID argument is not used. With no stored expiration this returns
		/// DateTime.MaxValue; otherwise it returns whatever SubscriptionHandler reports.
		/// </summary>
		public virtual DateTime GetSubscriptionExpirationDate(string productID){
			if(PlayerPrefs.GetString(PlayerPrefsKeys.SubExpirationDate) == string.Empty){
				return System.DateTime.MaxValue;
			}
			DateTime expDate = SubscriptionHandler.GetExpirationDate();
			return expDate;
		}
		/// <summary>
		/// Active means three things: the stored active id matches, an expiration date is stored,
		/// and at least one whole second remains before it.
		/// </summary>
		public virtual bool IsSubscriptionActive(string productID){
			if(PlayerPrefs.GetString(PlayerPrefsKeys.SubActiveId) != productID){
				return false;
			} 
			if(PlayerPrefs.GetString(PlayerPrefsKeys.SubExpirationDate) == string.Empty){
				return false;
			}
			DateTime expDate = DateTime.Parse(PlayerPrefs.GetString(PlayerPrefsKeys.SubExpirationDate));
			// The difference is measured against CountdownHelper's time converted to UTC. Flooring
			// means 0.5 seconds left becomes 0, which already counts as expired.
			TimeSpan dif = expDate - CountdownHelper.GetCurrentTime().ToUniversalTime();
			var timeRemaining = Mathf.FloorToInt((float)dif.TotalSeconds);
			if(timeRemaining <= 0){
				return false;
			} 
			return true;
		}
		/// <summary>
		/// Returns true for the first purchasable product with this id that has no receipt. A
		/// subscription with a receipt returns false. A non-subscription with a receipt only logs
		/// and the search continues, and it ends with false if nothing else matches.
		/// </summary>
		public virtual bool IsFreeTrialAvailable(string productID){
			foreach (Product product in storeController.products.all) {
				if (product.definition.id == productID && product.availableToPurchase){
					if (product.receipt != null) {
						if(product.definition.type == ProductType.Subscription){
							return false;
						}else{
							Debug.Log("the product " + productID + " is not a subscription product");
						}
					} else {
						return true;
					}
				}
			}
			return false;
		}
		/// <summary>
		/// Always returns false whatever the productID.
		/// </summary>
		public virtual bool IsFreeTrialActive(string productID){
				return false;
		}
		/// <summary>
		/// Sends an AppsFlyer purchase event for currProductID with a fixed USD price string. An id
		/// missing from the switch sends an empty revenue.
		/// </summary>
		private void TrackAppsFlyerPurchaseEvent(){
			string price = string.Empty;
			switch(currProductID){
				case("coins1"):
				price = "1.99";
				break;
				case("coins2"):
				price = "4.99";
				break;
				case("coins3"):
				price = "9.99";
				break;
				case("coins4"):
				price = "19.99";
				break;
				case("coins5"):
				price = "49.99";
				break;
				case("coins6"):
				price = "99.99";
				break;
				case("wildcards1"):
				price = "1.99";
				break;
				case("wildcards2"):
				price = "4.99";
				break;
				case("wildcards3"):
				price = "9.99";
				break;
				case("wildcards4"):
				price = "19.99";
				break;
				case("wildcards5"):
				price = "49.99";
				break;
				case("wildcards6"):
				price = "99.99";
				break;
				case("sprints1"):
				price = "3.99";
				break;
				case("sprints2"):
				price = "9.99";
				break;
				case("sprints3"):
				price = "19.99";
				break;
				case("sprints4"):
				price = "29.99";
				break;
				case("sprints5"):
				price = "49.99";
				break;
				case("sprints6"):
				price = "99.99";
				break;
				case("removeAds"):
				price = "0.99";
				break;
				case("promoPack"):
				price = "2.99";
				break;
				case("superPack"):
				price = "19.99";
				break;
				case("weekendPack"):
				price = "4.99";
				break;
				case("starterPack"):
				price = "1.99";
				break;
				case("holidayPack"):
				price = "9.99";
				break;
				case("megaPack"):
				price = "39.99";
				break;
				case("winnersPack"):
				price = "79.99";
				break;
				case("subWeekly"):
				price = "1.99";
				break;
				case("subMonthly"):
				price = "4.99";
				break;
				case("subYearly"):
				price = "29.99";
				break;
			}

			Dictionary<string, string> values = new Dictionary<string, string> {
				{ "af_content_id", currProductID},
				{ "af_currency", "USD"},
				{ "af_revenue", price },
				{ "af_quantity", "1" }
			};
			Debug.Log("TrackAppsFlyerPurchaseEvent: Item: " + currProductID + "\naf_currency: " + values["af_currency"] + "\naf_revenue: " + values["af_revenue"] + "\naf_quantity: " + values["af_quantity"] + "\nCONTENT_ID: " + values["af_content_id"] );
			AppsFlyer.trackRichEvent("af_purchase", values);
		}
		/// <summary>
		/// Only logs the values it receives.
		/// </summary>
		private void AppsFlyerValidateiOS(string prodID, string price, string currency, string transactionID, Dictionary<string, string> extraParams){
			Debug.Log("AF VALIDATE called! \n ProductID is: " + prodID + "\n TransactionID is: " + transactionID +"\n Price is: " + price+ "\n Currency is: " + currency);
		}
		/// <summary>
		/// Asks AppsFlyer to validate a Google Play purchase, then names the Unity object and
		/// methods that should receive the success or failure result.
		/// </summary>
		private void AppsFlyerValidateAndroid(string publicKey, string purchaseData, string signature, string price, string currency, Dictionary<string, string> additionalParameters){
			Debug.Log("AF VALIDATE called! \n publicKey is: " + publicKey + "\n purchaseData is: " + purchaseData+ "\n signature is: " + signature+ "\n Price is: " + price+ "\n Currency is: " + currency);
			AppsFlyer.validateReceipt(publicKey, purchaseData, signature, price, currency, additionalParameters);
			AppsFlyer.createValidateInAppListener("AppsFlyerTrackerCallbacks", "onInAppBillingSuccess", "onInAppBillingFailure");
		}

		/// <summary>
		/// Reports a purchase treated as successful. The AppsFlyer event goes first, then an Adjust
		/// event with a token and USD revenue chosen from currProductID. An unknown id gets an
		/// empty token and revenue 0.
		/// </summary>
		private void TrackSuccessfullPurchase(){
			Debug.Log("TRACK: " + currProductID);
			TrackAppsFlyerPurchaseEvent();
			
			string adjToken = string.Empty;
			double price = 0;
			switch(currProductID){
				case("coins1"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_COINS_TINY_PACK;
				price = 1.99;
				break;
				case("coins2"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_COINS_SMALL_PACK;
				price = 4.99;
				break;
				case("coins3"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_COINS_MEDIUM_PACK;
				price = 9.99;
				break;
				case("coins4"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_COINS_BIG_PACK;
				price = 19.99;
				break;
				case("coins5"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_COINS_MEGA_PACK;
				price = 49.99;
				break;
				case("coins6"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_COINS_ULTRA_PACK;
				price = 99.99;
				break;
				case("wildcards1"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_GOLDEN_HORSESHOES_TINY_PACK;
				price = 1.99;
				break;
				case("wildcards2"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_GOLDEN_HORSESHOES_SMALL_PACK;
				price = 4.99;
				break;
				case("wildcards3"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_GOLDEN_HORSESHOES_MEDIUM_PACK;
				price = 9.99;
				break;
				case("wildcards4"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_GOLDEN_HORSESHOES_BIG_PACK;
				price = 19.99;
				break;
				case("wildcards5"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_GOLDEN_HORSESHOES_MEGA_PACK;
				price = 49.99;
				break;
				case("wildcards6"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_GOLDEN_HORSESHOES_ULTRA_PACK;
				price = 99.99;
				break;
				case("sprints1"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_SPRINTS_TINY_PACK;
				price = 3.99;
				break;
				case("sprints2"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_SPRINTS_SMALL_PACK;
				price = 9.99;
				break;
				case("sprints3"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_SPRINTS_MEDIUM_PACK;
				price = 19.99;
				break;
				case("sprints4"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_SPRINTS_BIG_PACK;
				price = 29.99;
				break;
				case("sprints5"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_SPRINTS_MEGA_PACK;
				price = 49.99;
				break;
				case("sprints6"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_SPRINTS_ULTRA_PACK;
				price = 99.99;
				break;
				case("removeAds"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_REMOVE_ADS;
				price = 0.99;
				break;
				case("promoPack"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_PACK_PROMO;
				price = 2.99;
				break;
				case("superPack"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_PACK_SUPER;
				price = 19.99;
				break;
				case("starterPack"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_PACK_STARTER;
				price = 1.99;
				break;
				case("holidayPack"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_PACK_HOLIDAY;
				price = 9.99;
				break;
				case("megaPack"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_PACK_MEGA;
				price = 39.99;
				break;
				case("winnersPack"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_PACK_WINNERS;
				price = 79.99;
				break;
				case("weekendPack"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_PACK_WEEKEND;
				price = 4.99;
				break;
				case("subWeekly"):
				// A weekly purchase that started a trial gets the trial token. The flag is reset
				// right away, so the next weekly transaction is reported as new or recurring.
				if(isSubscriptionFreeTrialAvailable){
					adjToken = AnalyticsHandlerAdjust.PURCHASE_JOCKEY_CLUB_NEW_FREETRIAL;
					isSubscriptionFreeTrialAvailable = false;
				}else{
					adjToken = AnalyticsHandlerAdjust.PURCHASE_JOCKEY_CLUB_NEW_WEEKLY;
					// subscriptionIsActiveBeforePurchase, set in ProcessPurchase, separates
					// renewals from new subscriptions; the monthly and yearly cases below use it
					// the same way.
					if(subscriptionIsActiveBeforePurchase){
						adjToken = AnalyticsHandlerAdjust.PURCHASE_JOCKEY_CLUB_RECCURING_WEEKLY;
					}
				}
				price = 1.99;
				break;
				case("subMonthly"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_JOCKEY_CLUB_NEW_MONTHLY;
				if(subscriptionIsActiveBeforePurchase){
					adjToken = AnalyticsHandlerAdjust.PURCHASE_JOCKEY_CLUB_RECCURING_MONTHLY;
				}
				price = 4.99;
				break;
				case("subYearly"):
				adjToken = AnalyticsHandlerAdjust.PURCHASE_JOCKEY_CLUB_NEW_YEARLY;
				if(subscriptionIsActiveBeforePurchase){
					adjToken = AnalyticsHandlerAdjust.PURCHASE_JOCKEY_CLUB_RECCURING_YEARLY;
				}
				price = 29.99;
				break;
			}

			AdjustEvent adjustEvent = new AdjustEvent(adjToken); 
			// Parameters must be added before AddToPurchaseHistory, so the prior purchase count
			// and cost sum leave out this purchase. With two earlier purchases, the event reports
			// 2 and the history then holds 3.
			AddCallbackParametersToAdjustEvent(adjustEvent, currProductID);
			AddToPurchaseHistory(currProductID, price);
			
			adjustEvent.setRevenue(price, "USD");
			Adjust.trackEvent(adjustEvent);
		}

		/// <summary>
		/// Receives the result of the Adjust verification started in AdjustValidation. Passed runs
		/// the full tracking, including revenue, callback parameters and purchase history.
		/// NotVerified and Unknown send the AppsFlyer event plus an Adjust event from their own
		/// token sets, without revenue, parameters or history. Failed sends nothing.
		/// </summary>
		private void VerificationInfoDelegate(ADJPVerificationInfo verificationInfo)
		{
			Debug.Log("Adjust: Verification info arrived to unity callback!");
            Debug.Log("Adjust: Message: " + verificationInfo.Message);
            Debug.Log("Adjust: Status code: " + verificationInfo.StatusCode);
            Debug.Log("Adjust: Verification state: " + verificationInfo.VerificationState);
			if (verificationInfo.VerificationState == ADJPVerificationState.ADJPVerificationStatePassed)
			{
				TrackSuccessfullPurchase();
			}
			else if (verificationInfo.VerificationState == ADJPVerificationState.ADJPVerificationStateNotVerified)
			{
				TrackAppsFlyerPurchaseEvent();
                string adjToken = string.Empty;
				double price = 0;
				switch(currProductID){
					case("coins1"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_COINS_TINY_PACK;
					price = 1.99;
					break;
					case("coins2"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_COINS_SMALL_PACK;
					price = 4.99;
					break;
					case("coins3"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_COINS_MEDIUM_PACK;
					price = 9.99;
					break;
					case("coins4"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_COINS_BIG_PACK;
					price = 19.99;
					break;
					case("coins5"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_COINS_MEGA_PACK;
					price = 49.99;
					break;
					case("coins6"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_COINS_ULTRA_PACK;
					price = 99.99;
					break;
					case("wildcards1"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_TINY_PACK;
					price = 1.99;
					break;
					case("wildcards2"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_SMALL_PACK;
					price = 4.99;
					break;
					case("wildcards3"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_MEDIUM_PACK;
					price = 9.99;
					break;
					case("wildcards4"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_BIG_PACK;
					price = 19.99;
					break;
					case("wildcards5"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_MEGA_PACK;
					price = 49.99;
					break;
					case("wildcards6"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_ULTRA_PACK;
					price = 99.99;
					break;
					case("sprints1"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_SPRINTS_TINY_PACK;
					price = 3.99;
					break;
					case("sprints2"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_SPRINTS_SMALL_PACK;
					price = 9.99;
					break;
					case("sprints3"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_SPRINTS_MEDIUM_PACK;
					price = 19.99;
					break;
					case("sprints4"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_SPRINTS_BIG_PACK;
					price = 29.99;
					break;
					case("sprints5"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_SPRINTS_MEGA_PACK;
					price = 49.99;
					break;
					case("sprints6"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_SPRINTS_ULTRA_PACK;
					price = 99.99;
					break;
					case("removeAds"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_REMOVE_ADS;
					price = 0.99;
					break;
					case("promoPack"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_PACK_PROMO;
					price = 2.99;
					break;
					case("superPack"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_PACK_SUPER;
					price = 19.99;
					break;
					case("starterPack"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_PACK_STARTER;
					price = 1.99;
					break;
					case("holidayPack"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_PACK_HOLIDAY;
					price = 9.99;
					break;
					case("megaPack"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_PACK_MEGA;
					price = 39.99;
					break;
					case("winnersPack"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_PACK_WINNERS;
					price = 79.99;
					break;
					case("weekendPack"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_PACK_WEEKEND;
					price = 4.99;
					break;
					case("subWeekly"):
					// Handles the trial flag like the successful path: the first weekly trial is
					// reported once, and the flag is reset.
					if(isSubscriptionFreeTrialAvailable){
						adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_NEW_FREETRIAL;
						isSubscriptionFreeTrialAvailable = false;
					}else{
						adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_NEW_WEEKLY;
						if(subscriptionIsActiveBeforePurchase){
							adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_RECCURING_WEEKLY;
						}
					}
					price = 1.99;
					break;
					case("subMonthly"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_NEW_MONTHLY;
					if(subscriptionIsActiveBeforePurchase){
						adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_RECCURING_MONTHLY;
					}
					price = 4.99;
					break;
					case("subYearly"):
					adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_NEW_YEARLY;
					if(subscriptionIsActiveBeforePurchase){
						adjToken = AnalyticsHandlerAdjust.NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_RECCURING_YEARLY;
					}
					price = 29.99;
					break;
				}
				// Only the token goes to Adjust; no revenue or callback parameters are attached on
				// this path.
				AdjustEvent adjustEvent = new AdjustEvent(adjToken); 
                Adjust.trackEvent(adjustEvent);
			}
			else if (verificationInfo.VerificationState == ADJPVerificationState.ADJPVerificationStateUnknown)
			{
				TrackAppsFlyerPurchaseEvent();
                string adjToken = string.Empty;
				double price = 0;
				switch(currProductID){
					case("coins1"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_COINS_TINY_PACK;
					price = 1.99;
					break;
					case("coins2"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_COINS_SMALL_PACK;
					price = 4.99;
					break;
					case("coins3"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_COINS_MEDIUM_PACK;
					price = 9.99;
					break;
					case("coins4"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_COINS_BIG_PACK;
					price = 19.99;
					break;
					case("coins5"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_COINS_MEGA_PACK;
					price = 49.99;
					break;
					case("coins6"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_COINS_ULTRA_PACK;
					price = 99.99;
					break;
					case("wildcards1"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_TINY_PACK;
					price = 1.99;
					break;
					case("wildcards2"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_SMALL_PACK;
					price = 4.99;
					break;
					case("wildcards3"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_MEDIUM_PACK;
					price = 9.99;
					break;
					case("wildcards4"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_BIG_PACK;
					price = 19.99;
					break;
					case("wildcards5"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_MEGA_PACK;
					price = 49.99;
					break;
					case("wildcards6"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_ULTRA_PACK;
					price = 99.99;
					break;
					case("sprints1"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_SPRINTS_TINY_PACK;
					price = 3.99;
					break;
					case("sprints2"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_SPRINTS_SMALL_PACK;
					price = 9.99;
					break;
					case("sprints3"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_SPRINTS_MEDIUM_PACK;
					price = 19.99;
					break;
					case("sprints4"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_SPRINTS_BIG_PACK;
					price = 29.99;
					break;
					case("sprints5"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_SPRINTS_MEGA_PACK;
					price = 49.99;
					break;
					case("sprints6"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_SPRINTS_ULTRA_PACK;
					price = 99.99;
					break;
					case("removeAds"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_REMOVE_ADS;
					price = 0.99;
					break;
					case("promoPack"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_PACK_PROMO;
					price = 2.99;
					break;
					case("superPack"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_PACK_SUPER;
					price = 19.99;
					break;
					case("starterPack"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_PACK_STARTER;
					price = 1.99;
					break;
					case("holidayPack"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_PACK_HOLIDAY;
					price = 9.99;
					break;
					case("megaPack"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_PACK_MEGA;
					price = 39.99;
					break;
					case("winnersPack"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_PACK_WINNERS;
					price = 79.99;
					break;
					case("weekendPack"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_PACK_WEEKEND;
					price = 4.99;
					break;
					case("subWeekly"):
					// Same trial, new and recurring choice as the other two paths, using the
					// tokens for an unknown verification state.
					if(isSubscriptionFreeTrialAvailable){
						adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_JOCKEY_CLUB_NEW_FREETRIAL;
						isSubscriptionFreeTrialAvailable = false;
					}else{
						adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_JOCKEY_CLUB_NEW_WEEKLY;
						if(subscriptionIsActiveBeforePurchase){
							adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_JOCKEY_CLUB_RECCURING_WEEKLY;
						}
					}
					price = 1.99;
					break;
					case("subMonthly"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_JOCKEY_CLUB_NEW_MONTHLY;
					if(subscriptionIsActiveBeforePurchase){
						adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_JOCKEY_CLUB_RECCURING_MONTHLY;
					}
					price = 4.99;
					break;
					case("subYearly"):
					adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_JOCKEY_CLUB_NEW_YEARLY;
					if(subscriptionIsActiveBeforePurchase){
						adjToken = AnalyticsHandlerAdjust.UNKNOWN_PURCHASE_JOCKEY_CLUB_RECCURING_YEARLY;
					}
					price = 29.99;
					break;
				}
				// As with NotVerified, the event carries only its token, and this purchase is not
				// added to the history.
				AdjustEvent adjustEvent = new AdjustEvent(adjToken); 
                Adjust.trackEvent(adjustEvent);
			}
			else if (verificationInfo.VerificationState == ADJPVerificationState.ADJPVerificationStateFailed)
			{
				//Do Nothing
			}
		}
	}
}
