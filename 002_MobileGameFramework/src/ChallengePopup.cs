/*
 * Modal popup that shows one level's challenge text and reward, both read from
 * ChallengeHandler.instance, and routes the player's choice. Show fills the texts, picks the
 * button set, animates the panel and the fader, and starts ActivateButtons. The button handlers
 * then start the level through levelSelection, close back into the game, or load the map scene.
 * Whether gameUI is set decides which of these paths runs, and buttonPressed lets only one button
 * action run per Show.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using I2.Loc;

public class ChallengePopup : MonoBehaviour
{
    public GameObject fader;
    public GameObject contentHolder;
    public GameObject content1;
    public GameObject content2;
    public GameObject buttonPlay;
    public GameObject buttonHome;
    public GameObject buttonClose;
    public GameObject bottomInfo;
    public TextMeshProUGUI headline;
    public TextMeshProUGUI descriptionText1;
    public TextMeshProUGUI descriptionText2;
    public Text rewardTextHeader;
    public Text rewardText1;
    public Text rewardText2;
    public GameUI gameUI;
    public LevelSelection levelSelection;
    public GameCore gameCore;

    /// <summary>
    /// Reset in Show and set by the first handled press, so repeated taps or a held Escape key
    /// cannot start a second action.
    /// </summary>
    private bool buttonPressed = false;
    private int levelID;

    public void Show(int levelID, bool showFaderAnimation, bool challengeJustCompleted = false)
    {
        this.levelID = levelID;
        this.gameObject.SetActive(true);

        //set text
        headline.text = LocalizationManager.GetTranslation("challenge_text_headline").Replace("$x", levelID.ToString());
        descriptionText1.text = ChallengeHandler.instance.GetChallenge(levelID).description;
        descriptionText2.text = ChallengeHandler.instance.GetChallenge(levelID).description;
        rewardTextHeader.text = ChallengeHandler.instance.GetRewardAmount(levelID).ToString();
        rewardText1.text = "x" + ChallengeHandler.instance.GetRewardAmount(levelID).ToString();
        rewardText2.text = "x" + ChallengeHandler.instance.GetRewardAmount(levelID).ToString();

        //show buttons for test or game
        buttonPlay.SetActive(challengeJustCompleted == false);
        // Home, the bottom info and Close show only for a just-completed challenge, which is the
        // opposite of Play.
        buttonHome.SetActive(challengeJustCompleted == true);
        bottomInfo.SetActive(challengeJustCompleted == true);
        buttonClose.SetActive(challengeJustCompleted == true);
        // Without gameUI, Play goes through levelSelection, and Close is always shown so the popup
        // can be dismissed.
        if (gameUI == null)
        {
            buttonClose.SetActive(true);
        }

        //choose which text to show
        if (ChallengeHandler.instance.IsChallengeFinished(levelID))
        {
            // content2 is the variant for a finished challenge and content1 the one for an open
            // challenge.
            content1.SetActive(false);
            content2.SetActive(true);
        }
        else
        {
            content1.SetActive(true);
            content2.SetActive(false);
        }

        //activate and animate popup
        contentHolder.transform.localScale = new Vector3(0f, 0f, 0f);
        RCTween.ScaleIn(contentHolder, 0.5f, 0f, RCTween.EaseType_easeOutBack);
        // The fader ends at alpha 0.8 either way. The flag only decides whether it fades in from 0
        // or appears at once.
        if (showFaderAnimation)
        {
            ColorTool.SetAlpha(fader, 0f);
            RCTween.FadeIn(fader, 0.5f, 0f, RCTween.EaseType_linear, 0.8f);
        }
        else
        {
            ColorTool.SetAlpha(fader, 0.8f);
        }
        buttonPressed = false;

        //stuff for individual appearance
        if (challengeJustCompleted)
        {
            // Made transparent first, so the fade on the bottom info starts from alpha 0.
            ColorTool.SetAlpha(bottomInfo, 0.0f);
            RCTween.FadeIn(bottomInfo, 0.3f, 1.0f, "linear", 1f);
        }

        StartCoroutine(ActivateButtons(0.5f));
    }

    /// <summary>
    /// Only buttons that are active when the coroutine starts are locked and later unlocked, and
    /// Play is never locked. Unity stops the coroutine if the popup is deactivated during the wait,
    /// and the next Show starts a fresh one.
    /// </summary>
    private IEnumerator ActivateButtons(float delay)
    {
        if (buttonClose.activeSelf)
        {
            buttonClose.GetComponent<Button>().interactable = false;
        }
        if (buttonHome.activeSelf)
        {
            buttonHome.GetComponent<Button>().interactable = false;
        }

        yield return new WaitForSeconds(delay);

        if (buttonClose.activeSelf)
        {
            buttonClose.GetComponent<Button>().interactable = true;
        }
        if (buttonHome.activeSelf)
        {
            buttonHome.GetComponent<Button>().interactable = true;
        }
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);

        //only call ChallengePopupClosed() if it's actually about the challenge logic and not just some demo information
        if (gameCore != null)
        {
            gameCore.ChallengePopupClosed();
        }
    }

    /// <summary>
    /// Escape maps to Close when Close is shown and to Play otherwise. The two conditions exclude
    /// each other, so at most one runs per frame. GetKey is true on every frame the key is held,
    /// and buttonPressed turns those repeats into no-ops.
    /// </summary>
    private void LateUpdate()
    {
        if (Input.GetKey(KeyCode.Escape) == true && buttonClose.activeSelf == true)
        {
            this.CloseButtonPressed();
        }
        if (Input.GetKey(KeyCode.Escape) == true && buttonClose.activeSelf == false && buttonPlay.activeSelf == true)
        {
            this.PlayButtonPressed();
        }
    }

    public void PlayButtonPressed()
    {
        if (buttonPressed == true)
        {
            return;
        }
        buttonPressed = true;
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        // Without gameUI, the static flag marks the start as coming from this popup, the level's
        // module button is pressed as if tapped, and the popup stays open. In game, gameUI is told
        // first and then Hide also notifies gameCore.
        if (gameUI == null)
        {
            LevelSelection.levelStartedFromChallengePopup = true;
            levelSelection.GetModuleButtonWithID(levelID).ModuleButtonPressed();
        }
        else
        {
            gameUI.PopupClosed();
            this.Hide();
        }
    }

    public void CloseButtonPressed()
    {
        // Close only hides the popup when there is no gameUI. In game it takes the Play path,
        // including that path's single-press guard.
        if (gameUI == null)
        {
            if (buttonPressed == true)
            {
                return;
            }
            buttonPressed = true;
            SoundManager.instance.PlaySound(SoundManager.snd_button1);
            this.Hide();
        }
        else
        {
            PlayButtonPressed(); //just a fix for the test level
        }
    }

    /// <summary>
    /// Home is shown only for a just-completed challenge. It stops the three galloping sounds
    /// before gameUI loads LevelSelection.lastMapScene.
    /// </summary>
    public void HomeButtonPressed()
    {
        if (buttonPressed == true)
        {
            return;
        }
        buttonPressed = true;
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        SoundManager.instance.StopSound(SoundManager.snd_galloping1);
        SoundManager.instance.StopSound(SoundManager.snd_galloping2);
        SoundManager.instance.StopSound(SoundManager.snd_galloping3);

        gameUI.LoadScene(LevelSelection.lastMapScene);
    }
}
