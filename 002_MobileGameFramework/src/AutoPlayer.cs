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
    GameCore gameCore;
    GameUI gameUI;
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
    private int levelCounter;
    private int levelCounterMax;
    int passes;
    private int bronzeCounterOneMore;
    private int bronzeCounterTwoMore;
    private int bronzeCounterOneLess;
    private int bronzeCounterTwoLess;
    int helpPlayerAfterNoMatchCount = 5;

    //controller
    int specialCardAmount;
    bool foundNoError;
}
