/*
 * Sends game analytics events to the Adjust SDK and tags each one with the platform the game is
 * running on. Callers read one of the many public static string fields and pass its event token to
 * TrackEvent. The value overloads drop the number and forward to the plain overload.
 * SetFireOSStrings overwrites most of those fields with empty strings in place, so any code that
 * reads a field after it runs gets an empty token. The constructor and Init do no work, so nothing
 * has to be called before tracking.
 */
using UnityEngine;

namespace MobileGameFramework.Analytics
{
    /// <summary>
    /// Implements IAnalyticsHandler so the rest of the framework can send events through the
    /// interface without knowing they reach Adjust. The class keeps no instance state, and all of
    /// its data lives in the static token fields below.
    /// </summary>
    public class AnalyticsHandlerAdjust : IAnalyticsHandler
    {
        /// <summary>
        /// Leaves everything unset because the handler has no instance fields, and a new object can
        /// call TrackEvent at once.
        /// </summary>
        public AnalyticsHandlerAdjust()
        {
        }

        /// <summary>
        /// Ignores the configuration argument. Nothing here starts the Adjust SDK or stores
        /// settings, so whatever the SDK needs before trackEvent works has to be set up outside
        /// this method.
        /// </summary>
        public void Init(AnalyticsConfiguration configuration)
        {
        }

