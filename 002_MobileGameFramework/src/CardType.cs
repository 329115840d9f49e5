/*
 * Lists the card kinds; each trailing comment is the member's implicit integer value, 0 to 12.
 */
using UnityEngine;

[System.Serializable]
public class CardType
{
    public enum Type
    {
		Standard, //0
		Bomb, //1
		Coins, //2
		ExtraCards, //3
		FreeWildCard, //4
		FreeHorseshoe, //5
		Reveal, //6
		Shake, //7
		StreakDoubler, //8
		Horseshoe, //9
		TutorialCard, //10
		StockWildCard, //11
		Sprint //12
    }	
}
