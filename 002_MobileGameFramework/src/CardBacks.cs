/*
 * Awake fills the static backs list from the three inspector sprites: index 0 standard, 1 special,
 * 2 coin.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardBacks : MonoBehaviour 
{
    public Sprite standardBack;
    public Sprite specialBack;
    public Sprite coinCardBack;
    public static List<Sprite> backs;

    void Awake () 
    {
        backs = new List<Sprite>();
        backs.Add (standardBack);
        backs.Add (specialBack);
        backs.Add (coinCardBack);
    }
}
