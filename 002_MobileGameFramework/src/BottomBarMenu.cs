/*
 * Runs the bottom tab bar of the level-selection screens. On Start it shows the trophy count and
 * the challenge notification bubble, and marks the main or bonus tab active depending on whether
 * the active scene's name contains Bonus. Both tab handlers play a click sound and ask
 * LevelSelection to switch map scene. The main tab picks the map part from the last selected level
 * dot in PlayerPrefs. The bonus tab always opens the first bonus map part and clears the bubble
 * flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using MoreMountains.NiceVibrations;

public class BottomBarMenu : MonoBehaviour
{
    public GameObject levelBonusModules;

    public GameObject travelLeftButton;
    public GameObject travelRightButton;
    public GameObject travelLeftButtonBonus;
    public GameObject travelRightButtonBonus;

    public GameObject buttonMain;
    public GameObject buttonBonus;
    public GameObject buttonMainActiveGfx;
    public GameObject buttonBonusActiveGfx;

    public Text trophyText;

    public LevelSelection levelSelection;

    public BonusLevelSelection bonusLevelSelection;

    public GameObject notificationBubble;

    // Start is called before the first frame update
    void Start()
    {
        int trophyAmount = ChallengeHandler.instance.GetTrophyQuantity();

        // While a challenge-completed animation is pending, that challenge's reward is subtracted
        // so the label shows the count before the reward.
        if (LevelSelection.showChallengeCompletedAnimation != -1)
        {
            trophyAmount -= ChallengeHandler.instance.GetRewardAmount(LevelSelection.showChallengeCompletedAnimation);
        }

        trophyText.text = trophyAmount.ToString();

        notificationBubble.SetActive(false);
        // GetInt returns 0 for a missing key, so the bubble stays hidden until the flag is set to
        // 1.
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.ShowChallengeBubble) == 1)
        {
            notificationBubble.SetActive(true);
        }

        //wir können das genutzte Scene Schema reinladen und daran erkennen, ob ein Bonus Map laden soll oder nicht
        if (SceneManager.GetActiveScene().name.Contains("Bonus"))
        {
            // The active tab is enlarged to 1.05, made non-clickable and given its active graphic;
            // the other tab shrinks to 0.95 and stays clickable.
            buttonMain.transform.localScale = new Vector2(0.95f, 0.95f);
            buttonBonus.transform.localScale = new Vector2(1.05f, 1.05f);
            buttonMain.GetComponent<Button>().interactable = true;
            buttonBonus.GetComponent<Button>().interactable = false;
            buttonMainActiveGfx.GetComponent<Image>().enabled = false;
            buttonBonusActiveGfx.GetComponent<Image>().enabled = true;       
        }
        else
        {
            buttonMain.transform.localScale = new Vector2(1.05f, 1.05f);
            buttonBonus.transform.localScale = new Vector2(0.95f, 0.95f);
            buttonMain.GetComponent<Button>().interactable = false;
            buttonBonus.GetComponent<Button>().interactable = true;
            buttonMainActiveGfx.GetComponent<Image>().enabled = true;
            buttonBonusActiveGfx.GetComponent<Image>().enabled = false;      
        }
    }

    /// <summary>
    /// The bubble pops in from zero scale over 0.5 s after delay, with its sound 0.25 s later and a
    /// success haptic at delay.
    /// </summary>
    public void AnimateInBubble(float delay)
    {
        notificationBubble.SetActive(true);
        notificationBubble.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        RCTween.ScaleIn(notificationBubble, 0.5f, delay, RCTween.EaseType_easeOutBack);

        SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_bonus_round_unlocked, delay + 0.25f);

        StartCoroutine(HapticFeedbackWithDelay(delay, HapticTypes.Success));
    }

    IEnumerator HapticFeedbackWithDelay(float delay, HapticTypes type)
    {
        yield return new WaitForSeconds(delay);

        // When no controller instance exists, the haptic is skipped instead of dereferencing null.
        if (HapticFeedbackController.instance)
        {
            HapticFeedbackController.instance.TriggerFeedback(type);
        }
    }

    public void MainButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        int levelDot = PlayerPrefs.GetInt(PlayerPrefsKeys.LastSelectedLevelDot);
        // Integer division maps level dots to map parts: if levelsPerTrack * tracksPerMapPart were
        // 30, dots 1 to 30 give index 0 and dot 31 gives 1. An unset key reads 0, and (0 - 1) / 30
        // truncates to 0 in C#.
        int mapIndex = (levelDot - 1) / (LevelSelection.levelsPerTrack * LevelSelection.tracksPerMapPart);
        levelSelection.SwitchMapButtonPressed(LevelSelection.mapSceneNames[mapIndex]);
    }

    public void BonusButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        // Setting the flag to 0 means a later Start keeps the bubble hidden.
        PlayerPrefs.SetInt(PlayerPrefsKeys.ShowChallengeBubble, 0);
        notificationBubble.SetActive(false);
        levelSelection.HideChallengeTutorial2();

        levelSelection.SwitchMapButtonPressed("LevelSelection_Bonus_Map_Part1");
    }
}
