/*
 * Plays races without input, for the level editor's autoplay and error search. It survives scene
 * loads, waits in Update until a new GameCore appears, then runs PlayRace: it selects a matching
 * top board card, or otherwise the top stock card, until none is left, and EndRace then loads the
 * next race. Error search plays each level in LevelEditor.allSelectedLevels once, checking its
 * special cards and leftover cards. Autoplay replays LevelEditor.debugSelectedLevel
 * playSessionsMax times and logs statistics about leftover cards around the bronze threshold.
 * Progress is kept in this object's fields and in static fields of LevelEditor and GameCore.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// diese Klasse spielt automatisch einen Spielfeldaufbau durch
/// </summary>
public class AutoPlayer : MonoBehaviour
{
    //references
    LevelBuilder levelBuilder;
    /// <summary>
    /// Points at the current scene's GameCore; after a scene load it points to a destroyed object,
    /// which Unity compares equal to null.
    /// </summary>
    GameCore gameCore;
    GameUI gameUI;
    /// <summary>
    /// Holds the EndRace coroutine started at the end of PlayRace.
    /// </summary>
    IEnumerator ShowGameOverWithDelay;

    //lists
    List<Card> stock;
    List<Card> wastePile;
    List<Card> board;
    List<Card> allCards;
    List<string> allLevels;

    //main
    public static int playSessionsMax;

    //counter
    private int noMatchCounter;
    private int stockWildCardsMax = 2;
    private int stockWildCardsCounter;
    /// <summary>
    /// Index in allLevels of the current error-search race; it starts at 0 because LevelEditor
    /// loads allSelectedLevels[0] first.
    /// </summary>
    private int levelCounter;
    private int levelCounterMax;
    /// <summary>
    /// Races finished so far in autoplay.
    /// </summary>
    int passes;
    /// <summary>
    /// These four count the races that ended one or two cards above or below the level's bronze
    /// threshold.
    /// </summary>
    private int bronzeCounterOneMore;
    private int bronzeCounterTwoMore;
    private int bronzeCounterOneLess;
    private int bronzeCounterTwoLess;
    int helpPlayerAfterNoMatchCount = 5;

    //controller
    int specialCardAmount;
    /// <summary>
    /// Cleared by LogError; the success message is logged only while it stays true.
    /// </summary>
    bool foundNoError;

    // the game core starts it with the level editor's first race; it plays race after race, each in the game scene loaded anew
    private void Awake()
    {
        // Keeps this object, and so its counters, alive across the SceneManager.LoadScene calls in
        // NextRace.
        DontDestroyOnLoad(gameObject);
        allLevels = LevelEditor.allSelectedLevels;
        levelCounterMax = allLevels.Count;
        foundNoError = true;
    }

    private void Update()
    {
        // The search runs until a GameCore exists; once one is stored it stays non-null until the
        // next scene load destroys it, so each loaded scene starts PlayRace only once.
        if (gameCore != null || (gameCore = FindObjectOfType<GameCore>()) == null)
        {
            return;
        }

        // The lists are taken by reference, so the loop below sees cards leave the board as
        // GameCore plays them.
        stock = gameCore.stock;
        board = gameCore.board;
        StartCoroutine(PlayRace());
    }

    private IEnumerator PlayRace()
    {
        // the deal: the cards don't fly in while the editor plays
        yield return new WaitForSeconds(1.0f);

        if (LevelEditor.checkLevelErrors)
        {
            // Runs before any card is played, while the board still holds every special card.
            CheckSpecialCards();
        }

        // a matching top card (a special card always goes), else the stock; searching for errors every card matches
        while (board.Count > 0)
        {
            Card card = board.Find(c => c.isOnTop && (c.cardType != CardType.Type.Standard && c.cardType != CardType.Type.Coins || gameCore.DoesCardMatchesWastePileTop(c)));
            if (card != null)
            {
                gameCore.CardSelected(card);
            }
            else if (stock.Count > 0 && !LevelEditor.checkLevelErrors)
            {
                // The last element is the top of the stock.
                gameCore.CardSelected(stock[stock.Count - 1]);
            }
            else
            {
                // Stops when no top card can be played and the stock is empty, or in error search,
                // where the stock is never drawn.
                break;
            }
            // One move per frame lets GameCore process each selection.
            yield return null;
        }

        ShowGameOverWithDelay = EndRace();
        StartCoroutine(ShowGameOverWithDelay);
    }

    private IEnumerator EndRace()
    {
        // Counted before PlayerEndsGame is called, so the leftover count is the board as the race
        // left it.
        int cardsLeft = board.Count;
        if (cardsLeft > 0)
        {
            // The race is ended here only when cards remain.
            gameCore.PlayerEndsGame();
        }
        yield return new WaitForSeconds(1.0f);

        if (LevelEditor.checkLevelErrors)
        {
            if (cardsLeft > 0)
            {
                LogError(cardsLeft + " cards can't be cleared");
            }

            levelCounter++;
            if (levelCounter < levelCounterMax)
            {
                // Moves to the next level; after the last one no further scene is loaded.
                NextRace(allLevels[levelCounter]);
            }
            else if (foundNoError)
            {
                Debug.Log("SearchForErrors: foundNoError in " + levelCounterMax + " levels");
            }
            yield break;
        }

        // With bronceCardsLeft 3 and 4 cards left, overBronze is 1; differences of 0 or beyond two
        // are not counted.
        int overBronze = cardsLeft - gameCore.levelConfiguration.bronceCardsLeft;
        if (overBronze == 1) bronzeCounterOneMore++;
        if (overBronze == 2) bronzeCounterTwoMore++;
        if (overBronze == -1) bronzeCounterOneLess++;
        if (overBronze == -2) bronzeCounterTwoLess++;

        passes++;
        // Autoplay stops after playSessionsMax races of the same level.
        if (passes < playSessionsMax)
        {
            NextRace(LevelEditor.debugSelectedLevel);
        }
        else
        {
            // The average is GameCore.autoPlayCardsLeft divided by GameCore.autoPlaySessions, e.g.
            // 250 over 100 runs prints 2.50; LevelEditor zeroes both when play starts.
            Debug.Log("Autoplay " + LevelEditor.debugSelectedLevel + ": " + GameCore.autoPlaySessions + " runs, " + (GameCore.autoPlayCardsLeft / (float)GameCore.autoPlaySessions).ToString("0.00") +
                " cards left on average; bronze at " + gameCore.levelConfiguration.bronceCardsLeft + ": one more " + bronzeCounterOneMore + ", two more " + bronzeCounterTwoMore +
                ", one less " + bronzeCounterOneLess + ", two less " + bronzeCounterTwoLess);
        }
    }

    private void NextRace(string level)
    {
        // The static field keeps the level name across the scene load that follows.
        LevelEditor.debugSelectedLevel = level;
        SceneManager.LoadScene(GameCore.GetGameSceneName());
    }

    // the special cards as the level's prefab holds them, every card as the level builder takes it (the race turns collected ones into standard cards)
    private void CheckSpecialCards()
    {
        LevelPrefabs levelPrefabs = FindObjectOfType<LevelPrefabs>();
        // Level IDs are 1-based: ID 3 reads prefabs[2], and ID bonusIDOffset + 1 reads
        // bonusPrefabs[0].
        GameObject level = GameCore.levelID >= ChallengeHandler.bonusIDOffset ? levelPrefabs.bonusPrefabs[GameCore.levelID - ChallengeHandler.bonusIDOffset - 1] : levelPrefabs.prefabs[GameCore.levelID - 1];
        LevelConfiguration configuration = level.GetComponent<LevelConfiguration>();
        // Inactive child cards are included, so hidden special cards are counted too.
        List<LevelEditorCard> cards = new List<LevelEditorCard>(level.GetComponentsInChildren<LevelEditorCard>(true));

        int goldCards = cards.FindAll(c => c.cardType == CardType.Type.Coins).Count;
        int wildCards = cards.FindAll(c => c.cardType == CardType.Type.FreeWildCard).Count;
        int sprintCards = cards.FindAll(c => c.cardType == CardType.Type.Sprint).Count;
        specialCardAmount = goldCards + wildCards + sprintCards;

        // Each comparison checks whether a type is present against its flag, e.g. two wild cards
        // with containsWildCard false logs an error.
        if (goldCards > 0 != configuration.containsGoldCard || wildCards > 0 != configuration.containsWildCard || sprintCards > 0 != configuration.containsSprintCard)
        {
            LogError(specialCardAmount + " special cards (gold " + goldCards + ", wild " + wildCards + ", sprint " + sprintCards + ") disagree with its configuration (gold " +
                configuration.containsGoldCard + ", wild " + configuration.containsWildCard + ", sprint " + configuration.containsSprintCard + ")");
        }
    }

    private void LogError(string error)
    {
        // Errors do not stop the run; they only prevent the final success message.
        foundNoError = false;
        Debug.LogError("SearchForErrors " + LevelEditor.debugSelectedLevel + ": " + error);
    }
}
