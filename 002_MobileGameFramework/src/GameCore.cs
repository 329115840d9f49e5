using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MobileGameFramework.Analytics;

/// <summary>
/// Runs the race: builds the level, deals the cards, takes the taps, keeps the streak, the medals
/// and the moves for rewind, and ends the race with the result.
/// </summary>
public class GameCore : MonoBehaviour
{
    public static int levelID = 1;
    public static bool canShowChallengePopupAtStart = false;
    public static bool challengeWasCompletedThisRound = false;
    public static bool currentLevelIsRetry = false;
    public static int autoPlayCardsLeft = 0;
    public static int autoPlaySessions = 0;

    public List<Card> board = new List<Card>();
    public List<Card> stock = new List<Card>();
    public List<Card> wastePile = new List<Card>();
    public LevelConfiguration levelConfiguration;
    public GameObject[] fireworks;

    private enum MoveType { Match, Draw, PowerUp, Sprint }

    private class Move
    {
        public MoveType type;
        public Card card;
        public int streak;

        public Move(MoveType type, Card card, int streak)
        {
            this.type = type;
            this.card = card;
            this.streak = streak;
        }
    }

    private static int lastStartedLevelID = -1;

    private string[] streakSounds = new string[] { SoundManager.snd_streak_card1, SoundManager.snd_streak_card2, SoundManager.snd_streak_card3, SoundManager.snd_streak_card4, SoundManager.snd_streak_card5, SoundManager.snd_streak_card6, SoundManager.snd_streak_card7, SoundManager.snd_streak_card8, SoundManager.snd_streak_card9, SoundManager.snd_streak_card10, SoundManager.snd_streak_card11, SoundManager.snd_streak_card12 };
    private int minStreak = 5;
    private int extraCardsFromSpecialCard = 5;
    private int helpPlayerAfterNoMatchCount = 5;
    private int stockWildCardsMax = 2;

    private LevelBuilder levelBuilder;
    private GameUI gameUI;
    private List<Move> moves = new List<Move>();
    private bool isTutorial;
    private bool isBonusLevel;
    private bool inputsEnabled;
    private bool cardsDealt;
    private bool raceStarted;
    private bool waitingForPopups;
    private bool gameOver;
    private bool gotBronceMedal;
    private bool challengePopupPending;
    private bool streakDoublerActive;
    private int readyCards;
    private int boardCardsInAnimation;
    private int streak;
    private int currentMedal;
    private int noMatchCounter;
    private int stockWildCardsCounter;
    private float highestCardY;
    private Card lastRemovedCard;
    private int streakBeforeRemoval;

    public static string GetGameSceneName()
    {
        return "Game";
    }

    private void OnEnable()
    {
        TouchInput.OnTouch += OnTouch;
    }

    private void OnDisable()
    {
        TouchInput.OnTouch -= OnTouch;
    }

    private void Start()
    {
        levelBuilder = GetComponent<LevelBuilder>();
        gameUI = GameObject.Find("GameUICanvas_Camera").GetComponent<GameUI>();
        LevelPrefabs levelPrefabs = GameObject.Find("LevelPrefabs").GetComponent<LevelPrefabs>();

        if (LevelEditor.levelSelected)
        {
            for (int i = 0; i < levelPrefabs.prefabs.Length; i++)
            {
                if (levelPrefabs.prefabs[i] != null && levelPrefabs.prefabs[i].name == LevelEditor.debugSelectedLevel) levelID = i + 1;
            }
            for (int i = 0; i < levelPrefabs.bonusPrefabs.Length; i++)
            {
                if (levelPrefabs.bonusPrefabs[i] != null && levelPrefabs.bonusPrefabs[i].name == LevelEditor.debugSelectedLevel) levelID = ChallengeHandler.bonusIDOffset + i + 1;
            }
        }

        isBonusLevel = levelID >= ChallengeHandler.bonusIDOffset;
        isTutorial = levelID == 1 && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialIntroDone) == 0;
        currentLevelIsRetry = levelID == lastStartedLevelID;
        lastStartedLevelID = levelID;

