/*
 * Drives one purchasable powerup button. Init resets the button and decides its tutorial state,
 * ShowBuyMenu and HideBuyMenu open and close its buy menu, and BuyButtonPressed spends coins,
 * notifies the PowerUpPanel and stores the horseshoe through UserData. The price rises in tiers
 * with numberOfPurchases, which only Start resets, so the tier carries over later Init calls. A
 * PowerupID of 0 leaves the price label unset and turns off both buy-menu methods.
 */
using UnityEngine;
using UnityEngine.UI;
using MobileGameFramework.Analytics;

public class PowerUpIconBig : MonoBehaviour
{
    public PowerUpPanel powerupPanel;
    public bool isActive { get; private set; }

    public int PowerupID;

    public GameObject activeIcon;
    public GameObject inactiveIcon;

    public GameObject buyMenu;
    public GameObject plusIcon;
    public Text priceText;

    public GameObject tutorialArrow;
    public GameObject tutorialArrowButton;

    private bool buyMenuIsShowing = false;
    private Vector3 startPos;

    private GameUI gameUI;
    private int numberOfPurchases;

    private bool isTutorial = false;

    private void OnDisable()
    {
        RCTween.Stop(gameObject, false);

        // Restores only when both x and y of the recorded position are non-zero, so a position
        // still at its default, as before any MoveIn, is ignored.
        if(startPos.x != 0 && startPos.y != 0)
        {
            transform.position = startPos;
        }
    }

    private void Start()
    {
        numberOfPurchases = 0;
    }

    public void Init(bool isActive, bool isTutorial)
    {
        gameUI = GameObject.Find("GameUICanvas_Camera").GetComponent<GameUI>();
        this.isActive = isActive;
        this.isTutorial = isTutorial;

        ColorTool.SetAlpha(this.gameObject, 1);
        GetComponent<Button>().interactable = true;

        // HideBuyMenu acts only while this flag is true, so setting it first forces the menu
        // closed and the icon refreshed from the stored horseshoe count.
        buyMenuIsShowing = true;
        HideBuyMenu();

        if(PowerupID != 0)
            priceText.text = string.Format("{0:n0}", GetPrice());

        // The arrow appears only in a tutorial, for a powerup that GameUI reports as possible, and
        // only while no powerup has been picked (-1) or this one has; any other button in a
        // tutorial becomes non-interactable.
        if (isTutorial && gameUI.CheckPossiblePowerups().Contains(PowerupID) && (powerupPanel.powerupSelectedForTutorial == -1 || powerupPanel.powerupSelectedForTutorial == PowerupID))
        {
            ShowTutorialArrow();
        }
        else
        {
            if (tutorialArrow != null)
            {
                tutorialArrow.SetActive(false);
            }

            if (isTutorial)
            {
                GetComponent<Button>().interactable = false;
            }
        }
        
    }

    public void ShowBuyMenu()
    {
        if (!buyMenuIsShowing && PowerupID != 0)
        {
            if(isTutorial)
            {
                powerupPanel.HideTutorialArrows();
                tutorialArrowButton.SetActive(true);
            }
            else
            {
                tutorialArrowButton.SetActive(false);
            }

            GetComponent<Button>().interactable = false;
            // Moving to the last sibling draws this button over its siblings, so the opened menu
            // is not covered by them.
            gameObject.transform.SetAsLastSibling();
            buyMenuIsShowing = true;
            buyMenu.SetActive(true);

            inactiveIcon.SetActive(false);
            activeIcon.SetActive(true);
        }
    }

    public void HideBuyMenu()
    {
        if (buyMenuIsShowing && PowerupID != 0)
        {
            GetComponent<Button>().interactable = true;
            buyMenuIsShowing = false;
            buyMenu.SetActive(false);

            // A count of zero shows the inactive icon; any other count shows the active one.
            if(UserData.GetNumberOfHorseShoes(PowerupID) == 0)
            {
                inactiveIcon.SetActive(true);
                activeIcon.SetActive(false);
            }
            else
            {
                inactiveIcon.SetActive(false);
                activeIcon.SetActive(true);
            }
        }
    }

    public void BuyButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        if(UserData.coins >= GetPrice())
        {
            SoundManager.instance.PlaySound(SoundManager.snd_coins);

            //track purchase event
            if (numberOfPurchases == 0)
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.SILVER_HORSESHOE_1X);
            else if (numberOfPurchases == 1)
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.SILVER_HORSESHOE_2X);
            else
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.SILVER_HORSESHOE_3X);

            if (isTutorial)
            {
                powerupPanel.SelectItemForTutorial(PowerupID);
            }

            // GetPrice is read before numberOfPurchases is incremented, so the charge matches the
            // tier the player saw; from the third purchase on, every price is powerup3.
            powerupPanel.PowerupPurchased(GetPrice());
            UserData.AddHorseShoe(PowerupID);
            numberOfPurchases++;
            HideBuyMenu();

            powerupPanel.BackgroundTouched();
        }
        else
        {
            gameUI.OpenCoinShop(true);
        }
    }

    /// <summary>
    /// Tier by purchases made: 0 gives CoinAmounts.powerup1, 1 gives powerup2, and 2 or more give
    /// powerup3.
    /// </summary>
    public int GetPrice()
    {
        if(numberOfPurchases == 0)
        {
            return CoinAmounts.powerup1;
        }
        else if(numberOfPurchases == 1)
        {
            return CoinAmounts.powerup2;
        }
        else
        {
            return CoinAmounts.powerup3;
        }
    }

    /// <summary>
    /// Moves to the next price tier without charging coins or adding a horseshoe.
    /// </summary>
    public void IncreaseNumberOfPurchases()
    {
        numberOfPurchases++;
    }

    public void FadeOut()
    {
        RCTween.FadeOut(this.gameObject, 0.2f, 0, RCTween.EaseType_linear, 0.1f);
        GetComponent<Button>().interactable = false;
    }

    public void FadeIn()
    {
        RCTween.FadeIn(this.gameObject, 0.2f, 0f, RCTween.EaseType_linear, 1f);
        GetComponent<Button>().interactable = true;
    }

    public void MoveIn()
    {
        // Recorded before the tween starts so that OnDisable can move the button back to this
        // point.
        startPos = transform.position;
        float delay = 0;

        // The tween object holds a point one unit below the current position and is passed to
        // MoveFrom.
        RCTweenObject inMovement = new RCTweenObject(transform.position.x, transform.position.y - 1f, transform.position.z, 0.25f, delay, RCTween.EaseType_easeOutQuad, false);

        RCTween.MoveFrom(this.gameObject, inMovement);
    }

    private void ShowTutorialArrow()
    {
        if (tutorialArrow != null)
        {
            tutorialArrow.SetActive(true);
        }
    }

    public void HideTutorialArrow()
    {
        if (tutorialArrow != null)
        {
            tutorialArrow.SetActive(false);
        }
    }
}