        /// <summary>
        /// Replaces the event tokens with string.Empty by assigning to the shared static fields, so
        /// the change reaches every instance and every later reader in the process. It lists the
        /// fields from BONUS_COLLECTED through TRACK_27_STARTED. Fields declared after
        /// TRACK_27_STARTED keep their tokens, and a field added to that earlier range stays
        /// untouched unless a matching line is added here.
        /// </summary>
        private void SetFireOSStrings()
        {
            // The assignments follow the same order and grouping as the field declarations further
            // down, which makes it easier to check each field against its declaration when adding
            // or removing one.
            BONUS_COLLECTED = string.Empty;
            EXTRA_CARDS_1X = string.Empty;
            EXTRA_CARDS_2X = string.Empty;
            EXTRA_CARDS_3X = string.Empty;
            EXTRA_CARDS_4X = string.Empty;
            EXTRA_CARDS_5X = string.Empty;
            LESS_THEN_1500_COINS = string.Empty;
            NOTIFICATION_1_WEEK = string.Empty;
            NOTIFICATION_2_WEEKS = string.Empty;
            NOTIFICATION_3_WEEKS = string.Empty;
            NOTIFICATION_4_WEEKS = string.Empty;
            NOTIFICATION_24_HOURS = string.Empty;
            NOTIFICATION_48_HOURS = string.Empty;
            NOTIFICATION_72_HOURS = string.Empty;
            NOTIFICATION_COLLECT_BONUS = string.Empty;
            NOTIFICATIONS_OPTIONS_OFF = string.Empty;
            NOTIFICATIONS_PERMISSION_OFF = string.Empty;
            NUMBER_OF_FB_FRIENDS_INVITED = string.Empty;
            PLAYERS_INVITING_FB_FRIENDS = string.Empty;
            REVIEW_ENJOYING_NOT_REALLY = string.Empty;
            REVIEW_ENJOYING_YES = string.Empty;
            VIDEOS_INITIATED = string.Empty;
            REWIND_1X = string.Empty;
            REWIND_2X = string.Empty;
            REWIND_3X = string.Empty;
            REWIND_4X = string.Empty;
            REWIND_5X = string.Empty;
            SILVER_HORSESHOE_1X = string.Empty;
            SILVER_HORSESHOE_2X = string.Empty;
            SILVER_HORSESHOE_3X = string.Empty;
            SILVER_HORSESHOE_FILL_BAG = string.Empty;
            TUTORIAL_COMPLETE = string.Empty;
            RACES_COMPLETED = string.Empty;
            TRACK_1_STARTED = string.Empty;
            TRACK_2_STARTED = string.Empty;
            TRACK_3_STARTED = string.Empty;
            TRACK_4_STARTED = string.Empty;
            TRACK_5_STARTED = string.Empty;
            TRACK_6_STARTED = string.Empty;
            TRACK_7_STARTED = string.Empty;
            TRACK_8_STARTED = string.Empty;
            TRACK_9_STARTED = string.Empty;
            TRACK_10_STARTED = string.Empty;

            // Each pack size has three related tokens: a plain purchase, an UNKNOWN_ variant and a
            // NOT_VERIFIED_ variant. All three are cleared together here so no size keeps a token
            // in one group while losing it in another.
            PURCHASE_COINS_TINY_PACK = string.Empty;
            PURCHASE_COINS_SMALL_PACK = string.Empty;
            PURCHASE_COINS_MEDIUM_PACK = string.Empty;
            PURCHASE_COINS_BIG_PACK = string.Empty;
            PURCHASE_COINS_MEGA_PACK = string.Empty;
            PURCHASE_COINS_ULTRA_PACK = string.Empty;

            PURCHASE_GOLDEN_HORSESHOES_TINY_PACK = string.Empty;
            PURCHASE_GOLDEN_HORSESHOES_SMALL_PACK = string.Empty;
            PURCHASE_GOLDEN_HORSESHOES_MEDIUM_PACK = string.Empty;
            PURCHASE_GOLDEN_HORSESHOES_BIG_PACK = string.Empty;
            PURCHASE_GOLDEN_HORSESHOES_MEGA_PACK = string.Empty;
            PURCHASE_GOLDEN_HORSESHOES_ULTRA_PACK = string.Empty;

            // The UNKNOWN_ group mirrors the plain purchase group size for size, from TINY to
            // ULTRA.
            UNKNOWN_PURCHASE_COINS_TINY_PACK = string.Empty;
            UNKNOWN_PURCHASE_COINS_SMALL_PACK = string.Empty;
            UNKNOWN_PURCHASE_COINS_MEDIUM_PACK = string.Empty;
            UNKNOWN_PURCHASE_COINS_BIG_PACK = string.Empty;
            UNKNOWN_PURCHASE_COINS_MEGA_PACK = string.Empty;
            UNKNOWN_PURCHASE_COINS_ULTRA_PACK = string.Empty;

            UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_TINY_PACK = string.Empty;
            UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_SMALL_PACK = string.Empty;
            UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_MEDIUM_PACK = string.Empty;
            UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_BIG_PACK = string.Empty;
            UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_MEGA_PACK = string.Empty;
            UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_ULTRA_PACK = string.Empty;

            // The NOT_VERIFIED_ group uses the same six sizes for coins and golden horseshoes as
            // the two groups above.
            NOT_VERIFIED_PURCHASE_COINS_TINY_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_COINS_SMALL_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_COINS_MEDIUM_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_COINS_BIG_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_COINS_MEGA_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_COINS_ULTRA_PACK = string.Empty;

            NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_TINY_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_SMALL_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_MEDIUM_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_BIG_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_MEGA_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_ULTRA_PACK = string.Empty;

            // This counter-style series ends with a BIGGER_THEN_5X bucket that catches every count
            // above five, so it holds one more field than the REWIND and EXTRA_CARDS series, which
            // stop at 5X.
            GOLDEN_HORSESHOE_1X = string.Empty;
            GOLDEN_HORSESHOE_2X = string.Empty;
            GOLDEN_HORSESHOE_3X = string.Empty;
            GOLDEN_HORSESHOE_4X = string.Empty;
            GOLDEN_HORSESHOE_5X = string.Empty;
            GOLDEN_HORSESHOE_BIGGER_THEN_5X = string.Empty;

            //SPECIAL DEAL POPUP
            SPECIAL_DEAL_POPUP_AUTO = string.Empty;
            // The popup tokens stand alone and have no UNKNOWN_ or NOT_VERIFIED_ counterparts,
            // unlike the purchase groups that follow.
            SPECIAL_DEAL_POPUP_BUTTONS = string.Empty;

            //PURCHASE SPECIAL DEAL PACKS
            PURCHASE_SPECIAL_DEAL_MINI_PACK = string.Empty;
            // The special deal products come in three sizes, MINI_PACK, SMALL_BUNDLE and
            // MEDIUM_BUNDLE, rather than the six sizes used by coin packs.
            PURCHASE_SPECIAL_DEAL_SMALL_BUNDLE = string.Empty;
            PURCHASE_SPECIAL_DEAL_MEDIUM_BUNDLE = string.Empty;

            //NOT VERIFIED PURCHASE SPECIAL DEAL PACKS
            NOT_VERIFIED_PURCHASE_SPECIAL_DEAL_MINI_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_SPECIAL_DEAL_SMALL_BUNDLE = string.Empty;
            NOT_VERIFIED_PURCHASE_SPECIAL_DEAL_MEDIUM_BUNDLE = string.Empty;

            UNKNOWN_PURCHASE_SPECIAL_DEAL_MINI_PACK = string.Empty;
            UNKNOWN_PURCHASE_SPECIAL_DEAL_SMALL_BUNDLE = string.Empty;
            UNKNOWN_PURCHASE_SPECIAL_DEAL_MEDIUM_BUNDLE = string.Empty;

            // The fields in this block are not grouped by theme; they appear in the same order as
            // their declarations, where later additions were appended, and that order is kept so
            // the two lists can be compared line by line.
            RETRY_FREE_1 = string.Empty;
            RETRY_FREE_2 = string.Empty;
            RETRY_USE_COINS = string.Empty;
            RETRY_WATCH_VIDEO = string.Empty;
            TRACK_11_STARTED = string.Empty;
            TRACK_12_STARTED = string.Empty;
            RESET_ROUNDS = string.Empty;
            RETRY_FREE_3 = string.Empty;
            Level_2_Horse_Jockey = string.Empty;
            Level_3_Horse_Jockey = string.Empty;
            Level_4_Horse_Jockey = string.Empty;
            Level_5_Horse_Jockey = string.Empty;
            Level_6_Horse_Jockey = string.Empty;
            Level_7_Horse_Jockey = string.Empty;
            Level_8_Horse_Jockey = string.Empty;
            Level_9_Horse_Jockey = string.Empty;
            Level_10_Horse_Jockey = string.Empty;

            // The visit-count notification tokens run from 1 to 3 and are cleared together.
            NOTIFICATION_1_VISIT_LEFT = string.Empty;
            NOTIFICATION_2_VISITS_LEFT = string.Empty;
            NOTIFICATION_3_VISITS_LEFT = string.Empty;

            // Track tokens are spread through the method in small runs, 13 and 14 here and 15 and
            // 16 a few lines later, matching where they sit among the declarations.
            TRACK_13_STARTED = string.Empty;
            TRACK_14_STARTED = string.Empty;
            HORSESHOES_REFILLED = string.Empty;
            REFILL_VIDEO = string.Empty;
            ALWAYS_REFILL_ON = string.Empty;
            ALWAYS_REFILL_OFF = string.Empty;
            TRACK_15_STARTED = string.Empty;
            TRACK_16_STARTED = string.Empty;
            CHALLENGES_COMPLETED = string.Empty;
            BONUS_RACES_COMPLETED = string.Empty;
            CHALLENGE_TUTORIAL_COMPLETE = string.Empty;

            // Social and sponsorship tokens are cleared here, after the challenge entries.
            FACEBOOK_LOG_IN = string.Empty;
            NOTIFICATION_COLLECT_SPONSORSHIP = string.Empty;
            SPONSORSHIP_CLAIMED = string.Empty;

            ///////////PURCHASE SIUPER BUNDLE PACK/////
            PURCHASE_PACK_PROMO = string.Empty;

            // The bundle packs below, PROMO, SUPER, STARTER, HOLIDAY and REMOVE_ADS, each also
            // have an UNKNOWN_ and a NOT_VERIFIED_ token, and all fifteen are blanked in this
            // block.
            PURCHASE_PACK_SUPER = string.Empty;
            PURCHASE_PACK_STARTER = string.Empty;

            PURCHASE_PACK_HOLIDAY = string.Empty;
            PURCHASE_REMOVE_ADS = string.Empty;

            // The UNKNOWN_ bundle tokens appear in the same order as the plain bundle purchases
            // above.
            UNKNOWN_PURCHASE_PACK_PROMO = string.Empty;
            UNKNOWN_PURCHASE_PACK_SUPER = string.Empty;
            UNKNOWN_PURCHASE_PACK_STARTER = string.Empty;
            UNKNOWN_PURCHASE_PACK_HOLIDAY = string.Empty;
            UNKNOWN_PURCHASE_REMOVE_ADS = string.Empty;

            // The NOT_VERIFIED_ bundle tokens complete the three variants for each of the five
            // bundle products.
            NOT_VERIFIED_PURCHASE_PACK_PROMO = string.Empty;
            NOT_VERIFIED_PURCHASE_PACK_SUPER = string.Empty;
            NOT_VERIFIED_PURCHASE_PACK_STARTER = string.Empty;
            NOT_VERIFIED_PURCHASE_PACK_HOLIDAY = string.Empty;
            NOT_VERIFIED_PURCHASE_REMOVE_ADS = string.Empty;

            // Tracks 17 to 23 are cleared as one run.
            TRACK_17_STARTED = string.Empty;
            TRACK_18_STARTED = string.Empty;
            TRACK_19_STARTED = string.Empty;
            TRACK_20_STARTED = string.Empty;
            TRACK_21_STARTED = string.Empty;
            TRACK_22_STARTED = string.Empty;
            TRACK_23_STARTED = string.Empty;

            ///////////PURCHASE MEGA BUNDLE PACK/////
            PURCHASE_PACK_MEGA = string.Empty;
            // MEGA and WINNERS packs follow the same three-variant pattern as the other bundles.
            PURCHASE_PACK_WINNERS = string.Empty;

            // These are the UNKNOWN_ variants of the two bundles above.
            UNKNOWN_PURCHASE_PACK_MEGA = string.Empty;
            UNKNOWN_PURCHASE_PACK_WINNERS = string.Empty;

            // These are the NOT_VERIFIED_ variants of the same two bundles.
            NOT_VERIFIED_PURCHASE_PACK_MEGA = string.Empty;
            NOT_VERIFIED_PURCHASE_PACK_WINNERS = string.Empty;

            // Tracks 24 and 25 are cleared here.
            TRACK_24_STARTED = string.Empty;
            TRACK_25_STARTED = string.Empty;

            ///////////PURCHASE WEEKEND BUNDLE PACK/////
            PURCHASE_PACK_WEEKEND = string.Empty;
            // WEEKEND is a single product, so its three variants are listed together rather than
            // as three separate groups.
            UNKNOWN_PURCHASE_PACK_WEEKEND = string.Empty;
            NOT_VERIFIED_PURCHASE_PACK_WEEKEND = string.Empty;


            ///////////PURCHASE SPRINTS PACK/////
            PURCHASE_SPRINTS_TINY_PACK = string.Empty;
            // Sprint packs reuse the six-size scheme, TINY through ULTRA, in three variants,
            // giving eighteen fields.
            PURCHASE_SPRINTS_SMALL_PACK = string.Empty;
            PURCHASE_SPRINTS_MEDIUM_PACK = string.Empty;
            PURCHASE_SPRINTS_BIG_PACK = string.Empty;
            PURCHASE_SPRINTS_MEGA_PACK = string.Empty;
            PURCHASE_SPRINTS_ULTRA_PACK = string.Empty;

            // The UNKNOWN_ sprint tokens, one per size.
            UNKNOWN_PURCHASE_SPRINTS_TINY_PACK = string.Empty;
            UNKNOWN_PURCHASE_SPRINTS_SMALL_PACK = string.Empty;
            UNKNOWN_PURCHASE_SPRINTS_MEDIUM_PACK = string.Empty;
            UNKNOWN_PURCHASE_SPRINTS_BIG_PACK = string.Empty;
            UNKNOWN_PURCHASE_SPRINTS_MEGA_PACK = string.Empty;
            UNKNOWN_PURCHASE_SPRINTS_ULTRA_PACK = string.Empty;

            // The NOT_VERIFIED_ sprint tokens, one per size.
            NOT_VERIFIED_PURCHASE_SPRINTS_TINY_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_SPRINTS_SMALL_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_SPRINTS_MEDIUM_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_SPRINTS_BIG_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_SPRINTS_MEGA_PACK = string.Empty;
            NOT_VERIFIED_PURCHASE_SPRINTS_ULTRA_PACK = string.Empty;

            // TRACK_27_STARTED is the last field this method clears. The jockey club tokens and
            // TRACK_28_STARTED and TRACK_29_STARTED, declared further down, are not reset here.
            TRACK_26_STARTED = string.Empty;
            TRACK_27_STARTED = string.Empty;
        }

