/*
 * Builds a race's cards. Build turns each LevelEditorCard child of the level holder into a board
 * Card and destroys the editor card. It then fills the stock until board and stock hold 51 cards
 * together, and deals one waste pile card. Later, AddCardsToStock adds random cards, a few of
 * which match a top board card found by TopBoardcardsMatchPosibilities, and
 * AddPowerUpCardToWastePile lays a card on the waste pile. Build stores the pile positions that
 * the later methods use, so it must run first. All cards come from CreateCard.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelBuilder : MonoBehaviour
{
    public GameObject cardPrefab;
    public RectTransform wastePileTransform;
    public RectTransform stockTransform;

    /// <summary>
    /// Horizontal step between stacked stock cards.
    /// </summary>
    public static float stockCardsOffset = 0.008f;
    /// <summary>
    /// Both positions are set in Build and reused by AddCardsToStock and AddPowerUpCardToWastePile.
    /// </summary>
    Vector3 wastePilePosition;
    Vector3 stockPosition;

    LevelBuilder levelBuilder;

    private void Awake()
    {
    }

    public void Build(GameObject levelHolder, List<Card> stock, List<Card> wastePile, List<Card> board, bool isTutorial)
    {
        wastePilePosition = wastePileTransform.position;
        stockPosition = stockTransform.position;
        // Fixed depths: the waste pile at z -3, while stock cards start at z -10 and each further
        // card sits 0.01 nearer.
        wastePilePosition.z = -3f;
        stockPosition.z = 0f;

        //board cards
        List<LevelEditorCard> allLevelEditorCards = new List<LevelEditorCard>();
        // Only direct children of the holder are read.
        foreach (Transform child in levelHolder.transform)
        {
            if (child.gameObject.GetComponent<LevelEditorCard>() != null)
            {
                allLevelEditorCards.Add(child.gameObject.GetComponent<LevelEditorCard>());
            }
        }
        foreach (LevelEditorCard levelEditorCard in allLevelEditorCards)
        {
            // Cards whose name contains "Devider" produce no board card but are still destroyed
            // below.
            if (!levelEditorCard.gameObject.name.Contains("Devider"))
            {
                Card newCard = CreateCard(levelEditorCard.transform.position, levelEditorCard.transform.rotation.eulerAngles);
                newCard.gameObject.name = levelEditorCard.gameObject.name;

                if (levelEditorCard.cardType == CardType.Type.TutorialCard)
                {
                    newCard.tutorialValue = levelEditorCard.tutorialValue;
                }
                if (levelEditorCard.cardType == CardType.Type.Coins)
                {
                    // A special card already collected in this level, looked up by
                    // GameCore.levelID, is built as a Standard card; the same rule holds for wild
                    // and sprint cards.
                    if (!UserData.IsCoinCardCollected(GameCore.levelID)) newCard.cardType = levelEditorCard.cardType;
                    else newCard.cardType = CardType.Type.Standard;
                }
                else if (levelEditorCard.cardType == CardType.Type.FreeWildCard)
                {
                    if (!UserData.IsWildCardCollected(GameCore.levelID)) newCard.cardType = levelEditorCard.cardType;
                    else newCard.cardType = CardType.Type.Standard;
                }
                else if (levelEditorCard.cardType == CardType.Type.Sprint)
                {
                    if (!UserData.IsSprintCardCollected(GameCore.levelID)) newCard.cardType = levelEditorCard.cardType;
                    else newCard.cardType = CardType.Type.Standard;
                }
                else newCard.cardType = levelEditorCard.cardType;

                board.Add(newCard);
            }
            // Every editor card is removed, so only the built cards remain in the race.
            Destroy(levelEditorCard.gameObject);
        }

        //stockCards
        int index = 0;
        // A board of 28 cards gets 23 stock cards; a board of 51 or more gets none.
        while (stock.Count + board.Count < 51)
        {
            // Each card lies 0.008 further right and 0.01 nearer in z than the one before, turned
            // 180 degrees around y.
            Card tmpCard = CreateCard(new Vector3(stockPosition.x + index * stockCardsOffset, stockPosition.y,
                index * -0.01f - 10), new Vector3(0f, 180f, 0f));
            tmpCard.gameObject.name = "card stock";
            // In the tutorial, the card that brings the total to 51, which is the last one added
            // and so the top of the stock, gets tutorial value 10.
            if (isTutorial && stock.Count + board.Count == 50)
            {
                tmpCard.cardType = CardType.Type.TutorialCard;
                tmpCard.tutorialValue = 10;
            }

            stock.Add(tmpCard);
            index++;
        }

        //wastePile
        Card tmpWasteCard = CreateCard(wastePilePosition, new Vector3(0f, 0f, 0f));
        if (isTutorial)
        {
            tmpWasteCard.cardType = CardType.Type.TutorialCard;
            // The tutorial's waste pile card gets tutorial value 6.
            tmpWasteCard.tutorialValue = 6;
        }
        wastePile.Add(tmpWasteCard);


    }

    public void AddCardsToStock(List<Card> stock, List<Card> board, int amount)    
    {
        bool isStockEmpty = stock.Count == 0;

        // Integer Random.Range excludes its maximum, so between 1 and 3 cards are made to match.
        int freeCardsToGenerateAmount = Random.Range(1, 4);
        List<int> possibleFreeCardsIndex = new List<int>();
        List<int> freeCardsIndex = new List<int>();
        List<int> freeCardsValues = new List<int>();


        for (int i = 0; i < amount; i++)
        {
            possibleFreeCardsIndex.Add(i);

        }


        // Draws distinct positions from 0 to amount - 1 without repeats, since each drawn index is
        // removed from the pool.
        for (int i = 0; i < freeCardsToGenerateAmount; i++)
        {
            int tmpIndex = possibleFreeCardsIndex[Random.Range(0, possibleFreeCardsIndex.Count)];
            freeCardsIndex.Add(tmpIndex);
            possibleFreeCardsIndex.Remove(tmpIndex);
        }

        // Values one above and one below each playable top card.
        freeCardsValues = TopBoardcardsMatchPosibilities(board);

        for (int index = 0; index < amount; index++)
        {
            // Position uses stock.Count, which grows as cards are added in the empty-stock case.
            Card card = CreateCard(new Vector3(stockPosition.x + stock.Count * stockCardsOffset, stockPosition.y,
                stock.Count * -0.01f - 10), new Vector3(0f, 180f, 0f));
            card.gameObject.name = "card stock";

            // When no top card is playable the list is empty and every card gets a random value.
            if (freeCardsIndex.Contains(index) && freeCardsValues.Count != 0)
            {
                card.Init(freeCardsValues[Random.Range(0, freeCardsValues.Count)], Random.Range(1, 5), false);
            }
            else
            {
                // Random.Range(2, 15) gives values from 2 to 14.
                card.Init(Random.Range(2, 15), Random.Range(1, 5), false);
            }

            // An empty stock is rebuilt in order with a 0.1 second stagger per card. Otherwise new
            // cards are inserted at index 0, the bottom, below the top card at the end of the
            // list.
            if (isStockEmpty)
            {
                card.ShowCreateNewStock(index * 0.1f, stock);
                stock.Add(card);
            }
            else
            {
                card.ShowAddToStockAnimation(index, amount, stock);
                stock.Insert(0, card);
            }
        }

        if (!isStockEmpty)
        {
            // Every stock card, the new ones included, slides right by stockCardsOffset * amount
            // over 0.5 seconds, e.g. 0.04 for 5 cards.
            foreach (Card card in stock)
            {
                RCTweenObject moveTween = new RCTweenObject(card.transform.position.x + (stockCardsOffset * amount),
                    card.transform.position.y, card.transform.position.z, 0.5f, 0f, RCTween.EaseType_linear);
                RCTween.MoveTo(card.gameObject, moveTween);
            }
        }
    }

    /// <summary>
    /// Values wrap between 2 and 14: a top 2 yields 14 and 3, and a top 14 yields 13 and 2. Repeats
    /// stay in the list, so a value next to several top cards is picked more often.
    /// </summary>
    public List<int> TopBoardcardsMatchPosibilities(List<Card> board)
    {
        List<int> returnMatchList = new List<int>();
        foreach (Card card in board)
        {
            if (!card.isOnTop) continue;
            // Only Standard and Coins cards count, the same card types AutoPlayer matches against
            // the waste pile.
            if (card.cardType != CardType.Type.Standard && card.cardType != CardType.Type.Coins) continue;
            if (card.value == 2)
            {
                returnMatchList.Add(14);
            }
            else
            {
                returnMatchList.Add(card.value - 1);
            }
            if (card.value == 14)
            {
                returnMatchList.Add(2);
            }
            else
            {
                returnMatchList.Add(card.value + 1);
            }
        }
        return returnMatchList;
    }

    /// <summary>
    /// erstellt eine spezielle Karte (WildCard) am Ende des Stapels
    /// </summary>
    public Card AddPowerUpCardToWastePile(List<Card> wastePile, int value)
    {
        // Each new card sits 0.01 nearer than the last: with 3 cards on the pile its z is -3.04.
        Card card = CreateCard(new Vector3(wastePilePosition.x, wastePilePosition.y,
            ((1 + wastePile.Count) * -0.01f) + wastePilePosition.z), new Vector3(0f, 0f, 0f));
        card.gameObject.name = "card powerup";
        wastePile.Add(card);

        card.Init(value, 6, false);
        card.ShowPowerUpAppearAnimation();
        return card;
    }

    private Card CreateCard(Vector3 position, Vector3 rotation)
    {
        Quaternion rotationQuaternion = Quaternion.identity;
        rotationQuaternion.eulerAngles = rotation;
        // Cards become siblings of this object, under its parent.
        GameObject cardGameObject = Instantiate(cardPrefab, position, rotationQuaternion, this.transform.parent);
        return cardGameObject.GetComponent<Card>();
    }

}
