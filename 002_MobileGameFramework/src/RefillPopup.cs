/*
 * Runs the refill pop-up shown before a round. It covers eight horseshoe power-up slots, which are
 * user-data indices 2 to 9 and match horseshoes[0..7]. The player can restock every empty slot for
 * a discounted coin price, or watch a rewarded video to get one random empty slot free. Show
 * builds the UI from saved preferences and current stock. The refill buttons and the toggle set
 * doRefill, which PlayButtonPressed reads to choose between charging and closing. The video path
 * pauses time and sound, then resumes in ad event handlers that are subscribed only while the
 * pop-up is enabled.
 */
using MobileGameFramework.Ads;
using MobileGameFramework.Analytics;
using MobileGameFramework;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using I2.Loc;

public class RefillPopup : MonoBehaviour
{
    public GameObject fader, contentHolder;
    public GameCore gameCore;
    public GameUI gameUI;
    public GameObject loadingScreen;

    public Button videoButton, refillOnButton, refillOffButton;
    public Toggle alwaysRefillToggle;
    public TextMeshProUGUI headline, bottomText;
    public GameObject priceHolder, horseshoeHolder, arrow;
    public Text refillPriceText;
    public RefillHorseshoe[] horseshoes;
    public ParticleSystem starAnimation;

    /// <summary>
    /// Given to Show and called when the pop-up closes.
    /// </summary>
    private System.Action closeAction;
    /// <summary>
    /// Blocks a second video or play press until a path that keeps the pop-up open resets it. That
    /// includes a finished or aborted ad, or a trip to the coin shop.
    /// </summary>
    private bool buttonPressed;
    /// <summary>
    /// True while the refill option is selected. PlayButtonPressed charges coins only when it is
    /// true.
    /// </summary>
    private bool doRefill;

    void Start()
    {
        if (!UserData.isInitialized)
        {
            UserData.Init();
        }
    }

    /// <summary>
    /// Subscribed on enable and removed on disable, so ad results reach this pop-up only while it
    /// is active.
    /// </summary>
    void OnEnable()
    {
        MGF.ads.OnUnskippableVideoAdFinishedEvent += OnUnskippableVideoAdFinished;
        MGF.ads.OnUnskippableVideoAdAbortedEvent += OnUnskippableVideoAdAborted;
        MGF.ads.OnUnskippableVideoAdOpenedEvent += OnUnskippableVideoAdOpended;
    }
    void OnDisable()
    {
        MGF.ads.OnUnskippableVideoAdFinishedEvent -= OnUnskippableVideoAdFinished;
        MGF.ads.OnUnskippableVideoAdAbortedEvent -= OnUnskippableVideoAdAborted;
        MGF.ads.OnUnskippableVideoAdOpenedEvent -= OnUnskippableVideoAdOpended;
    }

    /// <summary>
    /// Resets the pop-up each time it opens: scale-in tween, fader, refill choice, video button,
    /// slot icons, price and first-time arrow.
    /// </summary>
    public void Show(int levelID, bool showFaderAnimation, System.Action closeAction = null)
    {
        gameObject.SetActive(true);
        // Bonus levels, where GameCore.levelID is at or above bonusIDOffset, display the passed ID
        // minus that offset. Regular levels display it unchanged.
        if (GameCore.levelID < ChallengeHandler.bonusIDOffset)
        {
            headline.text = LocalizationManager.GetTranslation("refill_text_headline").Replace("$x", levelID.ToString());
        }
        else {
            headline.text = LocalizationManager.GetTranslation("refill_text_headline").Replace("$x", (levelID - ChallengeHandler.bonusIDOffset).ToString());
        }

        // Starts from zero scale so the ease-out-back tween pops the content in.
        contentHolder.transform.localScale = new Vector3(0, 0, 0);
        RCTween.ScaleIn(contentHolder, 0.5F, 0, RCTween.EaseType_easeOutBack);
        // Without the animation the fader is set straight to the 0.8 alpha the fade would end at.
        // This suits callers where a dimmed backdrop is already visible.
        if (showFaderAnimation)
        {
            ColorTool.SetAlpha(fader, 0);
            RCTween.FadeIn(fader, 0.5f, 0, RCTween.EaseType_linear, 0.8f);
        }
        else {
            ColorTool.SetAlpha(fader, 0.8f);
        }
       

        this.closeAction = closeAction;
        buttonPressed = false;

        // A saved value of 0 means off and any other value means on. Applying the choice here also
        // sets doRefill and the matching bottom text.
        alwaysRefillToggle.isOn = PlayerPrefs.GetInt(PlayerPrefsKeys.AlwaysRefill) == 0 ? false : true;
        if (alwaysRefillToggle.isOn)
        {
            ActivateRefill();
            bottomText.text = LocalizationManager.GetTranslation("refill_text_info1");           
        }
        else {
            DeactivateRefill();
            bottomText.text = LocalizationManager.GetTranslation("refill_text_info2");
        }

        // Puts the slots back at their normal height, because ShowFullState may have moved them to
        // y 25 on an earlier showing.
        horseshoeHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 117);
        priceHolder.SetActive(true);