        PlayerPrefs.SetInt(PlayerPrefsKeys.LastPlayedRaceRetries, currentLevelIsRetry ? PlayerPrefs.GetInt(PlayerPrefsKeys.LastPlayedRaceRetries) + 1 : 0);
        PlayerPrefs.SetInt(PlayerPrefsKeys.LastPlayedTrackBonus, isBonusLevel ? 1 : 0);
        int idInMap = isBonusLevel ? levelID - ChallengeHandler.bonusIDOffset : levelID;
        PlayerPrefs.SetInt(PlayerPrefsKeys.LastPlayedTrack, (idInMap - 1) / LevelSelection.levelsPerTrack + 1);
        PlayerPrefs.SetInt(PlayerPrefsKeys.LastPlayedLevel, (idInMap - 1) % LevelSelection.levelsPerTrack + 1);

        if (ChallengeHandler.instance == null)
        {
            new ChallengeHandler();
        }
        ChallengeHandler.instance.SetGameCore(this);
        ChallengeHandler.instance.SetUI(FindObjectOfType<ChallengeUI>());
        // a level's challenge is unlocked by its three stars
        if (isBonusLevel || !UserData.starsInModules.ContainsKey(levelID) || UserData.starsInModules[levelID] < 3)
        {
            ChallengeHandler.instance.NoChallenge();
        }
        else
        {
            ChallengeHandler.instance.SelectChallenge(levelID);
        }

        UserData.StartLevel(levelID);

        GameObject levelPrefab = isBonusLevel ? levelPrefabs.bonusPrefabs[levelID - ChallengeHandler.bonusIDOffset - 1] : levelPrefabs.prefabs[levelID - 1];
        GameObject levelHolder = Instantiate(levelPrefab);
        levelConfiguration = levelHolder.GetComponent<LevelConfiguration>();
        levelBuilder.Build(levelHolder, stock, wastePile, board, isTutorial);

        if (isTutorial)
        {
            gameUI.HideUIForTutorial();
        }

        SoundManager.instance.LoopSound(SoundManager.snd_race_ambient);

