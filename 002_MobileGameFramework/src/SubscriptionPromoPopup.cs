/*
 * Advertises the jockey club to a player without a subscription; joining opens the subscription
 * popup in its place.
 */
using UnityEngine;

public class SubscriptionPromoPopup : MonoBehaviour
{
    public GameObject fader;
    public GameObject contentHolder;

    public void Show()
    {
        gameObject.SetActive(true);

        contentHolder.transform.localScale = new Vector3(0, 0, 0);
        RCTween.ScaleIn(contentHolder, 0.5f, 0, RCTween.EaseType_easeOutBack);
        ColorTool.SetAlpha(fader, 0);
        RCTween.FadeIn(fader, 0.5f, 0, RCTween.EaseType_linear, 0.8f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void JoinButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        GlobalStoreHandler.instance.ShowSubscriptionPopup();
    }

    public void CloseButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        Hide();
    }
}
