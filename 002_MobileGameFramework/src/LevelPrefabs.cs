/*
 * Gathers level prefabs assigned by hand in the Unity Inspector into two ordered arrays that other
 * code can index by position. The 522 main level fields are grouped under headers as 29 tracks of
 * six stages (qualifier, rounds 1 to 4, final), with three levels per stage. The 36 bonus fields
 * form two tracks of the same shape. Awake copies the field values, in declaration order, into
 * prefabs and bonusPrefabs, and no other member assigns those properties. Any reader must run
 * after this component's Awake, because both arrays are null until then.
 */
using UnityEngine;

/// <summary>
/// As a MonoBehaviour it must be attached to a GameObject for Awake to run. Unity serializes its
/// public GameObject fields, so the references set in the Inspector are saved with whatever scene
/// or prefab holds this component. Its only logic is the array building in Awake, so an unassigned
/// or misassigned field only shows up when some reader indexes the matching array slot.
/// </summary>
public class LevelPrefabs : MonoBehaviour
{

    /// <summary>
    /// A Header attribute only draws a caption above the field right under it in the Inspector and
    /// has no effect at run time. The number in parentheses counts three-level groups across all
    /// tracks: group g holds levels 3g-2 to 3g. For track t and stage r (0 for the qualifier up to
    /// 5 for the final), g = (t-1)*6 + r + 1. Here t=1, r=0 gives g=1, so the group holds levels 1
    /// to 3.
    /// </summary>
    [Header("Track 1: Qualifier (1)")]
    public GameObject level1;
    /// <summary>
    /// level1 to level3 become prefabs indices 0, 1 and 2 in Awake. In general a field named levelN
    /// sits at index N-1, so a reader that counts levels from one has to subtract one before
    /// indexing.
    /// </summary>
    public GameObject level2;
    public GameObject level3;

    /// <summary>
    /// Round 1 of track 1 is group (1-1)*6 + 1 + 1 = 2, so it holds levels 3*2-2 = 4 through 6,
    /// which become indices 3 to 5.
    /// </summary>
    [Header("Track 1: Round 1 (2)")]
    public GameObject level4;
    public GameObject level5;
    public GameObject level6;

    /// <summary>
    /// Inside a track the stages run qualifier, rounds 1 to 4, then final, and Awake keeps that
    /// order. Adding three to an index therefore moves from one stage's level to the same slot of
    /// the next stage in the same track, e.g. index 3 (level4) to index 6 (level7).
    /// </summary>
    [Header("Track 1: Round 2 (3)")]
    public GameObject level7;
    public GameObject level8;
    public GameObject level9;

    [Header("Track 1: Round 3 (4)")]
    public GameObject level10;
    public GameObject level11;
    public GameObject level12;

    [Header("Track 1: Round 4 (5)")]
    public GameObject level13;
    public GameObject level14;
    public GameObject level15;

    /// <summary>
    /// The final closes track 1 with levels 16 to 18 at indices 15 to 17. The next index, 18,
    /// starts track 2, so each track spans 18 consecutive slots and track t begins at index
    /// (t-1)*18.
    /// </summary>
    [Header("Track 1: Final (6)")]
    public GameObject level16;
    public GameObject level17;
    public GameObject level18;

    /// <summary>
    /// Group numbering does not restart per track: track 2's qualifier is group 7 because track 1
    /// used groups 1 to 6. With t=2 and r=0 the formula gives (2-1)*6 + 0 + 1 = 7, which covers
    /// levels 19 to 21.
    /// </summary>
    [Header("Track 2: Qualifier (7)")]
    public GameObject level19;
    public GameObject level20;
    public GameObject level21;

    [Header("Track 2: Round 1 (8)")]
    public GameObject level22;
    /// <summary>
    /// Worked index: level23 is track 2, round 1, second slot, so (2-1)*18 + 1*3 + 1 = 22, which
    /// matches 23 - 1.
    /// </summary>
    public GameObject level23;
    public GameObject level24;

    [Header("Track 2: Round 2 (9)")]
    public GameObject level25;
    public GameObject level26;
    public GameObject level27;

    [Header("Track 2: Round 3 (10)")]
    public GameObject level28;
    public GameObject level29;
    public GameObject level30;

    [Header("Track 2: Round 4 (11)")]
    public GameObject level31;
    public GameObject level32;
    public GameObject level33;

    [Header("Track 2: Final (12)")]
    public GameObject level34;
    public GameObject level35;
    public GameObject level36;

    /// <summary>
    /// Track 3 begins at index 36 with level37. Its qualifier is group (3-1)*6 + 1 = 13, and each
    /// later track likewise starts six groups and 18 indices after the one before it.
    /// </summary>
    [Header("Track 3: Qualifier (13)")]
    public GameObject level37;
    public GameObject level38;
    public GameObject level39;

    [Header("Track 3: Round 1 (14)")]
    public GameObject level40;
    public GameObject level41;
    public GameObject level42;

    [Header("Track 3: Round 2 (15)")]
    public GameObject level43;
    public GameObject level44;
    public GameObject level45;

    [Header("Track 3: Round 3 (16)")]
    public GameObject level46;
    public GameObject level47;
    public GameObject level48;

    [Header("Track 3: Round 4 (17)")]
    public GameObject level49;
    public GameObject level50;
    public GameObject level51;

    [Header("Track 3: Final (18)")]
    public GameObject level52;
    public GameObject level53;
    public GameObject level54;

    /// <summary>
    /// To find a level's group without knowing its track, use (N + 2) / 3 with integer division:
    /// (56 + 2) / 3 = 19, and group 19 covers levels 3*19-2 = 55 through 3*19 = 57.
    /// </summary>
    [Header("Track 4: Qualifier (19)")]
    public GameObject level55;
    public GameObject level56;
    public GameObject level57;

    [Header("Track 4: Round 1 (20)")]
    public GameObject level58;
    public GameObject level59;
    public GameObject level60;

    [Header("Track 4: Round 2 (21)")]
    public GameObject level61;
    public GameObject level62;
    public GameObject level63;

