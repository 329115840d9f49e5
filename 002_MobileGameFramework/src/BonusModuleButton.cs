/*
 * Drives one button on the bonus module map. On Start it takes the module position as ID minus
 * ChallengeHandler.bonusIDOffset and labels the button. It scans the module's three bonus level
 * prefabs for a wild card or coin card. It then shows the locked or unlocked state, the player
 * marker and earned stars, using UserData and ChallengeHandler. When
 * LevelSelection.showProgressStarAnimation names this button, Start also plays star tweens, and
 * each star schedules a coin label through the LevelSelection found in Awake. The press handlers
 * store ID in GameCore.levelID and let LevelSelection load the level.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

public class BonusModuleButton : MonoBehaviour
{
    //General
    public int ID;
    public GameObject backgroundHolder;
    public Text ModuleNumberText;
    public Text ModuleNameText;

    //Stars
    public GameObject Stars0;
    public GameObject Star1;
    public GameObject Star2;
    public GameObject Star3;

    //Races
    public GameObject RaceFlag1;
    public GameObject RaceFlag2;
    public Text RaceFlag1Text;
    public Text RaceFlag2Text;

    //Vario Race Container
    public GameObject PlayerIcon;
    public GameObject ItemIcon_Coins;
    public GameObject ItemIcon_Wildcard;
    public GameObject ItemIcon_Coins_Done;
    public GameObject ItemIcon_Wildcard_Done;

    //Vario Animation Content
    public GameObject Sunburst;
    public LevelImageSwitcher playerIconSwitcher;

    //Vario Unlock Animation
    public GameObject unlockOverlay;
    public Text unlockText;
    public GameObject trophyHolder;
    public Text trophyText;

    //Vario Game Objects
    public GameObject contentHolder;

    /// <summary>
    /// Brightness factor applied to contentHolder while the module is locked; ShowUnlockAnimation
    /// sets it back to 1.0.
    /// </summary>
    private float overlaySaturation = 0.4f;

    private bool showUnlock = false;

    /// <summary>
    /// Indexed by module position modulo 6: position 1 reads QUALIFIER, 2 to 5 read ROUND 1 to
    /// ROUND 4, and 6, 12 and so on read FINAL, so the pattern repeats every six modules.
    /// </summary>
    private string[] moduleNames = {"FINAL", "QUALIFIER", "ROUND 1", "ROUND 2", "ROUND 3", "ROUND 4"};

    private LevelPrefabs levelPrefabs;
    private LevelSelection levelSelection;

    private void Awake()
    {
        // Both lookups go by object name, so objects called LevelSelection and LevelPrefabs must
        // exist in the scene when this button wakes, since Start uses both. GameObject.Find
        // returns null otherwise, and GetComponent on it would throw.
        levelSelection = GameObject.Find("LevelSelection").GetComponent<LevelSelection>();
        levelPrefabs = GameObject.Find("LevelPrefabs").GetComponent<LevelPrefabs>();
    }

    // Start is called before the first frame update
    void Start()
    {
        ModuleNumberText.text = ID.ToString();
        // Position 7 gives 7 % 6 = 1, so it reads QUALIFIER again.
        ModuleNameText.text = moduleNames[(ID - ChallengeHandler.bonusIDOffset) % 6];

        //check the LevelPrefabConfigs to find out, which items are included in this module
        //coin card
        bool containsCoinCard = false;
        bool containsWildCard = false;

        GameObject prefab = levelPrefabs.bonusPrefabs[0];
        // Each module owns three consecutive slots in bonusPrefabs: position n covers indices
        // (n-1)*3 to (n-1)*3+2, so position 2 checks indices 3, 4 and 5. Null slots are skipped,
        // and each flag stays true once any prefab sets it.
        for (int i = 1; i < 4; i++)
        {
            int index = ((ID - ChallengeHandler.bonusIDOffset) - 1) * 3 + i - 1;

            if (levelPrefabs.bonusPrefabs[index] != null)
            {
                prefab = levelPrefabs.bonusPrefabs[index];
                if (!containsCoinCard)
                {
                    containsCoinCard = prefab.GetComponent<LevelConfiguration>().containsGoldCard;
                }

                if (!containsWildCard)
                {
                    containsWildCard = prefab.GetComponent<LevelConfiguration>().containsWildCard;
                }
            }
        }

        // The wild card wins over the coin card for the icon. Each item has a pending icon and a
        // done icon, chosen by the per-ID collection flag in UserData.
        if (containsWildCard)
        {
            if (!UserData.IsWildCardCollected(ID))
            {
                ItemIcon_Wildcard.SetActive(true);
            }
            else
            {
                ItemIcon_Wildcard_Done.SetActive(true);
            }
        }
        else if (containsCoinCard)
        {
            if (!UserData.IsCoinCardCollected(ID))
            {
                ItemIcon_Coins.SetActive(true);
            }
            else
            {
                ItemIcon_Coins_Done.SetActive(true);
            }
        }

        // This only logs; the icon choice above has already shown the wild card.
        if (containsCoinCard && containsWildCard)
        {
            Debug.LogError("Coin Card and Wild Card in a single module.");
        }

        trophyText.text = ChallengeHandler.instance.GetRequiredTrophysForID(ID - ChallengeHandler.bonusIDOffset).ToString();
        unlockText.text = ChallengeHandler.instance.GetRequiredTrophysForID(ID - ChallengeHandler.bonusIDOffset).ToString();

        // Modules up to GetMaxUnlockedModuleID(-1) become clickable and show the trophy
        // requirement. Later ones are dimmed to overlaySaturation and covered by the unlock
        // overlay showing the same requirement. The locked branch leaves Button.interactable as
        // the prefab set it.
        if (ID - ChallengeHandler.bonusIDOffset <= ChallengeHandler.instance.GetMaxUnlockedModuleID(-1))
        {
            GetComponent<Button>().interactable = true;
            unlockOverlay.SetActive(false);
            trophyHolder.SetActive(true);
            trophyText.text = ChallengeHandler.instance.GetRequiredTrophysForID(ID - ChallengeHandler.bonusIDOffset).ToString();
        }
        else
        {
            ColorTool.SetBrightness(contentHolder, overlaySaturation);
            unlockOverlay.SetActive(true);
            unlockText.text = ChallengeHandler.instance.GetRequiredTrophysForID(ID - ChallengeHandler.bonusIDOffset).ToString();
            trophyHolder.SetActive(false);
        }

        // The player marker appears only on the module equal to the highest unlocked one.
        if (ID - ChallengeHandler.bonusIDOffset == ChallengeHandler.instance.GetMaxUnlockedModuleID(-1))
        {
            PlayerIcon.SetActive(true);
        }
        
        //stars
        if (UserData.starsInModules.ContainsKey(ID))
        {
            if (UserData.starsInModules[ID] == 1)
            {
                Star1.SetActive(true);
            }
            else if (UserData.starsInModules[ID] == 2)
            {
                Star1.SetActive(true);
                Star2.SetActive(true);
            }
            else if (UserData.starsInModules[ID] == 3)
            {
                Star1.SetActive(true);
                Star2.SetActive(true);
                Star3.SetActive(true);
            }
        }
        else
        {
            Stars0.SetActive(true);
        }

        // Stars0 ends up active here whichever branch ran above.
        Stars0.SetActive(true);

        // This runs only on the button whose ID LevelSelection flagged. With no previous stars,
        // every earned star animates in; otherwise only the newly gained ones do.
        if (LevelSelection.showProgressStarAnimation == ID)
        {
            if (LevelSelection.oldStarAmount == 0)
            {
                ShowStarAnimation();
            }
            else
            {
                ShowProgressStarAnimation();
            }

        }
    }

    /// <summary>
    /// Timeline from animationStartTime 1.0 s: the unlock sound plays at 1.0 and the second sound
    /// at 1.5. The sunburst grows and fades in from 1.0, then shrinks and fades out from 2.0. The
    /// player icon pops in at 1.75, and the whole button swells to 1.5 over 0.25 s from 1.0, then
    /// eases back to 1.0 from 1.25.
    /// </summary>
    void ShowUnlockAnimation()
    {
        float animationStartTime = 1.0f;
        SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_unlock1, animationStartTime);
        SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_firstcall, animationStartTime + 0.5f);

        // As the last sibling, this button is drawn by Unity UI above its siblings while it scales
        // up.
        gameObject.transform.SetAsLastSibling();
        Sunburst.SetActive(true);
        // Sunburst and player icon start at zero scale and zero alpha so their tweens begin from
        // invisible; only alpha is changed and the RGB is kept.
        Sunburst.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        Sunburst.GetComponent<Image>().color = new Color(Sunburst.GetComponent<Image>().color.r, Sunburst.GetComponent<Image>().color.g, Sunburst.GetComponent<Image>().color.b, 0.0f);
        PlayerIcon.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        PlayerIcon.GetComponent<Image>().color = new Color(PlayerIcon.GetComponent<Image>().color.r, PlayerIcon.GetComponent<Image>().color.g, PlayerIcon.GetComponent<Image>().color.b, 0.0f);

        RCTween.ScaleIn(PlayerIcon, 0.5f, animationStartTime + 0.75f, RCTween.EaseType_easeOutBack);
        RCTween.FadeIn(PlayerIcon, 0.1f, animationStartTime + 0.75f, "linear", 1.0f);

        RCTween.ScaleIn(Sunburst, 0.5f, animationStartTime, RCTween.EaseType_easeOutQuad);
        RCTween.FadeIn(Sunburst, 0.25f, animationStartTime, "linear", 1.0f);

        RCTween.ScaleOut(Sunburst, 0.5f, animationStartTime + 1f, RCTween.EaseType_easeInQuad);
        RCTween.FadeOut(Sunburst, 0.5f, animationStartTime + 1f, "linear", 0.0f);

        // This undoes the dimming Start applied to locked modules, and does it at once rather than
        // tweened.
        ColorTool.SetBrightness(contentHolder, 1.0f);

        RCTweenObject scaleUp = new RCTweenObject(1.5f, 1.5f, 1.5f, 0.25f, animationStartTime, RCTween.EaseType_easeInOutQuad, true);
        RCTweenObject scaleToNormal = new RCTweenObject(1.0f, 1.0f, 1.0f, 0.5f, animationStartTime + 0.25f, RCTween.EaseType_easeOutBack, true);
        RCTween.ScaleTo(gameObject, scaleUp);
        RCTween.ScaleTo(gameObject, scaleToNormal);
    }

    /// <summary>
    /// Animates every earned star, each 0.5 s after the previous one; three stars start at 1.0, 1.5
    /// and 2.0 s, and each call also schedules its sound and coin label.
    /// </summary>
    void ShowStarAnimation()
    {
        float animationStartTime = 1.0f;

        if (UserData.starsInModules.ContainsKey(ID))
        {
            if (UserData.starsInModules[ID] == 1)
            {
                InAnimateStar(Star1, animationStartTime);
            }
            else if (UserData.starsInModules[ID] == 2)
            {
                InAnimateStar(Star1, animationStartTime);
                InAnimateStar(Star2, animationStartTime + 0.5f);

            }
            else if (UserData.starsInModules[ID] == 3)
            {
                InAnimateStar(Star1, animationStartTime);
                InAnimateStar(Star2, animationStartTime + 0.5f);
                InAnimateStar(Star3, animationStartTime + 1.0f);
            }
        }

        Stars0.SetActive(true);
    }

    /// <summary>
    /// Resets the star to zero scale and scales it in over 0.5 s after delay. The star object picks
    /// the sound and coin reward, and the coin label comes 0.25 s after the star starts growing. A
    /// star other than Star1 to Star3 only gets the scale tween.
    /// </summary>
    void InAnimateStar(GameObject star, float delay)
    {
        star.transform.localScale = new Vector3(0.0f, 0.0f, 0.0f);
        RCTween.ScaleIn(star, 0.5f, delay, RCTween.EaseType_easeOutBack);

        if (star == Star1)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar1, delay);
            StartCoroutine(GetCoinsForStar(delay + 0.25f, star.GetComponent<RectTransform>().anchoredPosition, CoinAmounts.rewardRoundDone1Star));
        }
        else if (star == Star2)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar2, delay);
            StartCoroutine(GetCoinsForStar(delay + 0.25f, star.GetComponent<RectTransform>().anchoredPosition, CoinAmounts.rewardRoundDone2Star));      
        }
        else if (star == Star3)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar3, delay);
            StartCoroutine(GetCoinsForStar(delay + 0.25f, star.GetComponent<RectTransform>().anchoredPosition, CoinAmounts.rewardRoundDone3Star));         
        }
    }

    /// <summary>
    /// Waits, then offsets the star's anchored position by this button's anchoredPosition, with y
    /// lowered by a further 1.0, and has LevelSelection show the coin label there. The star
    /// position is captured when the coroutine starts, but the button's offset is read only after
    /// the wait.
    /// </summary>
    IEnumerator GetCoinsForStar(float delay, Vector3 position, int coins)
    {
        yield return new WaitForSeconds(delay);

        Vector3 targetPosition = position;
        targetPosition.x = targetPosition.x + gameObject.GetComponent<RectTransform>().anchoredPosition.x;
        targetPosition.y = targetPosition.y + (gameObject.GetComponent<RectTransform>().anchoredPosition.y - 1.0f);
        levelSelection.ShowGetCoinsLabel(coins, targetPosition, false);
    }

    /// <summary>
    /// The first pulse to 1.2 starts at 5.0 + (ID - showUnlockAnimationForID - 7) * 0.1 s,
    /// staggering buttons by 0.1 s: an ID equal to showUnlockAnimationForID + 7 starts at 5.0, and
    /// +8 starts at 5.1. The second pulse to 1.1 always starts at 5.0 s.
    /// </summary>
    void ShowTrackFinishedAnimation()
    {
        float animationStartTime = 5.00f;
        float animationStartTime2 = 5.00f;
        animationStartTime = animationStartTime + (ID - LevelSelection.showUnlockAnimationForID - 7) * 0.1f;

        gameObject.transform.SetAsLastSibling();

        RCTweenObject scaleUp = new RCTweenObject(1.2f, 1.2f, 1.2f, 0.22f, animationStartTime, RCTween.EaseType_easeInOutQuad, true);
        RCTweenObject scaleToNormal = new RCTweenObject(1.0f, 1.0f, 1.0f, 0.5f, animationStartTime + 0.25f, RCTween.EaseType_easeOutBack, true);
        RCTween.ScaleTo(gameObject, scaleUp);
        RCTween.ScaleTo(gameObject, scaleToNormal);

        RCTweenObject scaleUp2 = new RCTweenObject(1.1f, 1.1f, 1.1f, 0.22f, animationStartTime2, RCTween.EaseType_easeInOutQuad, true);
        RCTweenObject scaleToNormal2 = new RCTweenObject(1.0f, 1.0f, 1.0f, 0.5f, animationStartTime2 + 0.25f, RCTween.EaseType_easeOutBack, true);
        RCTween.ScaleTo(gameObject, scaleUp2);
        RCTween.ScaleTo(gameObject, scaleToNormal2);
    }

    /// <summary>
    /// Resets LevelSelection.showUnlockAnimationForID to -1 before handing ID to GameCore and
    /// loading; ContinueButtonPressed loads the same way but keeps that value.
    /// </summary>
    void StartLevel()
    {
        LevelSelection.showUnlockAnimationForID = -1;
        GameCore.levelID = ID;
        levelSelection.LoadLevel();
    }

   /// <summary>
   /// Animates only the stars gained since oldStarAmount: 1 to 2 plays Star2 at 1.0 s, 1 to 3 plays
   /// Star2 at 1.5 and Star3 at 2.0, and 2 to 3 plays Star3 at 1.0. A new count of 1 animates
   /// nothing here.
   /// </summary>
   void ShowProgressStarAnimation()
   {
        float animationStartTime = 1.0f;

        if (UserData.starsInModules.ContainsKey(ID))
        {
            if (UserData.starsInModules[ID] == 2)
            {
                InAnimateStar(Star2, animationStartTime);
            }
            else if (UserData.starsInModules[ID] == 3)
            {
                if (LevelSelection.oldStarAmount == 1)
                {
                    InAnimateStar(Star2, animationStartTime + 0.5f);
                    InAnimateStar(Star3, animationStartTime + 1.0f);
                }
                else
                {
                    InAnimateStar(Star3, animationStartTime);
                }
            }
        }

        Stars0.SetActive(true);
   }

    public void ModuleButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        StartLevel();
    }

    public void ContinueButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        GameCore.levelID = ID;
        levelSelection.LoadLevel();
    }

    /// <summary>
    /// Lets callers refresh the player icon by delegating to playerIconSwitcher.
    /// </summary>
    public void UpdatePlayerImage()
    {
        playerIconSwitcher.UpdateImage();
    }
}