        // the level editor's autoplay and error search play the race by themselves, race after race
        if ((LevelEditor.autoPlay || LevelEditor.checkLevelErrors) && FindObjectOfType<AutoPlayer>() == null)
        {
            new GameObject("AutoPlayer").AddComponent<AutoPlayer>();
        }
    }

    // Input

    private void OnTouch(TouchInputEvent e)
    {
        if (e.touchPhase != TouchPhase.Began || !inputsEnabled || gameOver)
        {
            return;
        }

        Vector3 worldPosition = Camera.main.ScreenToWorldPoint(e.touchPosition);
        Collider2D touchedCollider = Physics2D.OverlapPoint(worldPosition);
        if (touchedCollider == null)
        {
            return;
        }

        CardCollider cardCollider = touchedCollider.GetComponent<CardCollider>();
        if (cardCollider != null)
        {
            cardCollider.TouchDown();
        }
        else if (touchedCollider.GetComponent<Card>() != null)
        {
            touchedCollider.GetComponent<Card>().TouchDown();
        }
    }

    public void DisableInputs()
    {
        inputsEnabled = false;
    }

    public void EnableInputs()
    {
        inputsEnabled = true;
    }

    // Deal

    public void CardReady()
    {
        readyCards++;

        if (!cardsDealt && readyCards == board.Count + stock.Count + wastePile.Count)
        {
            DealCards();
        }
    }

    private void DealCards()
    {
        cardsDealt = true;

        List<int> deck = new List<int>();
        for (int suit = 1; suit <= 4; suit++)
        {
            for (int value = 2; value <= 14; value++)
            {
                deck.Add(suit * 100 + value);
            }
        }
        for (int i = deck.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int temp = deck[i];
            deck[i] = deck[j];
            deck[j] = temp;
        }

        highestCardY = float.MinValue;
        foreach (Card card in board)
        {
            highestCardY = Mathf.Max(highestCardY, card.transform.position.y);
        }

        int index = 0;
        foreach (List<Card> cards in new List<Card>[] { board, stock, wastePile })
        {
            foreach (Card card in cards)
            {
                int dealtCard = deck[index++ % deck.Count];
                card.Init(dealtCard % 100, dealtCard / 100, cards == board, cards == board ? highestCardY : 0);
            }
        }

        boardCardsInAnimation = board.Count;
        foreach (Card card in board) card.StartStep2();
        foreach (Card card in stock) card.StartStep2();
        foreach (Card card in wastePile) card.StartStep2();

        SoundManager.instance.PlaySound(SoundManager.snd_deal);
    }

    public void CardInAnimationDone()
    {
        boardCardsInAnimation--;

        if (boardCardsInAnimation == 0)
        {
            if (gameUI.CardAnimationDone())
            {
                waitingForPopups = true;
            }
            else
            {
                StartRace();
            }
        }
    }

    public void ChallengePopupClosed()
    {
        challengePopupPending = false;

        if (waitingForPopups && !gameUI.refillPopup.gameObject.activeSelf)
        {
            StartRace();
        }
    }

    public void AllPopupsClosed()
    {
        if (waitingForPopups)
        {
            StartRace();
        }
    }

    private void StartRace()
    {
        if (raceStarted)
        {
            return;
        }
        raceStarted = true;
        waitingForPopups = false;

        gameUI.RemoveTouchBlocker();
        ChallengeHandler.instance.RaceStarted();
        gameUI.UpdateStockCardCount(stock.Count);
        UpdateMedals();
        gameUI.UpdatePowerups();
        gameUI.ShowRewindButton();

        if (isTutorial)
        {
            gameUI.ShowTutorialCard();
            ShowTutorialHints();
        }
        else if (levelID >= 3 && !isBonusLevel && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialDailyRewardDone) == 0 && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialRewindDone) == 1 && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialPowerupsDone) == 1)
        {
            gameUI.ShowTutorialDailyReward();
        }
    }

    // Moves

    public void CardSelected(Card card)
    {
        if (stock.Count > 0 && card == stock[stock.Count - 1])
        {
            DrawCard(card);
        }
        else if (board.Contains(card) && card.isOnTop)
        {
            if (card.cardType != CardType.Type.Standard && card.cardType != CardType.Type.Coins)
            {
                HandleSpecialBoardCard(card);
            }
            else if (DoesCardMatchesWastePileTop(card))
            {
                MatchCard(card);
            }
            else
            {
                card.ShowWrongCardAnimation();
                SoundManager.instance.PlaySound(SoundManager.snd_card_error);
                ChallengeHandler.instance.WrongCardSelected();

                if (PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialWrongCardDone) == 0)
                {
                    PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialWrongCardDone, 1);
                    gameUI.ShowTutorialWrongCard();
                }
            }
        }
    }

    public bool DoesCardMatchesWastePileTop(Card card)
    {
        Card wastePileTop = wastePile[wastePile.Count - 1];

        // the level editor can let every card match
        if (LevelEditor.matchAllCardsLevelBuilding || wastePileTop.value == 0 || card.value == 0)
        {
            return true;
        }

        int difference = Mathf.Abs(card.value - wastePileTop.value);
        return difference == 1 || difference == 12;
    }

    private void MatchCard(Card card)
    {
        int streakBefore = streak;

        board.Remove(card);
        card.HideHighlight();
        card.MoveToWastePile();
        wastePile.Add(card);

        if (card.cardType == CardType.Type.Coins)
        {
            CollectCoinCard(card);
        }

        moves.Add(new Move(MoveType.Match, card, streakBefore));
        noMatchCounter = 0;
        IncreaseStreak(card);

        MoveDone();
        gameUI.CardMatched();
        gameUI.ShowRewindButton();
    }

    private void CollectCoinCard(Card card)
    {
        card.cardType = CardType.Type.Standard;
        UserData.CoinCardCollected(levelID);
        AddCoins(CoinAmounts.rewardForGoldCard, 0f);
        gameUI.ShowGetCoinsLabel(CoinAmounts.rewardForGoldCard, CanvasPosition(gameUI.OverlayCanvas, card.transform.position));
    }

    private void DrawCard(Card card)
    {
        List<Card> missedCards = GetMatchingTopCards();
        foreach (Card missedCard in missedCards)
        {
            missedCard.ShowMissedAnimation();
        }
        bool cardMissed = missedCards.Count > 0;
        if (cardMissed)
        {
            SoundManager.instance.PlaySound(SoundManager.snd_card_missed);
            ChallengeHandler.instance.CardMissed();
        }

        stock.Remove(card);
        card.MoveToWastePile();
        wastePile.Add(card);
        SoundManager.instance.PlaySound(SoundManager.snd_card_flick);

        ChallengeHandler.instance.DrawCard();
        EndStreak();
        moves.Add(new Move(MoveType.Draw, card, 0));

        noMatchCounter = cardMissed ? 0 : noMatchCounter + 1;
        if (noMatchCounter >= helpPlayerAfterNoMatchCount && stockWildCardsCounter < stockWildCardsMax && stock.Count > 0)
        {
            // the player is stuck: the next stock card becomes a wild card
            Card nextCard = stock[stock.Count - 1];
            nextCard.cardType = CardType.Type.StockWildCard;
            nextCard.Init(0, nextCard.suit, false);
            noMatchCounter = 0;
            stockWildCardsCounter++;
        }

        gameUI.UpdateStockCardCount(stock.Count);
        if (stock.Count == 0)
        {
            gameUI.ShowGameOverInterface();
        }
        gameUI.ShowRewindButton();

        if (cardMissed && levelID >= 2 && !isBonusLevel && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialRewindDone) == 0)
        {
            gameUI.ShowTutorialRewind();
        }
        else if (levelID >= 3 && !isBonusLevel && PlayerPrefs.GetInt(PlayerPrefsKeys.TutorialPowerupsDone) == 0 && GetMatchingTopCards().Count == 0 && gameUI.CheckPossiblePowerups().Count > 0)
        {
            gameUI.ShowTutorialPowerups();
        }

        MoveDone();
    }

    public void HandleSpecialBoardCard(Card card)
    {
        // a special card's gift can't be taken back: the moves before it can't be rewound either
        moves.Clear();

        board.Remove(card);
        Vector3 canvasPosition = CanvasPosition(gameUI.OverlayCanvas, card.transform.position);
        SoundManager.instance.PlaySound(SoundManager.snd_card_solve);

        switch (card.cardType)
        {
            case CardType.Type.Coins:
                CollectCoinCard(card);
                break;
            case CardType.Type.Bomb:
                SoundManager.instance.PlaySound(SoundManager.snd_bomb);
                card.BombRemoveChildren();
                break;
            case CardType.Type.ExtraCards:
                AddExtraCards(extraCardsFromSpecialCard);
                break;
            case CardType.Type.FreeWildCard:
                UserData.AddWildCards(1);
                UserData.WildCardCollected(levelID);
                gameUI.ShowGetGoldenHorseshoe(1, canvasPosition);
                gameUI.wildcardButton.UpdateButtonText();
                break;
            case CardType.Type.FreeHorseshoe:
                gameUI.AddHorseshoe(card.specialCardFreeHorseShoeValue);
                gameUI.ShowGetSilverHorseshoe(1, canvasPosition);
                break;
            case CardType.Type.Sprint:
                UserData.AddSprints(1);
                UserData.SprintCardCollected(levelID);
                gameUI.ShowGetSprint(1, canvasPosition);
                gameUI.sprintButton.UpdateButtonText();
                break;
            case CardType.Type.Reveal:
                foreach (Card boardCard in board)
                {
                    boardCard.FlipFaceUp();
                }
                break;
            case CardType.Type.Shake:
                foreach (Card boardCard in board)
                {
                    if (boardCard.cardType == CardType.Type.Standard || boardCard.cardType == CardType.Type.Coins)
                    {
                        boardCard.Init(Random.Range(2, 15), Random.Range(1, 5), true, highestCardY);
                    }
                }
                break;
            case CardType.Type.StreakDoubler:
                // its value is 0: on the waste pile it matches every card
                streakDoublerActive = true;
                card.MoveToWastePile();
                wastePile.Add(card);
                break;
        }

        if (card.cardType != CardType.Type.StreakDoubler)
        {
            if (card.cardType != CardType.Type.Bomb)
            {
                card.RemoveFromTable();
            }
            card.ShowVanishAnimation();
            SetCollidersEnabled(card, false);
        }

        lastRemovedCard = null;
        gameUI.ShowRewindButton();
        MoveDone();
    }

    public void RemoveCardFromGame(Card card)
    {
        if (!board.Contains(card))
        {
            return;
        }

        board.Remove(card);
        foreach (Card parent in new List<Card>(card.parents))
        {
            if (board.Contains(parent))
            {
                parent.ChildRemoved(card);
            }
        }
        card.RemoveFromTable();
        SetCollidersEnabled(card, false);

        lastRemovedCard = card;
        streakBeforeRemoval = streak;

        UpdateMedals();
        if (board.Count == 0)
        {
            GameWon();
        }
    }

    public void IncreaseStreak(Card card)
    {
        streak++;

        ChallengeHandler.instance.CardMatched(card);
        ChallengeHandler.instance.SetCurrentStreakNum(streak);

        SoundManager.instance.PlaySound(streakSounds[Mathf.Min(streak, streakSounds.Length) - 1]);

        if (streak >= minStreak)
        {
            gameUI.ShowStreakAnimation(streak);
            card.ShowStreakBlurAnimation();
            gameUI.AddCardBlur(CanvasPosition(gameUI.OverlayCanvas, card.transform.position), card.transform.eulerAngles);
        }
    }

    public void SaveSprintMove()
    {
        if (lastRemovedCard != null)
        {
            moves.Add(new Move(MoveType.Sprint, lastRemovedCard, streakBeforeRemoval));
            lastRemovedCard = null;
            gameUI.ShowRewindButton();
        }
    }

    private void EndStreak()
    {
        int endedStreak = streak;
        bool doublerActive = streakDoublerActive;
        streak = 0;
        if (endedStreak > 0)
        {
            streakDoublerActive = false;
        }
        ChallengeHandler.instance.SetCurrentStreakNum(0);

        if (endedStreak >= minStreak)
        {
            int coins = endedStreak * CoinAmounts.rewardForStreakPerCard;
            int jockeyBonus = Mathf.RoundToInt(coins * DailyRewardHandler.streakBonusPerc[PlayerPrefs.GetInt(PlayerPrefsKeys.PlayerLevel) - 1] / 100f);

            AddCoins((coins + jockeyBonus) * (doublerActive ? 2 : 1), 0.5f);
            gameUI.ShowSreak(endedStreak, coins, doublerActive);
            CardAchievements.UpdateCardStreakAchievements(endedStreak);
        }

        gameUI.StopStreakAnimation();
    }

    private void MoveDone()
    {
        if (isTutorial && board.Count > 0)
        {
            gameUI.HideTutorial();
            ShowTutorialHints();
        }

        UpdateMedals();

        if (board.Count == 0)
        {
            GameWon();
        }
    }

    // Power-ups

    public void CreatePowerUpCard(int value)
    {
        Card card = levelBuilder.AddPowerUpCardToWastePile(wastePile, value);
        moves.Add(new Move(MoveType.PowerUp, card, streak));
        SoundManager.instance.PlaySound(SoundManager.snd_powerup);
        gameUI.ShowRewindButton();

        if (isTutorial)
        {
            ShowTutorialHints();
        }
    }

    public void CreateWildCard()
    {
        CreatePowerUpCard(0);
    }

    public void AddExtraCards(int amount)
    {
        bool stockWasEmpty = stock.Count == 0;

        levelBuilder.AddCardsToStock(stock, board, amount);

        if (stockWasEmpty)
        {
            gameUI.HideGameOverInterface();
        }
        gameUI.UpdateStockCardCount(stock.Count);
    }

    // Rewind

    public bool RewindPossible()
    {
        return moves.Count > 0 && !gameOver;
    }

    public void RewindLastMove(bool usePurchased)
    {
        if (!RewindPossible())
        {
            return;
        }

        Move move = moves[moves.Count - 1];
        moves.RemoveAt(moves.Count - 1);

        if (!usePurchased && gameUI.GetRewindPrice() > 0)
        {
            RemoveCoins(gameUI.GetRewindPrice());
        }

        switch (move.type)
        {
            case MoveType.Match:
                wastePile.Remove(move.card);
                board.Add(move.card);
                move.card.MoveBackToBoard();
                streak = move.streak;
                break;
            case MoveType.Sprint:
                board.Add(move.card);
                SetCollidersEnabled(move.card, true);
                move.card.sprintEffect.SetActive(false);
                move.card.MoveBackToBoard();
                streak = move.streak;
                break;
            case MoveType.Draw:
                wastePile.Remove(move.card);
                stock.Add(move.card);
                move.card.MoveToStock();
                if (stock.Count == 1)
                {
                    gameUI.HideGameOverInterface();
                }
                gameUI.UpdateStockCardCount(stock.Count);
                break;
            case MoveType.PowerUp:
                wastePile.Remove(move.card);
                move.card.ShowPowerUpRewindAnimation();
                Destroy(move.card.gameObject, 0.5f);
                if (move.card.value == 0)
                {
                    UserData.AddWildCards(1);
                }
                else
                {
                    gameUI.AddHorseshoe(move.card.value);
                }
                break;
        }

        if (streak < minStreak)
        {
            gameUI.StopStreakAnimation();
        }

        SoundManager.instance.PlaySound(SoundManager.snd_card_flick);
        UpdateMedals();

        if (isTutorial)
        {
            ShowTutorialHints();
        }
    }

    // Medals

    private int GetMedalForCardsLeft(int cardsLeft)
    {
        if (cardsLeft <= levelConfiguration.goldCardsLeft) return 3;
        if (cardsLeft <= levelConfiguration.silverCardsLeft) return 2;
        if (cardsLeft <= levelConfiguration.bronceCardsLeft) return 1;
        return 0;
    }

    private void UpdateMedals()
    {
        if (!raceStarted)
        {
            return;
        }

        int medal = board.Count == 0 ? 3 : GetMedalForCardsLeft(board.Count);

        int cardsTillNextMedal = 0;
        if (medal == 0) cardsTillNextMedal = board.Count - levelConfiguration.bronceCardsLeft;
        else if (medal == 1) cardsTillNextMedal = board.Count - levelConfiguration.silverCardsLeft;
        else if (medal == 2) cardsTillNextMedal = board.Count - levelConfiguration.goldCardsLeft;
        gameUI.UpdateMedals(cardsTillNextMedal, medal);

        if (medal != currentMedal)
        {
            bool medalWon = medal > currentMedal;
            bool firstBronceMedal = medal >= 1 && !gotBronceMedal;
            currentMedal = medal;
            gotBronceMedal = gotBronceMedal || firstBronceMedal;

            if (medalWon)
            {
                SoundManager.instance.PlaySound(SoundManager.snd_medal1);
            }
            gameUI.ChangePlayersMedal(medal);
            gameUI.UpdateGameOverInterface();

            if (firstBronceMedal)
            {
                ChallengeHandler.instance.GotBronceMedal();

                if (isTutorial)
                {
                    gameUI.ShowTutorialMedals();
                }
            }
        }
    }

    // Coins

    public void RemoveCoins(int amount)
    {
        gameUI.RemoveCoins(amount);
        UserData.RemoveCoins(amount);
    }

    public void AddCoins(int amount, float extraDelay)
    {
        gameUI.AddCoins(amount, extraDelay);
        UserData.AddCoins(amount);
        UserData.SavePlayerProgress();
    }

    // End

    public void ChallengeCompleted()
    {
        challengeWasCompletedThisRound = true;
        challengePopupPending = true;
        DisableInputs();
        StartCoroutine(ShowChallengePopupWithDelay(1.0f));
    }

    private IEnumerator ShowChallengePopupWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        gameUI.ShowChallengePopup(true, true);
    }

    public void PlayerEndsGame()
    {
        if (gameOver)
        {
            return;
        }

        if (currentMedal == 0)
        {
            CountAutoPlayRace();
            EndStreak();
            DisableInputs();
            SoundManager.instance.PlaySound(SoundManager.snd_end_round_bad);
            gameUI.ShowGameLostPopup();
        }
        else
        {
            GameWon();
        }
    }

    private void GameWon()
    {
        if (gameOver)
        {
            return;
        }
        gameOver = true;
        gameUI.gameEnded = true;
        gameUI.ActivateTouchBlocker();

        int medal = board.Count == 0 ? 3 : currentMedal;
        if (board.Count == 0)
        {
            ChallengeHandler.instance.AllCardsRemoved();
        }

        int oldStars = UserData.starsInModules.ContainsKey(levelID) ? UserData.starsInModules[levelID] : 0;
        if (oldStars == 0)
        {
            LevelSelection.showLevelDoneFirstTimeAnimationForID = levelID;
            LevelSelection.oldStarAmount = 0;
            if (isBonusLevel)
            {
                LevelSelection.showProgressStarAnimation = levelID;
            }
            else
            {
                UserData.UnlockNewModule(levelID + 1);
            }
        }
        else if (medal > oldStars)
        {
            LevelSelection.showProgressStarAnimation = levelID;
            LevelSelection.oldStarAmount = oldStars;
        }

        UserData.FinishLevel(levelID, medal);
        UserData.ModuleFinished(levelID, medal);

        if (isTutorial)
        {
            PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialIntroDone, 1);
        }
        PlayerPrefs.SetInt(PlayerPrefsKeys.TutorialGameOverDone, 1);

        ChallengeHandler.instance.RaceFinished();
        MGF.analytics.TrackEvent(isBonusLevel ? AnalyticsHandlerAdjust.BONUS_RACES_COMPLETED : AnalyticsHandlerAdjust.RACES_COMPLETED);

        CountAutoPlayRace();

        UserData.SavePlayerProgress();
        gameUI.HideRewindButton();
        gameUI.HideCardArrows();
        StartCoroutine(GameWonSequence());
    }

    private void CountAutoPlayRace()
    {
        if (LevelEditor.autoPlay)
        {
            autoPlayCardsLeft += board.Count;
            autoPlaySessions++;
        }
    }

    private IEnumerator GameWonSequence()
    {
        // lets the last card land (and a running sprint finish) before the streak is paid
        yield return new WaitForSeconds(1.0f);
        EndStreak();
        SoundManager.instance.PlaySound(SoundManager.snd_end_round_good);
        SoundManager.instance.PlaySound(SoundManager.snd_crowd_good_small);

        int remainingStockCards = stock.Count;
        if (remainingStockCards > 0)
        {
            Vector3 stockPosition = CanvasPosition(gameUI.OverlayCanvas, stock[stock.Count - 1].transform.position);
            while (stock.Count > 0)
            {
                Card card = stock[stock.Count - 1];
                stock.RemoveAt(stock.Count - 1);
                card.ShowRemoveExtraCardsAnimation();
                gameUI.AddRemainingExtraCards();
                yield return new WaitForSeconds(0.1f);
            }

            int coins = remainingStockCards * CoinAmounts.rewardForUnusedStockCard;
            AddCoins(coins, 0f);
            gameUI.ShowGetCoinsLabel(coins, stockPosition, true);
            gameUI.FadeStockCounter();
            yield return new WaitForSeconds(1.0f);
            gameUI.RemoveRemainingExtraCards();
        }

        int fireworkCards = Mathf.Min(fireworks.Length, wastePile.Count);
        for (int i = 0; i < fireworkCards; i++)
        {
            wastePile[wastePile.Count - 1 - i].ShowFireworksAnimation(i * 0.2f, fireworks[i], true);
        }
        yield return new WaitForSeconds(fireworkCards * 0.2f + 1.0f);

        while (challengePopupPending)
        {
            yield return null;
        }

        gameUI.ShowGameOverPopup();
    }

    // Helpers

    private List<Card> GetMatchingTopCards()
    {
        List<Card> matchingCards = new List<Card>();
        foreach (Card card in board)
        {
            if (card.isOnTop && (card.cardType == CardType.Type.Standard || card.cardType == CardType.Type.Coins) && DoesCardMatchesWastePileTop(card))
            {
                matchingCards.Add(card);
            }
        }
        return matchingCards;
    }

    private void ShowTutorialHints()
    {
        gameUI.HideCardArrows();
        foreach (Card card in board)
        {
            card.HideHighlight();
        }

        List<Card> matchingCards = GetMatchingTopCards();
        if (matchingCards.Count == 0)
        {
            gameUI.ShowTutorialStack();
        }
        for (int i = 0; i < matchingCards.Count && i < 2; i++)
        {
            matchingCards[i].ShowHighlight();
            gameUI.ShowCardArrow(CanvasPosition(gameUI.gameObject, matchingCards[i].transform.position), i + 1);
        }
    }

    private Vector3 CanvasPosition(GameObject canvas, Vector3 worldPosition)
    {
        return GameUI.WorldToCanvasPosition(canvas.GetComponent<RectTransform>(), Camera.main, worldPosition);
    }

    private void SetCollidersEnabled(Card card, bool enabled)
    {
        foreach (Collider2D cardCollider in card.GetComponentsInChildren<Collider2D>(true))
        {
            cardCollider.enabled = enabled;
        }
    }
}
