/*
 * Builds static lookup tables of card face sprites when Awake runs: faces maps a suit number to a
 * rank-to-sprite table, specialFaces maps special card kinds to sprites, and freeHorseShoeFaces is
 * an ordered list. Per-rank sprites come from inspector fields, while most special and horseshoe
 * sprites are resolved through I2 Localization terms, so that art comes from the localization
 * data. Because the tables are static, every reader shares them, they stay null until Awake has
 * run, and a later Awake on another instance replaces them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CardFaces : MonoBehaviour 
{
    #region Spade Cards
    [Header ("Spade Cards")]
    public Sprite SpadeTwo;
    public Sprite SpadeThree;
    public Sprite SpadeFour;
    public Sprite SpadeFive;
    public Sprite SpadeSix;
    public Sprite SpadeSeven;
    public Sprite SpadeEight;
    public Sprite SpadeNine;
    public Sprite SpadeTen;
    public Sprite SpadeJack;
    public Sprite SpadeQueen;
    public Sprite SpadeKing;
    public Sprite SpadeAce;
    #endregion

    #region Heart Cards
    [Header("Heart Cards")]
    public Sprite HeartTwo;
    public Sprite HeartThree;
    public Sprite HeartFour;
    public Sprite HeartFive;
    public Sprite HeartSix;
    public Sprite HeartSeven;
    public Sprite HeartEight;
    public Sprite HeartNine;
    public Sprite HeartTen;
    public Sprite HeartJack;
    public Sprite HeartQueen;
    public Sprite HeartKing;
    public Sprite HeartAce;
    #endregion

    #region Diamond Cards
    [Header("Diamond Cards")]
    public Sprite DiamondTwo;
    public Sprite DiamondThree;
    public Sprite DiamondFour;
    public Sprite DiamondFive;
    public Sprite DiamondSix;
    public Sprite DiamondSeven;
    public Sprite DiamondEight;
    public Sprite DiamondNine;
    public Sprite DiamondTen;
    public Sprite DiamondJack;
    public Sprite DiamondQueen;
    public Sprite DiamondKing;
    public Sprite DiamondAce;
    #endregion

    #region Club Cards
    [Header("Club Cards")]
    public Sprite ClubTwo;
    public Sprite ClubThree;
    public Sprite ClubFour;
    public Sprite ClubFive;
    public Sprite ClubSix;
    public Sprite ClubSeven;
    public Sprite ClubEight;
    public Sprite ClubNine;
    public Sprite ClubTen;
    public Sprite ClubJack;
    public Sprite ClubQueen;
    public Sprite ClubKing;
    public Sprite ClubAce;
    #endregion

    #region Powerup Cards
    [Header("Powerup Cards")]
    public Sprite PowerupTwo;
    public Sprite PowerupThree;
    public Sprite PowerupFour;
    public Sprite PowerupFive;
    public Sprite PowerupSix;
    public Sprite PowerupSeven;
    public Sprite PowerupEight;
    public Sprite PowerupNine;
    #endregion

    #region Special Cards
    [Header ("Special Cards")]
    public Sprite WildCard;
    #endregion

    #region Coin Cards
    /// <summary>
    /// This region has no Header attribute, so in the inspector these fields appear after WildCard
    /// under the Special Cards heading.
    /// </summary>
    public Sprite Special_Coins_Two;
    public Sprite Special_Coins_Three;
    public Sprite Special_Coins_Four;
    public Sprite Special_Coins_Five;
    public Sprite Special_Coins_Six;
    public Sprite Special_Coins_Seven;
    public Sprite Special_Coins_Eight;
    public Sprite Special_Coins_Nine;
    public Sprite Special_Coins_Ten;
    public Sprite Special_Coins_Jack;
    public Sprite Special_Coins_Queen;
    public Sprite Special_Coins_King;
    public Sprite Special_Coins_Ace;

    #endregion

    /// <summary>
    /// Outer key is the suit number set in Awake: 1 spades, 2 hearts, 3 diamonds, 4 clubs, 5 coin
    /// cards, 6 powerup cards. Inner key is rank: 2 to 10 as numbers, 11 jack, 12 queen, 13 king,
    /// 14 ace, and 0 for the wild card. For example faces[2][12] is HeartQueen. Rank 1 is never
    /// added and powerup tables stop at 9, so the indexer throws KeyNotFoundException for those
    /// keys.
    /// </summary>
    public static Dictionary<int, Dictionary<int, Sprite>> faces;
    /// <summary>
    /// Filled only for Bomb, ExtraCards, FreeWildCard, StockWildCard, Reveal, Shake, StreakDoubler
    /// and Sprint; indexing any other kind, such as Standard or Coins, throws KeyNotFoundException.
    /// </summary>
    public static Dictionary<CardType.Type, Sprite> specialFaces;
    /// <summary>
    /// Eight sprites in term order from Horseshoe2 to Horseshoe9, so index i holds the term ending
    /// in i + 2; index 3 holds the Horseshoe5 sprite, and valid indices are 0 to 7.
    /// </summary>
    public static List<Sprite> freeHorseShoeFaces;

    void Awake ()
    {
        // Each rank table is a new Dictionary, so Add cannot collide with a key left from an
        // earlier Awake.
        Dictionary<int, Sprite> spadeFaces = new Dictionary<int, Sprite>();
        Dictionary<int, Sprite> heartFaces = new Dictionary<int, Sprite>();
        Dictionary<int, Sprite> diamondFaces = new Dictionary<int, Sprite>();
        Dictionary<int, Sprite> clubFaces = new Dictionary<int, Sprite>();
        Dictionary<int, Sprite> coinCardFaces = new Dictionary<int, Sprite>();
        Dictionary<int, Sprite> powerupCardFaces = new Dictionary<int, Sprite>();

        // Key 0 in every table, coin and powerup included, points at the same WildCard sprite, so
        // a wild card shows one face whatever suit number it carries.
        spadeFaces.Add (0, WildCard);
        spadeFaces.Add (2, SpadeTwo);
        spadeFaces.Add (3, SpadeThree);
        spadeFaces.Add (4, SpadeFour);
        spadeFaces.Add (5, SpadeFive);
        spadeFaces.Add (6, SpadeSix);
        spadeFaces.Add (7, SpadeSeven);
        spadeFaces.Add (8, SpadeEight);
        spadeFaces.Add (9, SpadeNine);
        spadeFaces.Add (10, SpadeTen);
        spadeFaces.Add (11, SpadeJack);
        spadeFaces.Add (12, SpadeQueen);
        spadeFaces.Add (13, SpadeKing);
        spadeFaces.Add (14, SpadeAce);

        heartFaces.Add(0, WildCard);
        heartFaces.Add (2, HeartTwo);
        heartFaces.Add (3, HeartThree);
        heartFaces.Add (4, HeartFour);
        heartFaces.Add (5, HeartFive);
        heartFaces.Add (6, HeartSix);
        heartFaces.Add (7, HeartSeven);
        heartFaces.Add (8, HeartEight);
        heartFaces.Add (9, HeartNine);
        heartFaces.Add (10, HeartTen);
        heartFaces.Add (11, HeartJack);
        heartFaces.Add (12, HeartQueen);
        heartFaces.Add (13, HeartKing);
        heartFaces.Add (14, HeartAce);

        diamondFaces.Add(0, WildCard);
        diamondFaces.Add (2, DiamondTwo);
        diamondFaces.Add (3, DiamondThree);
        diamondFaces.Add (4, DiamondFour);
        diamondFaces.Add (5, DiamondFive);
        diamondFaces.Add (6, DiamondSix);
        diamondFaces.Add (7, DiamondSeven);
        diamondFaces.Add (8, DiamondEight);
        diamondFaces.Add (9, DiamondNine);
        diamondFaces.Add (10, DiamondTen);
        diamondFaces.Add (11, DiamondJack);
        diamondFaces.Add (12, DiamondQueen);
        diamondFaces.Add (13, DiamondKing);
        diamondFaces.Add (14, DiamondAce);

        clubFaces.Add(0, WildCard);
        clubFaces.Add (2, ClubTwo);
        clubFaces.Add (3, ClubThree);
        clubFaces.Add (4, ClubFour);
        clubFaces.Add (5, ClubFive);
        clubFaces.Add (6, ClubSix);
        clubFaces.Add (7, ClubSeven);
        clubFaces.Add (8, ClubEight);
        clubFaces.Add (9, ClubNine);
        clubFaces.Add (10, ClubTen);
        clubFaces.Add (11, ClubJack);
        clubFaces.Add (12, ClubQueen);
        clubFaces.Add (13, ClubKing);
        clubFaces.Add (14, ClubAce);

        coinCardFaces.Add(0, WildCard);
        coinCardFaces.Add(2, Special_Coins_Two);
        coinCardFaces.Add(3, Special_Coins_Three);
        coinCardFaces.Add(4, Special_Coins_Four);
        coinCardFaces.Add(5, Special_Coins_Five);
        coinCardFaces.Add(6, Special_Coins_Six);
        coinCardFaces.Add(7, Special_Coins_Seven);
        coinCardFaces.Add(8, Special_Coins_Eight);
        coinCardFaces.Add(9, Special_Coins_Nine);
        coinCardFaces.Add(10, Special_Coins_Ten);
        coinCardFaces.Add(11, Special_Coins_Jack);
        coinCardFaces.Add(12, Special_Coins_Queen);
        coinCardFaces.Add(13, Special_Coins_King);
        coinCardFaces.Add(14, Special_Coins_Ace);

        // Powerup cards only have ranks 2 to 9 plus the wild card at 0; a powerup lookup for ranks
        // 10 to 14 fails.
        powerupCardFaces.Add(0, WildCard);
        powerupCardFaces.Add(2, PowerupTwo);
        powerupCardFaces.Add(3, PowerupThree);
        powerupCardFaces.Add(4, PowerupFour);
        powerupCardFaces.Add(5, PowerupFive);
        powerupCardFaces.Add(6, PowerupSix);
        powerupCardFaces.Add(7, PowerupSeven);
        powerupCardFaces.Add(8, PowerupEight);
        powerupCardFaces.Add(9, PowerupNine);

        // A fresh outer dictionary replaces any earlier one, so tables from a previous Awake are
        // dropped rather than merged.
        faces = new Dictionary<int, Dictionary<int, Sprite>>();
        faces.Add(1, spadeFaces);
        faces.Add(2, heartFaces);
        faces.Add(3, diamondFaces);
        faces.Add(4, clubFaces);
        faces.Add(5, coinCardFaces);
        faces.Add(6, powerupCardFaces);

        specialFaces = new Dictionary<CardType.Type, Sprite>();
        // The sprite is resolved through I2 Localization from the term string instead of an
        // inspector field. It is resolved only once, here; a later language change does not update
        // these stored references unless Awake runs again.
        specialFaces.Add(CardType.Type.Bomb, I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardBomb")));
        specialFaces.Add(CardType.Type.ExtraCards, I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardExtraCards")));
		specialFaces.Add(CardType.Type.FreeWildCard, I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardFreeWildCard")));
        // StockWildCard reuses the inspector WildCard sprite, the same one stored at rank 0,
        // instead of a localized sprite.
        specialFaces.Add(CardType.Type.StockWildCard, WildCard);
        specialFaces.Add(CardType.Type.Reveal, I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardReveal")));
        specialFaces.Add(CardType.Type.Shake, I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardShake")));
        specialFaces.Add(CardType.Type.StreakDoubler, I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardStreakDoubler")));
        // Sprint is looked up with the FreeSprintCard term.
        specialFaces.Add(CardType.Type.Sprint, I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardFreeSprintCard")));


        // Built by Add in a fixed order, so list position alone tells which horseshoe term each
        // sprite came from.
        freeHorseShoeFaces = new List<Sprite>();
        freeHorseShoeFaces.Add (I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardHorseshoe2")));
        freeHorseShoeFaces.Add (I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardHorseshoe3")));
        freeHorseShoeFaces.Add (I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardHorseshoe4")));
        freeHorseShoeFaces.Add (I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardHorseshoe5")));
        freeHorseShoeFaces.Add (I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardHorseshoe6")));
        freeHorseShoeFaces.Add (I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardHorseshoe7")));
        freeHorseShoeFaces.Add (I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardHorseshoe8")));
        freeHorseShoeFaces.Add (I2.Loc.LocalizationManager.GetTranslatedObject<Sprite>(I2.Loc.LocalizationManager.GetTranslation("gameplay_image_cardHorseshoe9")));
    }
}
