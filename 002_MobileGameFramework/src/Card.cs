/*
 * A Unity component for one card in a layered solitaire-style layout: it links itself to
 * overlapping cards, tracks whether it is exposed and face up, and drives its moves between board,
 * waste pile and stock with RCTween animations. Start records the start pose, builds the parent
 * and child lists through a 2D overlap test, and reports CardReady to GameCore. StartStep2 then
 * settles the face state and starts the deal-in animation. Init and Setup assign value, suit, type
 * and sprites. When a board card leaves, RemoveFromTable tells each child, which flips face up
 * once its last parent is gone; MoveBackToBoard reverses this.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Card : MonoBehaviour 
{
    /// <summary>
    /// Shared by all cards; each card's Start resets it to 0.
    /// </summary>
    public static int fireworkCount = 0;
    public GameObject face;
	public GameObject back;
    public GameObject sprintEffect;
	public GameObject highlightFace;
	public GameObject highlightBack;
	public GameObject streakBlur;
	
    /// <summary>
    /// Setup may rewrite this: FreeHorseshoe becomes Standard when no horseshoe number qualifies,
    /// and TutorialCard always becomes Standard.
    /// </summary>
    public CardType.Type cardType;
    /// <summary>
    /// Copied into value by Setup when the card type is TutorialCard.
    /// </summary>
    public int tutorialValue;
    /// <summary>
    /// Horseshoe number chosen by Setup, starting at 2; InitSprites subtracts 2 to index
    /// freeHorseShoeFaces, so 2 selects entry 0.
    /// </summary>
    public int specialCardFreeHorseShoeValue;
    /// <summary>
    /// Parents are overlapping cards exactly 0.01 lower in z, found by CheckOtherCards; while any
    /// remain, isOnTop is false and TouchDown ignores the card.
    /// </summary>
    public List<Card> parents = new List<Card>();
	public List<Card> children = new List<Card>();
    /// <summary>
    /// Counts taken once in StartStep2; later parent or child changes do not update them.
    /// </summary>
    public int parentsNum = 0;
    public int childrenNum = 0;

    /// <summary>
    /// Resting local offsets of face and back, restored before the match, back-to-board and draw
    /// animations because earlier hop tweens may have left them displaced.
    /// </summary>
    private Vector3 backDefaultPosition = new Vector3(0, 0, 0.001f);
	private Vector3 faceDefaultPosition = new Vector3(0, 0.01f, 0);
    private Vector3 backDefaultRotation = new Vector3(0, 0, 0);
	private Vector3 faceDefaultRotation = new Vector3(0, 0, 0);
	
    /// <summary>
    /// Used together with suit as CardFaces.faces[suit][value] for standard art; StreakDoubler
    /// cards get 0 here.
    /// </summary>
    public int value { get; private set; }
    public int suit { get; private set; }
	public bool isOnTop { get; private set; }
	public bool isFaceUp { get; private set; }
	
    /// <summary>
    /// Set by Init, cleared by RemoveFromTable and set again by AddToTable; MoveToWastePile uses it
    /// to choose between the board path and the stock path.
    /// </summary>
    private bool isOnBoard = false;
    private GameCore gameCore;
    private LevelBuilder levelBuilder;
    private Vector3 wastePilePosition;
	private Vector3 stockPosition;
    private Vector3 startPosition;
    private Vector3 startRotation;
    public Vector3 startRotationFaceUp;
    public bool doFlipFaceUp = false;
	public bool doFlipFaceDown = false;
    /// <summary>
    /// Reference height for the deal-in stagger in ShowAnimInAnimation.
    /// </summary>
    private float highestCardY = 0;
    /// <summary>
    /// Kept so SetToStartPosition can stop the pending completion call before it reaches GameCore.
    /// </summary>
    private IEnumerator inAnimationCompletedMethod;
	
	private GameObject firework;

	void Awake() 
    {
        // The waste and stock anchors are read once and given fixed depths: the waste base z
        // becomes -3, which the stacking formulas build on, and stock z becomes 0.
        levelBuilder = GameObject.Find("GameCore").GetComponent<LevelBuilder>();
        wastePilePosition = levelBuilder.wastePileTransform.position;
        stockPosition = levelBuilder.stockTransform.position;
		wastePilePosition.z = -3.0f;
		stockPosition.z = 0;
    }

    /// <summary>
    /// Runs before StartStep2, so the rest pose and the overlap links exist before GameCore is told
    /// the card is ready.
    /// </summary>
    void Start() 
    {
        fireworkCount = 0;
        startPosition = transform.position;
        startRotation = gameObject.transform.eulerAngles;
        startRotationFaceUp = startRotation;
        // If the card is not yet flagged face up, the face-up rotation mirrors the z angle, e.g. z
        // 30 becomes -30.
        if (!isFaceUp) startRotationFaceUp.z *= -1;

        // Links are built before CardReady, so GameCore is notified only after this card's parents
        // and children are recorded.
        CheckOtherCards();

        gameCore = GameObject.Find("GameCore").GetComponent<GameCore>();
        gameCore.CardReady();

        // Local z angles at 90 or 270, compared with Approximately, are moved one degree to 89 or
        // 269.
        if (Mathf.Approximately(transform.localEulerAngles.z, 90))
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 89);
        }

        if (Mathf.Approximately(transform.localEulerAngles.z, 270))
        {
            transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, 269);
        }
    }

    /// <summary>
    /// Second setup phase, run after Start. A rounded world y angle of 0 means face up, matching
    /// the 0 and 180 targets of the flip code; e.g. y 179.6 rounds to 180, so the card stays face
    /// down and startRotation.z is mirrored for ShowBackToBoardAnimation.
    /// </summary>
    public void StartStep2()
    {
        float rotationAngle = transform.rotation.eulerAngles.y;
        rotationAngle = Mathf.Round(rotationAngle);
        if (rotationAngle == 0) 
        {
            isFaceUp = true;
        }
        else
        {
            startRotation.z *= -1;
        }

        HideHighlight();
        streakBlur.SetActive(false);

        // A card is on top only when CheckOtherCards found no parent for it.
        if (parents.Count == 0)
            isOnTop = true;
        else 
            isOnTop = false;

        parentsNum = parents.Count;
        childrenNum = children.Count;
        
        // Cards whose names contain "powerup" or "stock" skip the deal-in, the same name filter
        // CheckOtherCards uses. Board cards are hidden here; ShowAnimInAnimation, started one
        // frame later, shows them again.
        if (!this.name.Contains("powerup") && !this.name.Contains("stock"))
        {
            if (isOnBoard)
            {
                StartCoroutine(InAnimationWithDelay());
                face.SetActive(false);
                back.SetActive(false);
            }
        } 
    }

    /// <summary>
    /// Cancels the deal-in completion call and all running tweens on the card object, then snaps it
    /// back to its recorded start position.
    /// </summary>
    public void SetToStartPosition()
    {
        if (inAnimationCompletedMethod != null)
        {
            StopCoroutine(inAnimationCompletedMethod);
        }
        RCTween.Stop(gameObject, false);
        transform.position = startPosition;
    }

    private IEnumerator InAnimationWithDelay()
    {
        // Waits one frame before starting the deal-in.
        yield return null;
        ShowAnimInAnimation();
    }

	/// <summary>
	/// Removing a parent that is not in the list changes nothing. Only when the last parent goes
	/// does the card become exposed and flip face up; FlipFaceUp does nothing if it is already face
	/// up.
	/// </summary>
	public void ParentRemoved(Card parent) 
    {
        parents.Remove(parent);

        if (parents.Count == 0) 
        {
            isOnTop = true;
            FlipFaceUp();
        }
    }

    public void ChildRemoved(Card child)
    {
        children.Remove(child);
    }

    /// <summary>
    /// After the Add the list is never empty, so every call marks the card as covered and starts a
    /// face-down flip. Add does not check for duplicates, and Remove in ParentRemoved drops only
    /// one entry.
    /// </summary>
    public void ParentAdded(Card parent)
    {
        parents.Add(parent);

        if (parents.Count != 0) 
        {
            isOnTop = false;
            FlipFaceDown();
        }
    }

    /// <summary>
    /// highestCardY defaults to 0, which makes the deal-in delay depend on the card's absolute
    /// height.
    /// </summary>
    public void Init(int value, int suit, bool isOnBoard, float highestCardY = 0)
    {
        this.value = value;
        this.suit = suit;
        this.isOnBoard = isOnBoard;
        this.highestCardY = highestCardY;
        Setup();
    }

	public void Setup()
    {
		streakBlur.SetActive(false);

		// Collects every horseshoe number, starting at 2, that the user has none of. E.g. with
		// three amounts, numbers 2, 3 and 4 are checked; if the user has none of 3 and 4, one of
		// them is chosen with equal chance, since the integer Random.Range excludes its upper
		// bound.
		if ((cardType == CardType.Type.FreeHorseshoe))
        {
            List<int> possibleFreeHorseShoes = new List<int>();
            for (int i = 0; i < UserData.horseshoeAmounts.Length; i++)
            {
                if (UserData.GetNumberOfHorseShoes(i + 2) == 0)
                {
                    possibleFreeHorseShoes.Add(i + 2);
                }
            }

            // With every horseshoe already owned, the card falls back to a Standard card that uses
            // its suit and value.
            if (possibleFreeHorseShoes.Count == 0)
            {
                cardType = CardType.Type.Standard;
            }
            else
            {
                specialCardFreeHorseShoeValue = possibleFreeHorseShoes[Random.Range(0, possibleFreeHorseShoes.Count)];
            }
		}

        if (cardType == CardType.Type.StreakDoubler)
        {
            value = 0;
        }

        // Checked after the horseshoe step, so a tutorial card is always shown as a Standard card
        // with tutorialValue.
        if (cardType == CardType.Type.TutorialCard)
        {
            cardType = CardType.Type.Standard;
            value = tutorialValue;
        }


        InitSprites();
	}

    /// <summary>
    /// Chooses face and back art by card type: standard cards use back 0, the listed special cards
    /// back 1, coins back 2, and the stock wild card a special face with back 0.
    /// </summary>
    private void InitSprites()
    {
        switch (cardType)
        {
            case CardType.Type.Standard:
                face.GetComponent<SpriteRenderer>().sprite = CardFaces.faces[suit][value];
                back.GetComponent<SpriteRenderer>().sprite = CardBacks.backs[0];
                break;
            case CardType.Type.Bomb:
            case CardType.Type.ExtraCards:
            case CardType.Type.FreeWildCard:
            case CardType.Type.Reveal:
            case CardType.Type.Shake:
            case CardType.Type.StreakDoubler:
            case CardType.Type.Sprint:
                face.GetComponent<SpriteRenderer>().sprite = CardFaces.specialFaces[cardType];
                back.GetComponent<SpriteRenderer>().sprite = CardBacks.backs[1];
                break;
            case CardType.Type.FreeHorseshoe:
                face.GetComponent<SpriteRenderer>().sprite = CardFaces.freeHorseShoeFaces[specialCardFreeHorseShoeValue - 2];
                back.GetComponent<SpriteRenderer>().sprite = CardBacks.backs[1];
                break;
            case CardType.Type.Coins:
                // Coin cards use suit row 5 of the face table, indexed by value.
                face.GetComponent<SpriteRenderer>().sprite = CardFaces.faces[5][value];
                back.GetComponent<SpriteRenderer>().sprite = CardBacks.backs[2];
                break;
            case CardType.Type.StockWildCard:
                face.GetComponent<SpriteRenderer>().sprite = CardFaces.specialFaces[CardType.Type.StockWildCard];
                back.GetComponent<SpriteRenderer>().sprite = CardBacks.backs[0];
                break;

            // Any other type logs a warning and falls back to standard art.
            default:
                Debug.LogWarning("Not valid card type");
                face.GetComponent<SpriteRenderer>().sprite = CardFaces.faces[suit][value];
                back.GetComponent<SpriteRenderer>().sprite = CardBacks.backs[0];
                break;
        }
    }

    /// <summary>
    /// Only an exposed card reacts. A flip still in progress is finished at once by snapping local
    /// y to 0 or 180 and clearing its flag, so Update stops rotating before GameCore handles the
    /// selection.
    /// </summary>
    public void TouchDown()
    {
        if (parents.Count == 0)
        {
            if (doFlipFaceUp)
            {
                doFlipFaceUp = false;
                transform.localEulerAngles = new Vector3(0, 0, transform.localEulerAngles.z);
            }
            else if (doFlipFaceDown)
            {
                doFlipFaceDown = false;
                transform.localEulerAngles = new Vector3(0, 180, transform.localEulerAngles.z);
            }
            gameCore.CardSelected(this);
        }
    }

    /// <summary>
    /// A board card plays the match animation and then releases its children, which may flip face
    /// up; a card not on the board is a stock card and plays the draw animation.
    /// </summary>
    public void MoveToWastePile()
    {
        if (isOnBoard)
        {
            ShowMatchCardAnimation();
            RemoveFromTable();
        }
        else
        {
            DrawFromStockAnimation();
        }
    }

    public void MoveToStock()
    {
        BackToStockAnimation();
    }

    /// <summary>
    /// Animates the card back from the waste pile and re-registers it as a parent of its children,
    /// so they become covered and flip face down again.
    /// </summary>
    public void MoveBackToBoard()
    {
        ShowBackToBoardAnimation();
        AddToTable();
    }

    /// <summary>
    /// Turns the card 22.5 degrees per frame about its own up axis until the rounded local y
    /// reaches 0 or 180; from an exact 180 a face-up flip lands on 0 after eight frames. In
    /// LevelEditor autoPlay or checkLevelErrors mode no rotation happens and the flag stays set
    /// until TouchDown snaps the angle.
    /// </summary>
    void Update() 
    {
        if (doFlipFaceUp && !LevelEditor.autoPlay && !LevelEditor.checkLevelErrors)
        {
            if (!Mathf.Approximately(Mathf.Round(transform.localEulerAngles.y), 0))
            {
                float flipSpeed = 22.5f;
                transform.RotateAround(transform.position, transform.up, flipSpeed);
            }
            else
            {
                doFlipFaceUp = false;
            }
        }

        if (doFlipFaceDown && !LevelEditor.autoPlay && !LevelEditor.checkLevelErrors)
        {
            if (!Mathf.Approximately(Mathf.Round(transform.localEulerAngles.y), 180))
            {
                float flipSpeed = 22.5f;
                transform.RotateAround(transform.position, transform.up, flipSpeed);
            }
            else
            {
                doFlipFaceDown = false;
            }
        }
    }

    /// <summary>
    /// isFaceUp changes at once, while the visible turn follows over the next frames in Update.
    /// </summary>
    public void FlipFaceUp()
    {
        if (!isFaceUp)
        {
            isFaceUp = true;
            doFlipFaceUp = true;
        }
    }

    public void FlipFaceDown()
    {
        if (isFaceUp)
        {
            isFaceUp = false;
            doFlipFaceDown = true;
        }
    }

    /// <summary>
    /// Each child is knocked away from this card's x position and then removed from play through
    /// GameCore.
    /// </summary>
    public void BombRemoveChildren()
    {
        foreach(Card child in children)
        {
            child.BombRemove(this.transform.position.x);
            gameCore.RemoveCardFromGame(child);
        }
    }

    public void BombRemove(float bombPostitionX)
    {
        ShowBombRemoveAnimation(bombPostitionX);
    }

    public void SprintRemove(float bombPostitionX)
    {
        ShowSprintRemoveAnimation(bombPostitionX);
    }

    /// <summary>
    /// Sets the board flag first, then tells every non-null child this card is gone; a child that
    /// loses its last parent flips face up.
    /// </summary>
    public void RemoveFromTable()
    {
        isOnBoard = false;
        foreach(Card child in children)
        {
            if (child != null)
            {
                child.ParentRemoved(this);
            }
        }
    }

    private void AddToTable()
    {
        isOnBoard = true;
        foreach(Card child in children)
        {
            if (child != null)
            {
                child.ParentAdded(this);
            }
        }
    }

    public void ShowHighlight()
    {
		highlightFace.SetActive(true);
		highlightBack.SetActive(true);
	}

	public void HideHighlight()
    {
		highlightFace.SetActive(false);
		highlightBack.SetActive(false);
	}

	/// <summary>
	/// The blur starts at alpha 0.9 and fades over 0.5 s. At 0.6 s, just after the fade ends, alpha
	/// is reset to 1 and the blur is hidden, so the next call starts from a known state.
	/// </summary>
	public void ShowStreakBlurAnimation()
    {
        streakBlur.SetActive(true);
        ColorTool.SetAlpha(streakBlur, 0.9f);
        RCTween.FadeOut(streakBlur, 0.5f, 0, RCTween.EaseType_linear);
        StartCoroutine(StreakBlurAnimationDone(0.6f));
	}
	
    private IEnumerator StreakBlurAnimationDone(float delay)
    {
        yield return new WaitForSeconds(delay); 
        ColorTool.SetAlpha(streakBlur, 1);
        streakBlur.SetActive(false);
    }

    /// <summary>
    /// Delay grows with the distance below highestCardY: a card at y 2 with the highest at 4.5
    /// waits 0.5 s more. The card starts at y -5 and rises to its start x,y, keeping a depth 70
    /// above its start z. The tween begins at 0.5 + delay and lasts 0.5 s, so completion fires at
    /// 1.1 + delay, 0.1 s after it ends.
    /// </summary>
    public void ShowAnimInAnimation()
    {
        float delay = Mathf.Abs(transform.position.y - highestCardY) / 5;
        // In autoPlay or checkLevelErrors mode the card jumps straight to place and reports
        // completion after 0 s.
        if (LevelEditor.autoPlay || LevelEditor.checkLevelErrors)
        {
            transform.position = new Vector3(startPosition.x, startPosition.y, startPosition.z + 70);
        }
        else
        {
            transform.position = new Vector3(startPosition.x, -5, startPosition.z + 70);
            RCTweenObject posTween = new RCTweenObject(startPosition.x, startPosition.y, startPosition.z + 70, 0.5f, 0.5f + delay, RCTween.EaseType_easeOutQuad);
            RCTween.MoveTo(gameObject, posTween);
        }
        
        inAnimationCompletedMethod = (LevelEditor.autoPlay || LevelEditor.checkLevelErrors) ?  InAnimationDone(0f) : InAnimationDone(1.1f + delay);
        StartCoroutine(inAnimationCompletedMethod);

        face.SetActive(true);
        back.SetActive(true);
    }

    /// <summary>
    /// Tells GameCore this card's deal-in has finished; the coroutine is stored in a field so
    /// SetToStartPosition can cancel it.
    /// </summary>
    private IEnumerator InAnimationDone(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameCore.CardInAnimationDone();
    }

    /// <summary>
    /// Snapping to the start first stops repeated shakes from drifting. Five queued moves of 0.07
    /// units: left for 0.05 s at 0, right at 0.05, left at 0.15, right at 0.25, then centre at
    /// 0.35, ending at 0.45 s. Haptics fire only if a controller instance exists.
    /// </summary>
    public void ShowWrongCardAnimation()
    {
        RCTween.Stop(gameObject, false);
        transform.position = startPosition;

        float distanceRight = 0.07f;
        float delay = 0.05f;

        RCTweenObject posTween1 = new RCTweenObject(transform.position.x - distanceRight, transform.position.y, transform.position.z, delay * 1, 0 * delay);
        RCTweenObject posTween2 = new RCTweenObject(transform.position.x + distanceRight, transform.position.y, transform.position.z, delay * 2, 1 * delay);
        RCTweenObject posTween3 = new RCTweenObject(transform.position.x - distanceRight, transform.position.y, transform.position.z, delay * 2, 3 * delay);
        RCTweenObject posTween4 = new RCTweenObject(transform.position.x + distanceRight, transform.position.y, transform.position.z, delay * 2, 5 * delay);
        RCTweenObject posTween5 = new RCTweenObject(transform.position.x                , transform.position.y, transform.position.z, delay * 2, 7 * delay);
        
        RCTween.MoveTo(gameObject, posTween1);
        RCTween.MoveTo(gameObject, posTween2);
        RCTween.MoveTo(gameObject, posTween3);
        RCTween.MoveTo(gameObject, posTween4);
        RCTween.MoveTo(gameObject, posTween5);


        if (HapticFeedbackController.instance)
        {
            HapticFeedbackController.instance.TriggerFeedback(MoreMountains.NiceVibrations.HapticTypes.Warning);
        }
    }

    /// <summary>
    /// The same shake as the wrong-card animation, played only for board cards and without haptics.
    /// </summary>
    public void ShowMissedAnimation()
    {
        if (isOnBoard)
        {
            RCTween.Stop(gameObject, false);
            transform.position = startPosition;

            float distanceRight = 0.07f;
            float delay = 0.05f;

            RCTweenObject posTween1 = new RCTweenObject(transform.position.x - distanceRight, transform.position.y, transform.position.z, delay * 1, 0 * delay);
            RCTweenObject posTween2 = new RCTweenObject(transform.position.x + distanceRight, transform.position.y, transform.position.z, delay * 2, 1 * delay);
            RCTweenObject posTween3 = new RCTweenObject(transform.position.x - distanceRight, transform.position.y, transform.position.z, delay * 2, 3 * delay);
            RCTweenObject posTween4 = new RCTweenObject(transform.position.x + distanceRight, transform.position.y, transform.position.z, delay * 2, 5 * delay);
            RCTweenObject posTween5 = new RCTweenObject(transform.position.x                , transform.position.y, transform.position.z, delay * 2, 7 * delay);
            
            RCTween.MoveTo(gameObject, posTween1);
            RCTween.MoveTo(gameObject, posTween2);
            RCTween.MoveTo(gameObject, posTween3);
            RCTween.MoveTo(gameObject, posTween4);
            RCTween.MoveTo(gameObject, posTween5);
        }
    }
	
    /// <summary>
    /// Stops all tweens and restores the rest pose, flattens the rotation, and stacks the card by
    /// waste pile size: with 4 cards in gameCore.wastePile, z = 5 × -0.01 - 3 = -3.05.
    /// </summary>
    private void ShowMatchCardAnimation()
    {
        RCTween.Stop(gameObject, false);
        RCTween.Stop(face, false);
        RCTween.Stop(back, false);
        transform.position = startPosition;
        face.transform.localPosition = faceDefaultPosition;
        back.transform.localPosition = backDefaultPosition;
        face.transform.localEulerAngles = faceDefaultRotation;
        back.transform.localEulerAngles = backDefaultRotation;
        float delay = 0.5f;

        gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, ((gameCore.wastePile.Count + 1) * -0.01f) + wastePilePosition.z);
        
        // Duration scales with the distance to the waste pile but never drops below 0.6 s: 8 units
        // gives 0.8 s, 4 units gives 0.6 s.
        delay = Vector3.Distance(gameObject.transform.position, new Vector3(wastePilePosition.x, wastePilePosition.y, transform.position.z)); 
        delay = Mathf.Max(0.6f, delay / 10f);
        
        // Face and back hop 10 units up in the first half and return in the second half while the
        // card slides, and they spin -1080 degrees, three turns, in slightly less than the slide
        // time.
        RCTweenObject faceXTween = new RCTweenObject(face.transform.localPosition.x, face.transform.localPosition.y + 10, face.transform.localPosition.z, delay / 2, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject posTween = new RCTweenObject(wastePilePosition.x, wastePilePosition.y, transform.position.z, delay, 0 * delay, RCTween.EaseType_easeOutQuad);
        
        RCTween.MoveTo(gameObject, posTween);
        RCTweenObject faceYTween = new RCTweenObject(face.transform.localPosition.x, face.transform.localPosition.y, face.transform.localPosition.z, delay / 2, delay / 2, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(face, faceXTween);
        RCTween.MoveTo(face, faceYTween);

        RCTweenObject backXTween = new RCTweenObject(back.transform.localPosition.x, back.transform.localPosition.y + 10, back.transform.localPosition.z, delay / 2, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject backYTween = new RCTweenObject(back.transform.localPosition.x, back.transform.localPosition.y, back.transform.localPosition.z, delay / 2, delay / 2, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(back, backXTween);
        RCTween.MoveTo(back, backYTween);


        RCTweenObject rotTween = new RCTweenObject(0, 0, -1080, delay / 1.1f, 0, RCTween.EaseType_easeOutQuad, true);
        RCTween.RotateTo(face, rotTween);
        RCTween.RotateTo(back, rotTween);
        if (sprintEffect.activeSelf)
        {
            sprintEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Needs at least one card in gameCore.wastePile, since the top card's depth is read. The card
    /// is placed 0.01 in front of that top card so it draws above the pile as it leaves.
    /// </summary>
    private void ShowBackToBoardAnimation()
    {
        RCTween.Stop(gameObject, false);
        RCTween.Stop(face, false);
        RCTween.Stop(back, false);
        face.transform.localPosition = faceDefaultPosition;
        back.transform.localPosition = backDefaultPosition;
        float delay = 0.5f;

        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameCore.wastePile[gameCore.wastePile.Count - 1].transform.position.z - 0.01f);
        // Since delay is 0.5 here, the result is always 0.5 s.
        delay = Mathf.Max(0.5f, delay / 9f);
        
        // First the card slides to its start x,y for 0.5 s at its current depth; from 0.51 s a
        // second 0.5 s tween takes it to its start depth.
        RCTweenObject posTween = new RCTweenObject(startPosition.x, startPosition.y, transform.localPosition.z, delay, 0 * delay, RCTween.EaseType_easeOutQuad);
        RCTweenObject posTween2 = new RCTweenObject(startPosition.x, startPosition.y, startPosition.z, delay, delay + 0.01f, RCTween.EaseType_linear);
        RCTween.MoveTo(gameObject, posTween);
        RCTween.MoveTo(gameObject, posTween2);

        RCTweenObject faceXTween = new RCTweenObject(face.transform.localPosition.x, face.transform.localPosition.y + 4, face.transform.localPosition.z, delay / 2, 0 * delay, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject faceYTween = new RCTweenObject(face.transform.localPosition.x, face.transform.localPosition.y, face.transform.localPosition.z, delay / 2, delay / 2, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(face, faceXTween);
        RCTween.MoveTo(face, faceYTween);

        RCTweenObject backXTween = new RCTweenObject(back.transform.localPosition.x, back.transform.localPosition.y + 4, back.transform.localPosition.z, delay / 2, 0 * delay, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject backYTween = new RCTweenObject(back.transform.localPosition.x, back.transform.localPosition.y, back.transform.localPosition.z, delay / 2, delay / 2, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(back, backXTween);
        RCTween.MoveTo(back, backYTween);

        // Returns to the start tilt with y 0; for cards that began face down, StartStep2 already
        // mirrored startRotation.z. Face and back spin two turns.
        RCTweenObject rotTween = new RCTweenObject(startRotation.x, 0, startRotation.z, delay, 0, RCTween.EaseType_linear, true);
        RCTween.RotateTo(gameObject, rotTween);

        RCTweenObject rotTween2 = new RCTweenObject(0, 0, -720, delay / 1.1f, 0, RCTween.EaseType_easeOutQuad, true);
        RCTween.RotateTo(face, rotTween2);
        RCTween.RotateTo(back, rotTween2);
    }

    /// <summary>
    /// Slides to the waste pile at its current depth for 0.5 s; at 0.51 s a zero-length tween drops
    /// it to the stacked depth, the same formula as the match animation. isFaceUp is set at once
    /// while the y rotation eases to 0.
    /// </summary>
    private void DrawFromStockAnimation()
    {
        RCTween.Stop(gameObject, false);
        RCTween.Stop(face, false);
        RCTween.Stop(back, false);
        face.transform.localPosition = faceDefaultPosition;
        back.transform.localPosition = backDefaultPosition;
        RCTweenObject posTween = new RCTweenObject(wastePilePosition.x, wastePilePosition.y, gameObject.transform.position.z, 0.5f, 0, RCTween.EaseType_easeInOutQuad);
        RCTweenObject posTween2 = new RCTweenObject(wastePilePosition.x, wastePilePosition.y, (gameCore.wastePile.Count + 1) * -0.01f + wastePilePosition.z, 0.0f, 0.51f, RCTween.EaseType_linear);
        RCTween.MoveTo(gameObject, posTween);
        RCTween.MoveTo(gameObject, posTween2);
        isFaceUp = true;

        RCTweenObject rotTween = new RCTweenObject(transform.eulerAngles.x, 0, transform.eulerAngles.z, 0.5f, 0, RCTween.EaseType_easeInOutQuad);
        RCTween.RotateTo(gameObject, rotTween);
    }

    /// <summary>
    /// The depth is reset to the stock depth first so the card keeps it during the 0.5 s slide; y
    /// rotates to 180, the face-down angle.
    /// </summary>
    private void BackToStockAnimation()
    {
        RCTween.Stop(gameObject, false);
        RCTween.Stop(face, false);
        RCTween.Stop(back, false);
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, startPosition.z);
        RCTweenObject posTween = new RCTweenObject(startPosition.x, startPosition.y, startPosition.z, 0.5f, 0, RCTween.EaseType_easeInOutQuad);
        RCTween.MoveTo(gameObject, posTween);
        isFaceUp = false;

        RCTweenObject rotTween = new RCTweenObject(transform.eulerAngles.x, 180, transform.eulerAngles.z, 0.5f, 0, RCTween.EaseType_easeInOutQuad);
        RCTween.RotateTo(gameObject, rotTween);
    }

    /// <summary>
    /// Makes the card's new start position the next slot in the stock: stockCardsOffset left of
    /// stock[0] and 0.01 further back in z, or the stock anchor at z -1 when the stock is empty.
    /// E.g. stock[0] at x 3, z -1 with offset 0.2 gives x 2.8, z -0.99.
    /// </summary>
    public void ShowAddToStockAnimation(int index, int amount, List<Card> stock)
    {
        float z = -1f;
        if (stock.Count != 0)
            z = stock[0].transform.position.z + 0.01f;

        startPosition = new Vector3(stock.Count != 0 ? stock[0].transform.position.x - LevelBuilder.stockCardsOffset : stockPosition.x, gameObject.transform.position.y, z);
        gameObject.transform.position = new Vector3(startPosition.x, startPosition.y, startPosition.z);

        // Face and back fly in from an offset of +4 x and -6 y, staggered by index: index 3 starts
        // after 0.3 s.
        RCTweenObject faceXTween = new RCTweenObject(face.transform.localPosition.x + 4, face.transform.localPosition.y - 6, face.transform.localPosition.z, 0.5f, index * 0.1f, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject backXTween = new RCTweenObject(back.transform.localPosition.x + 4, back.transform.localPosition.y - 6, back.transform.localPosition.z, 0.5f, index * 0.1f, RCTween.EaseType_easeOutQuad, true);
        RCTween.MoveFrom(face, faceXTween);
        RCTween.MoveFrom(back, backXTween);
    }

    /// <summary>
    /// Places the card at slot stock.Count, offset to the right of the stock anchor, with depth 10
    /// in front; 2 cards already in the stock gives z = -10.02.
    /// </summary>
    public void ShowCreateNewStock(float delay, List<Card> stock)
    {
        gameObject.transform.position = new Vector3(stockPosition.x + stock.Count * LevelBuilder.stockCardsOffset, stockPosition.y, (stock.Count) * -0.01f - 10);
        RCTweenObject faceXTween = new RCTweenObject(face.transform.localPosition.x + 4, face.transform.localPosition.y - 6, face.transform.localPosition.z, 0.5f, delay, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject backXTween = new RCTweenObject(back.transform.localPosition.x + 4, back.transform.localPosition.y - 6, back.transform.localPosition.z, 0.5f, delay, RCTween.EaseType_easeOutQuad, true);
        RCTween.MoveFrom(face, faceXTween);
        RCTween.MoveFrom(back, backXTween);
    }

    /// <summary>
    /// The card is pulled to z -15 in front of everything and flies 3 units to a randomly chosen
    /// side and to 3 below the waste pile height. It uses the same distance-based duration, minimum
    /// 0.6 s, hop and three-turn spin as the match animation; the sprint effect moves along only
    /// while it is active.
    /// </summary>
    public void ShowVanishAnimation()
    {
        float xEffect = Random.Range(0, 2) == 0 ? -1.0f : 1.0f;

        float delay = 0.5f;

        gameObject.transform.eulerAngles = new Vector3(0, 0, 0);
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, -15f);
        
        delay = Vector3.Distance(gameObject.transform.position, new Vector3(wastePilePosition.x, wastePilePosition.y, transform.position.z)); 
        delay = Mathf.Max(0.6f, delay / 10f);
        
        RCTweenObject faceXTween = new RCTweenObject(face.transform.localPosition.x, face.transform.localPosition.y + 10, face.transform.localPosition.z, delay / 2, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject posTween = new RCTweenObject(gameObject.transform.position.x + 3 * xEffect, wastePilePosition.y - 3, transform.position.z, delay, 0 * delay, RCTween.EaseType_easeOutQuad);
        RCTween.MoveTo(gameObject, posTween);
        RCTweenObject faceYTween = new RCTweenObject(face.transform.localPosition.x, face.transform.localPosition.y, face.transform.localPosition.z, delay / 2, delay / 2, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(face, faceXTween);
        RCTween.MoveTo(face, faceYTween);
        if (sprintEffect.activeSelf)
        {
            RCTweenObject sprintXTween = new RCTweenObject(sprintEffect.transform.localPosition.x, sprintEffect.transform.localPosition.y + 10, sprintEffect.transform.localPosition.z, delay / 2, 0.0f, RCTween.EaseType_easeOutQuad, true);
            RCTweenObject sprintYTween = new RCTweenObject(sprintEffect.transform.localPosition.x, sprintEffect.transform.localPosition.y, sprintEffect.transform.localPosition.z, delay / 2, delay / 2, RCTween.EaseType_easeInQuad, true);
            RCTween.MoveTo(sprintEffect, sprintXTween);
            RCTween.MoveTo(sprintEffect, sprintYTween);
        }

        RCTweenObject backXTween = new RCTweenObject(back.transform.localPosition.x, back.transform.localPosition.y + 10, back.transform.localPosition.z, delay / 2, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject backYTween = new RCTweenObject(back.transform.localPosition.x, back.transform.localPosition.y, back.transform.localPosition.z, delay / 2, delay / 2, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(back, backXTween);
        RCTween.MoveTo(back, backYTween);

        RCTweenObject rotTween = new RCTweenObject(0, 0, -1080, delay / 1.1f, 0, RCTween.EaseType_easeOutQuad, true);
        RCTween.RotateTo(face, rotTween);
        RCTween.RotateTo(back, rotTween);
        if (sprintEffect.activeSelf)
        {
            RCTween.RotateTo(sprintEffect, rotTween);
        }
    }

    /// <summary>
    /// The card flies away from the bomb: right when the bomb is at or left of the card, since the
    /// test is strict. It falls 8 units and moves 2 sideways in 0.5 s, drawn just in front of the
    /// top waste card, which must exist.
    /// </summary>
    private void ShowBombRemoveAnimation(float bombPositionX)
    {
        float xEffect = (bombPositionX > gameObject.transform.position.x) ? -1.0f : 1.0f;

        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameCore.wastePile[gameCore.wastePile.Count - 1].transform.position.z - 0.01f);

        RCTweenObject posTween = new RCTweenObject(gameObject.transform.position.x + 2 * xEffect, gameObject.transform.position.y - 8, transform.position.z, 0.5f, 0 * 0.5f, RCTween.EaseType_easeInQuad);
        RCTween.MoveTo(gameObject, posTween);
        
        // Hop of 4 units over two 0.25 s halves, then three spins in 0.45 s; the sprint effect
        // follows only while active.
        RCTweenObject faceXTween = new RCTweenObject(face.transform.localPosition.x, face.transform.localPosition.y + 4, face.transform.localPosition.z, 0.25f, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject faceYTween = new RCTweenObject(face.transform.localPosition.x, face.transform.localPosition.y, face.transform.localPosition.z, 0.25f, 0.25f, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(face, faceXTween);
        RCTween.MoveTo(face, faceYTween);
        if (sprintEffect.activeSelf)
        {
            RCTweenObject sprintXTween = new RCTweenObject(sprintEffect.transform.localPosition.x, sprintEffect.transform.localPosition.y + 4, sprintEffect.transform.localPosition.z, 0.25f, 0.0f, RCTween.EaseType_easeOutQuad, true);
            RCTweenObject sprintYTween = new RCTweenObject(sprintEffect.transform.localPosition.x, sprintEffect.transform.localPosition.y, sprintEffect.transform.localPosition.z, 0.25f, 0.25f, RCTween.EaseType_easeInQuad, true);
            RCTween.MoveTo(sprintEffect, sprintXTween);
            RCTween.MoveTo(sprintEffect, sprintYTween);
        }

        RCTweenObject backXTween = new RCTweenObject(back.transform.localPosition.x, back.transform.localPosition.y + 4, back.transform.localPosition.z, 0.25f, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject backYTween = new RCTweenObject(back.transform.localPosition.x, back.transform.localPosition.y, back.transform.localPosition.z, 0.25f, 0.25f, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(back, backXTween);
        RCTween.MoveTo(back, backYTween);

        RCTweenObject rotTween = new RCTweenObject(0, 0, -1080, 0.5f * 0.9f, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTween.RotateTo(face, rotTween);
        RCTween.RotateTo(back, rotTween);
        if (sprintEffect.activeSelf)
        {
            RCTween.RotateTo(sprintEffect, rotTween);
        }
    }

    /// <summary>
    /// The same fall as the bomb removal, but the sprint effect is always animated, whether or not
    /// it is active.
    /// </summary>
    private void ShowSprintRemoveAnimation(float bombPositionX)
    {
        float xEffect = (bombPositionX > gameObject.transform.position.x) ? -1.0f : 1.0f;

        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameCore.wastePile[gameCore.wastePile.Count - 1].transform.position.z - 0.01f);

        RCTweenObject posTween = new RCTweenObject(gameObject.transform.position.x + 2 * xEffect, gameObject.transform.position.y - 8, transform.position.z, 0.5f, 0 * 0.5f, RCTween.EaseType_easeInQuad);
        RCTween.MoveTo(gameObject, posTween);
        
        RCTweenObject faceXTween = new RCTweenObject(face.transform.localPosition.x, face.transform.localPosition.y + 4, face.transform.localPosition.z, 0.25f, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject faceYTween = new RCTweenObject(face.transform.localPosition.x, face.transform.localPosition.y, face.transform.localPosition.z, 0.25f, 0.25f, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(face, faceXTween);
        RCTween.MoveTo(face, faceYTween);

        RCTweenObject sprintXTween = new RCTweenObject(sprintEffect.transform.localPosition.x, sprintEffect.transform.localPosition.y + 4, sprintEffect.transform.localPosition.z, 0.25f, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject sprintYTween = new RCTweenObject(sprintEffect.transform.localPosition.x, sprintEffect.transform.localPosition.y, sprintEffect.transform.localPosition.z, 0.25f, 0.25f, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(sprintEffect, sprintXTween);
        RCTween.MoveTo(sprintEffect, sprintYTween);

        RCTweenObject backXTween = new RCTweenObject(back.transform.localPosition.x, back.transform.localPosition.y + 4, back.transform.localPosition.z, 0.25f, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTweenObject backYTween = new RCTweenObject(back.transform.localPosition.x, back.transform.localPosition.y, back.transform.localPosition.z, 0.25f, 0.25f, RCTween.EaseType_easeInQuad, true);
        RCTween.MoveTo(back, backXTween);
        RCTween.MoveTo(back, backYTween);

        RCTweenObject rotTween = new RCTweenObject(0, 0, -1080, 0.5f * 0.9f, 0.0f, RCTween.EaseType_easeOutQuad, true);
        RCTween.RotateTo(face, rotTween);
        RCTween.RotateTo(back, rotTween);
        RCTween.RotateTo(sprintEffect, rotTween);
    }

    /// <summary>
    /// Fades out in 0.25 s while growing to 1.25 times its size in x and y.
    /// </summary>
    public void ShowFadeAwayAnimation()
    {
        RCTween.FadeOut(gameObject, 0.25f, 0, RCTween.EaseType_linear);
        RCTweenObject sclTween = new RCTweenObject(gameObject.transform.localScale.x * 1.25f, gameObject.transform.localScale.y * 1.25f, gameObject.transform.localScale.z, 0.25f, 0f, RCTween.EaseType_easeInOutQuad);
        RCTween.ScaleTo(gameObject, sclTween);
    }

    /// <summary>
    /// The face is hidden at once; the card rises 0.7 units over 0.5 s and fades during the second
    /// half.
    /// </summary>
    public void ShowRemoveExtraCardsAnimation()
    {
        face.SetActive(false);
        RCTween.FadeOut(gameObject, 0.25f, 0.25f, RCTween.EaseType_linear);
        RCTweenObject posTween = new RCTweenObject(gameObject.transform.position.x, gameObject.transform.position.y + 0.7f, transform.position.z, 0.5f, 0, RCTween.EaseType_easeOutQuad);
        RCTween.MoveTo(gameObject, posTween);
    }

    /// <summary>
    /// Sets face, back and highlight alpha to 0, then fades the face in first and the whole card
    /// after 0.25 s. The scale target is captured before the card is enlarged to 1.25 times, so the
    /// tween shrinks it back to its original size.
    /// </summary>
    public void ShowPowerUpAppearAnimation()
    {
        face.GetComponent<Renderer>().material.color = new Color(face.GetComponent<Renderer>().material.color.r, face.GetComponent<Renderer>().material.color.g, face.GetComponent<Renderer>().material.color.b, 0);
        back.GetComponent<Renderer>().material.color = new Color(back.GetComponent<Renderer>().material.color.r, back.GetComponent<Renderer>().material.color.g, back.GetComponent<Renderer>().material.color.b, 0);
        highlightFace.GetComponent<Renderer>().material.color = new Color(highlightFace.GetComponent<Renderer>().material.color.r, highlightFace.GetComponent<Renderer>().material.color.g, highlightFace.GetComponent<Renderer>().material.color.b, 0);
        highlightBack.GetComponent<Renderer>().material.color = new Color(highlightBack.GetComponent<Renderer>().material.color.r, highlightBack.GetComponent<Renderer>().material.color.g, highlightBack.GetComponent<Renderer>().material.color.b, 0);
        RCTween.FadeIn(face, 0.25f, 0, RCTween.EaseType_linear, 1);
        RCTween.FadeIn(gameObject, 0.25f, 0.25f, RCTween.EaseType_linear, 1);
        RCTweenObject sclTween = new RCTweenObject(gameObject.transform.localScale.x, gameObject.transform.localScale.y, gameObject.transform.localScale.z, 0.25f, 0f, RCTween.EaseType_easeInOutQuad);
        gameObject.transform.localScale = new Vector3(gameObject.transform.localScale.x * 1.25f, gameObject.transform.localScale.y * 1.25f, gameObject.transform.localScale.z);
        RCTween.ScaleTo(gameObject, sclTween);
    }

    public void ShowPowerUpRewindAnimation()
    {
        RCTween.FadeOut(gameObject, 0.25f, 0, RCTween.EaseType_linear);
        RCTweenObject sclTween = new RCTweenObject(gameObject.transform.localScale.x * 1.25f, gameObject.transform.localScale.y * 1.25f, gameObject.transform.localScale.z, 0.25f, 0f, RCTween.EaseType_easeInOutQuad);
        RCTween.ScaleTo(gameObject, sclTween);
    }

    /// <summary>
    /// The card is moved 20 units forward and flies to the firework's local x,y in 0.8 s after
    /// delay, turning as it goes. When the flight ends the card is hidden and, if requested, the
    /// firework goes off.
    /// </summary>
    public void ShowFireworksAnimation(float delay, GameObject fw, bool displayFirework)
    {
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, gameObject.transform.position.y, gameObject.transform.position.z - 20);
        RCTweenObject posTween = new RCTweenObject(fw.transform.localPosition.x, fw.transform.localPosition.y, RCTween.NULL, 0.8f, delay, RCTween.EaseType_easeInQuad);
        RCTweenObject rotTween = new RCTweenObject(0, 0, 0.6f, 0.8f, delay, RCTween.EaseType_easeInOutQuad);
        RCTween.MoveTo(gameObject, posTween);
        RCTween.RotateBy(gameObject, rotTween);
        
        if (displayFirework)
        {
            firework = fw;
            StartCoroutine(ShowFirework(delay + 0.8f));
        }
        StartCoroutine(HideCard(delay + 0.8f));
    }

    /// <summary>
    /// Picks one of two sounds and one of four haptic strengths at random. The particle object is
    /// deactivated, cleared, played and reactivated so the burst restarts from the beginning each
    /// time.
    /// </summary>
    private IEnumerator ShowFirework(float delay)
    {
        yield return new WaitForSeconds(delay); 
        firework.SetActive(true);
        SoundManager.instance.PlaySound(Random.value < 0.5F ? SoundManager.snd_fireworks1 : SoundManager.snd_fireworks2);
        switch (Random.Range(0, 4))
        {
            case 0:
                if (HapticFeedbackController.instance)
                {
                    HapticFeedbackController.instance.TriggerFeedback(MoreMountains.NiceVibrations.HapticTypes.Selection);
                }
                break;
            case 1:
                if (HapticFeedbackController.instance)
                {
                    HapticFeedbackController.instance.TriggerFeedback(MoreMountains.NiceVibrations.HapticTypes.LightImpact);
                }
                break;
            case 2:
                if (HapticFeedbackController.instance)
                {
                    HapticFeedbackController.instance.TriggerFeedback(MoreMountains.NiceVibrations.HapticTypes.MediumImpact);
                }
                break;
            case 3:
                if (HapticFeedbackController.instance)
                {
                    HapticFeedbackController.instance.TriggerFeedback(MoreMountains.NiceVibrations.HapticTypes.HeavyImpact);
                }
                break;
        }
        ParticleSystem fireworkParticles = firework.GetComponent<ParticleSystem>();
        firework.SetActive(false);
        fireworkParticles.Clear();
        fireworkParticles.Play();
        firework.SetActive(true);
    }

    private IEnumerator HideCard(float delay)
    {
        yield return new WaitForSeconds(delay); 
        face.SetActive(false);
        back.SetActive(false);
    }
    /// <summary>
    /// After the delay, hides the sprint effect if it is showing.
    /// </summary>
    private IEnumerator HideSprint(float delay)
    {
        yield return new WaitForSeconds(delay); 
        if (sprintEffect.activeSelf)
        {
            sprintEffect.SetActive(false);
        }
    }

    /// <summary>
    /// Searches a 0.9 by 1.4 rectangle centred on the card. An overlapping card exactly 0.01 lower
    /// in z becomes a parent and one 0.01 higher a child, e.g. for a card at z -0.05, one at -0.06
    /// is a parent and one at -0.04 a child. Cards two layers away and the card's own collider are
    /// not linked.
    /// </summary>
    private void CheckOtherCards()
    {
        if (!this.name.Contains("powerup") && !this.name.Contains("stock"))
        {
            Collider2D[] cardsInArea = Physics2D.OverlapAreaAll(new Vector2(transform.position.x + 0.45f, transform.position.y - 0.7f), new Vector2(transform.position.x - 0.45f, transform.position.y + 0.7f));
            
            foreach(Collider2D col in cardsInArea)
            {
                if (Mathf.Approximately(col.transform.position.z, transform.position.z - 0.01f))
                {
                    // Both sides of each link are recorded, with Contains checks, so neighbours
                    // running this same search in their own Start do not add duplicates.
                    if (!parents.Contains(col.gameObject.GetComponent<Card>()) && col.gameObject.GetComponent<Card>() != null)
                        parents.Add(col.gameObject.GetComponent<Card>());
                    if (col.gameObject.GetComponent<Card>() != null && !col.gameObject.GetComponent<Card>().children.Contains(this))
                        col.gameObject.GetComponent<Card>().children.Add(this);
                }
                else if (Mathf.Approximately(col.transform.position.z, transform.position.z + 0.01f))
                {
                    if (!children.Contains(col.gameObject.GetComponent<Card>()) && col.gameObject.GetComponent<Card>() != null)
                        children.Add(col.gameObject.GetComponent<Card>());
                    if (col.gameObject.GetComponent<Card>() != null && !col.gameObject.GetComponent<Card>().parents.Contains(this))
                        col.gameObject.GetComponent<Card>().parents.Add(this);
                }
            }
        }
    }
}
