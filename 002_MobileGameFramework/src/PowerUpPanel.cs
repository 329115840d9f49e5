/*
 * Shows a panel of eight power-up icons, where icon i stands for horseshoe id 2 + i in UserData.
 * Tapping a stocked icon selects that power-up through GameUI. Tapping an empty icon opens its buy
 * menu and fades out the other icons. A background tap or the back key first closes an open buy
 * menu, and otherwise closes the panel. The refill strip appears whenever any power-up is empty
 * and the panel is not in tutorial mode, and it restocks all power-ups for one combined price.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class PowerUpPanel : MonoBehaviour 
{
	public OnButtonDown backgroundArea;
	public OnButtonDown closeTabArea;

	public PowerUpIconBig[] powerupIcons;

	/// <summary>
	/// Show resets this to -1 in tutorial mode, and only SelectItemForTutorial sets it afterwards.
	/// </summary>
	public int powerupSelectedForTutorial
	{
		get;
		private set;
	}

	public GameObject refillHolder;
	public Text refillPriceText;
	public GameObject backgroundImage;

	private GameUI gameUI;

	private PowerUpIconBig selectedPowerup;

	private Vector3 startPosRefillHolder;
	private bool isTutorial;

	private void Start()
	{
		gameUI = GameObject.Find( "GameUICanvas_Camera" ).GetComponent<GameUI>();
		backgroundArea.Callback = new System.Action( BackgroundTouched );
		closeTabArea.Callback = new System.Action( CloseAreaTouched );

		// Captured once, so OnDisable can put the holder back after a slide-in tween is cut short.
		startPosRefillHolder = refillHolder.GetComponent<RectTransform>().anchoredPosition;
	}

	private void OnDisable()
	{
		RCTween.Stop(refillHolder, false);
		
		// The position is restored only when both captured coordinates are nonzero.
		if(startPosRefillHolder.x != 0 && startPosRefillHolder.y != 0)
			refillHolder.GetComponent<RectTransform>().anchoredPosition = startPosRefillHolder;
	}

	public void Show( bool isTutorial = false )
	{
		this.isTutorial = isTutorial;

		if(this.isTutorial)
		{
			// In tutorial mode the close tab is disabled and BackgroundTouched never hides the
			// panel, so the player cannot leave the tutorial.
			closeTabArea.enabled = false;
			powerupSelectedForTutorial = -1;
		}
		else
		{
			closeTabArea.enabled = true;
		}


		gameObject.SetActive( true );

		// Deactivated first so that UpdateRefillHolder treats the holder as newly shown and plays
		// its slide-in again.
		refillHolder.SetActive( false );

		// Alpha is set to zero so the fade always starts from fully transparent, keeping the
		// image's RGB.
		backgroundImage.GetComponent<Image>().color = new Color(backgroundImage.GetComponent<Image>().color.r,backgroundImage.GetComponent<Image>().color.g,backgroundImage.GetComponent<Image>().color.b, 0);
		RCTween.FadeIn(backgroundImage, 0.25f, 0, "linear", 1);
		

		UpdateRefillHolder();

		UpdatePowerups();
		
		for(int i = 0; i < 8; i++)
			powerupIcons[i].MoveIn();
	}

	public void Hide()
	{
		gameObject.SetActive( false );
	}
	
	private void LateUpdate()
	{
		// GetKeyDown is true only on the frame the key goes down, so one press closes an open buy
		// menu, or else hides the panel.
		if( Input.GetKeyDown( KeyCode.Escape ) )
		{
			BackgroundTouched();
		}
	}

	/// <summary>
	/// Adds up the prices of the icons whose horseshoe count is zero, applies the refill discount
	/// percentage, and rounds to whole coins.
	/// </summary>
	private int GetRefillPrice()
	{
		float price = 0;
		for(int i = 0; i < 8; i++)
		{
			if(UserData.GetNumberOfHorseShoes(2 + i) == 0)
			{
				price += powerupIcons[i].GetPrice();
			}
		}

		price *= ((100 -  CoinAmounts.powerupRefillDiscount)  / 100f);

		price = Mathf.Round(price);

		return (int)price;
	}

	private void UpdateRefillHolder()
	{
		int numberRanOut = 0;
		for(int i = 0; i < 8; i++)
		{
			if(UserData.GetNumberOfHorseShoes(2 + i) == 0)
			{
				numberRanOut++;
			}
		}

		if(numberRanOut != 0 && !isTutorial)
		{

			refillPriceText.text = string.Format("{0:n0}", GetRefillPrice());

			// The tween starts only when the holder goes from hidden to shown, so later refreshes
			// update the price without moving it again.
			if(!refillHolder.activeSelf)
			{
			
				refillHolder.SetActive(true);
				refillPriceText.text = string.Format("{0:n0}", GetRefillPrice());
				
				RCTweenObject slideIn = new RCTweenObject(refillHolder.transform.position.x + 5, refillHolder.transform.position.y, refillHolder.transform.position.z, 0.25f, 0, RCTween.EaseType_easeOutQuad);
			
				RCTween.MoveFrom(refillHolder, slideIn);
			}
		}
		else
		{
			refillHolder.SetActive(false);
		}


	}


	public void BackgroundTouched()
	{

		if(selectedPowerup != null)
		{
			for(int i = 0; i < 8; i++)
			{
				if(powerupIcons[i] != selectedPowerup)
				{
					powerupIcons[i].FadeIn();
				}
			}
			
			// While a buy menu is open, the background area sits as the last sibling so it gets
			// taps ahead of the faded icons; here it goes back to first.
			backgroundArea.transform.SetAsFirstSibling();
			selectedPowerup.HideBuyMenu();
			selectedPowerup = null;
	
			UpdateRefillHolder();
			UpdatePowerups();
		}
		else
		{
			if(!isTutorial)
				StartCoroutine(HideWithDelay());
		}
	}

	private void CloseAreaTouched()
	{
		StartCoroutine(HideWithDelay());
	}

	private IEnumerator HideWithDelay()
	{
		// Waiting until the end of the frame lets the current touch finish before the overlay is
		// hidden.
		yield return new WaitForEndOfFrame();
		gameUI.HideOverlay();
	}

	public void UpdatePowerups()
	{
		gameUI.UpdatePowerups();

		for(int i = 0; i < 8; i++)
			powerupIcons[i].Init(UserData.GetNumberOfHorseShoes(2 + i) > 0, isTutorial);
	}

	private void OpenPowerupShop( PowerUpIconBig powerupIcon )
	{
		selectedPowerup = powerupIcon;
		backgroundArea.transform.SetAsLastSibling();
		powerupIcon.ShowBuyMenu();

		for(int i = 0; i < 8; i++)
		{
			if(powerupIcons[i] != selectedPowerup)
			{
				powerupIcons[i].FadeOut();
			}
		}
		
	}

	public void RefillButtonPressed()
	{
		SoundManager.instance.PlaySound( SoundManager.snd_button1 );
		// The price is taken before the restock, because after it no power-up is empty and
		// GetRefillPrice would add nothing.
		int refillPrice = GetRefillPrice();
		if( UserData.coins >= refillPrice )
		{

			MGF.analytics.TrackEvent(MobileGameFramework.Analytics.AnalyticsHandlerAdjust.SILVER_HORSESHOE_FILL_BAG);
			// Purchase counts are raised before RestockAllHorseshoes, because after the restock no
			// count is zero and the empty icons could not be found.
			for(int i = 0; i < 8; i++)
			{
				if(UserData.GetNumberOfHorseShoes(2 + i) == 0)
				{
					powerupIcons[i].IncreaseNumberOfPurchases();
				}
			}
			
			UserData.RestockAllHorseshoes();
			gameUI.CoinsSpent( refillPrice );
			UpdatePowerups();
			UpdateRefillHolder();
		}
		else
		{
			// When coins are short, nothing is bought and the coin shop opens.
			gameUI.OpenCoinShop(true);
		}
	}
	
	public void PowerupPurchased( int price )
	{
		gameUI.CoinsSpent( price );
	}

	/// <summary>
	/// Each button handler maps its icon to a power-up id two above the index: for example,
	/// SelectPowerup5ButtonPressed checks powerupIcons[3] and selects id 5.
	/// </summary>
	public void SelectPowerup2ButtonPressed()
	{
		if(powerupIcons[0].isActive)
		{
			gameUI.SelectPowerup(2);
		}
		else
		{
			OpenPowerupShop(powerupIcons[0]);
		}
	}
	
	public void SelectPowerup3ButtonPressed()
	{
		if(powerupIcons[1].isActive)
		{
			gameUI.SelectPowerup(3);
		}
		else
		{
			OpenPowerupShop(powerupIcons[1]);
		}
	}
	
	public void SelectPowerup4ButtonPressed()
	{
		if(powerupIcons[2].isActive)
		{
			gameUI.SelectPowerup(4);
		}
		else
		{
			OpenPowerupShop(powerupIcons[2]);
		}
	}
	
	public void SelectPowerup5ButtonPressed()
	{
		if(powerupIcons[3].isActive)
		{
			gameUI.SelectPowerup(5);
		}
		else
		{
			OpenPowerupShop(powerupIcons[3]);
		}
	}
	
	public void SelectPowerup6ButtonPressed()
	{
		if(powerupIcons[4].isActive)
		{
			gameUI.SelectPowerup(6);
		}
		else
		{
			OpenPowerupShop(powerupIcons[4]);
		}
	}
	
	public void SelectPowerup7ButtonPressed()
	{
		if(powerupIcons[5].isActive)
		{
			gameUI.SelectPowerup(7);
		}
		else
		{
			OpenPowerupShop(powerupIcons[5]);
		}
	}
	
	public void SelectPowerup8ButtonPressed()
	{
		if(powerupIcons[6].isActive)
		{
			gameUI.SelectPowerup(8);
		}
		else
		{
			OpenPowerupShop(powerupIcons[6]);
		}
	}
	
	public void SelectPowerup9ButtonPressed()
	{
		if(powerupIcons[7].isActive)
		{
			gameUI.SelectPowerup(9);
		}
		else
		{
			OpenPowerupShop(powerupIcons[7]);
		}
	}

	public void HideTutorialArrows()
	{
		for(int i = 0; i < 8; i++)
			powerupIcons[i].HideTutorialArrow();
	}

	public void SelectItemForTutorial(int id)
	{
		powerupSelectedForTutorial = id;
	}
}