    [Header("Track 4: Round 3 (22)")]
    public GameObject level64;
    public GameObject level65;
    public GameObject level66;

    [Header("Track 4: Round 4 (23)")]
    public GameObject level67;
    public GameObject level68;
    public GameObject level69;

    [Header("Track 4: Final (24)")]
    public GameObject level70;
    public GameObject level71;
    public GameObject level72;

    /// <summary>
    /// Track 5 starts at index (5-1)*18 = 72, which holds level73. Its round 1 header reads 26
    /// because 4*6 + 1 + 1 = 26, giving levels 76 to 78 at indices 75 to 77.
    /// </summary>
    [Header("Track 5: Qualifier (25)")]
    public GameObject level73;
    public GameObject level74;
    public GameObject level75;

    [Header("Track 5: Round 1  (26)")]
    public GameObject level76;
    public GameObject level77;
    public GameObject level78;

    [Header("Track 5: Round 2 (27)")]
    public GameObject level79;
    public GameObject level80;
    public GameObject level81;

    [Header("Track 5: Round 3 (28)")]
    public GameObject level82;
    public GameObject level83;
    public GameObject level84;

    [Header("Track 5: Round 4 (29)")]
    public GameObject level85;
    public GameObject level86;
    public GameObject level87;

    [Header("Track 5: Final (30)")]
    public GameObject level88;
    public GameObject level89;
    public GameObject level90;

    /// <summary>
    /// To go from a group back to its track and stage, use t = (g-1)/6 + 1 and stage = (g-1) % 6.
    /// Group 31 gives 30/6 = 5, so track 6, and 30 % 6 = 0, the qualifier, whose levels 91 to 93
    /// start at index 90.
    /// </summary>
    [Header("Track 6: Qualifier (31)")]
    public GameObject level91;
    public GameObject level92;
    public GameObject level93;

    [Header("Track 6: Round 1 (32)")]
    public GameObject level94;
    public GameObject level95;
    public GameObject level96;

    [Header("Track 6: Round 2 (33)")]
    public GameObject level97;
    public GameObject level98;
    public GameObject level99;

    /// <summary>
    /// From level100 on the names have three digits, but only the number matters. level100 is index
    /// 99; 99 / 18 = 5 remainder 9, so it is in track 6. The stage is 9 / 3 = 3, round 3, and the
    /// slot is 9 % 3 = 0, the first level of that group.
    /// </summary>
    [Header("Track 6: Round 3 (34)")]
    public GameObject level100;
    public GameObject level101;
    public GameObject level102;

    [Header("Track 6: Round 4 (35)")]
    public GameObject level103;
    public GameObject level104;
    public GameObject level105;

    [Header("Track 6: Final (36)")]
    public GameObject level106;
    public GameObject level107;
    public GameObject level108;

    /// <summary>
    /// Track 7 fills indices 108 to 125 (level109 to level126). Its final is the 42nd group overall
    /// and so ends at level 42*3 = 126.
    /// </summary>
    [Header("Track 7: Qualifier (37)")]
    public GameObject level109;
    public GameObject level110;
    public GameObject level111;

    [Header("Track 7: Round 1 (38)")]
    public GameObject level112;
    public GameObject level113;
    public GameObject level114;

    [Header("Track 7: Round 2 (39)")]
    public GameObject level115;
    public GameObject level116;
    public GameObject level117;

    [Header("Track 7: Round 3 (40)")]
    public GameObject level118;
    public GameObject level119;
    public GameObject level120;

    [Header("Track 7: Round 4 (41)")]
    public GameObject level121;
    public GameObject level122;
    public GameObject level123;

    [Header("Track 7: Final (42)")]
    public GameObject level124;
    public GameObject level125;
    public GameObject level126;

    /// <summary>
    /// Track 8 covers indices 126 to 143. Its round 2, group 45, holds level133 to level135 at
    /// indices 132 to 134.
    /// </summary>
    [Header("Track 8: Qualifier (43)")]
    public GameObject level127;
    public GameObject level128;
    public GameObject level129;

    [Header("Track 8: Round 1 (44)")]
    public GameObject level130;
    public GameObject level131;
    public GameObject level132;

    [Header("Track 8: Round 2 (45)")]
    public GameObject level133;
    public GameObject level134;
    public GameObject level135;

    [Header("Track 8: Round 3 (46)")]
    public GameObject level136;
    public GameObject level137;
    public GameObject level138;

    [Header("Track 8: Round 4 (47)")]
    public GameObject level139;
    public GameObject level140;
    public GameObject level141;

    [Header("Track 8: Final (48)")]
    public GameObject level142;
    public GameObject level143;
    public GameObject level144;

    /// <summary>
    /// Track 9 spans level145 to level162. Index check for its round 4 middle level, level158:
    /// (9-1)*18 + 4*3 + 1 = 157.
    /// </summary>
    [Header("Track 9: Qualifier (49)")]
    public GameObject level145;
    public GameObject level146;
    public GameObject level147;

    [Header("Track 9: Round 1 (50)")]
    public GameObject level148;
    public GameObject level149;
    public GameObject level150;

    [Header("Track 9: Round 2 (51)")]
    public GameObject level151;
    public GameObject level152;
    public GameObject level153;

    [Header("Track 9: Round 3 (52)")]
    public GameObject level154;
    public GameObject level155;
    public GameObject level156;

    [Header("Track 9: Round 4 (53)")]
    public GameObject level157;
    public GameObject level158;
    public GameObject level159;

    [Header("Track 9: Final (54)")]
    public GameObject level160;
    public GameObject level161;
    public GameObject level162;

    /// <summary>
    /// Track 10 is group 55 onward; (10-1)*6 + 1 = 55, and its first level is 3*55-2 = 163 at index
    /// 162 = 9*18.
    /// </summary>
    [Header("Track 10: Qualifier (55)")]
    public GameObject level163;
    public GameObject level164;
    public GameObject level165;

