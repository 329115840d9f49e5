/*
 * Handles the two consumable buttons selected by itemID, "sprint" and "wildcard", and keeps their
 * counters in step with PlayerPrefs. A sprint is deducted first, and then SprintRoutine clears up
 * to five cards from the board one at a time, blocking touches and setting the shared static
 * sprintAnimationActive flag while it runs. A wildcard asks GameCore to create one and counts how
 * many this button has used since Start. When none are left, each button opens its shop through
 * GameUI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using MobileGameFramework.Analytics;

public class SpecialItemButton : MonoBehaviour
{
    public string itemID;
    public Button itemButton;

    public Text remainingItemsText;
    public static bool sprintAnimationActive = false;

    private GameUI gameUI;
    private GameCore gameCore;
    private int amountGoldenHorseshoesUsed;

    private void Start()
    {
        gameUI = GameObject.Find("GameUICanvas_Camera").GetComponent<GameUI>();
        gameCore = GameObject.Find("GameCore").GetComponent<GameCore>();

        amountGoldenHorseshoesUsed = 0;

        switch (itemID)
        {
            case "sprint":
                // On large screens the sprint button shifts 40 units left on x and the wildcard
                // button 20; an itemID matching neither case gets no text and no shift.
                remainingItemsText.text = PlayerPrefs.GetInt(PlayerPrefsKeys.SprintAmount).ToString();
                if (IPhoneXResize.IsLargeScreen())
                {
                    GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x - 40f, GetComponent<RectTransform>().anchoredPosition.y);
                }
                break;
            case "wildcard":
                remainingItemsText.text = PlayerPrefs.GetInt(PlayerPrefsKeys.WildCardAmount).ToString();
                if (IPhoneXResize.IsLargeScreen())
                {
                    GetComponent<RectTransform>().anchoredPosition = new Vector2(GetComponent<RectTransform>().anchoredPosition.x - 20f, GetComponent<RectTransform>().anchoredPosition.y);
                }
                break;
        }
    }

    public void UpdateButtonText()
    {
        switch (itemID)
        {
            case "sprint":
                remainingItemsText.text = PlayerPrefs.GetInt(PlayerPrefsKeys.SprintAmount).ToString();
                break;
            case "wildcard":
                remainingItemsText.text = PlayerPrefs.GetInt(PlayerPrefsKeys.WildCardAmount).ToString();
                break;
        }
    }

    public void SetButtonInteractable(bool interactable)
    {
        itemButton.interactable = interactable;
    }

    public void SprintButtonPresssed()
    {
        if (PlayerPrefs.GetInt(PlayerPrefsKeys.SprintAmount) > 0)
        {
            UserData.RemoveSprints(1);
            StartCoroutine(SprintRoutine());
        }
        else
        {
            gameUI.OpenSprintShop(false);
            remainingItemsText.text = PlayerPrefs.GetInt(PlayerPrefsKeys.SprintAmount).ToString();
        }
            

        // Runs in both branches, so pressing the button always hides the tutorial through GameUI.
        gameUI.HideTutorial();
    }

    private IEnumerator SprintRoutine()
    {
        sprintAnimationActive = true;

        // The list is taken once and used from the front; it is rebuilt only when it runs empty,
        // so later cards come from the same snapshot.
        List<Card> topCards = GetTopCards(gameCore.board);
        int sprintRemoveCardsMax = 5;
        float delay = 0.4f;//Duration of animation in GameUI.cs

        gameUI.ActivateTouchBlocker();

        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        // Refreshes the counter after the sprint has already been deducted in
        // SprintButtonPresssed.
        UpdateButtonText();

        int removedCards = 0;
        while(removedCards < sprintRemoveCardsMax)
        {
            // Even counts (0, 2, 4) play the first sprint sound and odd counts the second, so the
            // sounds alternate over the removals.
            if(removedCards % 2 == 0)
            {
                SoundManager.instance.PlaySound(SoundManager.snd_sprint_1);
            }
            else
            {
                SoundManager.instance.PlaySound(SoundManager.snd_sprint_2);
            }

            if(topCards.Count == 0)
            {
                topCards = GetTopCards(gameCore.board);
            }
                

            topCards[0].transform.Find("CardSprintEffect").gameObject.SetActive(true);

            yield return new WaitForSeconds(delay);

            // A special card is handed to GameCore instead of being removed here, and
            // IncreaseStreak is not called for it.
            if (topCards[0].cardType != CardType.Type.Standard)
            {
                gameCore.HandleSpecialBoardCard(topCards[0]);
            }
            else
            {
                topCards[0].SprintRemove(0f);
                gameCore.RemoveCardFromGame(topCards[0]);
                gameCore.IncreaseStreak(topCards[0]);
            }

            //register for undo
            gameCore.SaveSprintMove();

            topCards.Remove(topCards[0]);
            removedCards++;

            // Ends early once the board is empty; otherwise the loop stops after five cards, so a
            // board of three cards ends after three.
            if (gameCore.board.Count == 0)
                break;
        }

        gameUI.RemoveTouchBlocker();
        sprintAnimationActive = false;
    }

    /// <summary>
    /// Returns every on-top standard card; if there are none, a list holding only the first on-top
    /// card of any type; and an empty list when no card is on top.
    /// </summary>
    private List<Card> GetTopCards(List<Card> board)
    {
        List<Card> availableTopCards = new List<Card>();

        //first look for cards on top which are not special
        foreach (Card card in board)
        {
            if(card.isOnTop && card.cardType == CardType.Type.Standard)
            {
                availableTopCards.Add(card);
            }
        }

        //now look for cards on top which are special
        if(availableTopCards.Count == 0)
        {
            foreach (Card card in board)
            {
                if (card.isOnTop)
                {
                    availableTopCards.Add(card);
                    break;
                }
            }
        }

        return availableTopCards;
    }

    public void WildcardButtonPressed()
    {
        SoundManager.instance.PlaySound(SoundManager.snd_button1);
        if(UserData.GetNumberOfWildCards() > 0)
        {
            ConsumeablesAchievements.UpdateGoldenHorseshoesAchievements();

            gameCore.CreateWildCard();
            UserData.RemoveWildCards(1);
            // Counted per button instance and reset only in Start; the sixth and every later use
            // send the same event.
            amountGoldenHorseshoesUsed++;

            //track purchase event
            if (amountGoldenHorseshoesUsed == 1)
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.GOLDEN_HORSESHOE_1X);
            else if (amountGoldenHorseshoesUsed == 2)
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.GOLDEN_HORSESHOE_2X);
            else if (amountGoldenHorseshoesUsed == 3)
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.GOLDEN_HORSESHOE_3X);
            else if (amountGoldenHorseshoesUsed == 4)
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.GOLDEN_HORSESHOE_4X);
            else if (amountGoldenHorseshoesUsed == 5)
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.GOLDEN_HORSESHOE_5X);
            else if (amountGoldenHorseshoesUsed > 5)
                MGF.analytics.TrackEvent(AnalyticsHandlerAdjust.GOLDEN_HORSESHOE_BIGGER_THEN_5X);

            UpdateButtonText();
        }
        else
        {
            gameUI.OpenHorseshoeShop(false);
        }
    }
}