        /// <summary>
        /// Builds an Adjust event from the token it is given, adds an "os" callback parameter that
        /// names the platform, and hands the event to the SDK. The token is used exactly as passed,
        /// so if SetFireOSStrings has blanked a field, the caller passes an empty token.
        /// </summary>
        public void TrackEvent(string eventID)
        {
            // The event is created before the platform check so that every branch adds its
            // parameter to the same object.
            com.adjust.sdk.AdjustEvent adjustEvent = new com.adjust.sdk.AdjustEvent(eventID);
            // Reads the platform from the CurrentPlatform singleton on every call, so a change to
            // that value takes effect on the next event. Android and FireOS sit in an if/else-if
            // pair, so only one of those two parameters can be added on a given call.
            if (CurrentPlatform.instance.platform == CurrentPlatform.ANDROID)
            {
                adjustEvent.addCallbackParameter("os", "android");
            }
            else if (CurrentPlatform.instance.platform == CurrentPlatform.FIREOS)
            {
                adjustEvent.addCallbackParameter("os", "amazon");
            }
            // The iOS check is a separate if statement rather than another else-if, so it runs
            // even after one of the first two branches has matched. On a platform that matches
            // none of the three constants, the event is sent with no "os" parameter.
            if (CurrentPlatform.instance.platform == CurrentPlatform.IOS)
            {
                adjustEvent.addCallbackParameter("os", "ios");
            }
            // Sending happens after all parameters are attached, because each parameter must be
            // added before the event object goes to Adjust.
            com.adjust.sdk.Adjust.trackEvent(adjustEvent);
        }