    [Header("Track 10: Round 1 (56)")]
    public GameObject level166;
    public GameObject level167;
    public GameObject level168;

    [Header("Track 10: Round 2 (57)")]
    public GameObject level169;
    public GameObject level170;
    public GameObject level171;

    [Header("Track 10: Round 3 (58)")]
    public GameObject level172;
    public GameObject level173;
    public GameObject level174;

    [Header("Track 10: Round 4 (59)")]
    public GameObject level175;
    public GameObject level176;
    public GameObject level177;

    /// <summary>
    /// Reverse mapping for the last group of a track: level180 is index 179. 179 / 18 = 9 remainder
    /// 17, so it is in track 10. The stage is 17 / 3 = 5, the final, and the slot is 17 % 3 = 2,
    /// the third level.
    /// </summary>
    [Header("Track 10: Final (60)")]
    public GameObject level178;
    public GameObject level179;
    public GameObject level180;

    /// <summary>
    /// Track 11 starts at index 180 = 10*18. Every header group here has exactly three fields, and
    /// the formulas depend on that: a group with two or four entries in the Awake list would shift
    /// every later index by one.
    /// </summary>
    [Header("Track 11: Qualifier (61)")]
    public GameObject level181;
    public GameObject level182;
    public GameObject level183;

    [Header("Track 11: Round 1 (62)")]
    public GameObject level184;
    public GameObject level185;
    public GameObject level186;

    [Header("Track 11: Round 2 (63)")]
    public GameObject level187;
    public GameObject level188;
    public GameObject level189;

    [Header("Track 11: Round 3 (64)")]
    public GameObject level190;
    public GameObject level191;
    public GameObject level192;

    [Header("Track 11: Round 4 (65)")]
    public GameObject level193;
    public GameObject level194;
    public GameObject level195;

    [Header("Track 11: Final (66)")]
    public GameObject level196;
    public GameObject level197;
    public GameObject level198;

    /// <summary>
    /// Group from level number: level200 gives (200 + 2) / 3 = 67 in integer division, which is
    /// this track 12 qualifier. Index 199 falls in track 199 / 18 + 1 = 12.
    /// </summary>
    [Header("Track 12: Qualifier (67)")]
    public GameObject level199;
    public GameObject level200;
    public GameObject level201;

    [Header("Track 12: Round 1 (68)")]
    public GameObject level202;
    public GameObject level203;
    public GameObject level204;

    [Header("Track 12: Round 2 (69)")]
    public GameObject level205;
    public GameObject level206;
    public GameObject level207;

    [Header("Track 12: Round 3 (70)")]
    public GameObject level208;
    public GameObject level209;
    public GameObject level210;

    [Header("Track 12: Round 4 (71)")]
    public GameObject level211;
    public GameObject level212;
    public GameObject level213;

    [Header("Track 12: Final (72)")]
    public GameObject level214;
    public GameObject level215;
    public GameObject level216;

    /// <summary>
    /// Track 13 spans indices 216 to 233; its qualifier is group 12*6 + 1 = 73.
    /// </summary>
    [Header("Track 13: Qualifier (73)")]
    public GameObject level217;
    public GameObject level218;
    public GameObject level219;

    [Header("Track 13: Round 1 (74)")]
    public GameObject level220;
    public GameObject level221;
    public GameObject level222;

    [Header("Track 13: Round 2 (75)")]
    public GameObject level223;
    public GameObject level224;
    public GameObject level225;

    [Header("Track 13: Round 3 (76)")]
    public GameObject level226;
    public GameObject level227;
    public GameObject level228;

    [Header("Track 13: Round 4 (77)")]
    public GameObject level229;
    public GameObject level230;
    public GameObject level231;

    [Header("Track 13: Final (78)")]
    public GameObject level232;
    public GameObject level233;
    public GameObject level234;

    /// <summary>
    /// Track 14 starts at index 234 with level235 and ends at index 251 with level252.
    /// </summary>
    [Header("Track 14: Qualifier (79)")]
    public GameObject level235;
    public GameObject level236;
    public GameObject level237;

    [Header("Track 14: Round 1 (80)")]
    public GameObject level238;
    public GameObject level239;
    public GameObject level240;

    [Header("Track 14: Round 2 (81)")]
    public GameObject level241;
    public GameObject level242;
    public GameObject level243;

    [Header("Track 14: Round 3 (82)")]
    public GameObject level244;
    public GameObject level245;
    public GameObject level246;

    [Header("Track 14: Round 4 (83)")]
    public GameObject level247;
    public GameObject level248;
    public GameObject level249;

    [Header("Track 14: Final (84)")]
    public GameObject level250;
    public GameObject level251;
    public GameObject level252;

    /// <summary>
    /// Track 15 qualifier is group 85, covering levels 253 to 255 at indices 252 to 254.
    /// </summary>
    [Header("Track 15: Qualifier (85)")]
    public GameObject level253;
    public GameObject level254;
    public GameObject level255;

    [Header("Track 15: Round 1 (86)")]
    public GameObject level256;
    public GameObject level257;
    public GameObject level258;

    [Header("Track 15: Round 2 (87)")]
    public GameObject level259;
    public GameObject level260;
    public GameObject level261;

    [Header("Track 15: Round 3 (88)")]
    public GameObject level262;
    public GameObject level263;
    public GameObject level264;

    [Header("Track 15: Round 4 (89)")]
    public GameObject level265;
    public GameObject level266;
    public GameObject level267;

    /// <summary>
    /// Once the track 15 final ends, 15*18 = 270 main entries have been declared, so level271 below
    /// sits at index 270.
    /// </summary>
    [Header("Track 15: Final (90)")]
    public GameObject level268;
    public GameObject level269;
    public GameObject level270;

    /// <summary>
    /// Track 16 runs from group 91 to group 96, levels 271 to 288.
    /// </summary>
    [Header("Track 16: Qualifier (91)")]
    public GameObject level271;
    public GameObject level272;
    public GameObject level273;

    [Header("Track 16: Round 1 (92)")]
    public GameObject level274;
    public GameObject level275;
    public GameObject level276;

