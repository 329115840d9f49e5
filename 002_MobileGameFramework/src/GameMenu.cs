/*
 * Drives the in-race pause panel. Show arms it, and its buttons either close it, open options,
 * pass quitting to a confirmation popup whose callback is QuitRound, or charge coins and reload
 * the race scene. Closing goes through CloseButtonPressed, which tells GameUI the popup closed
 * before deactivating the panel. Escape handling in LateUpdate depends on backButtonUp and
 * buttonPressed, which Show resets every time the menu opens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMenu : MonoBehaviour
{
	public OnButtonDown faderButtonDown;
    public OptionsPopup OptionsPopup;
    public QuitWarningPopup quitWarningPopup;
    public GameCore gameCore;
    public Text retryCostText;

    public Fader gameFader; 

    GameUI gameUI;

	/// <summary>
	/// True while the Escape press that was held when the menu opened is still down, so that same
	/// press cannot close the menu at once; it is cleared when the key is released.
	/// </summary>
	bool backButtonUp = false;
	/// <summary>
	/// Set once a paid restart begins, blocking further restart or quit presses until Show runs
	/// again, so the fee is charged only once.
	/// </summary>
	bool buttonPressed = false;

    void Start()
    {
        if(GameObject.Find("GameUICanvas_Camera") != null)
        {
            gameUI = GameObject.Find("GameUICanvas_Camera").GetComponent<GameUI>();
        }   
    }

    public void Show()
	{
        // Routes taps on the fader backdrop to the same close path as the close button.
        faderButtonDown.Callback = CloseButtonPressed;

        this.gameObject.SetActive(true);

		backButtonUp = Input.GetKey(KeyCode.Escape);
		buttonPressed = false;

        retryCostText.text = CoinAmounts.costsPerLevel.ToString("N0");
    }

	public void Hide()
	{
        this.gameObject.SetActive(false);
    }

    public void CloseButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        if (gameUI != null)
        {
            gameUI.PopupClosed();
        }
        Hide();
    }

    public void MainMenuButtonPressed()
	{
		if (buttonPressed == false)
		{
            SoundManager.instance.PlaySound(SoundManager.snd_button1);
			quitWarningPopup.Show(QuitRound, GameCore.challengeWasCompletedThisRound);
		}
	}

    public void QuitRound()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        SoundManager.instance.StopSound(SoundManager.snd_galloping1);
        SoundManager.instance.StopSound(SoundManager.snd_galloping2);
        SoundManager.instance.StopSound(SoundManager.snd_galloping3);

        gameUI.LoadScene(LevelSelection.lastMapScene);
    }

	public void RestartButtonPressed()
	{
		if (buttonPressed == false)
		{
            SoundManager.instance.PlaySound(SoundManager.snd_button1);

            // Example: if costsPerLevel were 500, a player with 500 coins restarts and is left
            // with 0, while a player with 499 gets the coin shop instead.
            if (UserData.coins >= CoinAmounts.costsPerLevel)
			{
                buttonPressed = true;
                gameCore.RemoveCoins(CoinAmounts.costsPerLevel);
                RestartCurrentRace();
            }
			else
			{
                gameUI.OpenCoinShop(true);
			}
		}
	}

    void RestartCurrentRace()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        SoundManager.instance.StopSound(SoundManager.snd_galloping1);
        SoundManager.instance.StopSound(SoundManager.snd_galloping2);
        SoundManager.instance.StopSound(SoundManager.snd_galloping3);

        SceneManager.LoadScene(GameCore.GetGameSceneName());
    }

    public void OptionsButtonPressed()
	{
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        OptionsPopup.Show();
	}

    void LateUpdate()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape closes the menu only when neither the options popup nor the quit warning
            // popup is active, so it does not dismiss the menu underneath an open popup.
            if (!backButtonUp && OptionsPopup.gameObject.activeSelf == false && gameUI.quitWarningPopup.gameObject.activeSelf == false)
            {
                CloseButtonPressed();
            }
        }

        if (Input.GetKeyUp(KeyCode.Escape))
        {
            backButtonUp = false;
        }
    }
}