        /// <summary>
        /// Meets the interface's float overload by logging a notice and forwarding only the event
        /// token. The value is never sent, so events reported this way reach Adjust without their
        /// number.
        /// </summary>
        public void TrackEvent(string eventID, float value)
        {
            // The log runs on every call, so frequent valued events write one line to the console
            // for each send.
            Debug.Log("Adjust can't track an event with a value!");
            // Forwarding keeps the platform tagging in one place, the single-argument overload.
            TrackEvent(eventID);
        }

        /// <summary>
        /// Works the same as the float overload for integer values: the number is dropped, a notice
        /// is logged, and the plain overload sends the event.
        /// </summary>
        public void TrackEvent(string eventID, int value)
        {
            Debug.Log("Adjust can't track an event with a value!");
            TrackEvent(eventID);
        }

        /// <summary>
        /// Each field below holds an Adjust event token. The fields are static and not readonly, so
        /// any code can reassign them at runtime, and SetFireOSStrings does. A caller that copied a
        /// value into its own variable before a reassignment keeps the old string.
        /// </summary>
        public static string BONUS_COLLECTED = "9970yh";
        public static string EXTRA_CARDS_1X = "cnlx42";
        public static string EXTRA_CARDS_2X = "cwhgfo";
        public static string EXTRA_CARDS_3X = "8vaghx";
        public static string EXTRA_CARDS_4X = "ha7u8u";
        public static string EXTRA_CARDS_5X = "gsthg8";
        public static string LESS_THEN_1500_COINS = "5zmiud";
        public static string NOTIFICATION_1_WEEK = "t2yynm";
        public static string NOTIFICATION_2_WEEKS = "387w57";
        public static string NOTIFICATION_3_WEEKS = "df0wo6";
        public static string NOTIFICATION_4_WEEKS = "fpxq69";
        public static string NOTIFICATION_24_HOURS = "w1ocau";
        public static string NOTIFICATION_48_HOURS = "r4tpen";
        public static string NOTIFICATION_72_HOURS = "s5d35h";
        public static string NOTIFICATION_COLLECT_BONUS = "rfxin1";
        public static string NOTIFICATIONS_OPTIONS_OFF = "uhdavc";
        public static string NOTIFICATIONS_PERMISSION_OFF = "cx2lt6";
        public static string NUMBER_OF_FB_FRIENDS_INVITED = "v6xxxq";
        public static string PLAYERS_INVITING_FB_FRIENDS = "6w6j6m";
        public static string REVIEW_ENJOYING_NOT_REALLY = "w7cxkx";
        public static string REVIEW_ENJOYING_YES = "xyggpn";
        public static string VIDEOS_INITIATED = "7hs4hb";
        public static string REWIND_1X = "5rb96i";
        public static string REWIND_2X = "n47nxh";
        public static string REWIND_3X = "c3i2ny";
        public static string REWIND_4X = "5i03t3";
        public static string REWIND_5X = "dsawdj";
        public static string SILVER_HORSESHOE_1X = "f7vq03";
        public static string SILVER_HORSESHOE_2X = "btpurn";
        public static string SILVER_HORSESHOE_3X = "7xy74u";
        public static string SILVER_HORSESHOE_FILL_BAG = "unn5pg";
        public static string TUTORIAL_COMPLETE = "ap691i";
        public static string RACES_COMPLETED = "qg5od3";
        /// <summary>
        /// Track-started tokens are numbered 1 to 29 in total but declared in several separate runs
        /// through the class, so a search by number is more reliable than reading in order.
        /// </summary>
        public static string TRACK_1_STARTED = "hfqenn";
        public static string TRACK_2_STARTED = "fz4xem";
        public static string TRACK_3_STARTED = "l9ce0z";
        public static string TRACK_4_STARTED = "45y4em";
        public static string TRACK_5_STARTED = "obyy1o";
        public static string TRACK_6_STARTED = "21h7uv";
        public static string TRACK_7_STARTED = "dftnw2";
        public static string TRACK_8_STARTED = "m4h6kp";
        public static string TRACK_9_STARTED = "3199r5";
        public static string TRACK_10_STARTED = "9tstks";

