/*
 * The jockey club popup with its three subscriptions (weekly, monthly, yearly). Its buy buttons work
 * while the store is ready and the device online. Buying goes through MGF.purchase like every shop,
 * and the purchase handler grants the subscription once the store has sold it; then this popup
 * closes and the club's reward popup opens. A failed purchase leaves the popup open and the
 * subscription inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using MobileGameFramework.Purchase;

public class Subscription : MonoBehaviour
{
    public GameObject fader;
    public GameObject contentHolder;
    public Button[] buyButtons;

    private void OnEnable()
    {
        MGF.purchase.OnProductPurchasedEvent += OnProductPurchased;
        MGF.purchase.OnProductPurchasedFailedEvent += OnProductPurchasedFailed;
    }

    private void OnDisable()
    {
        MGF.purchase.OnProductPurchasedEvent -= OnProductPurchased;
        MGF.purchase.OnProductPurchasedFailedEvent -= OnProductPurchasedFailed;
    }

    public void Show()
    {
        gameObject.SetActive(true);

        foreach (Button buyButton in buyButtons)
        {
            buyButton.interactable = MGF.purchase.isReady && Application.internetReachability != NetworkReachability.NotReachable;
        }

        contentHolder.transform.localScale = new Vector3(0, 0, 0);
        RCTween.ScaleIn(contentHolder, 0.5f, 0, RCTween.EaseType_easeOutBack);
        ColorTool.SetAlpha(fader, 0);
        RCTween.FadeIn(fader, 0.5f, 0, RCTween.EaseType_linear, 0.8f);
    }

    public void CloseButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// productId is subWeekly, subMonthly or subYearly. SubPurchaseIsMadeByUser tells the purchase
    /// handler that this purchase is the player's own and not a renewal.
    /// </summary>
    public void BuyButtonPressed(string productId)
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        PlayerPrefs.SetInt(PlayerPrefsKeys.SubPurchaseIsMadeByUser, 1);
        GlobalStoreHandler.instance.StartPurchase();
        GlobalStoreHandler.instance.ShowLoader();
        MGF.purchase.BuyProduct(productId);
    }

    private void OnProductPurchased(PurchaseEvent e)
    {
        if (e.product.id.StartsWith("sub"))
        {
            gameObject.SetActive(false);
            GlobalStoreHandler.instance.ShowSubscriptionRewardsPopup();
        }
    }

    private void OnProductPurchasedFailed(PurchaseFailedEvent e)
    {
        PlayerPrefs.SetInt(PlayerPrefsKeys.SubPurchaseIsMadeByUser, 0);
    }
}
