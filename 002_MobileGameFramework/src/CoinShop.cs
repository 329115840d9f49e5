/*
 * Runs an in-game shop panel: it opens over the menu or a race, lays out and fades in offer
 * elements, starts store purchases and restores, and grants coins, horseshoes or sprints once the
 * purchase layer reports a product. Show activates the panel, picks a section layout, swaps music
 * for the store loop and refreshes button states. Hide stops the glow coroutines, restores race or
 * menu audio and tells GameUI that the shop closed. A purchase goes from BuyButtonPressed, which
 * shows the loader, records purchaseFallbackID and calls MGF.purchase.BuyProduct, to
 * OnProductPurchased, which maps the product id to rewards in RewardItemsWithDelay; that step
 * hides the loader. Rewarded video pauses time and mutes audio in VideoButtonPressed, and the ad
 * event handlers subscribed in OnEnable undo this.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using PelrilioUtil;
using System;
using MobileGameFramework;
using MobileGameFramework.Analytics;
using MobileGameFramework.Purchase;

using SA.iOS.StoreKit;
using SA.Foundation.Templates;


/// <summary>
/// Show and Hide toggle this component's own GameObject, and Show reads FacebookFriendInvite from
/// the same object, so both components must share it.
/// </summary>
public class CoinShop : MonoBehaviour {

	/// <summary>
	/// Fader alpha set at once, with no tween, when the shop opens over an overlay.
	/// </summary>
	private const float SHOP_ALPHA_WITH_OVERLAY = 0.8f;
	/// <summary>
	/// Target alpha of the 0.25 s fader fade used when the shop opens without an overlay.
	/// </summary>
	private const float SHOP_ALPHA_WITHOUT_OVERLAY = 0.8f;
	/// <summary>
	/// Alpha that the more-offers background fades up to in ShowInitialOffers.
	/// </summary>
	private const float MORE_OFFERS_BGR_ALPHA = 0.23f;

	public GameObject CoinPrefab;
	public GameObject HorseshoesPrefab;
	public GameObject Canvas;

	/// <summary>
	/// All buy buttons; UpdateShopButtons makes every one interactable or none, depending on store
	/// readiness and network reachability.
	/// </summary>
	public GameObject[] allShopBuyButtons;
	/// <summary>
	/// RewardItemsWithDelay reads indices 0 to 5 (coins1..coins6), so this array needs at least six
	/// entries; the chosen button is where the flying coins start.
	/// </summary>
	public GameObject[] coinsBuyButtons;
	/// <summary>
	/// Indices 0 to 5 match wildcards1..wildcards6; the button position becomes the start of the
	/// horseshoe reward animation.
	/// </summary>
	public GameObject[] horseshoesBuyButtons;
	/// <summary>
	/// Indices 0 to 5 match sprints1..sprints6 and set where the sprint reward animation starts.
	/// </summary>
	public GameObject[] sprintBuyButtons;

	/// <summary>
	/// Indices 0 to 3 match promoPack, superPack, megaPack and winnersPack.
	/// </summary>
	public GameObject[] packsBuyButtons;

	/// <summary>
	/// Needs at least four entries: index 0 is shown only to players with no purchase and no
	/// subscription, index 3 only to those with one, and indices 1 and 2 to everyone.
	/// </summary>
	public GameObject[] initialOfferElements;
	/// <summary>
	/// Full offer list; ShowInitialOffers hides it and ShowMoreOffers shows all of it.
	/// </summary>
	public GameObject[] allOfferElements;
	/// <summary>
	/// Faded in together with no delay each time the initial offers are shown.
	/// </summary>
	public GameObject[] packElements; 
	public GameObject moreOffersButton;
	public GameObject moreOffersButtonHolder;

	public GameObject videoButton;
	public GameObject videoTimerButton;
	public TextMeshProUGUI videoTimerText;

	public GameObject friendInviteButton;
	public GameObject facebookLoginButton;
	public TextMeshProUGUI friendInviteHeadline;
	public GameObject friendInviteCoins;
	/// <summary>
	/// Video cooldown used by GetRemainingVideoAdSeconds; a timer stored 60 s ago leaves 180 - 60 =
	/// 120 s.
	/// </summary>
	private int secondsToWaitForVideoAd = 180;
	/// <summary>
	/// ShowInitialOffers indexes its list of exactly three chosen elements with this, so a value
	/// above 3 would index past the list.
	/// </summary>
	private int initialItemCount = 3;
	public ShopInfo shopInfo;

	public GameObject removeAdsPanel;

	public GameObject ClubJoinButton;
	public GameObject ClubRewardButton;
	public GameObject ClubSubscriptionButton;
	public GameObject ClubCheckmark;


	public GameObject fader;
	public CoinCounter coinCounter;
	public GameObject touchBlocker;

	public GameObject contentHolder;
	/// <summary>
	/// Optional caller callback from Show, invoked after each balance change so the caller's own
	/// display can refresh.
	/// </summary>
	private System.Action updateCoins;

	private FacebookFriendInvite fbFriendInvite;

	public GameObject restorePanel;
	public GameObject moreOffersButtonHolderBgr;

	private int currItemID;
	private float secCounter;

	/// <summary>
	/// Set by Show; Hide uses it to pick which GameUI close method to call.
	/// </summary>
	private bool opendedFromOverlay = false;
	/// <summary>
	/// Product id of the latest BuyButtonPressed, used by OnProductPurchased when the event carries
	/// no product, then cleared.
	/// </summary>
	private string purchaseFallbackID;
	/// <summary>
	/// Last server time read in GetRemainingVideoAdSeconds.
	/// </summary>
	private DateTime lastFetchedServerTime;

	public RewardAnimation RewardHorseshoeAnimation;
	public RewardAnimation RewardSprintAnimation;

	/// <summary>
	/// OnEnable and PlayGlowAnimations index entries 0 to 9, so at least ten animators are
	/// required.
	/// </summary>
	public Animator[] animations;

	/// <summary>
	/// Kept so Hide can stop the repeating scheduler and each pending per-animator start.
	/// </summary>
	private IEnumerator glowAnimationsDelay;
	private IEnumerator glowAnimationDelay1;
	private IEnumerator glowAnimationDelay2;
	private IEnumerator glowAnimationDelay3;
	private IEnumerator glowAnimationDelay4;
	private IEnumerator glowAnimationDelay5;
	private IEnumerator glowAnimationDelay6;
	private IEnumerator glowAnimationDelay7;
	private IEnumerator glowAnimationDelay8;
	private IEnumerator glowAnimationDelay9;
	private IEnumerator glowAnimationDelay10;

    private void OnEnable()
    {
        // Removal in OnDisable uses new delegate instances; this works because delegates with the
        // same target and method compare equal.
        MGF.ads.OnUnskippableVideoAdFinishedEvent += new MobileGameFramework.Ads.AdManager.AdEventHandler(OnUnskippableVideoAdFinished);
        MGF.ads.OnUnskippableVideoAdAbortedEvent += new MobileGameFramework.Ads.AdManager.AdEventHandler(OnUnskippableVideoAdAborted);
        MGF.ads.OnUnskippableVideoAdOpenedEvent += new MobileGameFramework.Ads.AdManager.AdEventHandler(OnUnskippableVideoAdOpended);

        // The availability event is hooked only off FIREOS, and OnDisable checks the same
        // condition so adding and removing stay paired.
        if(MobileGameFramework.CurrentPlatform.instance.platform != MobileGameFramework.CurrentPlatform.FIREOS) {
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent += VideoAvailabilityChangedEvent;
        }

			// Freezes every glow animator so that none plays until PlayGlowAnimation sets its
			// speed back to 1.
			animations[0].speed = 0;
			animations[1].speed = 0;
			animations[2].speed = 0;
			animations[3].speed = 0;
			animations[4].speed = 0;
			animations[5].speed = 0;
			animations[6].speed = 0;
			animations[7].speed = 0;
			animations[8].speed = 0;
			animations[9].speed = 0;

        // Starts the glow loop at once; each pass schedules the next itself.
        glowAnimationsDelay = PlayGlowAnimations(.0f);
        StartCoroutine(glowAnimationsDelay);

    }

    void OnDisable()
    {
		MGF.ads.OnUnskippableVideoAdFinishedEvent -= new MobileGameFramework.Ads.AdManager.AdEventHandler(OnUnskippableVideoAdFinished);
		MGF.ads.OnUnskippableVideoAdAbortedEvent -= new MobileGameFramework.Ads.AdManager.AdEventHandler(OnUnskippableVideoAdAborted);
		MGF.ads.OnUnskippableVideoAdOpenedEvent -= new MobileGameFramework.Ads.AdManager.AdEventHandler(OnUnskippableVideoAdOpended);

        if(MobileGameFramework.CurrentPlatform.instance.platform != MobileGameFramework.CurrentPlatform.FIREOS) {
            IronSourceEvents.onRewardedVideoAvailabilityChangedEvent -= VideoAvailabilityChangedEvent;
        }
    }

	private void Start () {
		// Start runs only on first activation; Show sets the amount again on every open.
		coinCounter.SetCoinAmount (UserData.coins);
	}

    /// <summary>
    /// Each pass waits, starts ten per-animator coroutines with staggered delays of 0.5 to 1.2 s,
    /// then starts a new pass that waits 5 s. Animator 1 therefore glows at 1.2 s and again about 5
    /// s later, until Hide stops the chain or the object is deactivated.
    /// </summary>
    private IEnumerator PlayGlowAnimations(float delay)
    {
        yield return new WaitForSeconds(delay);

        glowAnimationDelay1 = PlayGlowAnimation (.5f, animations [0]);
        glowAnimationDelay2 = PlayGlowAnimation (1.2f, animations [1]);
        glowAnimationDelay3 = PlayGlowAnimation (.6f, animations [2]);
        glowAnimationDelay4 = PlayGlowAnimation (.7f, animations [3]);
        glowAnimationDelay5 = PlayGlowAnimation (.8f, animations [4]);
        glowAnimationDelay6 = PlayGlowAnimation (.9f, animations [5]);
        glowAnimationDelay7 = PlayGlowAnimation (.5f, animations [6]);
        glowAnimationDelay8 = PlayGlowAnimation (1.2f, animations [7]);
        glowAnimationDelay9 = PlayGlowAnimation (1f, animations [8]);
        glowAnimationDelay10 =PlayGlowAnimation (1.1f, animations [9]);

        StartCoroutine(glowAnimationDelay1);
        StartCoroutine(glowAnimationDelay2);
        StartCoroutine(glowAnimationDelay3);
        StartCoroutine(glowAnimationDelay4);
        StartCoroutine(glowAnimationDelay5);
        StartCoroutine(glowAnimationDelay6);
        StartCoroutine(glowAnimationDelay7);
        StartCoroutine(glowAnimationDelay8);
        StartCoroutine(glowAnimationDelay9);
        StartCoroutine(glowAnimationDelay10);

        // Overwriting the field lets Hide stop the newest pending pass; the current pass ends
        // right after this.
        glowAnimationsDelay = PlayGlowAnimations(5f);
        StartCoroutine(glowAnimationsDelay);	
    }

    private IEnumerator PlayGlowAnimation(float delay, Animator anim)
    {
        yield return new WaitForSeconds(delay);

        // Animators on hidden elements, such as offers not shown in the current section, are
        // skipped and keep speed 0.
        if (anim.gameObject.activeInHierarchy)
        {
            anim.speed = 1f;
            anim.Play("GlowAnim");
        }
    }

    public void Show(System.Action updateCoins = null, bool opendedFromOverlay = false, bool showHorseshoeSection = false, bool showSprintSection = false) {

		// A second Show while open does nothing, so the callback and overlay flag from the first
		// call stay in effect.
		if (gameObject.activeSelf) {
			return;
		}

		gameObject.SetActive (true);

		this.opendedFromOverlay = opendedFromOverlay;

		// The horseshoe section wins when both section flags are set.
		if (showHorseshoeSection) {
			ShowHorseshoeSection ();
		} else if (showSprintSection) {
			ShowSprintSection ();
		} else {
			ShowInitialOffers ();
		}
			
		videoButton.SetActive (true);
		videoTimerButton.SetActive (false);

		shopInfo.CheckVisiblity ();

		SoundManager.instance.StopSound (SoundManager.snd_race_ambient);
		SoundManager.instance.StopSound (SoundManager.snd_menu_music);

		SoundManager.instance.LoopSound (SoundManager.snd_store_loop);
		// The store loop starts at volume 0 and fades to 1 over 1 s.
		SoundManager.instance.ChangeVolumeSound (SoundManager.snd_store_loop, 0);
		SoundManager.instance.FadeSound (SoundManager.snd_store_loop, 1, 1f);

		secCounter = 0;

		// Store init is retried only when it isn't ready and a network exists; until then
		// UpdateShopButtons keeps the buy buttons disabled.
		if (!MGF.purchase.isReady && Application.internetReachability != NetworkReachability.NotReachable) {
			MGF.purchase.RetryInit ();
		}

		UpdateShopButtons ();
		
		this.updateCoins = updateCoins;
		coinCounter.SetCoinAmount (UserData.coins);

		// Stops any fader tween still running before a new alpha is set.
		RCTween.Stop (fader, false);

		if (opendedFromOverlay) {
			ColorTool.SetAlpha (fader, SHOP_ALPHA_WITH_OVERLAY);
		} else {
			ColorTool.SetAlpha (fader, 0);
			RCTween.FadeIn (fader, 0.25f, 0, RCTween.EaseType_linear, SHOP_ALPHA_WITHOUT_OVERLAY);
		}


		HideLoadingScreen ();

		UpdateVideoButton ();
		UpdateShopButtons ();

		// fbFriendInvite is assigned only here, so UpdateFacebookButtons and the Facebook button
		// handlers rely on Show having run first.
		fbFriendInvite = GetComponent<FacebookFriendInvite> ();
		UpdateFacebookButtons ();

		UpdateSubscriptionPanel ();

	}

	private void ShowInitialOffers ()
	{
		// Iterating backward and moving each element to sibling index 2 leaves them in array order
		// from index 2 on: the last element is placed first and pushed down by each earlier one.
		for (int i = allOfferElements.Length - 1; i >= 0; i--) {
			allOfferElements [i].SetActive (false);
			allOfferElements [i].transform.SetSiblingIndex (2);
		}

		List<GameObject> activeInitialOfferElements = new List<GameObject> ();

		// Players who bought or subscribed get elements 1 to 3 without the remove-ads panel; the
		// rest get elements 0 to 2 and the panel.
		if (PlayerPrefs.GetInt (PlayerPrefsKeys.HasMadePurchase) == 1 || SubscriptionHandler.IsSubscriptionActive()) {
			removeAdsPanel.SetActive (false);
			activeInitialOfferElements.Add (initialOfferElements [1]);
			activeInitialOfferElements.Add (initialOfferElements [2]);
			activeInitialOfferElements.Add (initialOfferElements [3]);
		} else {
			removeAdsPanel.SetActive (true);
			activeInitialOfferElements.Add (initialOfferElements [0]);
			activeInitialOfferElements.Add (initialOfferElements [1]);
			activeInitialOfferElements.Add (initialOfferElements [2]);
		}

		for (int i = initialItemCount - 1; i >= 0; i--) {
			activeInitialOfferElements [i].SetActive (true);
			activeInitialOfferElements [i].transform.SetSiblingIndex (2);
			RCTween.Stop (activeInitialOfferElements [i], true);
			ColorTool.SetAlpha (activeInitialOfferElements [i], 0);
			// Staggered start: element 0 begins at 0.1 s and element 2 at 0.3 s.
			RCTween.FadeIn (activeInitialOfferElements [i], 0.25f, 0.1f * (i + 1), "linear", 1);
		}

		for (int i = packElements.Length - 1; i >= 0; i--) {
			RCTween.Stop (packElements [i], true);
			ColorTool.SetAlpha (packElements [i], 0);
			RCTween.FadeIn (packElements [i], 0.25f, 0, "linear", 1);
		}

		// With count 5 the more-offers button and its background start at 0.5 s, after the last
		// offer's fade (0.3 s) has begun.
		int count = 5;
		// Pivot y 1 with anchored position 0 puts the content's top edge at the anchor, so the
		// list is shown from the top.
		contentHolder.GetComponent<RectTransform> ().pivot = new Vector2 (0.5f, 1f);
		contentHolder.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
		moreOffersButtonHolder.SetActive (true);
		RCTween.Stop (moreOffersButton, true);
		ColorTool.SetAlpha (moreOffersButton, 0);
		RCTween.FadeIn (moreOffersButton, 0.25f, (count * 0.1f), "linear", 1);

		RCTween.Stop (moreOffersButtonHolderBgr, true);
		ColorTool.SetAlpha (moreOffersButtonHolderBgr, 0);
		RCTween.FadeIn (moreOffersButtonHolderBgr, 0.25f, (count * 0.1f), RCTween.EaseType_linear, MORE_OFFERS_BGR_ALPHA);
	}

	private void ShowHorseshoeSection()
	{
		// Zero, so the pivot values below take effect as written.
		float statusBarOffset = 0;

		for (int i = allOfferElements.Length - 1; i >= 0; i--) {
			RCTween.Stop (allOfferElements [i], false);
		}
		ShowMoreOffers ();
		if (PlayerPrefs.GetInt (PlayerPrefsKeys.HasMadePurchase) == 1 || SubscriptionHandler.IsSubscriptionActive()) {
			// Pivot y is a fraction of the content height from the bottom; with anchored position
			// 0, the point 45.5% up sits at the anchor, bringing that part of the list into view.
			// The value differs by purchase state because ShowMoreOffers hides the remove-ads
			// panel only for purchasers.
			contentHolder.GetComponent<RectTransform> ().pivot = new Vector2 (0.5f, 0.455f + statusBarOffset);
		} else {
			contentHolder.GetComponent<RectTransform> ().pivot = new Vector2 (0.5f, 0.440f + statusBarOffset);
		}
		contentHolder.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
	}

	private void ShowSprintSection()
	{
			// Same approach as ShowHorseshoeSection, with lower pivots (0.243 and 0.235) that
			// target a section further down the list.
			float statusBarOffset = 0;

			for (int i = allOfferElements.Length - 1; i >= 0; i--) {
				RCTween.Stop (allOfferElements [i], false);
			}
		ShowMoreOffers ();

		if (PlayerPrefs.GetInt (PlayerPrefsKeys.HasMadePurchase) == 1 || SubscriptionHandler.IsSubscriptionActive()) {
			contentHolder.GetComponent<RectTransform> ().pivot = new Vector2 (0.5f, 0.243f + statusBarOffset);
		} else {
			contentHolder.GetComponent<RectTransform> ().pivot = new Vector2 (0.5f, 0.235f + statusBarOffset);
		}

		contentHolder.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0, 0);
	}

	private void ShowMoreOffers ()
	{
		// Hides the initial elements and resets their alpha to 1 after stopping their tweens, then
		// shows the whole offer list in array order from sibling index 2.
		moreOffersButtonHolder.SetActive (false);
		for (int i = initialOfferElements.Length - 1; i >= 0; i--) {
			initialOfferElements [i].SetActive (false);
			initialOfferElements [i].transform.SetSiblingIndex (2);
			RCTween.Stop (initialOfferElements [i], false);
			ColorTool.SetAlpha (initialOfferElements [i], 1);
		}

		for (int i = allOfferElements.Length - 1; i >= 0; i--) {
			allOfferElements [i].SetActive (true);
			allOfferElements [i].transform.SetSiblingIndex (2);
		}
		
		// The remove-ads panel is hidden only for purchasers or subscribers; otherwise it keeps
		// its current state.
		if (PlayerPrefs.GetInt (PlayerPrefsKeys.HasMadePurchase) == 1 || SubscriptionHandler.IsSubscriptionActive()) {
			removeAdsPanel.SetActive (false);
		}

		restorePanel.SetActive (false);

	}

    public void MoreOffersButtonPressed()
    {
		SoundManager.instance.PlaySound(SoundManager.snd_button1);

		ShowMoreOffers ();
    }

    public void Hide() {

		if (!gameObject.activeSelf) {
			return;
		}

		// Every glow coroutine is stopped first so no pending start fires on a closed shop.
		if (glowAnimationsDelay != null) {
			StopCoroutine (glowAnimationsDelay);
		}
		if (glowAnimationDelay1 != null) {
			StopCoroutine (glowAnimationDelay1);
		}
		if (glowAnimationDelay2 != null) {
			StopCoroutine (glowAnimationDelay2);
		}
		if (glowAnimationDelay3 != null) {
			StopCoroutine (glowAnimationDelay3);
		}
		if (glowAnimationDelay4 != null) {
			StopCoroutine (glowAnimationDelay4);
		}
		if (glowAnimationDelay5 != null) {
			StopCoroutine (glowAnimationDelay5);
		}
		if (glowAnimationDelay6 != null) {
			StopCoroutine (glowAnimationDelay6);
		}
		if (glowAnimationDelay7 != null) {
			StopCoroutine (glowAnimationDelay7);
		}
		if (glowAnimationDelay8 != null) {
			StopCoroutine (glowAnimationDelay8);
		}
		if (glowAnimationDelay9 != null) {
			StopCoroutine (glowAnimationDelay9);
		}
		if (glowAnimationDelay10 != null) {
			StopCoroutine (glowAnimationDelay10);
		}

		SoundManager.instance.PlaySound (SoundManager.snd_store_loop_end);
		SoundManager.instance.StopSound (SoundManager.snd_store_loop);

		RewardSprintAnimation.StopAnimation ();
		RewardHorseshoeAnimation.StopAnimation ();

		RCTween.Stop (fader, false);

		GameUI gameUI = null;
		// GameUI is looked up by object name; finding it means the shop was opened in a race, so
		// ambient audio resumes instead of menu music.
		if (GameObject.Find ("GameUICanvas_Camera") != null) {
			gameUI = GameObject.Find ("GameUICanvas_Camera").GetComponent<GameUI>();
		}

		if (gameUI != null) {
			if (!opendedFromOverlay) {
				gameUI.PopupClosed ();
			} else {
				gameUI.ShopClosedWithOverlay ();
			}

			// The ambient loop resumes at a random offset between 0 and 20 s.
			SoundManager.instance.LoopSound (SoundManager.snd_race_ambient, UnityEngine.Random.Range(0f, 20f));
		} else {

			SoundManager.instance.LoopSoundWithDelay (SoundManager.snd_menu_music, 1);
			// Menu music restarts after a 1 s delay at volume 0, then fades up.
			SoundManager.instance.ChangeVolumeSound (SoundManager.snd_menu_music, 0);
			SoundManager.instance.FadeSoundWithDelay (SoundManager.snd_menu_music, 1 , 2, 1);
		}

		coinCounter.StopCoinAnimation ();
		// Deactivating last also makes Unity stop this object's coroutines, including coin and
		// reward coroutines that are still waiting.
		gameObject.SetActive (false);
	}

	void OnFirendsInvited (bool inviteSent, int numberOfInvites) {

		// Re-enables the button disabled in FriendInviteButtonPressed, whether or not an invite
		// was sent.
		friendInviteButton.GetComponent<Button> ().interactable = true;

		if (inviteSent) {
			MGF.analytics.TrackEvent (AnalyticsHandlerAdjust.PLAYERS_INVITING_FB_FRIENDS);

			// One count event per invited friend; 3 invites send one player event and three count
			// events.
			for (int i = 0; i < numberOfInvites; i++) {
				MGF.analytics.TrackEvent (AnalyticsHandlerAdjust.NUMBER_OF_FB_FRIENDS_INVITED);
			}
		}

	}

	void OnLoggedInWithFacebook (bool success) {

		if (success) {

			// The bonus is paid once per device: the flag is set after the payout, so later logins
			// skip it. UserData.AddCoins changes the stored balance, while the shop's AddCoins
			// only plays sounds, animates the counter and saves.
			if (PlayerPrefs.GetInt (PlayerPrefsKeys.UserGotLoginCoins) != 1) {

				UserData.AddCoins (CoinAmounts.rewardFbInvite);
				AddCoins (CoinAmounts.rewardFbInvite);
				PlayerPrefs.SetInt (PlayerPrefsKeys.UserGotLoginCoins, 1);

				CreateCoins (60, friendInviteButton);
			}
		}

		UpdateFacebookButtons ();

	}

	void UpdateFacebookButtons()
	{
		// Three states: logged in shows the invite button; not logged in with a bonus available
		// shows the login button with the coin badge; otherwise the login button without the
		// badge.
		if(PlayFabHandler.instance.isLoggedIn) {

			friendInviteCoins.SetActive (false);

			friendInviteButton.SetActive (true);
			facebookLoginButton.SetActive (false);

			friendInviteButton.GetComponent<Button> ().interactable = true;

			friendInviteHeadline.gameObject.SetActive (true);

		} else if(fbFriendInvite.UserCanGetCoinBonus()) {

			friendInviteCoins.SetActive (true);

			friendInviteButton.SetActive (false);
			facebookLoginButton.SetActive (true);

			facebookLoginButton.GetComponent<Button> ().interactable = true;

			friendInviteHeadline.gameObject.SetActive (false);
		} else {

			friendInviteCoins.SetActive (false);

			friendInviteButton.SetActive (false);
			facebookLoginButton.SetActive (true);

			facebookLoginButton.GetComponent<Button> ().interactable = true;

			friendInviteHeadline.gameObject.SetActive (true);

		}
	}

	public void CloseButtonPressed() {
		SoundManager.instance.PlaySound (SoundManager.snd_button1);
		Hide ();
	}

	public void BuyButtonPressed(int id) {
		SoundManager.instance.PlaySound (SoundManager.snd_button1);

		// The loader stays up until a purchase, deferred or failed callback hides it.
		ShowLoadingScreen ();

		// Ids 0 to 22 map to product ids; any other id starts no purchase. The fallback id is
		// stored before BuyProduct so it is already set when completion arrives without a product.
		switch (id) {
		case (0):
			purchaseFallbackID = "coins1";
			MGF.purchase.BuyProduct ("coins1");
			break;
		case (1):
			purchaseFallbackID = "coins2";
			MGF.purchase.BuyProduct ("coins2");
			break;
		case (2):
			purchaseFallbackID = "coins3";
			MGF.purchase.BuyProduct ("coins3");
			break;
		case (3):
			purchaseFallbackID = "coins4";
			MGF.purchase.BuyProduct ("coins4");
			break;
		case (4):
			purchaseFallbackID = "coins5";
			MGF.purchase.BuyProduct ("coins5");
			break;
		case (5):
			purchaseFallbackID = "coins6";
			MGF.purchase.BuyProduct ("coins6");
			break;
		case (6):
			purchaseFallbackID = "wildcards1";
			MGF.purchase.BuyProduct ("wildcards1");
			break;
		case (7):
			purchaseFallbackID = "wildcards2";
			MGF.purchase.BuyProduct ("wildcards2");
			break;
		case (8):
			purchaseFallbackID = "wildcards3";
			MGF.purchase.BuyProduct ("wildcards3");
			break;
		case (9):
			purchaseFallbackID = "wildcards4";
			MGF.purchase.BuyProduct ("wildcards4");
			break;
		case (10):
			purchaseFallbackID = "wildcards5";
			MGF.purchase.BuyProduct ("wildcards5");
			break;
		case (11):
			purchaseFallbackID = "wildcards6";
			MGF.purchase.BuyProduct ("wildcards6");
			break;
		case (12):
			purchaseFallbackID = "removeAds";
			MGF.purchase.BuyProduct ("removeAds");
			break;
		case (13):
			purchaseFallbackID = "promoPack";
			MGF.purchase.BuyProduct ("promoPack");
			break;
		case (14):
			purchaseFallbackID = "superPack";
			MGF.purchase.BuyProduct ("superPack");
			break;
		case (15):
			purchaseFallbackID = "megaPack";
			MGF.purchase.BuyProduct ("megaPack");
			break;
		case (16):
			purchaseFallbackID = "winnersPack";
			MGF.purchase.BuyProduct ("winnersPack");
			break;
		case (17):
			purchaseFallbackID = "sprints1";
			MGF.purchase.BuyProduct ("sprints1");
			break;
		case (18):
			purchaseFallbackID = "sprints2";
			MGF.purchase.BuyProduct ("sprints2");
			break;
		case (19):
			purchaseFallbackID = "sprints3";
			MGF.purchase.BuyProduct ("sprints3");
			break;
		case (20):
			purchaseFallbackID = "sprints4";
			MGF.purchase.BuyProduct ("sprints4");
			break;
		case (21):
			purchaseFallbackID = "sprints5";
			MGF.purchase.BuyProduct ("sprints5");
			break;
		case (22):
			purchaseFallbackID = "sprints6";
			MGF.purchase.BuyProduct ("sprints6");
			break;
		}
	}

	public void RestoreButtonPressed() {
		// OnPurchaseRestoredEvent or OnPurchaseRestoredFailedEvent hides the loader.
		ShowLoadingScreen ();
		MGF.purchase.RestorePurchases ();
	}

	/// <summary>
	/// Scales viewport coordinates (0 to 1) by canvas size and shifts them by the canvas pivot,
	/// giving a position relative to that pivot. For a 1080x1920 canvas with pivot 0.5, viewport
	/// (0.75, 0.5) gives (810, 960) - (540, 960) = (270, 0).
	/// </summary>
	public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
	{
		Vector2 canvasPosition = camera.WorldToViewportPoint(position);
		canvasPosition.x *= canvas.sizeDelta.x;
		canvasPosition.y *= canvas.sizeDelta.y;
		canvasPosition.x -= canvas.sizeDelta.x * canvas.pivot.x;
		canvasPosition.y -= canvas.sizeDelta.y * canvas.pivot.y;
		return canvasPosition;
	}

	public void FriendInviteButtonPressed() {

		friendInviteButton.GetComponent<Button> ().interactable = false;

		fbFriendInvite.InviteFriends (OnFirendsInvited);
	}

	public void LoginWithFacebookButtonPressed() {

		facebookLoginButton.GetComponent<Button> ().interactable = false;

		fbFriendInvite.LoginWithFacebook (OnLoggedInWithFacebook);
	}

	/// <summary>
	/// Divisions are integer divisions before Floor, and only minutes and seconds are returned: 185
	/// gives "03:05" and 3725 gives "02:05".
	/// </summary>
	string FormatTime(int seconds) {

		string strHours = Mathf.Floor(seconds / 3600).ToString ();
		string strMins = Mathf.Floor((seconds / 60) % 60).ToString("00");
		string strSecs = Mathf.Floor(seconds % 60).ToString("00");

		return strMins + ":" + strSecs;
	}

	public void UpdateShopCoins ()
	{
		// Sets the counter at once, with no counting animation.
		coinCounter.SetCoinAmount (UserData.coins);

		if (updateCoins != null) {
			updateCoins ();
		}
	}

	public void UpdateShopCoinsCountingUp (int coins)
	{
		coinCounter.AddCoins (coins, 0.8f, 1f, false);

		if (updateCoins != null) {
			updateCoins ();
		}
	}

	public void UpdateShopWildcards ()
	{
		// Shows the wildcard count in the same counter that holds coins.
		coinCounter.SetCoinAmount (UserData.GetNumberOfWildCards ());

		if (updateCoins != null) {
			updateCoins ();
		}
	}

	/// <summary>
	/// This method makes no UserData.AddCoins call itself; it plays the purchase sounds, counts the
	/// display up, saves progress and notifies the caller.
	/// </summary>
	public void AddCoins(int amount) {

		SoundManager.instance.PlaySound (SoundManager.snd_purchaseCompleted);
		SoundManager.instance.PlaySound (SoundManager.snd_coins);

		coinCounter.AddCoins (amount, 0.8f, 1f, true);
		UserData.SavePlayerProgress ();

		if (updateCoins != null) {
			updateCoins ();
		}
	}

	public void RemoveCoins(int amount) {
		coinCounter.RemoveCoins (amount);
	}

	private void CreateCoins (int coinIconAmount, GameObject startGO)
	{
		// Coroutines can't start on an inactive object, so no coins are spawned while the shop is
		// hidden.
		if (gameObject.activeSelf) {
			for (int i = 0; i < coinIconAmount; i++) {
				// Each coin icon appears after its own random 0 to 1 s delay.
				StartCoroutine (CreateCoinWithDelay (UnityEngine.Random.Range (0f, 1f), startGO));
			}
		}
	}

	IEnumerator CreateCoinWithDelay (float delay, GameObject startGO)
	{
		yield return new WaitForSeconds (delay);

		Vector3 startPos = new Vector3 (0, 0, 0);
		// The coin is parented to Canvas, then moved to the start object's canvas position,
		// jittered by up to 100 units in x and 40 in y.
		GameObject coinGO = Instantiate (CoinPrefab, startPos, Quaternion.identity, Canvas.transform);
		Vector2 transformedPos = WorldToCanvasPosition(Canvas.GetComponent<RectTransform>(), Camera.main, startGO.transform.position);

		startPos.x = transformedPos.x + UnityEngine.Random.Range (-100f, 100f);
		startPos.y = transformedPos.y + UnityEngine.Random.Range (-40f, 40f);

		coinGO.GetComponent<RectTransform> ().anchoredPosition = startPos;
		coinGO.GetComponent<UICoin> ().spread = 0;
		coinGO.GetComponent<UICoin> ().endDelay = 0;
		coinGO.GetComponent<UICoin> ().targetPosGOName = "CoinTargetPositionShop";
	}

	void LateUpdate () {
		// Escape is ignored while the loader is up; otherwise it closes the subscription popup,
		// then the reward popup, and only then the shop.
		if (Input.GetKeyDown (KeyCode.Escape) && GlobalStoreHandler.instance.loader.activeSelf == false) {

			if (GlobalStoreHandler.instance.subscriptionPopup.gameObject.activeSelf) {
				GlobalStoreHandler.instance.subscriptionPopup.CloseButtonPressed ();
				return;
			} else if (GlobalStoreHandler.instance.subscriptionRewardPopup.gameObject.activeSelf) {
				GlobalStoreHandler.instance.subscriptionRewardPopup.CloseButtonPressed ();
				return;
			} else {
				CloseButtonPressed ();
			}
		}

		// Runs every frame, so the video button follows ad readiness and connectivity even without
		// an availability event.
		UpdateVideoButton ();
	}

	public void AddSpecialItem (int amount)
	{
		SoundManager.instance.PlaySound (SoundManager.snd_purchaseCompleted);

		UserData.SavePlayerProgress ();

		if (updateCoins != null) {
			updateCoins ();
		}

		// The amount picks how many horseshoe sounds play: up to 2 gives 2, up to 5 gives 5, up to
		// 12 gives 8, and 25 or more gives 13. A 65-horseshoe pack therefore plays 13.
		if (amount <= 2) {
			PlaySpecialItemSound (2);
		} else {
			if (amount <= 5) {
				PlaySpecialItemSound (5);
			} else {
				if (amount <= 12) {

					PlaySpecialItemSound (8);
				} else {
					if (amount >= 25) {
						PlaySpecialItemSound (13);
					}
				}
			}
		}
	}

	private void PlaySpecialItemSound(int amount) {
		for (int i = 0; i < amount; i++) {
			float delay = UnityEngine.Random.Range (0f, 0.5f);

			// Counts of 8 or more spread their sounds over 1 s instead of 0.5 s.
			if (amount >= 8) {
				delay = UnityEngine.Random.Range (0f, 1f); 
			}

			SoundManager.instance.PlaySoundWithDelay (SoundManager.snd_horseshoe2, delay);
		}
	}

	public void VideoButtonPressed() {

		// Pauses the game while the ad shows; the finished and aborted handlers set timeScale back
		// to 1.
		Time.timeScale = 0;

		ShowLoadingScreen ();

		MGF.ads.ShowUnskippableVideoAd ();

		MGF.analytics.TrackEvent (AnalyticsHandlerAdjust.VIDEOS_INITIATED);

		// Audio is muted only when the option is on, so unmuting afterwards can't turn on sound
		// the player disabled.
		if (PlayerPrefs.GetInt (PlayerPrefsKeys.OptionsSoundOn) == 1) {
			SoundManager.instance.ChangeVolumeAll (0);
		}

		if (PlayerPrefs.GetInt (PlayerPrefsKeys.OptionsMusicOn) == 1) {
			SoundManager.instance.ChangeVolumeAmbiantSound (0);
		}
	}

	void UpdateVideoButton()
    {
		// Interactable only when an ad is ready and a network is reachable.
		if (MGF.ads.IsUnskippableVideoAdReady() && Application.internetReachability != NetworkReachability.NotReachable) {

			videoButton.GetComponent<Button> ().interactable = true;

		} else {

			videoButton.GetComponent<Button> ().interactable = false;
		}
	}

    void VideoAvailabilityChangedEvent(bool available)
    {
        UpdateVideoButton();
    }
    
    void OnUnskippableVideoAdFinished()
    {
		ColorTool.SetAlpha (videoTimerButton, 1);

		Time.timeScale = 1;

		if (PlayerPrefs.GetInt (PlayerPrefsKeys.OptionsSoundOn) == 1) {
			SoundManager.instance.ChangeVolumeAll (1);
		}

		if (PlayerPrefs.GetInt (PlayerPrefsKeys.OptionsMusicOn) == 1) {
			SoundManager.instance.ChangeVolumeAmbiantSound (1);
		}

        // The stored balance is updated first, then the shop animates the same reward and spawns
        // 30 coin icons from the video button.
        UserData.AddCoins(CoinAmounts.rewardRewardedVideo);
		AddCoins (CoinAmounts.rewardRewardedVideo);

		CreateCoins (30, videoButton);

		HideLoadingScreen ();

		UpdateVideoButton ();
    }

    void OnUnskippableVideoAdAborted()
    {
		Time.timeScale = 1;

		if (PlayerPrefs.GetInt (PlayerPrefsKeys.OptionsSoundOn) == 1) {
			SoundManager.instance.ChangeVolumeAll (1);
		}

		if (PlayerPrefs.GetInt (PlayerPrefsKeys.OptionsMusicOn) == 1) {
			SoundManager.instance.ChangeVolumeAmbiantSound (1);
		}

		HideLoadingScreen ();

		UpdateVideoButton ();
    }

    void OnUnskippableVideoAdOpended()
    {
		// Only the loader is hidden when the ad opens; the game stays paused until finish or
		// abort.
		HideLoadingScreen ();
    }

	private void SetVideoAdTimer() {
		// The "s" format is sortable ISO style, which GetRemainingVideoAdSeconds reads back with
		// DateTime.Parse.
		PlayerPrefs.SetString (PlayerPrefsKeys.VideoAdWatchedTimer, CountdownHelper.GetCurrentTime ().ToString ("s"));
	}

	private int GetRemainingVideoAdSeconds() {

		DateTime now = UnbiasedTime.Instance.Now();

		// Server time is used when logged in and not fetching; otherwise UnbiasedTime stays in
		// use.
		if (PlayFabHandler.instance.isLoggedIn && !PlayFabHandler.instance.isFetchingTime) {
			if (!PlayFabHandler.instance.isFetchingTime) {
				now = PlayFabHandler.instance.GetRealTime ();
				lastFetchedServerTime = now;
			} else {
				now = lastFetchedServerTime;
			}
		}

		// An empty stored timer means no cooldown; a malformed value would make DateTime.Parse
		// throw.
		if (PlayerPrefs.GetString (PlayerPrefsKeys.VideoAdWatchedTimer) == string.Empty) {
			return 0;
		}

		DateTime timerStart = DateTime.Parse (PlayerPrefs.GetString (PlayerPrefsKeys.VideoAdWatchedTimer));

		TimeSpan timeDifference = now - timerStart;

		int diffInSeconds = Mathf.FloorToInt ((float)timeDifference.TotalSeconds);

		// A timer stored 100 s ago gives 180 - 100 = 80 s.
		int remainingSeconds = secondsToWaitForVideoAd - diffInSeconds;

		// A stored time more than 10 s in the future is reset to now. Stored 60 s ahead gives 180
		// + 60 = 240 > 190, so the timer is reset, and this call still returns 240.
		if (remainingSeconds > secondsToWaitForVideoAd + 10) {
			FixTimeIssue ();
		}

		return Mathf.Max (0, remainingSeconds); 
	}

	private void FixTimeIssue() {
		PlayerPrefs.SetString (PlayerPrefsKeys.VideoAdWatchedTimer, CountdownHelper.GetCurrentTime ().ToString ("s"));
	}

	public void ShowLoadingScreen() {
		GlobalStoreHandler.instance.ShowLoader ();
	}

	public void HideLoadingScreen() {
		GlobalStoreHandler.instance.HideLoader ();
	}

	private void UpdateShopButtons ()
	{		
		// Enables all buy buttons or disables all of them together.
		if (MGF.purchase.isReady && Application.internetReachability != NetworkReachability.NotReachable) {
			foreach (GameObject go in allShopBuyButtons) {
				
				go.GetComponent<Button> ().interactable = true;
			}
		} else {
			foreach (GameObject go in allShopBuyButtons) {
				go.GetComponent<Button> ().interactable = false;
			}
		}
	}

	public void StoreConnectionInitialised() {

		// Store init finished: hides the loader and enables the buy buttons if a network is
		// reachable.
		HideLoadingScreen ();
		UpdateShopButtons ();
	}

	public void OnProductPurchased(PurchaseEvent e) {

		// Any product whose id lacks "sub" marks the player as a purchaser, and so does an event
		// with no product; subscription ids don't.
		if (e == null || e.product == null || !e.product.id.Contains("sub")) {
			
			PlayerPrefs.SetInt (PlayerPrefsKeys.HasMadePurchase, 1);
		}

		removeAdsPanel.SetActive (false);
		// Switches to the purchaser layout at once: the remove-ads panel hides, and element 3
		// appears directly after element 2.
		initialOfferElements [3].SetActive (true);
		initialOfferElements [3].transform.SetSiblingIndex (initialOfferElements [2].transform.GetSiblingIndex () + 1);

		shopInfo.CheckVisiblity ();

		// With no product in the event, the id stored by BuyButtonPressed is rewarded and then
		// cleared.
		if(e == null || e.product == null) {
			RewardItems (purchaseFallbackID);
			purchaseFallbackID = string.Empty;
		} else {
			RewardItems (e.product.id);
		}
	}

	public void OnPurchaseDeferred(PurchaseEvent e) {
		HideLoadingScreen ();
	}

	public void OnInitialisedFailed(PurchaseFailedEvent e) {

		HideLoadingScreen ();
		UpdateShopButtons ();
	}

	public void OnProductPurchasedFailed(PurchaseFailedEvent e) {
		HideLoadingScreen ();
	}

	public void OnPurchaseRestoredEvent() {

		// The panel is hidden only if the restore left a purchase flag or an active subscription.
		if (PlayerPrefs.GetInt (PlayerPrefsKeys.HasMadePurchase) == 1 || SubscriptionHandler.IsSubscriptionActive ()) {
			removeAdsPanel.SetActive (false);
			shopInfo.CheckVisiblity ();
		}

		HideLoadingScreen ();
	}

	public void OnPurchaseRestoredFailedEvent(PurchaseFailedEvent e) {
		HideLoadingScreen ();
	}

	public void RewardItems(string id) {
		// While the shop is inactive, no coroutine is started and nothing is granted here.
		if (gameObject.activeSelf) {
			StartCoroutine (RewardItemsWithDelay (id));
		}
	}

	IEnumerator RewardItemsWithDelay (string id) {
		
		// Granting waits three frames before it starts.
		yield return null;
		yield return null;
		yield return null;

		int coins = 0;
		int coinIconAmount = 0;
		int horseshoes = 0;
		int sprints = 0;

		GameObject button = null;

        // Maps product ids to amounts and the source button: coins3 gives 64000 coins with 90
        // icons from coinsBuyButtons[2]. An unknown id leaves every amount at 0, so nothing is
        // granted and only the loader is hidden.
        switch (id) {
		case ("coins1"):
			coins = 10000;
			coinIconAmount = 50;
			button = coinsBuyButtons [0];
			break;
		case ("coins2"):
			coins = 30000;
			coinIconAmount = 70;
			button = coinsBuyButtons [1];
			break;
		case ("coins3"):
			coins = 64000;
			coinIconAmount = 90;
			button = coinsBuyButtons [2];
			break;
		case ("coins4"):
			coins = 140000;
			coinIconAmount = 140;
			button = coinsBuyButtons [3];
			break;
		case ("coins5"):
			coins = 400000;
			coinIconAmount = 180;
			button = coinsBuyButtons [4];
			break;
		case ("coins6"):
			coins = 840000;
			coinIconAmount = 230;
			button = coinsBuyButtons [5];
			break;
		case ("wildcards1"):
			horseshoes = 2;
			button = horseshoesBuyButtons [0];
			break;
		case ("wildcards2"):
			horseshoes = 5;
			button = horseshoesBuyButtons [1];
			break;
		case ("wildcards3"):
			horseshoes = 12;
			button = horseshoesBuyButtons [2];
			break;
		case ("wildcards4"):
			horseshoes = 25;
			button = horseshoesBuyButtons [3];
			break;
		case ("wildcards5"):
			horseshoes = 65;
			button = horseshoesBuyButtons [4];
			break;
		case ("wildcards6"):
			horseshoes = 135;
			button = horseshoesBuyButtons [5];
			break;
		case ("promoPack"):
			
			coins = 7500;
			coinIconAmount = 50;
			button = packsBuyButtons [0];
			break;
		case ("superPack"):
			
			coins = 120000;
			coinIconAmount = 120;
			button = packsBuyButtons [1];
			break;
		case ("megaPack"):
			
			coins = 225000;
			coinIconAmount = 160;
			button = packsBuyButtons [2];
			break;
		case ("winnersPack"):
			
			coins = 600000;
			coinIconAmount = 220;
			button = packsBuyButtons [3];
			break;
		case ("sprints1"):
			sprints = 2;
			button = sprintBuyButtons [0];
			break;
		case ("sprints2"):
			sprints = 5;
			button = sprintBuyButtons [1];
			break;
		case ("sprints3"):
			sprints = 11;
			button = sprintBuyButtons [2];
			break;
		case ("sprints4"):
			sprints = 17;
			button = sprintBuyButtons [3];
			break;
		case ("sprints5"):
			sprints = 30;
			button = sprintBuyButtons [4];
			break;
		case ("sprints6"):
			sprints = 70;
			button = sprintBuyButtons [5];
			break;
		}

		if (coins != 0) {

			AddCoins

				(coins);
			CreateCoins (coinIconAmount, button);
		}

		if (horseshoes != 0) {
			AddSpecialItem (horseshoes);
			// The reward animation is placed on the bought button and starts from there.
			RewardHorseshoeAnimation.transform.position = button.transform.position;
			RewardHorseshoeAnimation.startPosition = button.transform;
			RewardHorseshoeAnimation.AnimateReward ("+" + horseshoes);
		}

		if (sprints != 0) {
			AddSpecialItem (sprints);
			RewardSprintAnimation.transform.position = button.transform.position;
			RewardSprintAnimation.startPosition = button.transform;
			RewardSprintAnimation.AnimateReward ("+" + sprints);
		}

		HideLoadingScreen ();
	}

	public void UpdateSubscriptionPanel() {
		// The active subscription state shows reward, subscription and checkmark and hides the
		// join button; the inactive state shows the reverse.
		if (SubscriptionHandler.IsSubscriptionActive()) {
			ClubJoinButton.SetActive (false);
			ClubRewardButton.SetActive (true);
			ClubSubscriptionButton.SetActive (true);
			ClubCheckmark.SetActive (true);
		} else {
			ClubJoinButton.SetActive (true);
			ClubRewardButton.SetActive (false);
			ClubSubscriptionButton.SetActive (false);
			ClubCheckmark.SetActive (false);
		}
	}
}