        if (CanVideoButtonActivate())
        {
            videoButton.gameObject.SetActive(true);
        }
        else {
            videoButton.gameObject.SetActive(false);
        }

        // Slot indices start at 2, so horseshoes[0] shows slot 2 and horseshoes[7] shows slot 9.
        int index = 2;
        foreach (RefillHorseshoe horseshoe in horseshoes)
        {
            horseshoe.Init(UserData.GetNumberOfHorseShoes(index) == 0 ? false : true);
            index++;
        }

        UpdateVideoButton();

        refillPriceText.text = string.Format("{0:n0}", GetRefillPrice());

        bool hasEmptySlot = false;
        for (int i = 0; i < 8; i++)
        {
            if (UserData.GetNumberOfHorseShoes(i + 2) == 0)
            {
                hasEmptySlot = true;
            }
        }
        // The hint arrow appears only the first time the pop-up is ever shown. The flag is saved
        // straight after that.
        arrow.SetActive(PlayerPrefs.GetInt(PlayerPrefsKeys.RefillPopupShown) == 0);
        PlayerPrefs.SetInt(PlayerPrefsKeys.RefillPopupShown, 1);

        // When no slot is empty there is nothing to buy, so the price and video button are
        // replaced by the full-stock layout without animation.
        if (!hasEmptySlot) {
            ShowFullState(false);
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        if (closeAction != null) closeAction();
    }

    /// <summary>
    /// Charges CoinAmounts.powerup1 for each empty slot, applies the discount percentage and
    /// rounds. For example, if powerup1 were 100 and the discount 20, three empty slots give 300 ×
    /// 0.8 = 240. With no empty slots the price is 0.
    /// </summary>
    int GetRefillPrice()
    {
        float price = 0;

        for (int i = 0; i < 8; i++)
        {
            if (UserData.GetNumberOfHorseShoes(2 + i) == 0)
            {
                price += CoinAmounts.powerup1;
            }
        }

        price *= (100f - CoinAmounts.powerupRefillPopupDiscount) / 100f;
        price = Mathf.Round(price);

        return (int)price;
    }

