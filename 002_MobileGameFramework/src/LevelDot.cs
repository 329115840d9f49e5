/*
 * A level-select map node sets itself up from saved progress and then plays the reveal, star,
 * trophy and challenge animations that LevelSelection asks for. Awake moves bonus levels into a
 * separate ID range by adding ChallengeHandler.bonusIDOffset, and every later step relies on that
 * shifted ID. Start reads which collectible card the level's prefab holds, picks Locked or
 * Unlocked, and calls SetState. SetState first hides every child visual and then rebuilds the dot.
 * After that, Start turns on stars, wings or the trophy bubble. Taps and pointer events are passed
 * back to LevelSelection, and the dot's background loses colour while it is pressed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

using MoreMountains.NiceVibrations;
using PaperPlaneTools;

using UnityEngine.EventSystems;

public class LevelDot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public enum State
    {
        Locked,
        Unlocked,
        ChallengeCompleted
    }

    /// <summary>
    /// Callers only pass Standard or Bonus. SetState upgrades these to Final or BonusFinal when the
    /// level number is a multiple of levelsPerTrack.
    /// </summary>
    public enum Type
    {
        Standard,
        Final,
        Bonus,
        BonusFinal
    }

    /// <summary>
    /// Holds the map-local level number set in the inspector. For bonus levels Awake adds
    /// bonusIDOffset, so bonus level 3 is stored as bonusIDOffset + 3 from then on.
    /// </summary>
    public int ID;
    public bool isBonusLevel;

    private State currState;
    private Type currType;

    public LevelPrefabs levelPrefabs;
    public LevelSelection levelSelection;

    /// <summary>
    /// Used only for detecting Final and BonusFinal dots. currentTrackID is computed from
    /// LevelSelection.levelsPerTrack instead.
    /// </summary>
    private int levelsPerTrack = 18;
    /// <summary>
    /// Holds the background sprite chosen by SetState and the object that shows it. ButtonDown and
    /// ButtonUp change the saturation of currentBackgroundGO, so it must point at whichever dot
    /// image is active.
    /// </summary>
    private Sprite currentBackgroundImageSprite;
    private GameObject currentBackgroundGO;

    private int currentTrackID;

    public Sprite dotBasic_Locked1_Sprite;
    public Sprite dotBasic_Locked2_Sprite;
    public Sprite dotFinal_Locked1_Sprite;
    public Sprite dotFinal_Locked2_Sprite;
    public Sprite dotBonus_Sprite;
    public Sprite dotBonusLocked_Sprite;

    public Sprite dotBasic1_Sprite;
    public Sprite dotBasic2_Sprite;
    public Sprite dotFinal1_Sprite;
    public Sprite dotFinal2_Sprite;

    public GameObject dotBasic;
    public GameObject dotLocked;
    public GameObject bubble;
    public GameObject bubbleIconHolder;
    public Sprite bubbleSpriteCoins;
    public Sprite bubbleSpriteHorseshoe;
    public Sprite bubbleSpriteSprint;
    public Sprite bubbleSpriteTrophy;

    public GameObject finalIcon;
    public GameObject finalPurseIcon;

    public GameObject wingHolder;

    public GameObject star1;
    public GameObject star2;
    public GameObject star3;

    public TextMeshProUGUI levelText;
    public Text trophyText;

    /// <summary>
    /// These are the local Y positions of the level number. Locked dots show it lower, and
    /// ShowUnlockAnimation tweens it up to the unlocked height.
    /// </summary>
    private float levelTextUnlockedPosY = 40f;
    private float levelTextLockedPosY = 20f;

    public GameObject tutorialArrowChallenge;

    /// <summary>
    /// Start fills these from the LevelConfiguration on the level prefab. SetState uses them to
    /// choose which card bubble to show, if any.
    /// </summary>
    private bool containsCoinCard;
    private bool containsWildCard;
    private bool containsSprintCard;

    private void Awake()
    {
        if (isBonusLevel)
        {
            ID += ChallengeHandler.bonusIDOffset;
        }

        tutorialArrowChallenge.SetActive(false);
        // Reparenting moves the dot up one level in the hierarchy. SetParent keeps its world
        // position by default.
        transform.SetParent(transform.parent.parent);
    }

    private void Start()
    {
        levelText.text = ID.ToString();
        if (ID >= ChallengeHandler.bonusIDOffset)
        {
            // Bonus dots show their bonus number, not the offset ID. With the offset added, bonus
            // 3 still reads "3".
            levelText.text = (ID - ChallengeHandler.bonusIDOffset).ToString();
        }

        // The integer division gives a zero-based track number. If LevelSelection.levelsPerTrack
        // is 18, IDs 1–18 give track 0 and ID 19 gives track 1. Track parity later chooses between
        // the two sprite sets.
        currentTrackID = (ID - 1) / LevelSelection.levelsPerTrack;

        GameObject levelPrefab = null;
        if (isBonusLevel)
        {
            // bonusPrefabs is indexed by the zero-based bonus number, so the offset and the
            // 1-based numbering are both removed. Regular levels below index prefabs by ID - 1.
            levelPrefab = levelPrefabs.bonusPrefabs[ID - ChallengeHandler.bonusIDOffset - 1];
        }
        else
        {
            levelPrefab = levelPrefabs.prefabs[ID - 1];
        }
        
        if (containsCoinCard == false)
        {
            containsCoinCard = levelPrefab.GetComponent<LevelConfiguration>().containsGoldCard;
        }
        if (containsWildCard == false)
        {
            containsWildCard = levelPrefab.GetComponent<LevelConfiguration>().containsWildCard;
        }
        if (containsSprintCard == false)
        {
            containsSprintCard = levelPrefab.GetComponent<LevelConfiguration>().containsSprintCard;
        }

        // More than one card is only logged, and setup continues. SetState then shows a single
        // bubble in the priority order wild, coin, sprint.
        if ((containsCoinCard && containsWildCard) || (containsCoinCard && containsSprintCard) || (containsWildCard && containsSprintCard))
        {
            Debug.LogError("More than one collectible cards in a single module.");
        }

        if (isBonusLevel == false)
        {
            // A level the player has reached still starts Locked if it is the one waiting for its
            // unlock animation. ShowUnlockAnimation later reveals it.
            if (UserData.currActiveModule >= ID && LevelSelection.showUnlockAnimationForID != ID)
            {
                SetState(State.Unlocked, Type.Standard);
            }
            else
            {
                SetState(State.Locked, Type.Standard);
            }
        }
        else
        {
            // A bonus dot is open when its bonus number is at most the returned maximum.
            // ShowChallengeCompletedAnimation makes the same call with an explicit trophy count to
            // compare before and after.
            int maxUnlockedChallenge = ChallengeHandler.instance.GetMaxUnlockedModuleID(-1);
            if (ID - ChallengeHandler.bonusIDOffset <= maxUnlockedChallenge)
            {
                SetState(State.Unlocked, Type.Bonus);
            }
            else
            {
                SetState(State.Locked, Type.Bonus);
                // A locked bonus dot replaces its number with the trophies still needed and moves
                // the text to a fixed Y of -0.6.
                levelText.GetComponent<RectTransform>().anchoredPosition = new Vector2(levelText.GetComponent<RectTransform>().anchoredPosition.x, -0.6f);
                levelText.text = ChallengeHandler.instance.GetRequiredTrophysForID(ID - ChallengeHandler.bonusIDOffset).ToString();
            }
        }

        // This step must run after SetState, because SetState hides all stars and the wings. Saved
        // counts other than 1, 2 or 3 leave every star hidden.
        if (UserData.starsInModules.ContainsKey(ID))
        {
            if (UserData.starsInModules[ID] == 1)
            {
                star1.SetActive(true);
            }
            else if (UserData.starsInModules[ID] == 2)
            {
                star1.SetActive(true);
                star2.SetActive(true);
            }
            else if (UserData.starsInModules[ID] == 3)
            {
                star1.SetActive(true);
                star2.SetActive(true);
                star3.SetActive(true);

                // With three stars, a finished challenge shows wings. Otherwise a standard level
                // shows the trophy bubble, which replaces any card bubble SetState chose.
                if (ChallengeHandler.instance.IsChallengeFinished(ID))
                {
                    wingHolder.SetActive(true);
                }
                else if (isBonusLevel == false)
                {
                    ShowBubbleTrophy();
                }
            }
        }

        if (LevelSelection.showChallengeCompletedAnimation == ID)
        {
            ShowChallengeCompletedAnimation();
        }

        levelSelection.RegisterModuleButton(this);
    }

    /// <summary>
    /// Every call starts from a blank dot. Each child visual is switched off and then only the
    /// parts that fit the new state and type are turned back on.
    /// </summary>
    void SetState(State state, Type type)
    {
        currState = state;
        currType = type;

        dotBasic.SetActive(false);
        dotLocked.SetActive(false);
        bubble.SetActive(false);

        finalIcon.SetActive(false);
        finalPurseIcon.SetActive(false);

        wingHolder.SetActive(false);

        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);

        // While level 2 is still locked and not about to animate open, LevelSelection is asked to
        // show its first-level tutorial arrow.
        if (state == State.Locked && ID == 2 && LevelSelection.showUnlockAnimationForID != 2)
        {
            levelSelection.ShowFirstLevelTutorialArrow();
        }

        // The first bonus level, once unlocked and with no star record yet, asks LevelSelection
        // for the bonus tutorial arrow.
        if (state == State.Unlocked && ID == 1 + ChallengeHandler.bonusIDOffset && UserData.starsInModules.ContainsKey(ID) == false)
        {
            levelSelection.ShowFirstLevelTutorialArrowBonus();
        }  

        // The condition reduces to: a regular level, or a bonus level that is not locked. Only the
        // first uncollected card in the order wild, coin, sprint gets a bubble.
        if ((isBonusLevel && currState != State.Locked) || isBonusLevel == false)
        {
            if (containsWildCard && UserData.IsWildCardCollected(ID) == false)
            {
                ShowBubbleHorseshoe();
            }
            else if (containsCoinCard && UserData.IsCoinCardCollected(ID) == false)
            {
                ShowBubbleCoins();
            }
            else if (containsSprintCard && UserData.IsSprintCardCollected(ID) == false)
            {
                ShowBubbleSprint();
            }
        }

        // Locked regular dots cannot be pressed. Locked bonus dots stay pressable so
        // ModuleButtonPressed can open the bonus tutorial.
        if (currState == State.Unlocked)
        {
            GetComponent<Button>().enabled = true;
            bubble.GetComponent<Button>().enabled = true;
        }
        else
        {
            GetComponent<Button>().enabled = isBonusLevel;
            bubble.GetComponent<Button>().enabled = isBonusLevel;
        }
        
        // The last level of each track becomes a final. With 18 per track, ID 36 gives 36 % 18 ==
        // 0, so it is Final, and bonus number 18 becomes BonusFinal.
        if (isBonusLevel)
        {
            if ((ID - ChallengeHandler.bonusIDOffset) % levelsPerTrack == 0)
            {
                currType = Type.BonusFinal;
            }
        }
        else if (ID % levelsPerTrack == 0)
        {
            currType = Type.Final;
        }

        if (currType == Type.Final || currType == Type.BonusFinal)
        {
            // On final dots the bubble is raised to Y 140. Dots that already have stars show
            // finalIcon, and the rest show the purse icon.
            bubble.GetComponent<RectTransform>().localPosition = new Vector3(0, 140, 0);

            if (UserData.starsInModules.ContainsKey(ID) && UserData.starsInModules[ID] > 0)
            {
                finalIcon.SetActive(true);
            }
            else
            {
                finalPurseIcon.SetActive(true);
            }
        }

        if (currState == State.Locked)
        {
            levelText.transform.localPosition = new Vector3(levelText.transform.localPosition.x, levelTextLockedPosY, levelText.transform.localPosition.z);
        }
        else
        {
            levelText.transform.localPosition = new Vector3(levelText.transform.localPosition.x, levelTextUnlockedPosY, levelText.transform.localPosition.z);
        }

        // Background sprites alternate by track parity: odd tracks use the ...1 sprites and even
        // tracks the ...2 sprites. Bonus dots use one sprite per state regardless of track.
        if (currState == State.Locked && currType == Type.Standard)
        {
            if ((currentTrackID % 2) != 0)
            {
                currentBackgroundImageSprite = dotBasic_Locked1_Sprite;
            }
            else
            {
                currentBackgroundImageSprite = dotBasic_Locked2_Sprite;
            }
        }
        else if (currState == State.Locked && (currType == Type.Bonus || currType == Type.BonusFinal))
        {
            currentBackgroundImageSprite = dotBonusLocked_Sprite;
        }
        else if (currState == State.Locked && currType == Type.Final)
        {
            if ((currentTrackID % 2) != 0)
            {
                currentBackgroundImageSprite = dotFinal_Locked1_Sprite;
            }
            else
            {
                currentBackgroundImageSprite = dotFinal_Locked2_Sprite;
            }
        }
        
        if (currState == State.Unlocked && currType == Type.Standard)
        {
            if((currentTrackID % 2) != 0)
            {
                currentBackgroundImageSprite = dotBasic1_Sprite;
            }
            else
            {
                currentBackgroundImageSprite = dotBasic2_Sprite;
            }
        }
        else if (currState == State.Unlocked && (currType == Type.Bonus || currType == Type.BonusFinal))
        {
            currentBackgroundImageSprite = dotBonus_Sprite;
        }
        else if (currState == State.Unlocked && currType == Type.Final)
        {
            if ((currentTrackID % 2) != 0)
            {
                currentBackgroundImageSprite = dotFinal1_Sprite;
            }
            else
            {
                currentBackgroundImageSprite = dotFinal2_Sprite;
            }
        }
        
        // Locked dots draw on dotLocked and unlocked dots on dotBasic. For locked bonus dots
        // raycastTarget is turned on so their taps still register.
        if (currState == State.Locked)
        {
            dotLocked.GetComponent<Image>().sprite = currentBackgroundImageSprite;

            if (isBonusLevel)
            {
                dotLocked.GetComponent<Image>().raycastTarget = true;
            }

            currentBackgroundGO = dotLocked;
        }
        else
        {
            dotBasic.GetComponent<Image>().sprite = currentBackgroundImageSprite;

            currentBackgroundGO = dotBasic;
        }

        currentBackgroundGO.SetActive(true);
    }

    /// <summary>
    /// The card bubbles hide the trophy count. Only ShowBubbleTrophy shows it, filled with the
    /// challenge reward for this ID.
    /// </summary>
    void ShowBubbleCoins()
    {
        bubble.SetActive(true);
        bubbleIconHolder.GetComponent<Image>().sprite = bubbleSpriteCoins;
        trophyText.gameObject.SetActive(false);
    }

    void ShowBubbleHorseshoe()
    {
        bubble.SetActive(true);
        bubbleIconHolder.GetComponent<Image>().sprite = bubbleSpriteHorseshoe;
        trophyText.gameObject.SetActive(false);
    }

    void ShowBubbleSprint()
    {
        bubble.SetActive(true);
        bubbleIconHolder.GetComponent<Image>().sprite = bubbleSpriteSprint;
        trophyText.gameObject.SetActive(false);
    }

    void ShowBubbleTrophy()
    {
        bubble.SetActive(true);
        bubbleIconHolder.GetComponent<Image>().sprite = bubbleSpriteTrophy;
        trophyText.gameObject.SetActive(true);
        trophyText.text = ChallengeHandler.instance.GetRewardAmount(ID).ToString();
    }

    /// <summary>
    /// This reveals a dot that Start left Locked because showUnlockAnimationForID matched its ID.
    /// It picks the unlocked sprite the same way SetState does for Standard and Final types.
    /// </summary>
    public void ShowUnlockAnimation()
    {
        GetComponent<Button>().enabled = true;
        bubble.GetComponent<Button>().enabled = true;
        Sprite unlockedSprite = null;

        if (currType == Type.Standard)
        {
            if ((currentTrackID % 2) != 0)
            {
                unlockedSprite = dotBasic1_Sprite;
            }
            else
            {
                unlockedSprite = dotBasic2_Sprite;
            }
        }
        else if (currType == Type.Final)
        {
            if ((currentTrackID % 2) != 0)
            {
                unlockedSprite = dotFinal1_Sprite;
            }
            else
            {
                unlockedSprite = dotFinal2_Sprite;
            }
        }

        currentBackgroundGO = dotBasic;
        dotBasic.GetComponent<Image>().sprite = unlockedSprite;
        dotBasic.SetActive(true);

        // dotBasic starts at zero scale and zero alpha, then fades and scales in over 0.5 s. The
        // two sounds are timed to the start and end of that tween.
        dotBasic.transform.localScale = new Vector3(0, 0, 0);
        ColorTool.SetAlpha(dotBasic, 0);

        RCTween.FadeIn(dotBasic, 0.5f, 0.0f, "linear", 1);
        RCTween.ScaleIn(dotBasic, 0.5f, 0.0f, RCTween.EaseType_easeOutBack);

        SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_unlock1, 0.1f);
        SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_firstcall, 0.5f);

        // The level number moves up to the unlocked height over 0.25 s.
        RCTweenObject to3 = new RCTweenObject(levelText.transform.localPosition.x, levelTextUnlockedPosY, levelText.transform.localPosition.z, 0.25f, 0.0f, RCTween.EaseType_easeInOutQuad, true);
        RCTween.MoveTo(levelText.gameObject, to3);

        UserData.ModuleUnlockedAnimationDone(ID, true);

        if (ID == 11)
        {
            levelSelection.ShowRateUsPopup(2.0f);
        }

        // Without an active subscription, the promo appears at ID 29 and at IDs where (ID - 1) %
        // 54 == 0, which are 1, 55, 109 and so on.
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.SubIsActive) == 0)
        {
            if (ID == 29 || (ID - 1) % 54 == 0)
            {
                GlobalStoreHandler.instance.ShowSubscriptionPromoPopup();
            }
        }

        // Rate-box levels are 11, 20, 29 and every ninth ID after that, below
        // LevelSelection.levelAmount.
        bool isRateBoxLevel = false;
        for (int i = 11; i < LevelSelection.levelAmount; i += 9)
        {
            if (i == ID)
            {
                isRateBoxLevel = true;
            }
        }

        if (isRateBoxLevel && RateBox.Instance.IsIOSReviewAvailable())
            StartCoroutine(ShowRateBoxWithDelay(1));
    }

    IEnumerator ShowRateBoxWithDelay(float delay)
    {
        // Availability is checked again after the wait, since it was only tested when the
        // coroutine started.
        yield return new WaitForSeconds(delay);

        if (RateBox.Instance.IsIOSReviewAvailable())
        {
            RateBox.Instance.ShowIOSReview();
        }
    }

    /// <summary>
    /// Only regular dots react. The trophy bubble pops in from zero scale, its sound plays 0.45 s
    /// after the delay, and the tutorial check follows at 0.5 s.
    /// </summary>
    public void ShowChallengeUnlockAnimation(float delay)
    {
        if (isBonusLevel == false)
        {
            ShowBubbleTrophy();

            bubble.transform.localScale = new Vector3(0, 0, 0);
            RCTween.ScaleIn(bubble, 0.5f, delay, RCTween.EaseType_easeOutBack);
           
            SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_challenge_playable, delay + 0.45f);

            levelSelection.CheckForChallenge1Tutorial(delay + 0.5f, this);
        }
    }

    /// <summary>
    /// Stars already earned before, counted by prevStars, appear at once. The new ones animate 0.35
    /// s apart. With 3 saved and prevStars 1, star1 shows now, star2 animates at delay and star3 at
    /// delay + 0.35.
    /// </summary>
    public void ShowStarProgressAnimation(int prevStars, float delay)
    {
        // The method returns without doing anything when there is no star record or the count is
        // zero.
        if (UserData.starsInModules.ContainsKey(ID) == false || UserData.starsInModules[ID] == 0)
        {
            return;
        }

        List<GameObject> stars = new List<GameObject>();

        if (UserData.starsInModules[ID] == 1)
        {
            stars.Add(star1);
        }
        else if (UserData.starsInModules[ID] == 2)
        {
            stars.Add(star1);
            stars.Add(star2);
        }
        else if (UserData.starsInModules[ID] == 3)
        {
            stars.Add(star1);
            stars.Add(star2);
            stars.Add(star3);
        }

        for (int i = 0; i < prevStars; i++)
        {
            stars[0].SetActive(true);
            stars.RemoveAt(0);
        }

        for (int i = 0; i < stars.Count; i++)
        {
            ShowStarAnimation(stars[i], delay + 0.35f * i);
        }
    }

    /// <summary>
    /// Each star scales in from zero. Its sound lands 0.40 s after the delay and its haptic right
    /// at the delay. Haptic strength rises from Selection for star1 to MediumImpact for star3.
    /// </summary>
    void ShowStarAnimation(GameObject star, float delay)
    {
        star.transform.localScale = new Vector3(0, 0, 0);
        RCTween.ScaleIn(star, 0.5f, delay, RCTween.EaseType_easeOutBack);

        if (star == star1)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar1, delay + 0.40f);
            StartCoroutine(HapticFeedbackWithDelay(delay, HapticTypes.Selection));
        }
        else if (star == star2)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar2, delay + 0.40f);
            StartCoroutine(HapticFeedbackWithDelay(delay, HapticTypes.LightImpact));
        }
        else if (star == star3)
        {
            SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_GetStar3, delay + 0.40f);
            StartCoroutine(HapticFeedbackWithDelay(delay, HapticTypes.MediumImpact));
        }
    }

    IEnumerator GetCoinsForStar(float delay, Vector3 position, int coins)
    {
        yield return new WaitForSeconds(delay);

        Vector3 targetPosition = position;
        // The given position is shifted by this dot's anchored position, and one unit lower,
        // before LevelSelection shows the coin label there.
        targetPosition.x += GetComponent<RectTransform>().anchoredPosition.x;
        targetPosition.y += GetComponent<RectTransform>().anchoredPosition.y - 1;

        levelSelection.ShowGetCoinsLabel(coins, targetPosition, false);
    }

    IEnumerator HapticFeedbackWithDelay(float delay, HapticTypes type)
    {
        yield return new WaitForSeconds(delay);

        // Haptics are skipped when no HapticFeedbackController instance exists.
        if (HapticFeedbackController.instance)
        {
            HapticFeedbackController.instance.TriggerFeedback(type);
        }
    }

    /// <summary>
    /// The timeline starts 1 s in. The bubble grows to 1.5 and rises to Y 200, then scales out from
    /// 1.5 s, while the wings grow from zero height at the same moment. Trophies fly one per reward
    /// unit, 0.1 s apart, from 2.0 s. A reward of 3 sends them at 2.0, 2.1 and 2.2 s.
    /// </summary>
    private void ShowChallengeCompletedAnimation()
    {
        float delay = 1f;

        ShowBubbleTrophy();

        SoundManager.instance.PlaySoundWithDelay(SoundManager.snd_challenge_unlocked, delay + 0.25f);

        RCTweenObject to1 = new RCTweenObject(1.5f, 1.5f, 1.5f, 0.5f, delay, RCTween.EaseType_easeOutBack, true);
        RCTweenObject to2 = new RCTweenObject(0f, 200f, 0f, 0.25f, delay, RCTween.EaseType_easeOutQuad, true);
        RCTween.ScaleTo(bubble, to1);
        RCTween.MoveTo(bubble, to2);
        RCTween.ScaleOut(bubble, 0.5f, delay + 0.5f, RCTween.EaseType_easeOutQuad);

        wingHolder.SetActive(true);
        wingHolder.transform.localScale = new Vector3(wingHolder.transform.localScale.x, 0, wingHolder.transform.localScale.z);
        RCTween.ScaleIn(wingHolder, 0.5f, delay + 0.5f, RCTween.EaseType_easeOutQuad);

        for (int i = 0; i < ChallengeHandler.instance.GetRewardAmount(ID); i++)
        {
            StartCoroutine(TrophyGetAnimation(delay + 1f + 0.1f * i, this.gameObject.transform.position, 1));
        }

        // The trophy total without this reward gives the highest bonus unlocked before. If the
        // current highest differs, a new bonus opened, so the bottom-bar bubble and the tutorial
        // are timed after the last trophy.
        int currTrophys = ChallengeHandler.instance.GetTrophyQuantity();
        currTrophys -= ChallengeHandler.instance.GetRewardAmount(ID);
        int prevMaxUnlocked = ChallengeHandler.instance.GetMaxUnlockedModuleID(currTrophys);
        int newMaxUnlocked = ChallengeHandler.instance.GetMaxUnlockedModuleID(-1);

        if (prevMaxUnlocked != newMaxUnlocked)
        {
            PlayerPrefs.SetInt(PlayerPrefsKeys.ShowChallengeBubble, 1);
            levelSelection.bottomBarMenu.AnimateInBubble(delay + 2f + 0.1f * ChallengeHandler.instance.GetRewardAmount(ID));
            levelSelection.CheckForChallenge2Tutorial(delay + 1.5f + 0.1f * ChallengeHandler.instance.GetRewardAmount(ID));
        }
    }

    IEnumerator TrophyGetAnimation(float delay, Vector3 position, int amount)
    {
        yield return new WaitForSeconds(delay);

        levelSelection.ShowGetTrophies(amount, position, false);
    }

    public void ShowTutorialArrowChallenge()
    {
        tutorialArrowChallenge.SetActive(true);
    }

    public void ShowItemTutorialArrow()
    {
        levelSelection.ShowItemTutorialArrow();
    }

    #region BUTTON FUNCTIONS

    /// <summary>
    /// Pointer enter and exit drive the pressed look, so the highlight follows the pointer on and
    /// off the dot.
    /// </summary>
    public void OnPointerEnter(PointerEventData eventData)
    {
        ButtonDown();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        ButtonUp();
    }

    public void ModuleButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);

        // Taps on bonus dots are ignored while the bonus tutorial popup is open. A locked bonus
        // dot opens that tutorial instead of selecting the level.
        if (isBonusLevel)
        {
            if (levelSelection.tutorialBonusPopup.activeSelf)
            {
                return;
            }

            if (currState == State.Locked)
            {
                levelSelection.ShowBonusMapTutorial();
                return;
            }
            else
            {
                levelSelection.HideBonusMapTutorial();
            }
        }

        levelSelection.LevelDotSelected(ID);
    }

    public void ButtonDown()
    {
        // The saturation change only happens while the Button is enabled, so dots that cannot be
        // pressed show no pressed look. ButtonUp restores the saturation to 0.
        if (this.GetComponent<Button>().enabled)
        {
            ColorTool.SetSaturation(currentBackgroundGO, 0.25f);
        }
    }

    public void ButtonUp()
    {
        if (this.GetComponent<Button>().enabled)
        {
            ColorTool.SetSaturation(currentBackgroundGO, 0f);
        }
    }

    #endregion
}