    [Header("Track 16: Round 2 (93)")]
    public GameObject level277;
    public GameObject level278;
    public GameObject level279;

    [Header("Track 16: Round 3 (94)")]
    public GameObject level280;
    public GameObject level281;
    public GameObject level282;

    [Header("Track 16: Round 4 (95)")]
    public GameObject level283;
    public GameObject level284;
    public GameObject level285;

    [Header("Track 16: Final (96)")]
    public GameObject level286;
    public GameObject level287;
    public GameObject level288;

    /// <summary>
    /// Track 17 starts at index 288 = 16*18.
    /// </summary>
    [Header("Track 17: Qualifier (97)")]
    public GameObject level289;
    public GameObject level290;
    public GameObject level291;

    [Header("Track 17: Round 1 (98)")]
    public GameObject level292;
    public GameObject level293;
    public GameObject level294;

    [Header("Track 17: Round 2 (99)")]
    public GameObject level295;
    public GameObject level296;
    public GameObject level297;

    /// <summary>
    /// Reverse mapping from a header number: group 100 gives (100-1)/6 = 16, so track 17, and
    /// (100-1) % 6 = 3, round 3. Its levels are 3*100-2 = 298 to 300.
    /// </summary>
    [Header("Track 17: Round 3 (100)")]
    public GameObject level298;
    public GameObject level299;
    public GameObject level300;

    [Header("Track 17: Round 4 (101)")]
    public GameObject level301;
    public GameObject level302;
    public GameObject level303;

    [Header("Track 17: Final (102)")]
    public GameObject level304;
    public GameObject level305;
    public GameObject level306;

    /// <summary>
    /// Track 18 covers indices 306 to 323 (level307 to level324).
    /// </summary>
    [Header("Track 18: Qualifier (103)")]
    public GameObject level307;
    public GameObject level308;
    public GameObject level309;

    [Header("Track 18: Round 1 (104)")]
    public GameObject level310;
    public GameObject level311;
    public GameObject level312;

    [Header("Track 18: Round 2 (105)")]
    public GameObject level313;
    public GameObject level314;
    public GameObject level315;

    [Header("Track 18: Round 3 (106)")]
    public GameObject level316;
    public GameObject level317;
    public GameObject level318;

    [Header("Track 18: Round 4 (107)")]
    public GameObject level319;
    public GameObject level320;
    public GameObject level321;

    [Header("Track 18: Final (108)")]
    public GameObject level322;
    public GameObject level323;
    public GameObject level324;

    /// <summary>
    /// Track 19's qualifier is group 18*6 + 1 = 109, so its levels are 325 to 327 at indices 324 to
    /// 326.
    /// </summary>
    [Header("Track 19: Qualifier (109)")]
    public GameObject level325;
    public GameObject level326;
    public GameObject level327;

    [Header("Track 19: Round 1 (110)")]
    public GameObject level328;
    public GameObject level329;
    public GameObject level330;

    [Header("Track 19: Round 2 (111)")]
    public GameObject level331;
    public GameObject level332;
    public GameObject level333;

    [Header("Track 19: Round 3 (112)")]
    public GameObject level334;
    public GameObject level335;
    public GameObject level336;

    [Header("Track 19: Round 4 (113)")]
    public GameObject level337;
    public GameObject level338;
    public GameObject level339;

    [Header("Track 19: Final (114)")]
    public GameObject level340;
    public GameObject level341;
    public GameObject level342;

    /// <summary>
    /// Track 20 qualifier check: (20-1)*6 + 0 + 1 = 115, giving levels 343 to 345. level343 sits at
    /// index 342 = 19*18.
    /// </summary>
    [Header("Track 20: Qualifier (115)")]
    public GameObject level343;
    public GameObject level344;
    public GameObject level345;

    [Header("Track 20: Round 1 (116)")]
    public GameObject level346;
    public GameObject level347;
    public GameObject level348;

    [Header("Track 20: Round 2 (117)")]
    public GameObject level349;
    public GameObject level350;
    public GameObject level351;

    [Header("Track 20: Round 3 (118)")]
    public GameObject level352;
    public GameObject level353;
    public GameObject level354;

    [Header("Track 20: Round 4 (119)")]
    public GameObject level355;
    public GameObject level356;
    public GameObject level357;

    [Header("Track 20: Final (120)")]
    public GameObject level358;
    public GameObject level359;
    public GameObject level360;

    /// <summary>
    /// Track 21 fills indices 360 to 377.
    /// </summary>
    [Header("Track 21: Qualifier (121)")]
    public GameObject level361;
    public GameObject level362;
    public GameObject level363;

    [Header("Track 21: Round 1 (122)")]
    public GameObject level364;
    public GameObject level365;
    public GameObject level366;

    [Header("Track 21: Round 2 (123)")]
    public GameObject level367;
    public GameObject level368;
    public GameObject level369;

    [Header("Track 21: Round 3 (124)")]
    public GameObject level370;
    public GameObject level371;
    public GameObject level372;

    [Header("Track 21: Round 4 (125)")]
    public GameObject level373;
    public GameObject level374;
    public GameObject level375;

    [Header("Track 21: Final (126)")]
    public GameObject level376;
    public GameObject level377;
    public GameObject level378;

    /// <summary>
    /// Track 22 starts with level379 at index 378 = 21*18; its final, group 132, ends at level 396.
    /// </summary>
    [Header("Track 22: Qualifier (127)")]
    public GameObject level379;
    public GameObject level380;
    public GameObject level381;

    [Header("Track 22: Round 1 (128)")]
    public GameObject level382;
    public GameObject level383;
    public GameObject level384;

    [Header("Track 22: Round 2 (129)")]
    public GameObject level385;
    public GameObject level386;
    public GameObject level387;

    [Header("Track 22: Round 3 (130)")]
    public GameObject level388;
    public GameObject level389;
    public GameObject level390;

    [Header("Track 22: Round 4 (131)")]
    public GameObject level391;
    public GameObject level392;
    public GameObject level393;

