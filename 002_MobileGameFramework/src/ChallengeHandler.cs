/*
 * Holds the fixed table of challenges keyed by id with the trophy reward for finishing each, and
 * routes gameplay events to whichever challenge is selected. After construction, SetUI and
 * SetGameCore must be called before SelectChallenge, NoChallenge or ChallengeFinished, since those
 * use the UI and game core without checks. Game code reports events through the forwarding
 * methods, which do nothing while no challenge is selected. Finished state is kept in UserData,
 * and the trophy total summed from it decides how many modules are unlocked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChallengeHandler {

    /// <summary>
    /// Shared by all handlers through the class; being neither const nor readonly, its value of
    /// 100000 can be reassigned at runtime.
    /// </summary>
    public static int bonusIDOffset = 100000;



	/// <summary>
	/// Set by the constructor, so it always points at the most recently created handler.
	/// SelectChallenge and GetTrophyQuantity read finished state through it rather than through
	/// this, which only makes a difference if more than one handler exists.
	/// </summary>
	public static ChallengeHandler instance;

    /// <summary>
    /// The kind of goal a Challenge reports through its challengeType field; this class only
    /// declares it.
    /// </summary>
    public enum ChallengeType
    {
        Quantity,
        Time,
        QuantityAndTime,
        Binary
    }


	/// <summary>
	/// Field initializers run before this body, so every construction builds all 522 challenge
	/// objects and the threshold list anew before registering the handler as instance.
	/// </summary>
	public ChallengeHandler() {
		// Any earlier handler is simply replaced; its UI and game core references are not carried
		// over to the new one.
		instance = this;
    }

    /// <summary>
    /// Null means no challenge is active. The private setter means only SelectChallenge and
    /// NoChallenge change it, and each forwarding method below checks it before calling through.
    /// </summary>
    public Challenge currentChallenge { get; private set; }


    /// <summary>
    /// Assigned only by SetUI. No method here checks it for null, so SelectChallenge, NoChallenge,
    /// ChallengeFinished, ChallengeFailed, UpdateUI and StartTimer throw NullReferenceException if
    /// SetUI was not called first.
    /// </summary>
    ChallengeUI challengeUI;

    /// <summary>
    /// Id of the last challenge passed to SelectChallenge, 0 before any selection;
    /// ChallengeFinished saves completion under this id. NoChallenge leaves it unchanged.
    /// </summary>
    int currentChallangeID;


    /// <summary>
    /// Assigned only by SetGameCore and used only in ChallengeFinished to notify the game core.
    /// </summary>
    GameCore gameCore;


	/// <summary>
	/// Trophy thresholds, 36 entries in ascending order from 10 to 2820. Entry n - 1 is the total
	/// needed for module n, so GetRequiredTrophysForID(1) is 10 and GetRequiredTrophysForID(36) is
	/// 2820. GetMaxUnlockedModuleID counts entries at or below the player's total, and only the
	/// ascending order makes that count match the highest unlocked module, so new thresholds must
	/// keep the list sorted. The rewards in the challenge table add up to 8940, so the last
	/// threshold is reached well before every challenge is finished.
	/// </summary>
	List<int> requiredTrophys = new List<int>() {
		10, 20, 30, 40, 60, 90, 120, 150, 180, 220, 260, 300,360,420,480,
		560, 640, 720, 820, 920, 1020, 1140, 1260, 1380, 1480, 1580, 1680, 1820, 1960, 2100, 2220, 2340, 2460, 2580, 2700, 2820
	};


	/// <summary>
	/// Every challenge by id, 1 to 522 with no gaps, each owning one challenge object built when
	/// the handler is constructed; SelectChallenge reuses that object each time its id is chosen,
	/// so any state it keeps carries over unless its Init clears it. Ids 1 to 30 use 30 different
	/// kinds; from 31 on, blocks of 30 repeat them with the first two swapped, the final block
	/// stopping at 522. Targets change little, such as RemoveCards going from 8 to 10 at id 91.
	/// Rewards rise from 1 to 20 and are 20 for every id from 127.
	/// </summary>
	Dictionary<int, ChallengeData> challenges = new Dictionary<int, ChallengeData>() {
		{1, new ChallengeData(new ChallengeFinishRaceTime(60), 1) },
		{2, new ChallengeData(new ChallengeRemoveCards(8), 1) },
		{3, new ChallengeData(new ChallengeCardsAscending(5), 1) },

		{4, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 1) },
		{5, new ChallengeData(new ChallengeCardsDescending(5), 1) },
		{6, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 1) },

		{7, new ChallengeData(new ChallengeCardsAlternatingColors(5), 1) },
		{8, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 1) },
		{9, new ChallengeData(new ChallengeCardsSameColor(5), 1) },

		{10, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 2) },
		{11, new ChallengeData(new ChallengeCardsDiamonds(4), 2) },
		{12, new ChallengeData(new ChallengeCardsSameSuit(4), 2) },

		{13, new ChallengeData(new ChallengeCardsClubs(4), 2) },
		{14, new ChallengeData(new ChallengeNeverMissACard(), 2) },
		{15, new ChallengeData(new ChallengeCardsFaces(5), 2) },

		{16, new ChallengeData(new ChallengeCardsHearts(4), 3) },
		{17, new ChallengeData(new ChallengeNeverTapWrongCard(), 3) },
		{18, new ChallengeData(new ChallengeCardsWithoutFace(8), 3) },

		{19, new ChallengeData(new ChallengeRemoveAllCards(), 3) },
		{20, new ChallengeData(new ChallengeCardsSpades(4), 3) },
		{21, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 3) },

		{22, new ChallengeData(new ChallengeStreakMultipleTimes(3), 3) },
		{23, new ChallengeData(new ChallengeCardsNoSpades(6), 3) },
		{24, new ChallengeData(new ChallengeAcesWithinStreak(2), 3) },

		{25, new ChallengeData(new ChallengeCardsNoHearts(6), 3) },
		{26, new ChallengeData(new ChallengeStreakInTime(6, 30), 3) },
		{27, new ChallengeData(new ChallengeCardsNoClubs(6), 3) },

		{28, new ChallengeData(new ChallengeSameValueInStreak(3), 3) },
		{29, new ChallengeData(new ChallengeCardsNoDiamonds(6), 3) },
		{30, new ChallengeData(new ChallengeStreakBonusWithJockey(3), 3) },

		{31, new ChallengeData(new ChallengeRemoveCards(8), 4) },
		{32, new ChallengeData(new ChallengeFinishRaceTime(60), 4) },
		{33, new ChallengeData(new ChallengeCardsAscending(5), 4) },

		{34, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 4) },
		{35, new ChallengeData(new ChallengeCardsDescending(5), 4) },
		{36, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 4) },

		{37, new ChallengeData(new ChallengeCardsAlternatingColors(5), 4) },
		{38, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 4) },
		{39, new ChallengeData(new ChallengeCardsSameColor(5), 4) },

		{40, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 4) },
		{41, new ChallengeData(new ChallengeCardsDiamonds(4), 4) },
		{42, new ChallengeData(new ChallengeCardsSameSuit(4), 4) },

		{43, new ChallengeData(new ChallengeCardsClubs(4), 5) },
		{44, new ChallengeData(new ChallengeNeverMissACard(), 5) },
		{45, new ChallengeData(new ChallengeCardsFaces(5), 5) },

		{46, new ChallengeData(new ChallengeCardsHearts(4), 5) },
		{47, new ChallengeData(new ChallengeNeverTapWrongCard(), 5) },
		{48, new ChallengeData(new ChallengeCardsWithoutFace(8), 5) },

		{49, new ChallengeData(new ChallengeRemoveAllCards(), 6) },
		{50, new ChallengeData(new ChallengeCardsSpades(4), 6) },
		{51, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 6) },

		{52, new ChallengeData(new ChallengeStreakMultipleTimes(3), 6) },
		{53, new ChallengeData(new ChallengeCardsNoSpades(6), 6) },
		{54, new ChallengeData(new ChallengeAcesWithinStreak(2), 6) },

		{55, new ChallengeData(new ChallengeCardsNoHearts(6), 6) },
		{56, new ChallengeData(new ChallengeStreakInTime(6, 30), 6) },
		{57, new ChallengeData(new ChallengeCardsNoClubs(6), 6) },

		{58, new ChallengeData(new ChallengeSameValueInStreak(3), 6) },
		{59, new ChallengeData(new ChallengeCardsNoDiamonds(6), 6) },
		{60, new ChallengeData(new ChallengeStreakBonusWithJockey(3), 6) },

		{61, new ChallengeData(new ChallengeRemoveCards(8), 6) },
		{62, new ChallengeData(new ChallengeFinishRaceTime(60), 6) },
		{63, new ChallengeData(new ChallengeCardsAscending(5), 6) },

		{64, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 7) },
		{65, new ChallengeData(new ChallengeCardsDescending(5), 7) },
		{66, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 7) },

		{67, new ChallengeData(new ChallengeCardsAlternatingColors(5), 7) },
		{68, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 7) },
		{69, new ChallengeData(new ChallengeCardsSameColor(5), 7) },

		{70, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 8) },
		{71, new ChallengeData(new ChallengeCardsDiamonds(4), 8) },
		{72, new ChallengeData(new ChallengeCardsSameSuit(4), 8) },

		{73, new ChallengeData(new ChallengeCardsClubs(4), 9) },
		{74, new ChallengeData(new ChallengeNeverMissACard(), 9) },
		{75, new ChallengeData(new ChallengeCardsFaces(5), 9) },

		{76, new ChallengeData(new ChallengeCardsHearts(4), 9) },
		{77, new ChallengeData(new ChallengeNeverTapWrongCard(), 9) },
		{78, new ChallengeData(new ChallengeCardsWithoutFace(8), 9) },

		{79, new ChallengeData(new ChallengeRemoveAllCards(), 10) },
		{80, new ChallengeData(new ChallengeCardsSpades(4), 10) },
		{81, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 10) },

		{82, new ChallengeData(new ChallengeStreakMultipleTimes(3), 10) },
		{83, new ChallengeData(new ChallengeCardsNoSpades(6), 10) },
		{84, new ChallengeData(new ChallengeAcesWithinStreak(2), 10) },

		{85, new ChallengeData(new ChallengeCardsNoHearts(6), 11) },
		{86, new ChallengeData(new ChallengeStreakInTime(6, 30), 11) },
		{87, new ChallengeData(new ChallengeCardsNoClubs(6), 11) },

		{88, new ChallengeData(new ChallengeSameValueInStreak(3), 11) },
		{89, new ChallengeData(new ChallengeCardsNoDiamonds(6), 11) },
		{90, new ChallengeData(new ChallengeStreakBonusWithJockey(3), 11) },

		{91, new ChallengeData(new ChallengeRemoveCards(10), 12) },
		{92, new ChallengeData(new ChallengeFinishRaceTime(60), 12) },
		{93, new ChallengeData(new ChallengeCardsAscending(5), 12) },

		{94, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 12) },
		{95, new ChallengeData(new ChallengeCardsDescending(5), 12) },
		{96, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 12) },

		{97, new ChallengeData(new ChallengeCardsAlternatingColors(5), 12) },
		{98, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 12) },
		{99, new ChallengeData(new ChallengeCardsSameColor(5), 12) },

		{100, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 14) },
		{101, new ChallengeData(new ChallengeCardsDiamonds(4), 14) },
		{102, new ChallengeData(new ChallengeCardsSameSuit(4), 14) },

		{103, new ChallengeData(new ChallengeCardsClubs(4), 14) },
		{104, new ChallengeData(new ChallengeNeverMissACard(), 14) },
		{105, new ChallengeData(new ChallengeCardsFaces(5), 14) },

		{106, new ChallengeData(new ChallengeCardsHearts(4), 16) },
		{107, new ChallengeData(new ChallengeNeverTapWrongCard(), 16) },
		{108, new ChallengeData(new ChallengeCardsWithoutFace(8), 16) },

		{109, new ChallengeData(new ChallengeRemoveAllCards(), 16) },
		{110, new ChallengeData(new ChallengeCardsSpades(4), 16) },
		{111, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 16) },

		{112, new ChallengeData(new ChallengeStreakMultipleTimes(3), 16) },
		{113, new ChallengeData(new ChallengeCardsNoSpades(6), 16) },
		{114, new ChallengeData(new ChallengeAcesWithinStreak(2), 16) },

		{115, new ChallengeData(new ChallengeCardsNoHearts(6), 16) },
		{116, new ChallengeData(new ChallengeStreakInTime(6, 30), 16) },
		{117, new ChallengeData(new ChallengeCardsNoClubs(6), 16) },

		{118, new ChallengeData(new ChallengeSameValueInStreak(3), 16) },
		{119, new ChallengeData(new ChallengeCardsNoDiamonds(6), 16) },
		{120, new ChallengeData(new ChallengeStreakBonusWithJockey(4), 16) },

		{121, new ChallengeData(new ChallengeRemoveCards(10), 18) },
		{122, new ChallengeData(new ChallengeFinishRaceTime(60), 18) },
		{123, new ChallengeData(new ChallengeCardsAscending(5), 18) },

		{124, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 18) },
		{125, new ChallengeData(new ChallengeCardsDescending(5), 18) },
		{126, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 18) },

		{127, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{128, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{129, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{130, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{131, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{132, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{133, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{134, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{135, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{136, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{137, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{138, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{139, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{140, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{141, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{142, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{143, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{144, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{145, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{146, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{147, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{148, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{149, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{150, new ChallengeData(new ChallengeStreakBonusWithJockey(4), 20) },

		{151, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{152, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{153, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{154, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{155, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{156, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{157, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{158, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{159, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{160, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{161, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{162, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{163, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{164, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{165, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{166, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{167, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{168, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{169, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{170, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{171, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{172, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{173, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{174, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{175, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{176, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{177, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{178, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{179, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{180, new ChallengeData(new ChallengeStreakBonusWithJockey(4), 20) },

		{181, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{182, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{183, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{184, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{185, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{186, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{187, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{188, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{189, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{190, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{191, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{192, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{193, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{194, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{195, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{196, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{197, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{198, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{199, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{200, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{201, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{202, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{203, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{204, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{205, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{206, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{207, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{208, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{209, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{210, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{211, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{212, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{213, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{214, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{215, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{216, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{217, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{218, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{219, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{220, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{221, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{222, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{223, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{224, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{225, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{226, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{227, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{228, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{229, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{230, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{231, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{232, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{233, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{234, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{235, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{236, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{237, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{238, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{239, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{240, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{241, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{242, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{243, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{244, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{245, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{246, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{247, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{248, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{249, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{250, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{251, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{252, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{253, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{254, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{255, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{256, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{257, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{258, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{259, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{260, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{261, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{262, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{263, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{264, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{265, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{266, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{267, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{268, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{269, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{270, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{271, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{272, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{273, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{274, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{275, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{276, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{277, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{278, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{279, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{280, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{281, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{282, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{283, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{284, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{285, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{286, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{287, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{288, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{289, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{290, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{291, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{292, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{293, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{294, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{295, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{296, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{297, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{298, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{299, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{300, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{301, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{302, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{303, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{304, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{305, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{306, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{307, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{308, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{309, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{310, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{311, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{312, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{313, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{314, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{315, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{316, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{317, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{318, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{319, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{320, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{321, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{322, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{323, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{324, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{325, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{326, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{327, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{328, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{329, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{330, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{331, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{332, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{333, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{334, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{335, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{336, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{337, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{338, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{339, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{340, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{341, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{342, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{343, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{344, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{345, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{346, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{347, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{348, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{349, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{350, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{351, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{352, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{353, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{354, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{355, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{356, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{357, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{358, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{359, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{360, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{361, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{362, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{363, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{364, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{365, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{366, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{367, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{368, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{369, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{370, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{371, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{372, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{373, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{374, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{375, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{376, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{377, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{378, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{379, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{380, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{381, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{382, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{383, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{384, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{385, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{386, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{387, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{388, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{389, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{390, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{391, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{392, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{393, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{394, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{395, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{396, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{397, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{398, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{399, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{400, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{401, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{402, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{403, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{404, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{405, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{406, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{407, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{408, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{409, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{410, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{411, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{412, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{413, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{414, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{415, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{416, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{417, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{418, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{419, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{420, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{421, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{422, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{423, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{424, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{425, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{426, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{427, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{428, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{429, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{430, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{431, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{432, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{433, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{434, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{435, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{436, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{437, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{438, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{439, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{440, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{441, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{442, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{443, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{444, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{445, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{446, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{447, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{448, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{449, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{450, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{451, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{452, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{453, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{454, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{455, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{456, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{457, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{458, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{459, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{460, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{461, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{462, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{463, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{464, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{465, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{466, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{467, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{468, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{469, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{470, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{471, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{472, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{473, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{474, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{475, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{476, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{477, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{478, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{479, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{480, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{481, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{482, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{483, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{484, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{485, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{486, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{487, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{488, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{489, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{490, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{491, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{492, new ChallengeData(new ChallengeCardsSameSuit(4), 20) },
		{493, new ChallengeData(new ChallengeCardsClubs(4), 20) },
		{494, new ChallengeData(new ChallengeNeverMissACard(), 20) },
		{495, new ChallengeData(new ChallengeCardsFaces(5), 20) },
		{496, new ChallengeData(new ChallengeCardsHearts(4), 20) },
		{497, new ChallengeData(new ChallengeNeverTapWrongCard(), 20) },
		{498, new ChallengeData(new ChallengeCardsWithoutFace(8), 20) },
		{499, new ChallengeData(new ChallengeRemoveAllCards(), 20) },
		{500, new ChallengeData(new ChallengeCardsSpades(4), 20) },
		{501, new ChallengeData(new ChallengeRemoveCardsAfterDealing(6), 20) },
		{502, new ChallengeData(new ChallengeStreakMultipleTimes(3), 20) },
		{503, new ChallengeData(new ChallengeCardsNoSpades(6), 20) },
		{504, new ChallengeData(new ChallengeAcesWithinStreak(2), 20) },
		{505, new ChallengeData(new ChallengeCardsNoHearts(6), 20) },
		{506, new ChallengeData(new ChallengeStreakInTime(6, 30), 20) },
		{507, new ChallengeData(new ChallengeCardsNoClubs(6), 20) },
		{508, new ChallengeData(new ChallengeSameValueInStreak(3), 20) },
		{509, new ChallengeData(new ChallengeCardsNoDiamonds(6), 20) },
		{510, new ChallengeData(new ChallengeStreakBonusWithJockey(5), 20) },

		{511, new ChallengeData(new ChallengeRemoveCards(10), 20) },
		{512, new ChallengeData(new ChallengeFinishRaceTime(60), 20) },
		{513, new ChallengeData(new ChallengeCardsAscending(5), 20) },
		{514, new ChallengeData(new ChallengeRemoveCardsInSeconds(10, 30), 20) },
		{515, new ChallengeData(new ChallengeCardsDescending(5), 20) },
		{516, new ChallengeData(new ChallengeBlackCardsInSeconds(7, 30), 20) },
		{517, new ChallengeData(new ChallengeCardsAlternatingColors(5), 20) },
		{518, new ChallengeData(new ChallengeRedCardsInSeconds(7, 30), 20) },
		{519, new ChallengeData(new ChallengeCardsSameColor(5), 20) },
		{520, new ChallengeData(new ChallengeFaceCardsInSeconds(5, 30), 20) },
		{521, new ChallengeData(new ChallengeCardsDiamonds(4), 20) },
		{522, new ChallengeData(new ChallengeCardsSameSuit(4), 20) }
	}
	;



	/// <summary>
	/// Must run before any method that touches the UI; the handler keeps this reference and never
	/// clears it.
	/// </summary>
	public void SetUI(ChallengeUI challengeUI) {
        this.challengeUI = challengeUI;
    }

    /// <summary>
    /// Must run before ChallengeFinished, which calls gameCore.ChallengeCompleted.
    /// </summary>
    public void SetGameCore(GameCore gameCore) {
        // Stored as is with no null check, so passing null here only fails later inside
        // ChallengeFinished.
        this.gameCore = gameCore;
    }

    /// <summary>
    /// Clearing currentChallenge turns every forwarding method into a no-op and makes RaceFinished
    /// return false. Hide is called on the UI, so SetUI must already have run.
    /// </summary>
    public void NoChallenge() {
        currentChallenge = null;

        challengeUI.Hide();
    }

    /// <summary>
    /// Makes the table entry for id the active challenge, initializes it and shows it. Valid ids
    /// are 1 to 522; the table indexer throws KeyNotFoundException for anything else.
    /// </summary>
    public void SelectChallenge(int id) {

        // The id is stored before the lookup, so a bad id leaves currentChallangeID changed while
        // currentChallenge still holds the previous challenge when the exception escapes.
        currentChallangeID = id;
        // currentChallenge points at the table's own object, the same one GetChallenge returns for
        // this id.
        currentChallenge = challenges[id].challenge;

        // Set before Init so the challenge already has its handler while initializing; it stays
        // set after a later NoChallenge.
        currentChallenge.challengeHandler = this;

        

        // The finished flag comes from UserData through the static instance and is read for
        // GameCore.levelID, so the challenge starts out knowing whether that id was already
        // completed.
        currentChallenge.Init(instance.IsChallengeFinished(GameCore.levelID));
        
        // Show runs after Init, so the UI receives the challenge in its initialized state.
        challengeUI.Show(currentChallenge);
    }


    /// <summary>
    /// Sums the reward of every id that UserData reports as finished. For example, if only ids 1,
    /// 10 and 16 are finished, the total is 1 + 2 + 3 = 6; with nothing finished it returns 0.
    /// </summary>
    public int GetTrophyQuantity() {
        int totalTrophies = 0;

        // Iterates the whole table, one UserData lookup per id on every call, so ids outside 1 to
        // 522 never count even if UserData holds them as finished.
        foreach (KeyValuePair<int, ChallengeData> challenge in challenges) {
            if (instance.IsChallengeFinished(challenge.Key)) {
                totalTrophies += challenge.Value.reward;
            }
        }

        return totalTrophies;
    }

    /// <summary>
    /// Returns how many modules the given or saved trophy total unlocks.
    /// </summary>
    public int GetMaxUnlockedModuleID(int trophyQuantity = -1) {
        int totalTrophies = GetTrophyQuantity();
        // -1, the default, means use the saved total; any other value replaces it, though
        // GetTrophyQuantity has already run. A negative argument other than -1 gives 0 below.
        if (trophyQuantity != -1) {
            totalTrophies = trophyQuantity;
        }

        int moduleID = 0;
        // Counts thresholds at or below the total: with 95 trophies, 10, 20, 30, 40, 60 and 90
        // qualify, giving 6; with 9 it is 0, and with 2820 or more it is 36.
        foreach (int trophies in requiredTrophys) {
            if (trophies <= totalTrophies) {
                moduleID++;
            }
        }

        return moduleID;
    }



    /// <summary>
    /// Finished state lives only in UserData; this handler keeps no copy, so a value saved
    /// elsewhere is seen on the next call.
    /// </summary>
    public bool IsChallengeFinished(int id) {

        return UserData.IsChallengeFinished(id);
    }

    /// <summary>
    /// Ids are 1-based into requiredTrophys: id 1 gives 10 and id 7 gives 120. An id of 0 or above
    /// 36 throws ArgumentOutOfRangeException.
    /// </summary>
    public int GetRequiredTrophysForID(int id) {
        return requiredTrophys[id - 1];
    }


    /// <summary>
    /// For known ids this is the same reward GetTrophyQuantity adds once the id is finished.
    /// </summary>
    public int GetRewardAmount(int id) {
        // Unknown ids return 0 instead of throwing, unlike GetChallenge and SelectChallenge; id 10
        // gives 2 and id 127 gives 20.
        if (!challenges.ContainsKey(id)) {
            return 0;
        }

        return challenges[id].reward;
    }


	/// <summary>
	/// Returns the object stored in the table, not a copy, so changes made through it are seen when
	/// SelectChallenge later picks the same id; unknown ids throw KeyNotFoundException.
	/// </summary>
	public Challenge GetChallenge(int id) {
		return challenges[id].challenge;
	}



	/// <summary>
	/// Records completion of the selected challenge once and passes it on to the UI, the level
	/// selection screen, the game core and analytics.
	/// </summary>
	public void ChallengeFinished() {

        // Guards against repeat reports: once UserData has this id as finished, every later call
        // returns here, so the UI update, animation flag and analytics fire at most once per id.
        // It also returns at once for an id that was already finished before this race.
        if (IsChallengeFinished(currentChallangeID)) {

            return;
        }
        

        // The UI is updated before anything is saved; if SetUI was never called this throws and
        // the completion is not stored.
        challengeUI.ChallengeFinished();

        // Saving here is what makes the guard above return early on future calls.
        UserData.ChallengeFinished(currentChallangeID);

        
        // A static flag read by LevelSelection; it holds the level id, not the challenge id.
        LevelSelection.showChallengeCompletedAnimation = GameCore.levelID;

        // Called after saving, so if gameCore is null the exception comes after the completion is
        // already stored and the analytics below are skipped.
        gameCore.ChallengeCompleted();



        // The same completion is reported three ways: a console line, a GameAnalytics design event
        // naming the level, and an Adjust event sent through MGF.analytics.
        Debug.Log("TRACK: Challenge Completed " + GameCore.levelID);
        GameAnalyticsSDK.GameAnalytics.NewDesignEvent("V2.0: Challenge Completed " + GameCore.levelID);

        // The Adjust event is a shared constant, so unlike the two lines above it carries no level
        // id.
        MGF.analytics.TrackEvent(MobileGameFramework.Analytics.AnalyticsHandlerAdjust.CHALLENGES_COMPLETED);

	}


    /// <summary>
    /// Only the UI is told; nothing is saved and currentChallenge stays selected.
    /// </summary>
    public void ChallengeFailed() {

		challengeUI.ChallengeFailed();
	}


    /// <summary>
    /// Passes straight to the UI without checking currentChallenge, so it needs SetUI but not a
    /// selected challenge.
    /// </summary>
    public void UpdateUI() {
        challengeUI.UpdateUI();
    }


    /// <summary>
    /// Passes the DateTime unchanged to the UI; the handler keeps no timing state of its own.
    /// </summary>
    public void StartTimer(DateTime dateTime) {
        challengeUI.StartTimer(dateTime);
    }



    /// <summary>
    /// This and the forwarding methods below share one rule: when no challenge is selected they
    /// return at once, so game code can report events without checking. Each passes the event
    /// straight to the selected challenge.
    /// </summary>
    public void CardMatched(Card card) {
        // Returning early here is what lets NoChallenge switch off challenge tracking without the
        // game code changing its calls.
        if (currentChallenge == null) return;

        currentChallenge.CardMatched(card);
    }

    public void RaceStarted() {
        if (currentChallenge == null) return;

        currentChallenge.RaceStarted();
    }

    /// <summary>
    /// The only forwarder with a result: false when no challenge is selected, otherwise whatever
    /// the challenge returns, which the base class defaults to false.
    /// </summary>
    public bool RaceFinished() {
        if (currentChallenge == null) return false;

        return currentChallenge.RaceFinished();
    }

    public void CardMissed() {
        if (currentChallenge == null) return;

        currentChallenge.CardMissed();
    }

    public void WrongCardSelected() {
        if (currentChallenge == null) return;

        currentChallenge.WrongCardSelected();
    }


    public void AllCardsRemoved() {
        if (currentChallenge == null) return;

        currentChallenge.AllCardsRemoved();
    }


    /// <summary>
    /// streakNum is passed unchanged; no range check happens here.
    /// </summary>
    public void SetCurrentStreakNum(int streakNum) {
        if (currentChallenge == null) return;

        currentChallenge.SetCurrentStreakNum(streakNum);
    }

    public void DrawCard() {
        if (currentChallenge == null) return;

        currentChallenge.DrawCard();
    }


    /// <summary>
    /// The name matches the hook in Challenge, so renaming it means changing both classes together.
    /// </summary>
    public void GotBronceMedal() {
        if (currentChallenge == null) return;

        currentChallenge.GotBronceMedal();
    }






    /// <summary>
    /// Counts finished ids, unlike GetTrophyQuantity, which weights them by reward: with ids 1, 10
    /// and 16 finished this returns 3 while GetTrophyQuantity returns 6.
    /// </summary>
    public int GetAmountOfFinishedChallenges() {
        int count = 0;

        // Uses this handler's IsChallengeFinished directly, while GetTrophyQuantity goes through
        // instance; with a single handler both read the same UserData.
        foreach (KeyValuePair<int, ChallengeData> challenge in challenges) {
            if (IsChallengeFinished(challenge.Key)) {
                count++;
            }
        }

        return count;
    }

    // resets finished state of all challenges
    public void ResetAllChallenges() {

        // Clears two stores of finished state: first the PlayerPrefs keys for every id in the
        // table, then UserData's own record. currentChallenge and the UI are left as they are.
        foreach (KeyValuePair<int, ChallengeData> challenge in challenges) {
            // The key is PlayerPrefsKeys.ChallengeFinished with the id appended as text, so id 12
            // uses the prefix followed by 12. Only ids 1 to 522 are cleared.
            PlayerPrefs.SetInt(PlayerPrefsKeys.ChallengeFinished + challenge.Key, 0);
        }

        // IsChallengeFinished reads from UserData, so this call is the one the handler's own
        // queries depend on.
        UserData.DebugResetChallenges();
    }


    /// <summary>
    /// Delegates entirely to UserData; nothing held by this handler, such as currentChallenge, is
    /// touched.
    /// </summary>
    public void CompleteAllChallenges() {

        UserData.DebugCompleteChallenges();
    }





}
