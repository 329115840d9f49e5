/*
 * Shows a timed store bundle offer and grants its coins after purchase. Show saves the countdown
 * key and duration, animates the panel in, and enables buying only when MGF.purchase is ready and
 * the network is reachable. Update redraws the remaining time each frame. Buying shows the global
 * loader and calls MGF.purchase, and the purchase callbacks hide it again. On success one
 * coroutine grants coins through LevelSelection after three frames, while another hides the popup
 * after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using MobileGameFramework.Purchase;
using UnityEngine.EventSystems;

public class PackPopup : MonoBehaviour
{
    public string storeItemID;

    public GameObject fader;
    public Button closeButton;
    public GameObject contentHolder;
    public Text countdownText;
    public Button buyButton;
    public CoinCounter coinCounter;
    public CoinCounter horseshoesCounter;
    public GameObject CoinPrefab;
    public GameObject HorseshoesPrefab;
    public GameObject Canvas;
    /// <summary>
    /// Set by name lookup in Show. It stays null if the scene object is missing, so the reward code
    /// checks it before use.
    /// </summary>
    LevelSelection levelSelection;
    Canvas itemIconCanvas;
    string playerPrefKey;
    int durationSeconds;
    System.Action updateCoins;

    public void Show(string playerPrefKey, int durationSeconds, System.Action updateCoins = null)
    {
        if(GameObject.Find("LevelSelection") != null){
            levelSelection = GameObject.Find("LevelSelection").GetComponent<LevelSelection>();
        }
        if(GameObject.Find("ItemIconCanvas") != null){
            itemIconCanvas = GameObject.Find("ItemIconCanvas").GetComponent<Canvas>();
        }
        this.playerPrefKey = playerPrefKey;
        this.durationSeconds = durationSeconds;
        this.updateCoins = updateCoins;
        gameObject.SetActive(true);

        buyButton.gameObject.SetActive(true);
        closeButton.gameObject.SetActive(true);

        //---- check if to disable the buy button because network is not reachable or store is not initialised ----//
        if (MGF.purchase.isReady && Application.internetReachability != NetworkReachability.NotReachable)
            buyButton.interactable = true;
        else
            buyButton.interactable = false;

        // Scale is zeroed first so the ease-out-back tween grows the panel from nothing, not from
        // its previous size.
        contentHolder.transform.localScale = new Vector3(0, 0, 0);
        RCTween.ScaleIn(contentHolder, 0.5f, 0, RCTween.EaseType_easeOutBack);

        // Alpha is reset to 0 so each show fades the overlay up to 0.8 over half a second.
        ColorTool.SetAlpha(fader, 0);
        RCTween.FadeIn(fader, 0.5f, 0, RCTween.EaseType_linear, 0.8f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void Update()
    {
        //---- update the UI countdown ----//
        if (CountdownHelper.GetRemainingSeconds(playerPrefKey, durationSeconds) > 0)
        {
            // Zero or negative remaining time goes to the else branch, so the text stops at
            // 00:00:00 and never shows a negative time.
            countdownText.text = FormatTime(CountdownHelper.GetRemainingSeconds(playerPrefKey, durationSeconds));
        }
        else
        {
            countdownText.text = FormatTime(0);
        }
    }

    public static string FormatTime(int seconds)
    {
        // Integer division drops fractions before Mathf.Floor. For example, 3725 gives 1 hour, 62
        // % 60 = 2 minutes and 5 seconds, so "01:02:05". Hours are not wrapped, so 90000 gives
        // "25:00:00".
        string hoursLeft = Mathf.Floor((seconds / 3600)).ToString("00");
        string minutesLeft = Mathf.Floor((seconds / 60) % 60).ToString("00");
        string secondsLeft = Mathf.Floor((seconds) % 60).ToString("00");
        return hoursLeft + ":" + minutesLeft + ":" + secondsLeft;
    }

    void LateUpdate()
    {
        //---- android back key will fire a fake escape key ----//
        if (Input.GetKey(KeyCode.Escape))
        {
            // Escape is ignored while the store loader is visible, so the popup stays open during
            // a purchase.
            if (!GlobalStoreHandler.instance.loader.activeSelf)
            {
                CloseButtonPressed();
            }
        }
    }

    public void CloseButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        Hide();
    }

    public void BuyButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        ShowLoadingScreen();
        MGF.purchase.BuyProduct(storeItemID);
    }

    private IEnumerator CloseWithDelay()
    {
        yield return new WaitForSeconds(1f);
        Hide();
    }

    public void ShowLoadingScreen()
    {
        GlobalStoreHandler.instance.ShowLoader();
    }

    public void HideLoadingScreen()
    {
        GlobalStoreHandler.instance.HideLoader();
    }

    private void UpdateShopButtons()
    {
        if (MGF.purchase.isReady && Application.internetReachability != NetworkReachability.NotReachable)
            buyButton.interactable = true;
        else
            buyButton.interactable = false;
    }

    /// <summary>
    /// Rechecks the buy button once the store connects, since Show may have run before MGF.purchase
    /// was ready.
    /// </summary>
    public void StoreConnectionInitialised()
    {
        HideLoadingScreen();
        UpdateShopButtons();
    }

    /// <summary>
    /// Called when a purchase is completed.
    /// </summary>
    public void OnProductPurchased(PurchaseEvent e)
    {
        PlayerPrefs.SetInt(PlayerPrefsKeys.HasMadePurchase, 1);
        // Both buttons are hidden so the bundle cannot be bought again or closed while the reward
        // plays out.
        buyButton.gameObject.SetActive(false);
        closeButton.gameObject.SetActive(false);

        if (e?.product != null)
        {
            RewardItems(storeItemID);
        }
        else
        {
            RewardItems(storeItemID);
        }
    }

    public void OnPurchaseDeferred(PurchaseEvent e)
    {
        HideLoadingScreen();
    }

    public void OnInitialisedFailed(PurchaseFailedEvent e)
    {
        HideLoadingScreen();
        UpdateShopButtons();
    }

    public void OnProductPurchasedFailed(PurchaseFailedEvent e)
    {
        HideLoadingScreen();
    }

    public void RewardItems(string id)
    {
        if(itemIconCanvas != null){
            itemIconCanvas.worldCamera = GlobalStoreHandler.instance.storeCamera;
        }
        // The two coroutines run side by side: rewards start after three frames, and the popup
        // hides after one second.
        StartCoroutine(RewardItemsWithDelay(id));
        StartCoroutine(CloseWithDelay());
    }

    private IEnumerator RewardItemsWithDelay(string id)
    {
        yield return null;
        yield return null;
        yield return null;
        // Any id not listed below leaves coins at 0. No coins are added then, but the sounds still
        // play and bundle availability is still rechecked.
        int coins = 0;
        int coinIconAmount = 0;
        switch(id)
        {
            case "starterPack":
                coins = 5000;
                coinIconAmount = 25;
                break;
            case "holidayPack":
                coins = 50000;
                coinIconAmount = 60;
                break;
            case "weekendPack":
                coins = 10000;
                coinIconAmount = 30;
                break;
        }
        
        SoundManager.instance.PlaySound(SoundManager.snd_purchaseCompleted);
        SoundManager.instance.PlaySound(SoundManager.snd_coins);
        if(levelSelection != null){
            if(coins != 0){
                levelSelection.AddCoinsToCoinCounter(coins);
                // Coin icons spawn at the buy button. For example, holidayPack adds 50000 coins
                // and 60 icons.
                levelSelection.CreateCoins(coinIconAmount, buyButton.transform.position);
            }
            levelSelection.CheckBundleAvailability();
        }
        HideLoadingScreen();
    }
    
    public static Vector2 WorldToCanvasPosition(RectTransform canvas, Camera camera, Vector3 position)
    {
    // Viewport coordinates (0 to 1) are scaled to the canvas size, then shifted by the pivot. For
    // a 1080x1920 canvas with pivot 0.5, viewport (0.5, 0.5) becomes (540, 960) minus (540, 960),
    // which is the centre (0, 0).
    Vector2 canvasPosition = camera.WorldToViewportPoint(position);

    canvasPosition.x*=canvas.sizeDelta.x;
    canvasPosition.y*=canvas.sizeDelta.y;

    canvasPosition.x-=canvas.sizeDelta.x*canvas.pivot.x;
    canvasPosition.y-=canvas.sizeDelta.y*canvas.pivot.y;

    return canvasPosition;
}

}