    [Header("Track 22: Final (132)")]
    public GameObject level394;
    public GameObject level395;
    public GameObject level396;

    /// <summary>
    /// Track 23 covers levels 397 to 414.
    /// </summary>
    [Header("Track 23: Qualifier (133)")]
    public GameObject level397;
    public GameObject level398;
    public GameObject level399;

    [Header("Track 23: Round 1 (134)")]
    public GameObject level400;
    public GameObject level401;
    public GameObject level402;

    [Header("Track 23: Round 2 (135)")]
    public GameObject level403;
    public GameObject level404;
    public GameObject level405;

    [Header("Track 23: Round 3 (136)")]
    public GameObject level406;
    public GameObject level407;
    public GameObject level408;

    [Header("Track 23: Round 4 (137)")]
    public GameObject level409;
    public GameObject level410;
    public GameObject level411;

    [Header("Track 23: Final (138)")]
    public GameObject level412;
    public GameObject level413;
    public GameObject level414;

    /// <summary>
    /// Track 24 qualifier is group 139, levels 415 to 417.
    /// </summary>
    [Header("Track 24: Qualifier (139)")]
    public GameObject level415;
    public GameObject level416;
    public GameObject level417;

    [Header("Track 24: Round 1 (140)")]
    public GameObject level418;
    public GameObject level419;
    public GameObject level420;

    [Header("Track 24: Round 2 (141)")]
    public GameObject level421;
    public GameObject level422;
    public GameObject level423;

    [Header("Track 24: Round 3 (142)")]
    public GameObject level424;
    public GameObject level425;
    public GameObject level426;

    [Header("Track 24: Round 4 (143)")]
    public GameObject level427;
    public GameObject level428;
    public GameObject level429;

    [Header("Track 24: Final (144)")]
    public GameObject level430;
    public GameObject level431;
    public GameObject level432;

    /// <summary>
    /// Track 25 spans indices 432 to 449; round 2 (group 147) holds levels 439 to 441.
    /// </summary>
    [Header("Track 25: Qualifier (145)")]
    public GameObject level433;
    public GameObject level434;
    public GameObject level435;

    [Header("Track 25: Round 1 (146)")]
    public GameObject level436;
    public GameObject level437;
    public GameObject level438;

    [Header("Track 25: Round 2 (147)")]
    public GameObject level439;
    public GameObject level440;
    public GameObject level441;

    [Header("Track 25: Round 3 (148)")]
    public GameObject level442;
    public GameObject level443;
    public GameObject level444;

    [Header("Track 25: Round 4 (149)")]
    public GameObject level445;
    public GameObject level446;
    public GameObject level447;

    [Header("Track 25: Final (150)")]
    public GameObject level448;
    public GameObject level449;
    public GameObject level450;

    /// <summary>
    /// Track 26 begins at index 450 with level451.
    /// </summary>
    [Header("Track 26: Qualifier (151)")]
    public GameObject level451;
    public GameObject level452;
    public GameObject level453;

    [Header("Track 26: Round 1 (152)")]
    public GameObject level454;
    public GameObject level455;
    public GameObject level456;

    [Header("Track 26: Round 2 (153)")]
    public GameObject level457;
    public GameObject level458;
    public GameObject level459;

    [Header("Track 26: Round 3 (154)")]
    public GameObject level460;
    public GameObject level461;
    public GameObject level462;

    [Header("Track 26: Round 4 (155)")]
    public GameObject level463;
    public GameObject level464;
    public GameObject level465;

    [Header("Track 26: Final (156)")]
    public GameObject level466;
    public GameObject level467;
    public GameObject level468;

    /// <summary>
    /// Track 27 covers groups 157 to 162, levels 469 to 486.
    /// </summary>
    [Header("Track 27: Qualifier (157)")]
    public GameObject level469;
    public GameObject level470;
    public GameObject level471;

    [Header("Track 27: Round 1 (158)")]
    public GameObject level472;
    public GameObject level473;
    public GameObject level474;

    [Header("Track 27: Round 2 (159)")]
    public GameObject level475;
    public GameObject level476;
    public GameObject level477;

    [Header("Track 27: Round 3 (160)")]
    public GameObject level478;
    public GameObject level479;
    public GameObject level480;

    [Header("Track 27: Round 4 (161)")]
    public GameObject level481;
    public GameObject level482;
    public GameObject level483;

    [Header("Track 27: Final (162)")]
    public GameObject level484;
    public GameObject level485;
    public GameObject level486;

    /// <summary>
    /// Track 28 starts at index 486 = 27*18.
    /// </summary>
    [Header("Track 28: Qualifier (163)")]
    public GameObject level487;
    public GameObject level488;
    public GameObject level489;

    [Header("Track 28: Round 1 (164)")]
    public GameObject level490;
    public GameObject level491;
    public GameObject level492;

    [Header("Track 28: Round 2 (165)")]
    public GameObject level493;
    public GameObject level494;
    public GameObject level495;

    [Header("Track 28: Round 3 (166)")]
    public GameObject level496;
    public GameObject level497;
    public GameObject level498;

    [Header("Track 28: Round 4 (167)")]
    public GameObject level499;
    public GameObject level500;
    public GameObject level501;

    [Header("Track 28: Final (168)")]
    public GameObject level502;
    public GameObject level503;
    public GameObject level504;

    /// <summary>
    /// Track 29 is the last main track; its qualifier, group 169, holds levels 505 to 507 at
    /// indices 504 to 506.
    /// </summary>
    [Header("Track 29: Qualifier (169)")]
    public GameObject level505;
    public GameObject level506;
    public GameObject level507;

    [Header("Track 29: Round 1 (170)")]
    public GameObject level508;
    public GameObject level509;
    public GameObject level510;

    [Header("Track 29: Round 2 (171)")]
    public GameObject level511;
    public GameObject level512;
    public GameObject level513;

    [Header("Track 29: Round 3 (172)")]
    public GameObject level514;
    public GameObject level515;
    public GameObject level516;