        /// <summary>
        /// A purchase token exists for each pack size of coins and golden horseshoes, six sizes
        /// each, from TINY to ULTRA.
        /// </summary>
        public static string PURCHASE_COINS_TINY_PACK = "mx554a";
        public static string PURCHASE_COINS_SMALL_PACK = "q7mts3";
        public static string PURCHASE_COINS_MEDIUM_PACK = "h5l5bu";
        public static string PURCHASE_COINS_BIG_PACK = "a8i1kw";
        public static string PURCHASE_COINS_MEGA_PACK = "3b221j";
        public static string PURCHASE_COINS_ULTRA_PACK = "fadown";
        public static string PURCHASE_GOLDEN_HORSESHOES_TINY_PACK = "k882bs";
        public static string PURCHASE_GOLDEN_HORSESHOES_SMALL_PACK = "1b5onv";
        public static string PURCHASE_GOLDEN_HORSESHOES_MEDIUM_PACK = "40qpsx";
        public static string PURCHASE_GOLDEN_HORSESHOES_BIG_PACK = "84qsol";
        public static string PURCHASE_GOLDEN_HORSESHOES_MEGA_PACK = "jrzdli";
        public static string PURCHASE_GOLDEN_HORSESHOES_ULTRA_PACK = "kraa8z";

        /// <summary>
        /// UNKNOWN_ tokens repeat the plain purchase list one for one, so adding a pack size means
        /// adding a field here too.
        /// </summary>
        public static string UNKNOWN_PURCHASE_COINS_TINY_PACK = "4to58a";
        public static string UNKNOWN_PURCHASE_COINS_SMALL_PACK = "kzddm3";
        public static string UNKNOWN_PURCHASE_COINS_MEDIUM_PACK = "7uycxm";
        public static string UNKNOWN_PURCHASE_COINS_BIG_PACK = "o2gvdh";
        public static string UNKNOWN_PURCHASE_COINS_MEGA_PACK = "uoher0";
        public static string UNKNOWN_PURCHASE_COINS_ULTRA_PACK = "yopa73";
        public static string UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_TINY_PACK = "dra5ka";
        public static string UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_SMALL_PACK = "s8wyj7";
        public static string UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_MEDIUM_PACK = "h9g4dl";
        public static string UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_BIG_PACK = "vzhmve";
        public static string UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_MEGA_PACK = "xjrqo7";
        public static string UNKNOWN_PURCHASE_GOLDEN_HORSESHOES_ULTRA_PACK = "m4nqtc";

