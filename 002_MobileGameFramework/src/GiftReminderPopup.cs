/*
 * Shows a free-coin popup and keeps the GameUI passed to Show so its buttons can report back.
 * Collect hides the popup and then asks GameUI to open the coin shop. Close, by button or Escape,
 * reports the close to GameUI and then hides the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftReminderPopup : MonoBehaviour
{
    public GameObject fader;
    public GameObject contentHolder;

    GameUI gameUI;
    public void Show(GameUI gameUI)
    {
        this.gameUI = gameUI;

        gameObject.SetActive(true);

        contentHolder.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        RCTween.ScaleIn(contentHolder, 0.5f, 0.0f, RCTween.EaseType_easeOutBack);

        // Only alpha is zeroed, keeping the fader's colour, so its fade starts fully transparent.
        fader.GetComponent<Image>().color = new Color(fader.GetComponent<Image>().color.r, fader.GetComponent<Image>().color.g, fader.GetComponent<Image>().color.b, 0.0f);
        RCTween.FadeIn(fader, 0.5f, 0.0f, RCTween.EaseType_linear, 0.8f);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void CollectButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        Hide();
        gameUI.OpenCoinShopForFreeCoins(false);
    }

    public void CloseButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        gameUI.PopupClosed();
        Hide();
    }

    private void LateUpdate()
    {
        // Hide deactivates the object, which stops LateUpdate, so holding Escape closes the popup
        // only once.
        if (Input.GetKey(KeyCode.Escape))
        {
            CloseButtonPressed();
        }
    }
}