    [Header("Track 29: Round 4 (173)")]
    public GameObject level517;
    public GameObject level518;
    public GameObject level519;

    /// <summary>
    /// This is the last main group: 29*6 = 174 groups of three make 522 levels. So prefabs has
    /// length 522, and its top index, 521, holds level522. Appending entries after level522 in
    /// Awake leaves existing indices unchanged, while inserting anywhere earlier shifts every later
    /// index.
    /// </summary>
    [Header("Track 29: Final (174)")]
    public GameObject level520;
    public GameObject level521;
    public GameObject level522;

    /// <summary>
    /// Assigned only by Awake, with the 522 main level references in order. The private setter
    /// keeps other classes from replacing the array, but they can still write its elements. Unity
    /// does not serialize auto-properties, so this array is not saved with the scene and is rebuilt
    /// on each Awake. It holds the references as they were when Awake ran, so assigning a levelN
    /// field later does not change it.
    /// </summary>
    public GameObject[] prefabs { get; private set; }

    /// <summary>
    /// Bonus group numbers restart at 1 and count only bonus groups. bonus_levelN maps to
    /// bonusPrefabs index N-1, just as levelN maps into prefabs, and each bonus track also spans 18
    /// slots.
    /// </summary>
    [Header("Bonus Track 1: Qualifier (1)")]
    public GameObject bonus_level1;
    public GameObject bonus_level2;
    public GameObject bonus_level3;

    [Header("Bonus Track 1: Round 1 (2)")]
    public GameObject bonus_level4;
    public GameObject bonus_level5;
    public GameObject bonus_level6;

    [Header("Bonus Track 1: Round 2 (3)")]
    public GameObject bonus_level7;
    public GameObject bonus_level8;
    public GameObject bonus_level9;

    [Header("Bonus Track 1: Round 3 (4)")]
    public GameObject bonus_level10;
    public GameObject bonus_level11;
    public GameObject bonus_level12;

    [Header("Bonus Track 1: Round 4 (5)")]
    public GameObject bonus_level13;
    public GameObject bonus_level14;
    public GameObject bonus_level15;

    [Header("Bonus Track 1: Final (6)")]
    public GameObject bonus_level16;
    public GameObject bonus_level17;
    public GameObject bonus_level18;

    /// <summary>
    /// Bonus track 2 starts at bonusPrefabs index 18. The same formula (t-1)*18 + r*3 + s applies,
    /// e.g. bonus_level23 is (2-1)*18 + 1*3 + 1 = 22.
    /// </summary>
    [Header("Bonus Track 2: Qualifier (7)")]
    public GameObject bonus_level19;
    public GameObject bonus_level20;
    public GameObject bonus_level21;

    [Header("Bonus Track 2: Round 1 (8)")]
    public GameObject bonus_level22;
    public GameObject bonus_level23;
    public GameObject bonus_level24;

    [Header("Bonus Track 2: Round 2 (9)")]
    public GameObject bonus_level25;
    public GameObject bonus_level26;
    public GameObject bonus_level27;

    [Header("Bonus Track 2: Round 3 (10)")]
    public GameObject bonus_level28;
    public GameObject bonus_level29;
    public GameObject bonus_level30;

    [Header("Bonus Track 2: Round 4 (11)")]
    public GameObject bonus_level31;
    public GameObject bonus_level32;
    public GameObject bonus_level33;

    /// <summary>
    /// Two bonus tracks of six stages with three levels each give 2*18 = 36 entries, so
    /// bonusPrefabs always has length 36 with indices 0 to 35, whatever the Inspector holds.
    /// </summary>
    [Header("Bonus Track 2: Final (12)")]
    public GameObject bonus_level34;
    public GameObject bonus_level35;
    public GameObject bonus_level36;

    /// <summary>
    /// Follows the same rules as prefabs: assigned only in Awake, null before then, not serialized,
    /// and a snapshot of the bonus fields at that moment. Its indices are separate from prefabs:
    /// index 0 here is bonus_level1, while index 0 in prefabs is level1. A caller has to know which
    /// array a level number refers to.
    /// </summary>
    public GameObject[] bonusPrefabs { get; private set; }