        /// <summary>
        /// NOT_VERIFIED_ tokens complete the three variants for each coin and golden horseshoe
        /// pack, giving twenty-four NOT_VERIFIED_ and UNKNOWN_ fields across these two blocks.
        /// </summary>
        public static string NOT_VERIFIED_PURCHASE_COINS_TINY_PACK = "grq2i6";
        public static string NOT_VERIFIED_PURCHASE_COINS_SMALL_PACK = "xpbac8";
        public static string NOT_VERIFIED_PURCHASE_COINS_MEDIUM_PACK = "7q4zlr";
        public static string NOT_VERIFIED_PURCHASE_COINS_BIG_PACK = "qbhuyc";
        public static string NOT_VERIFIED_PURCHASE_COINS_MEGA_PACK = "xm2ym1";
        public static string NOT_VERIFIED_PURCHASE_COINS_ULTRA_PACK = "nhs23y";
        public static string NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_TINY_PACK = "cox6zy";
        public static string NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_SMALL_PACK = "a6iuf1";
        public static string NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_MEDIUM_PACK = "5hnrg7";
        public static string NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_BIG_PACK = "3upftw";
        public static string NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_MEGA_PACK = "cup3oq";
        public static string NOT_VERIFIED_PURCHASE_GOLDEN_HORSESHOES_ULTRA_PACK = "jpn0bu";

        /// <summary>
        /// Six golden horseshoe buckets: counts 1 to 5 and one bucket for anything larger.
        /// </summary>
        public static string GOLDEN_HORSESHOE_1X = "wii02b";
        public static string GOLDEN_HORSESHOE_2X = "19b21y";
        public static string GOLDEN_HORSESHOE_3X = "vitrwv";
        public static string GOLDEN_HORSESHOE_4X = "cvevn5";
        public static string GOLDEN_HORSESHOE_5X = "vl9a5i";
        public static string GOLDEN_HORSESHOE_BIGGER_THEN_5X = "vojm5h";

        //SPECIAL DEAL POPUP
        public static string SPECIAL_DEAL_POPUP_AUTO = "n9a5m2";
        /// <summary>
        /// Only the two popup fields are in this group, and there are no variant fields for them.
        /// </summary>
        public static string SPECIAL_DEAL_POPUP_BUTTONS = "rw6vum";

        //PURCHASE SPECIAL DEAL PACKS
        public static string PURCHASE_SPECIAL_DEAL_MINI_PACK = "b7pwnm";
        public static string PURCHASE_SPECIAL_DEAL_SMALL_BUNDLE = "pf1iae";
        public static string PURCHASE_SPECIAL_DEAL_MEDIUM_BUNDLE = "rszg9w";

        //NOT VERIFIED PURCHASE SPECIAL DEAL PACKS
        public static string NOT_VERIFIED_PURCHASE_SPECIAL_DEAL_MINI_PACK = "vfnhhk";
        public static string NOT_VERIFIED_PURCHASE_SPECIAL_DEAL_SMALL_BUNDLE = "gjk1ij";
        public static string NOT_VERIFIED_PURCHASE_SPECIAL_DEAL_MEDIUM_BUNDLE = "3alql0";

        public static string UNKNOWN_PURCHASE_SPECIAL_DEAL_MINI_PACK = "i0o4mv";
        public static string UNKNOWN_PURCHASE_SPECIAL_DEAL_SMALL_BUNDLE = "rwh0wl";
        public static string UNKNOWN_PURCHASE_SPECIAL_DEAL_MEDIUM_BUNDLE = "pnbupi";

        /// <summary>
        /// The retry tokens cover free retries 1 to 3, a coin retry and a video retry. RETRY_FREE_3
        /// is declared a few lines below the others.
        /// </summary>
        public static string RETRY_FREE_1 = "xoilg4";
        public static string RETRY_FREE_2 = "yuu7hq";
        public static string RETRY_USE_COINS = "ow7evp";
        public static string RETRY_WATCH_VIDEO = "rpe1xh";
        public static string TRACK_11_STARTED = "fiujtz";
        public static string TRACK_12_STARTED = "i85yzu";
        public static string RESET_ROUNDS = "dcu7kw";
        public static string RETRY_FREE_3 = "ffbm2p";
        /// <summary>
        /// Jockey level tokens start at level 2 and run to level 10. There is no level 1 field.
        /// </summary>
        public static string Level_2_Horse_Jockey = "a8sc3n";
        public static string Level_3_Horse_Jockey = "oviq94";
        public static string Level_4_Horse_Jockey = "bznx79";
        public static string Level_5_Horse_Jockey = "g9yh9j";
        public static string Level_6_Horse_Jockey = "2jog15";
        public static string Level_7_Horse_Jockey = "r1ndiq";
        public static string Level_8_Horse_Jockey = "regf1m";
        public static string Level_9_Horse_Jockey = "yeqpe1";
        public static string Level_10_Horse_Jockey = "jhmtb3";

        /// <summary>
        /// Visit-left notification tokens cover counts 1 to 3.
        /// </summary>
        public static string NOTIFICATION_1_VISIT_LEFT = "wqxd0b";
        public static string NOTIFICATION_2_VISITS_LEFT = "e6llbx";
        public static string NOTIFICATION_3_VISITS_LEFT = "pp0wki";