    /// <summary>
    /// Full-stock layout: hides the price and video button and moves the slots down to y 25. It
    /// slides over 0.45 s when animated and jumps there otherwise.
    /// </summary>
    void ShowFullState(bool showAnimation) {
        bottomText.text = LocalizationManager.GetTranslation("refill_text_info3");
        priceHolder.SetActive(false);
        videoButton.gameObject.SetActive(false);
        if (showAnimation)
        {
            RCTweenObject slideDown = new RCTweenObject(0, 25, 0, 0.45F, 0, RCTween.EaseType_easeOutQuad, true);
            RCTween.MoveTo(horseshoeHolder, slideDown);
        }
        else
        {
            horseshoeHolder.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 25);
        }
    }

    /// <summary>
    /// Reward for a finished video. It fills one random empty slot and then refreshes the button,
    /// price and layout.
    /// </summary>
    void AddFreeHorseshoe()
    {       
        // Saves the VideoRefillUsed flag.
        SaveVideoRefillUsed();
        videoButton.gameObject.SetActive(false);

        SoundManager.instance.PlaySound(SoundManager.snd_horseshoe_clank);

        List<int> usableIndexes = new List<int>();
        for (int i = 0; i < 8; i++)
        {
            if (UserData.GetNumberOfHorseShoes(i + 2) == 0)
            {
                usableIndexes.Add(i + 2);
            }
        }

        if (usableIndexes.Count != 0)
        {
            // Random.Range with int arguments excludes the upper bound, so this picks one of the
            // empty slots. Subtracting 2 turns the slot index back into the array position.
            int randomIndex = usableIndexes[Random.Range(0, usableIndexes.Count)];
            UserData.AddHorseShoe(randomIndex);
            horseshoes[randomIndex - 2].Activate();
        }

        UpdateVideoButton();
        bool hasEmptySlot = false;
        for (int i = 0; i < 8; i++)
        {
            if (UserData.GetNumberOfHorseShoes(i + 2) == 0)
            {
                hasEmptySlot = true;
            }
        }
        refillPriceText.text = string.Format("{0:n0}", GetRefillPrice());

        // If that was the last empty slot, the pop-up switches to the animated full-stock layout.
        if (!hasEmptySlot)
        {
            arrow.SetActive(false);
            ShowFullState(true);
        }

        gameUI.UpdatePowerups();
    }

    IEnumerator AddFreeHorseshoeWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        AddFreeHorseshoe();
        // The buttons wait for the horseshoe: a Hide before it would stop this coroutine.
        buttonPressed = false;
    }

    private void SaveVideoRefillUsed()
    {
        PlayerPrefs.SetInt(PlayerPrefsKeys.VideoRefillUsed, 1);
    }

    bool CanVideoButtonActivate()
    {
        return true;
    }

    /// <summary>
    /// Selects refill mode. Every slot shows a checkmark, and the bounce plays only when the
    /// on-button was not already visible.
    /// </summary>
    public void ActivateRefill() {
        doRefill = true;
        bool buttonAlreadyActive = false;
        bool hasHorseshoes = false;
        if (refillOnButton.gameObject.activeSelf)
        {
            buttonAlreadyActive = true;
        }

        refillOnButton.gameObject.SetActive(true);
        refillOffButton.gameObject.SetActive(false);

        if (!buttonAlreadyActive) {
            refillOnButton.gameObject.transform.localScale = new Vector3(0.8F, 0.8F, 0.8F);
            RCTween.ScaleIn(refillOnButton.gameObject, 0.4f, 0, RCTween.EaseType_easeOutElastic);
        }

        foreach (RefillHorseshoe horseshoe in horseshoes) {
            horseshoe.ShowCheckmark();
            hasHorseshoes = true;
        }
        // This is false only when the horseshoes array is empty.
        if (hasHorseshoes)
        {
            bottomText.text = LocalizationManager.GetTranslation("refill_text_info1");
        }
        else {
            bottomText.text = LocalizationManager.GetTranslation("refill_text_info3");
        }
    }

    /// <summary>
    /// Mirror of ActivateRefill: clears doRefill and the checkmarks, and swaps which button is
    /// shown.
    /// </summary>
    public void DeactivateRefill()
    {
        doRefill = false;
        bool buttonAlreadyActive = false;
        if (refillOffButton.gameObject.activeSelf)
        {
            buttonAlreadyActive = true;
        }

        refillOnButton.gameObject.SetActive(false);
        refillOffButton.gameObject.SetActive(true);

        if (!buttonAlreadyActive) {
            refillOffButton.gameObject.transform.localScale = new Vector3(0.8F, 0.8F, 0.8F);
            RCTween.ScaleIn(refillOffButton.gameObject, 0.4f, 0, RCTween.EaseType_easeOutElastic);
        }
        

        foreach (RefillHorseshoe horseshoe in horseshoes)
        {
            horseshoe.HideCheckmark();
        }
        bottomText.text = LocalizationManager.GetTranslation("refill_text_info2");
    }

    public void VideoButtonPressed()
    {
        if (buttonPressed) return;

        buttonPressed = true;
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        ShowRewardedVideo();
    }

    /// <summary>
    /// Main button. With refill selected and something to buy, it either pays for a full restock or
    /// sends the player to the coin shop. Otherwise it just closes.
    /// </summary>
    public void PlayButtonPressed()
    {
        if (buttonPressed) return;

        buttonPressed = true;

        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        int price = GetRefillPrice();

        if (doRefill && price != 0)
        {
            if (UserData.coins >= price) {
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.HORSESHOES_REFILLED);
                // Fills the slots first, and then the CoinsSpent and UpdatePowerups calls on
                // gameUI follow.
                UserData.RestockAllHorseshoes();   
                gameUI.CoinsSpent(price);
                gameUI.UpdatePowerups();

                foreach (RefillHorseshoe horseshoe in horseshoes)
                {
                    horseshoe.Activate();
                }

                // The tweens below start after 0.5 s and last 0.5 s, so they end as this 1 s
                // delayed hide fires.
                StartCoroutine(HideWithDelay(1));
                RCTween.ScaleOut(contentHolder, 0.5f, 0.5f, RCTween.EaseType_easeInBack);
                RCTween.FadeOut(fader, 0.5f, 0.5f, RCTween.EaseType_linear, 0);

                SoundManager.instance.PlaySound(SoundManager.snd_horseshoe_clank);
            }
            else {
                // Not enough coins. The pop-up stays open and usable, and its stars pause while
                // the shop is open. ShopClosed restarts them.
                buttonPressed = false;
                starAnimation.Stop();
                gameUI.OpenCoinShop(true);
            }
        }
        else {
            gameUI.PopupClosed();
            Hide();
        }
    }

    public void ShopClosed()
    {
        starAnimation.Play();
    }

    IEnumerator HideWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);

        gameUI.PopupClosed();
        Hide();
    }

    public void RefillOnButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        arrow.SetActive(false);

        DeactivateRefill();
    }
    public void RefillOffButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        arrow.SetActive(false);

        ActivateRefill();
    }
    public void AlwaysRefillButtonPressed(bool value)
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        arrow.SetActive(false);

        PlayerPrefs.SetInt(PlayerPrefsKeys.AlwaysRefill, value ? 1 : 0);

        if (alwaysRefillToggle.isOn)
        {
            ActivateRefill();
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.ALWAYS_REFILL_ON);
        }
        else
        {
            MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.ALWAYS_REFILL_OFF);
        }
    }

    /// <summary>
    /// The Escape key counts as the main button, but only when the main shop is closed and pressing
    /// would not open the coin shop. The key is read every frame while held, and buttonPressed
    /// keeps the press from being handled again.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetKey(KeyCode.Escape) && !GlobalStoreHandler.instance.mainShop.gameObject.activeSelf)
        {
            if (!doRefill || (doRefill && UserData.coins >= GetRefillPrice()))
            {
                PlayButtonPressed();
            }
        }
    }
    
    /// <summary>
    /// Shows the loading screen and the ad, freezes game time, and mutes sound and music that the
    /// player has switched on. The ad handlers undo all of this.
    /// </summary>
    void ShowRewardedVideo()
    {
        ShowLoadingScreen();
        MGF.ads.ShowUnskippableVideoAd();
        Time.timeScale = 0;

        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn) == 1)
        {
            SoundManager.instance.ChangeVolumeAll(0);
        }
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1)
        {
            SoundManager.instance.ChangeVolumeAmbiantSound(0);
        }
    }

    
    /// <summary>
    /// Makes the video button usable only when an ad is ready, the device has a network connection
    /// and at least one slot is empty.
    /// </summary>
    void UpdateVideoButton()
    {
        bool hasEmptySlot = false;
        for (int i = 0; i < 8; i++)
        {
            if (UserData.GetNumberOfHorseShoes(i + 2) == 0)
            {
                hasEmptySlot = true;
            }
        }

        if (MGF.ads.IsUnskippableVideoAdReady() && Application.internetReachability != NetworkReachability.NotReachable && hasEmptySlot)
        {
            if (videoButton != null)
            {
                videoButton.GetComponent<Button>().interactable = true;
            }
        }
        else
        {
            if (videoButton != null)
            {
                videoButton.GetComponent<Button>().interactable = false;
            }
        }
    }

    void VideoAvailabilityChangedEvent(bool available)
    {
        UpdateVideoButton();
    }

    /// <summary>
    /// Time is restored before the reward coroutine starts, because WaitForSeconds counts scaled
    /// time and would never finish at a time scale of 0.
    /// </summary>
    void OnUnskippableVideoAdFinished()
    {
        Debug.Log("OnUnskippableVideoAdFinished");
        Time.timeScale = 1;

        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn) == 1)
        {
            SoundManager.instance.ChangeVolumeAll(1);
        }
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1)
        {
            SoundManager.instance.ChangeVolumeAmbiantSound(1);
        }
        HideLoadingScreen();
        UpdateVideoButton();

        UserData.UseVideoRetry(GameCore.levelID);
        UserData.UserUsedRetryToContinue(GameCore.levelID);

        MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.REFILL_VIDEO);

        StartCoroutine(AddFreeHorseshoeWithDelay(0.5f));
    }

    /// <summary>
    /// The same restore steps as a finished ad, with no reward. The player may press the video
    /// button again.
    /// </summary>
    void OnUnskippableVideoAdAborted()
    {
        Debug.Log("OnUnskippableVideoAdAborted");
        Time.timeScale = 1;

        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsSoundOn) == 1)
        {
            SoundManager.instance.ChangeVolumeAll(1);
        }
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.OptionsMusicOn) == 1)
        {
            SoundManager.instance.ChangeVolumeAmbiantSound(1);
        }
        HideLoadingScreen();
        UpdateVideoButton();

        buttonPressed = false;
    }

    /// <summary>
    /// Once the ad is on screen, the loading overlay is no longer needed.
    /// </summary>
    void OnUnskippableVideoAdOpended()
    {
        
        HideLoadingScreen();
    }

    /// <summary>
    /// The stars stop while the overlay is up and start again when it hides. Both happen only if a
    /// loading screen is assigned.
    /// </summary>
    void ShowLoadingScreen()
    {
        if (loadingScreen != null)
        {
            loadingScreen.SetActive(true);
            starAnimation.Stop();
        }
    }

    void HideLoadingScreen()
    {
        if (loadingScreen != null)
        {
            loadingScreen.SetActive(false);
            starAnimation.Play();
        }
    }
}