    /// <summary>
    /// Unity calls Awake once per component instance when it is loaded, before that component's
    /// Start, so the arrays exist before this component does anything else. The order of Awake
    /// calls across different objects is not fixed, so another script reading prefabs in its own
    /// Awake may get null. Reading from Start or later, or setting the script execution order, puts
    /// that read after this Awake.
    /// </summary>
    private void Awake()
    {
        // The bonus array is built first, but neither array reads the other, so the two
        // assignments could be swapped with no effect. A new array is created each time Awake
        // runs. A field left unassigned in the Inspector stays null and keeps its slot, so the
        // length stays 36 and later entries do not move down.
        bonusPrefabs = new GameObject[]
        {
            bonus_level1,bonus_level2,bonus_level3,

            bonus_level4,bonus_level5,bonus_level6,

            bonus_level7,bonus_level8,bonus_level9,

            bonus_level10,bonus_level11,bonus_level12,

            bonus_level13,bonus_level14,bonus_level15,

            bonus_level16,bonus_level17,bonus_level18,

            bonus_level19,bonus_level20,bonus_level21,

            bonus_level22,bonus_level23,bonus_level24,

            bonus_level25,bonus_level26,bonus_level27,

            bonus_level28,bonus_level29,bonus_level30,

            bonus_level31,bonus_level32,bonus_level33,

            bonus_level34,bonus_level35,bonus_level36,
        };

        // Each row holds one stage's three levels and each blank-line block holds one track,
        // matching the field headers above. The list order, not the field names, sets the index:
        // swapping two names here would swap which prefab an index returns, with no compile error.
        // Each row must therefore list levelN at position N-1. The trailing comma after level522
        // is legal C# and adds no element.
        prefabs = new GameObject[]
        {
            level1,level2,level3,                                                   // TRACK 1 QUALIFIER
            level4,level5,level6,                                                   // TRACK 1 ROUND 1
            level7,level8,level9,                                                   // TRACK 1 ROUND 2
            level10,level11,level12,                                                // TRACK 1 ROUND 3
            level13,level14,level15,                                                // TRACK 1 ROUND 4
            level16,level17,level18,                                                // TRACK 1 FINAL

            level19,level20,level21,                                                // TRACK 2 QUALIFIER
            level22,level23,level24,                                                // TRACK 2 ROUND 1
            level25,level26,level27,                                                // TRACK 2 ROUND 2
            level28,level29,level30,                                                // TRACK 2 ROUND 3
            level31,level32,level33,                                                // TRACK 2 ROUND 4
            level34,level35,level36,                                                // TRACK 2 FINAL

            level37,level38,level39,                                                // TRACK 3 QUALIFIER
            level40,level41,level42,                                                // TRACK 3 ROUND 1
            level43,level44,level45,                                                // TRACK 3 ROUND 2
            level46,level47,level48,                                                // TRACK 3 ROUND 3
            level49,level50,level51,                                                // TRACK 3 ROUND 4
            level52,level53,level54,                                                // TRACK 3 FINAL

            level55,level56,level57,                                                // TRACK 4 QUALIFIER
            level58,level59,level60,                                                // TRACK 4 ROUND 1
            level61,level62,level63,                                                // TRACK 4 ROUND 2
            level64,level65,level66,                                                // TRACK 4 ROUND 3
            level67,level68,level69,                                                // TRACK 4 ROUND 4
            level70,level71,level72,                                                // TRACK 4 FINAL
            
            level73,level74,level75,                                                // TRACK 5 QUALIFIER
            level76,level77,level78,                                                // TRACK 5 ROUND 1
            level79,level80,level81,                                                // TRACK 5 ROUND 2
            level82,level83,level84,                                                // TRACK 5 ROUND 3
            level85,level86,level87,                                                // TRACK 5 ROUND 4
            level88,level89,level90,                                                // TRACK 5 FINAL

            level91,level92,level93,                                                // TRACK 6 QUALIFIER
            level94,level95,level96,                                                // TRACK 6 ROUND 1
            level97,level98,level99,                                                // TRACK 6 ROUND 2
            level100,level101,level102,                                             // TRACK 6 ROUND 3
            level103,level104,level105,                                             // TRACK 6 ROUND 4
            level106,level107,level108,                                             // TRACK 6 FINAL

            level109,level110,level111,                                             // TRACK 7 QUALIFIER
            level112,level113,level114,                                             // TRACK 7 ROUND 1
            level115,level116,level117,                                             // TRACK 7 ROUND 2
            level118,level119,level120,                                             // TRACK 7 ROUND 3
            level121,level122,level123,                                             // TRACK 7 ROUND 4
            level124,level125,level126,                                             // TRACK 7 FINAL

            level127,level128,level129,                                             // TRACK 8 QUALIFIER
            level130,level131,level132,                                             // TRACK 8 ROUND 1
            level133,level134,level135,                                             // TRACK 8 ROUND 2
            level136,level137,level138,                                             // TRACK 8 ROUND 3
            level139,level140,level141,                                             // TRACK 8 ROUND 4
            level142,level143,level144,                                             // TRACK 8 FINAL

            level145,level146,level147,                                             // TRACK 9 QUALIFIER
            level148,level149,level150,                                             // TRACK 9 ROUND 1
            level151,level152,level153,                                             // TRACK 9 ROUND 2
            level154,level155,level156,                                             // TRACK 9 ROUND 3
            level157,level158,level159,                                             // TRACK 9 ROUND 4
            level160,level161,level162,                                             // TRACK 9 FINAL
            
            level163,level164,level165,                                             // TRACK 10 QUALIFIER
            level166,level167,level168,                                             // TRACK 10 ROUND 1
            level169,level170,level171,                                             // TRACK 10 ROUND 2
            level172,level173,level174,                                             // TRACK 10 ROUND 3
            level175,level176,level177,                                             // TRACK 10 ROUND 4
            level178,level179,level180,                                             // TRACK 10 FINAL
            
            level181,level182,level183,                                             // TRACK 11 QUALIFIER
            level184,level185,level186,                                             // TRACK 11 ROUND 1
            level187,level188,level189,                                             // TRACK 11 ROUND 2
            level190,level191,level192,                                             // TRACK 11 ROUND 3
            level193,level194,level195,                                             // TRACK 11 ROUND 4
            level196,level197,level198,                                             // TRACK 11 FINAL

            level199,level200,level201,                                             // TRACK 12 QUALIFIER
            level202,level203,level204,                                             // TRACK 12 ROUND 1
            level205,level206,level207,                                             // TRACK 12 ROUND 2
            level208,level209,level210,                                             // TRACK 12 ROUND 3
            level211,level212,level213,                                             // TRACK 12 ROUND 4
            level214,level215,level216,                                             // TRACK 12 FINAL

            level217,level218,level219,                                             // TRACK 13 QUALIFIER
            level220,level221,level222,                                             // TRACK 13 ROUND 1
            level223,level224,level225,                                             // TRACK 13 ROUND 2
            level226,level227,level228,                                             // TRACK 13 ROUND 3
            level229,level230,level231,                                             // TRACK 13 ROUND 4
            level232,level233,level234,                                             // TRACK 13 FINAL

            level235,level236,level237,                                             // TRACK 14 QUALIFIER
            level238,level239,level240,                                             // TRACK 14 ROUND 1
            level241,level242,level243,                                             // TRACK 14 ROUND 2
            level244,level245,level246,                                             // TRACK 14 ROUND 3
            level247,level248,level249,                                             // TRACK 14 ROUND 4
            level250,level251,level252,                                             // TRACK 14 FINAL

            level253,level254,level255,                                             // TRACK 15 QUALIFIER
            level256,level257,level258,                                             // TRACK 15 ROUND 1
            level259,level260,level261,                                             // TRACK 15 ROUND 2
            level262,level263,level264,                                             // TRACK 15 ROUND 3
            level265,level266,level267,                                             // TRACK 15 ROUND 4
            level268,level269,level270,                                             // TRACK 15 FINAL

            level271,level272,level273,                                             // TRACK 16 QUALIFIER
            level274,level275,level276,                                             // TRACK 16 ROUND 1
            level277,level278,level279,                                             // TRACK 16 ROUND 2
            level280,level281,level282,                                             // TRACK 16 ROUND 3
            level283,level284,level285,                                             // TRACK 16 ROUND 4
            level286,level287,level288,                                             // TRACK 16 FINAL

            level289,level290,level291,                                             // TRACK 17 QUALIFIER
            level292,level293,level294,                                             // TRACK 17 ROUND 1
            level295,level296,level297,                                             // TRACK 17 ROUND 2
            level298,level299,level300,                                             // TRACK 17 ROUND 3
            level301,level302,level303,                                             // TRACK 17 ROUND 4
            level304,level305,level306,                                             // TRACK 17 FINAL

            level307,level308,level309,                                             // TRACK 18 QUALIFIER
            level310,level311,level312,                                             // TRACK 18 ROUND 1
            level313,level314,level315,                                             // TRACK 18 ROUND 2
            level316,level317,level318,                                             // TRACK 18 ROUND 3
            level319,level320,level321,                                             // TRACK 18 ROUND 4
            level322,level323,level324,                                             // TRACK 18 FINAL

            level325,level326,level327,                                             // TRACK 19 QUALIFIER
            level328,level329,level330,                                             // TRACK 19 ROUND 1
            level331,level332,level333,                                             // TRACK 19 ROUND 2
            level334,level335,level336,                                             // TRACK 19 ROUND 3
            level337,level338,level339,                                             // TRACK 19 ROUND 4
            level340,level341,level342,                                             // TRACK 19 FINAL

            level343,level344,level345,                                             // TRACK 20 QUALIFIER
            level346,level347,level348,                                             // TRACK 20 ROUND 1
            level349,level350,level351,                                             // TRACK 20 ROUND 2
            level352,level353,level354,                                             // TRACK 20 ROUND 3
            level355,level356,level357,                                             // TRACK 20 ROUND 4
            level358,level359,level360,                                             // TRACK 20 FINAL

            level361,level362,level363,                                             // TRACK 21 QUALIFIER
            level364,level365,level366,                                             // TRACK 21 ROUND 1
            level367,level368,level369,                                             // TRACK 21 ROUND 2
            level370,level371,level372,                                             // TRACK 21 ROUND 3
            level373,level374,level375,                                             // TRACK 21 ROUND 4
            level376,level377,level378,                                             // TRACK 21 FINAL

            level379,level380,level381,                                             // TRACK 22 QUALIFIER
            level382,level383,level384,                                             // TRACK 22 ROUND 1
            level385,level386,level387,                                             // TRACK 22 ROUND 2
            level388,level389,level390,                                             // TRACK 22 ROUND 3
            level391,level392,level393,                                             // TRACK 22 ROUND 4
            level394,level395,level396,                                             // TRACK 22 FINAL

            level397,level398,level399,                                             // TRACK 23 QUALIFIER
            level400,level401,level402,                                             // TRACK 23 ROUND 1
            level403,level404,level405,                                             // TRACK 23 ROUND 2
            level406,level407,level408,                                             // TRACK 23 ROUND 3
            level409,level410,level411,                                             // TRACK 23 ROUND 4
            level412,level413,level414,                                             // TRACK 23 FINAL

            level415,level416,level417,                                             // TRACK 24 QUALIFIER
            level418,level419,level420,                                             // TRACK 24 ROUND 1
            level421,level422,level423,                                             // TRACK 24 ROUND 2
            level424,level425,level426,                                             // TRACK 24 ROUND 3
            level427,level428,level429,                                             // TRACK 24 ROUND 4
            level430,level431,level432,                                             // TRACK 24 FINAL

            level433,level434,level435,                                             // TRACK 25 QUALIFIER
            level436,level437,level438,                                             // TRACK 25 ROUND 1
            level439,level440,level441,                                             // TRACK 25 ROUND 2
            level442,level443,level444,                                             // TRACK 25 ROUND 3
            level445,level446,level447,                                             // TRACK 25 ROUND 4
            level448,level449,level450,                                             // TRACK 25 FINAL

            level451,level452,level453,                                             // TRACK 26 QUALIFIER
            level454,level455,level456,                                             // TRACK 26 ROUND 1
            level457,level458,level459,                                             // TRACK 26 ROUND 2
            level460,level461,level462,                                             // TRACK 26 ROUND 3
            level463,level464,level465,                                             // TRACK 26 ROUND 4
            level466,level467,level468,                                             // TRACK 26 FINAL

            level469,level470,level471,                                             // TRACK 27 QUALIFIER
            level472,level473,level474,                                             // TRACK 27 ROUND 1
            level475,level476,level477,                                             // TRACK 27 ROUND 2
            level478,level479,level480,                                             // TRACK 27 ROUND 3
            level481,level482,level483,                                             // TRACK 27 ROUND 4
            level484,level485,level486,                                             // TRACK 27 FINAL

            level487,level488,level489,                                             // TRACK 28 QUALIFIER
            level490,level491,level492,                                             // TRACK 28 ROUND 1
            level493,level494,level495,                                             // TRACK 28 ROUND 2
            level496,level497,level498,                                             // TRACK 28 ROUND 3
            level499,level500,level501,                                             // TRACK 28 ROUND 4
            level502,level503,level504,                                             // TRACK 28 FINAL

            level505,level506,level507,                                             // TRACK 29 QUALIFIER
            level508,level509,level510,                                             // TRACK 29 ROUND 1
            level511,level512,level513,                                             // TRACK 29 ROUND 2
            level514,level515,level516,                                             // TRACK 29 ROUND 3
            level517,level518,level519,                                             // TRACK 29 ROUND 4
            level520,level521,level522,                                             // TRACK 29 FINAL
        };
    }
}