        /// <summary>
        /// This group mixes track, refill, challenge and bonus race tokens in the same order as the
        /// matching block in SetFireOSStrings.
        /// </summary>
        public static string TRACK_13_STARTED = "s25m2l";
        public static string TRACK_14_STARTED = "4govwf";
        public static string HORSESHOES_REFILLED = "bih7n2";
        public static string REFILL_VIDEO = "yidtc4";
        public static string ALWAYS_REFILL_ON = "x220rg";
        public static string ALWAYS_REFILL_OFF = "5c8cnn";
        public static string TRACK_15_STARTED = "7t8a6u";
        public static string TRACK_16_STARTED = "dxx6rq";
        public static string CHALLENGES_COMPLETED = "74x61h";
        public static string BONUS_RACES_COMPLETED = "x070o7";
        public static string CHALLENGE_TUTORIAL_COMPLETE = "2ae7yq";

        /// <summary>
        /// Social login and sponsorship tokens.
        /// </summary>
        public static string FACEBOOK_LOG_IN = "us2wvt";
        public static string NOTIFICATION_COLLECT_SPONSORSHIP = "27zrl2";
        public static string SPONSORSHIP_CLAIMED = "71dsd7";

        ///////////PURCHASE SIUPER BUNDLE PACK/////
        public static string PURCHASE_PACK_PROMO = "1f2o9y";

        /// <summary>
        /// Bundle purchase tokens. Each product listed here has UNKNOWN_ and NOT_VERIFIED_
        /// counterparts in the next two blocks.
        /// </summary>
        public static string PURCHASE_PACK_SUPER = "nmwaws";
        public static string PURCHASE_PACK_STARTER = "cipnxj";

        public static string PURCHASE_PACK_HOLIDAY = "qnam1s";
        public static string PURCHASE_REMOVE_ADS = "4c0ko9";

        /// <summary>
        /// UNKNOWN_ variants for the five bundle products above.
        /// </summary>
        public static string UNKNOWN_PURCHASE_PACK_PROMO = "ukxf56";
        public static string UNKNOWN_PURCHASE_PACK_SUPER = "jpxu1t";
        public static string UNKNOWN_PURCHASE_PACK_STARTER = "y01p5c";
        public static string UNKNOWN_PURCHASE_PACK_HOLIDAY = "il5480";
        public static string UNKNOWN_PURCHASE_REMOVE_ADS = "3jt3l3";

        /// <summary>
        /// NOT_VERIFIED_ variants for the same five products.
        /// </summary>
        public static string NOT_VERIFIED_PURCHASE_PACK_PROMO = "iqrf39";
        public static string NOT_VERIFIED_PURCHASE_PACK_SUPER = "xmeqtx";
        public static string NOT_VERIFIED_PURCHASE_PACK_STARTER = "7pcuza";
        public static string NOT_VERIFIED_PURCHASE_PACK_HOLIDAY = "qd1pdd";
        public static string NOT_VERIFIED_PURCHASE_REMOVE_ADS = "kudtqq";

        /// <summary>
        /// Tracks 17 to 23.
        /// </summary>
        public static string TRACK_17_STARTED = "lq1sin";
        public static string TRACK_18_STARTED = "azkutx";
        public static string TRACK_19_STARTED = "mf5dpo";
        public static string TRACK_20_STARTED = "hhsjav";
        public static string TRACK_21_STARTED = "cogn0a";
        public static string TRACK_22_STARTED = "thvldl";
        public static string TRACK_23_STARTED = "ed52v4";

        ///////////PURCHASE MEGA BUNDLE PACK/////
        public static string PURCHASE_PACK_MEGA = "n9l0ib";
        /// <summary>
        /// WINNERS is grouped with the MEGA bundle and has the same three variants.
        /// </summary>
        public static string PURCHASE_PACK_WINNERS = "e9yvqk";

        public static string UNKNOWN_PURCHASE_PACK_MEGA = "r9blg7";
        public static string UNKNOWN_PURCHASE_PACK_WINNERS = "yap76p";

        public static string NOT_VERIFIED_PURCHASE_PACK_MEGA = "g7bl2t";
        public static string NOT_VERIFIED_PURCHASE_PACK_WINNERS = "44vvso";

        /// <summary>
        /// Tracks 24 and 25.
        /// </summary>
        public static string TRACK_24_STARTED = "vs3308";
        public static string TRACK_25_STARTED = "lysrx5";

        ///////////PURCHASE WEEKEND BUNDLE PACK/////
        public static string PURCHASE_PACK_WEEKEND = "f0bh0v";
        /// <summary>
        /// The two variants of the WEEKEND bundle sit directly after its purchase token.
        /// </summary>
        public static string UNKNOWN_PURCHASE_PACK_WEEKEND = "30qz5e";
        public static string NOT_VERIFIED_PURCHASE_PACK_WEEKEND = "x6ln77";


        ///////////PURCHASE SPRINTS PACK/////
        public static string PURCHASE_SPRINTS_TINY_PACK = "pzca4x";
        /// <summary>
        /// Sprint pack tokens use the same six sizes as coins and horseshoes.
        /// </summary>
        public static string PURCHASE_SPRINTS_SMALL_PACK = "ixbmpp";
        public static string PURCHASE_SPRINTS_MEDIUM_PACK = "t5nspq";
        public static string PURCHASE_SPRINTS_BIG_PACK = "mygc5c";
        public static string PURCHASE_SPRINTS_MEGA_PACK = "nvx9hu";
        public static string PURCHASE_SPRINTS_ULTRA_PACK = "k3x5rl";

