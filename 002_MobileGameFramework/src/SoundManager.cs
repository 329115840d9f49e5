/*
 * Scene-persistent singleton that exposes the game's sound calls and passes each one to an
 * ISoundHandler. Awake takes the SoundHandlerIOS component on the same object, destroys the
 * SoundHandlerAndroid component and initialises the handler. Only then does it register the
 * ambient loops, so the handler's tables exist before any name is marked ambient. The static name
 * fields are the keys callers pass in, and they must equal the child object names the handler was
 * built from. The manager keeps its own copy of the ambient names and uses it to tell the handler
 * which global level applies when a volume changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundManager : MonoBehaviour {
    /// <summary>
    /// Set in Awake; every public sound method calls through it, so a call that arrives before this
    /// object's Awake has run throws NullReferenceException.
    /// </summary>
    private ISoundHandler soundHandler;

    private Dictionary<string, List<AudioSource>> sounds;
    private Dictionary<string, float> soundStartVolumes;
    private float globalVolume = 1f;

    /// <summary>
    /// Mirrors the handler's ambient list; SetAmbientSound fills both together.
    /// </summary>
    private List<string> ambientSounds = new List<string>();

    /// <summary>
    /// Each value must match a child GameObject name under the handler's object. An unmatched name
    /// makes play and loop calls log and return null, while stop, fade and volume calls throw
    /// KeyNotFoundException.
    /// </summary>
    public static string snd_button1 =                  "button1";
    public static string snd_card_error =               "card_error";
    public static string snd_card_solve =               "card_solve";
    public static string snd_coins =                    "coins";
    public static string snd_deal =                     "deal";
    public static string snd_refill =                   "refill";
    public static string snd_horseshoe3 =               "horseshoe3";
    public static string snd_end_round_good =           "end_round_good";
    public static string snd_powerup =                  "powerup";
    public static string snd_round_start =              "round_start";
    public static string snd_horse_sound3 =             "horse_sound3";
    public static string snd_medal1 =                   "medal1";
    public static string snd_horse_sound1 =             "horse_sound1";
    public static string snd_end_round_bad =            "end_round_bad";
    public static string snd_star1 =                    "star1";
    public static string snd_unlock1 =                  "unlock1";
    public static string snd_horse_sound2 =             "horse_sound2";
    public static string snd_horseshoe2 =               "horseshoe2";
    public static string snd_horseshoe1 =               "horseshoe1";
    public static string snd_horseshoe4 =               "horseshoe4";
    public static string snd_bomb =                     "bomb";
    public static string snd_streak_card1 =             "streak_card1";
    public static string snd_streak_card2 =             "streak_card2";
    public static string snd_streak_card3 =             "streak_card3";
    public static string snd_streak_card4 =             "streak_card4";
    public static string snd_streak_card5 =             "streak_card5";
    public static string snd_streak_card6 =             "streak_card6";
    public static string snd_streak_card7 =             "streak_card7";
    public static string snd_streak_card8 =             "streak_card8";
    public static string snd_streak_card9 =             "streak_card9";
    public static string snd_streak_card10 =            "streak_card10";
    public static string snd_streak_card11 =            "streak_card11";
    public static string snd_streak_card12 =            "streak_card12";
    public static string snd_firstcall =                "firstcall";
    public static string snd_crowd_good_small =         "crowd_good_small";
    public static string snd_crowd_good_large =         "crowd_good_large";
    public static string snd_race_ambient =             "raceTrackAmbient";
    public static string snd_GetStar1 =                 "GetStar1";
    public static string snd_GetStar2 =                 "GetStar2";
    public static string snd_GetStar3 =                 "GetStar3";
    public static string snd_menu_music =               "menu_music";
    public static string snd_loose =                    "loose";
    public static string snd_win =                      "win";
    public static string snd_gameover_no_medal =        "gameover_no_medal";
    public static string snd_gameover_medal =           "gameover_medal";
    public static string snd_coin_single =              "coin_single";
    public static string snd_card_flick =               "card_flick";
    public static string snd_store_loop =               "store_loop";
    public static string snd_store_loop_end =           "store_loop_end";
    public static string snd_fireworks1 =               "fireworks1";
    public static string snd_fireworks2 =               "fireworks2";
    public static string snd_purchaseCompleted =        "purchaseCompleted";
    public static string snd_galloping1 =               "horse_galloping1";
    public static string snd_galloping2 =               "horse_galloping2";
    public static string snd_galloping3 =               "horse_galloping3";
    public static string snd_card_missed =              "card_missed";
    public static string snd_crowd_bad_large =          "crowd_bad_large";
    public static string snd_crowd_bad_small =          "crowd_bad_small";
    public static string snd_horseshoe_clank =          "horseshoe_clank";
    public static string snd_challenge_completed =      "ChallengeCompleted";
    public static string snd_challenge_unlocked =       "ChallengeUnlocked";
    public static string snd_trophy_collect =           "TrophyCollect";
    public static string snd_challenge_playable =       "ChallengePlayable";
    public static string snd_bonus_round_unlocked =     "BonusRoundUnlocked";
    public static string snd_get_purse =                "GetPurse";
    public static string snd_sponsorship_info =         "SponsorshipInfo";
    public static string snd_sprint_1 =                 "sprint_1";
    public static string snd_sprint_2 =                 "sprint_2";

    #region Singleton SoundHandler

    private static SoundManager _instance { get; set; }

    public static SoundManager instance {
        get {
            // True when nothing is cached or the cached instance was destroyed; the scene search
            // then returns null if no SoundManager exists.
            if(_instance == false) {
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            }

            return _instance;
        }
    }

    private void Awake() {
        // The first instance to wake becomes the singleton; any later one destroys its own
        // GameObject.
        if(_instance == false) {
            _instance = this;
        }

        if(_instance && _instance != this) {
            Destroy(gameObject);
            return;
        }

        // Keeps the manager, its handler and the child sources alive across scene loads.
        DontDestroyOnLoad(gameObject);

        // Expects a SoundHandlerIOS on the same object; without one, the Init call below fails.
        soundHandler = GetComponent<SoundHandlerIOS>();

        // and remove the other one
        Destroy(GetComponent<SoundHandlerAndroid>());

        // Init must come before SetAmbientSound, because it creates the list that SetAmbientSound
        // adds to.
        soundHandler.Init();

        // From here on these four names use the ambient global level, and ChangeVolumeAmbiantSound
        // affects only them.
        SetAmbientSound(snd_race_ambient);
        SetAmbientSound(snd_menu_music);
        SetAmbientSound(snd_store_loop);
        SetAmbientSound(snd_store_loop_end);
    }

    #endregion Singleton SoundHandler


    /// <summary>
    /// Both lists must stay in step: the volume calls here check the manager's list, while the
    /// handler's play calls check its own.
    /// </summary>
    public void SetAmbientSound(string soundName) {
        ambientSounds.Add(soundName);

        soundHandler.SetAmbientSound(soundName);
    }

    private bool IsAmbientSound(string soundName) {
        return ambientSounds.Contains(soundName);
    }
    
    public AudioSource PlaySound(string soundName) {
       return soundHandler.PlaySound(soundName);
    }

    /// <summary>
    /// volume scales the sound's starting volume and global level; it is not an absolute volume.
    /// </summary>
    public AudioSource PlaySound(string soundName, float volume) {
       return soundHandler.PlaySound(soundName, volume);
    }

    public AudioSource PlaySoundWithDelay(string soundName, float delayInSeconds) {
       return soundHandler.PlaySoundWithDelay(soundName, delayInSeconds);
    }

    public AudioSource LoopSound(string soundName) {
      return soundHandler.LoopSound(soundName);
    }

    /// <summary>
    /// startTime is the playback position, in seconds, where the loop begins.
    /// </summary>
    public AudioSource LoopSound(string soundName, float startTime) {
       return soundHandler.LoopSound(soundName, startTime);
    }

    public AudioSource LoopSoundWithDelay(string soundName, float delayInSeconds) {
       return soundHandler.LoopSoundWithDelay(soundName, delayInSeconds);
    }

    public AudioSource LoopSoundWithDelay(string soundName, float time, float delayInSeconds) {
       return soundHandler.LoopSoundWithDelay(soundName, time, delayInSeconds);
    }

    public void StopSound(string soundName) {
        soundHandler.StopSound(soundName);
    }

    public void StopSound(AudioSource audioSource) {
        // Stops only this source and leaves other copies of the same name playing.
        soundHandler.StopSound(audioSource);
    }

    public void StopAllSounds() {
       soundHandler.StopAllSounds();
    }

    public void ChangeVolumeAll(float perc) {
        // Ambient sounds keep their level; ChangeVolumeAmbiantSound sets theirs.
        soundHandler.ChangeVolumeAll(perc);
    }

    public void ChangeVolumeAmbiantSound(float perc) {
        soundHandler.ChangeVolumeAmbiantSound(perc);
    }

    public void ChangeVolumeSound(string soundName, float perc) {
        // The ambient flag comes from the manager's own list.
        soundHandler.ChangeVolumeSound(soundName, perc, IsAmbientSound(soundName));
    }

    public void ChangeVolumeSound(AudioSource audioSource, float perc) {
        // The ambient check uses the clip's asset name, while the handler looks up the starting
        // volume by the object's name, so both names must match a registered key.
        soundHandler.ChangeVolumeSound(audioSource, perc, IsAmbientSound(audioSource.clip.name));
    }

    public float GetGlobalVolumeForSound(string soundName) {
        return soundHandler.GetGlobalVolumeForSound(soundName);
    }

    public void FadeSound(string soundName, float volume, float time) {
        // Applies to every source of the name, idle copies included.
        soundHandler.FadeSound(soundName, volume, time);
    }

    public void FadeSoundWithDelay(string soundName, float volume, float time, float delay) {
       // A coroutine on the handler counts the delay in seconds before the fade starts.
       soundHandler.FadeSoundWithDelay(soundName, volume, time, delay);
    }
}