        /// <summary>
        /// UNKNOWN_ sprint variants, one per size.
        /// </summary>
        public static string UNKNOWN_PURCHASE_SPRINTS_TINY_PACK = "9t0chi";
        public static string UNKNOWN_PURCHASE_SPRINTS_SMALL_PACK = "r52gi9";
        public static string UNKNOWN_PURCHASE_SPRINTS_MEDIUM_PACK = "6jhiuc";
        public static string UNKNOWN_PURCHASE_SPRINTS_BIG_PACK = "yaspzj";
        public static string UNKNOWN_PURCHASE_SPRINTS_MEGA_PACK = "ivqwsi";
        public static string UNKNOWN_PURCHASE_SPRINTS_ULTRA_PACK = "w7vw34";

        /// <summary>
        /// NOT_VERIFIED_ sprint variants, one per size.
        /// </summary>
        public static string NOT_VERIFIED_PURCHASE_SPRINTS_TINY_PACK = "k99fpb";
        public static string NOT_VERIFIED_PURCHASE_SPRINTS_SMALL_PACK = "89admm";
        public static string NOT_VERIFIED_PURCHASE_SPRINTS_MEDIUM_PACK = "j9fnb8";
        public static string NOT_VERIFIED_PURCHASE_SPRINTS_BIG_PACK = "jgx57k";
        public static string NOT_VERIFIED_PURCHASE_SPRINTS_MEGA_PACK = "pjsjw4";
        public static string NOT_VERIFIED_PURCHASE_SPRINTS_ULTRA_PACK = "3kvts5";

        /// <summary>
        /// Tracks 26 and 27, the last two fields that SetFireOSStrings clears.
        /// </summary>
        public static string TRACK_26_STARTED = "c030fq";
        public static string TRACK_27_STARTED = "5qz67a";

        ///////////CLUB + AUTO RENEWSUBSCRIPTIONS/////
        public static string PURCHASE_JOCKEY_CLUB_NEW_FREETRIAL = "dre4v6";
        /// <summary>
        /// Club tokens separate a first purchase (NEW, which includes a FREETRIAL entry) from a
        /// renewal (RECCURING) for weekly, monthly and yearly terms. That gives seven tokens,
        /// because the free trial has no renewal counterpart.
        /// </summary>
        public static string PURCHASE_JOCKEY_CLUB_NEW_WEEKLY = "rn20mg";
        public static string PURCHASE_JOCKEY_CLUB_NEW_MONTHLY = "ns21gk";
        public static string PURCHASE_JOCKEY_CLUB_NEW_YEARLY = "ejmlrl";
        public static string PURCHASE_JOCKEY_CLUB_RECCURING_WEEKLY = "20o3sp";
        public static string PURCHASE_JOCKEY_CLUB_RECCURING_MONTHLY = "1mm83c";
        public static string PURCHASE_JOCKEY_CLUB_RECCURING_YEARLY = "aipqts";

        /// <summary>
        /// UNKNOWN_ club variants match the seven club tokens above one for one.
        /// </summary>
        public static string UNKNOWN_PURCHASE_JOCKEY_CLUB_NEW_FREETRIAL = "y4rc5k";
        public static string UNKNOWN_PURCHASE_JOCKEY_CLUB_NEW_WEEKLY = "aolrsz";
        public static string UNKNOWN_PURCHASE_JOCKEY_CLUB_NEW_MONTHLY = "mlryjm";
        public static string UNKNOWN_PURCHASE_JOCKEY_CLUB_NEW_YEARLY = "4yfzig";
        public static string UNKNOWN_PURCHASE_JOCKEY_CLUB_RECCURING_WEEKLY = "hci8w8";
        public static string UNKNOWN_PURCHASE_JOCKEY_CLUB_RECCURING_MONTHLY = "cd7yg6";
        public static string UNKNOWN_PURCHASE_JOCKEY_CLUB_RECCURING_YEARLY = "agljno";

        /// <summary>
        /// NOT_VERIFIED_ club variants match the same seven entries.
        /// </summary>
        public static string NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_NEW_FREETRIAL = "8l8fad";
        public static string NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_NEW_WEEKLY = "h23571";
        public static string NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_NEW_MONTHLY = "ibdd1d";
        public static string NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_NEW_YEARLY = "lepo8m";
        public static string NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_RECCURING_WEEKLY = "ypdxax";
        public static string NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_RECCURING_MONTHLY = "3xlrae";
        public static string NOT_VERIFIED_PURCHASE_JOCKEY_CLUB_RECCURING_YEARLY = "3rfy3w";

        /// <summary>
        /// Tracks 28 and 29 are the highest-numbered track tokens. Like the club tokens above, they
        /// are not blanked by SetFireOSStrings.
        /// </summary>
        public static string TRACK_28_STARTED = "kbj9ay";
        public static string TRACK_29_STARTED = "4vgl02";
    }
}
