/*
 * Older sound singleton that keeps one AudioSource per child name and, by default, plays through
 * the AndroidNativeAudio plugin rather than Unity audio. Awake builds the source and
 * starting-volume tables, then loads each child's clip into the plugin and keeps the returned id
 * per name. Each native play stores its stream id per name, and stop, pause and volume changes use
 * that id. The value -1 marks a name that has no stream yet.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



public class SoundHandlerOld : MonoBehaviour {
    private Dictionary<string, AudioSource> sounds;
    private Dictionary<string, int> androidSounds;
    private Dictionary<string, int> androidStreamIDs;
    private Dictionary<string, float> soundStartVolumes;

    #region Singleton SoundHandler

    private static SoundHandlerOld _instance { get; set; }

    public static SoundHandlerOld instance {
        get {
            // Comparing a UnityEngine.Object with false is true when the reference is null or the
            // object has been destroyed, so a destroyed instance is looked up again.
            if(_instance == false) {
                _instance = FindObjectOfType(typeof(SoundHandlerOld)) as SoundHandlerOld;
            }

            return _instance;
        }
    }

    private void Awake() {
        if(_instance == false) {
            _instance = this;
        }

        if(_instance && _instance != this) {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        // cache audiosources
        soundStartVolumes = new Dictionary<string, float>();
        sounds = new Dictionary<string, AudioSource>();

        for(int i = 0; i < transform.childCount; i++) {
            AudioSource audioSource = transform.GetChild(i).gameObject.GetComponent<AudioSource>();
            string name = transform.GetChild(i).gameObject.name;

            sounds.Add(name, audioSource);
            soundStartVolumes.Add(name, audioSource.volume);
        }

        InitAndroidSounds();
    }

    #endregion Singleton SoundHandler

    public void PlaySound(string soundName, bool ignoreAndroidSoundHandler = false) {
        if(ignoreAndroidSoundHandler) {
            sounds[soundName].loop = false;
            sounds[soundName].Play();
        } else {
            // The native play takes the Unity source's current volume, so ChangeVolumeSound also
            // sets native loudness; the new stream id replaces any earlier one for the name.
            int streamID = AndroidNativeAudio.play(androidSounds[soundName], sounds[soundName].volume, -1f, 1, 0, 1f);
            androidStreamIDs[soundName] = streamID;
        }
    }

    public void PlaySoundWithDelay(string soundName, float delayInSeconds) {
        StartCoroutine(PlayAndroidSoundWithDelay(soundName, delayInSeconds));
    }

    public bool IsPlaying(string soundName) {
        // Reports Unity playback only, so sounds started on the native path never show as playing
        // here.
        return sounds[soundName].isPlaying;
    }

    public void LoopSound(string soundName) {
        sounds[soundName].loop = true;
        sounds[soundName].Play();
    }

    public void StopSound(string soundName, bool ignoreAndroidSoundHandler = false) {
        if(ignoreAndroidSoundHandler) {
            sounds[soundName].Stop();
        } else {
            // Before the first native play of the name, this passes the -1 placeholder.
            AndroidNativeAudio.stop(androidStreamIDs[soundName]);
        }
    }

    public void PauseSound(string soundName) {
        AndroidNativeAudio.pause(androidStreamIDs[soundName]);
    }

    public void ChangeVolumeAll(float perc) {
        foreach(KeyValuePair<string, AudioSource> sound in sounds) {
            // Keys are child names, so the object's name equals its dictionary key here.
            ChangeVolumeSound(sound.Value.gameObject.name, perc);
        }
    }

    public void ChangeVolumeSound(string soundName, float perc) {
        sounds[soundName].volume = soundStartVolumes[soundName] * perc;

        // -1 means no native stream has started for the name, so only the Unity volume changes.
        if(androidStreamIDs[soundName] != -1) {
            AndroidNativeAudio.setVolume(androidStreamIDs[soundName], sounds[soundName].volume);
        }
    }

    #region Android Sounds
    //Experimental Android Sound Functionality
    private void InitAndroidSounds() {
        androidSounds = new Dictionary<string, int>();
        androidStreamIDs = new Dictionary<string, int>();

        AndroidNativeAudio.makePool(transform.childCount);

        // preload sounds
        for(int i = 0; i < transform.childCount; i++) {
            string name = transform.GetChild(i).gameObject.name;
            // The child named "ambient01" is never loaded natively and keeps -1 for both ids.
            if(name.Equals("ambient01")) {
                androidSounds.Add(name, -1);
                androidStreamIDs.Add(name, -1);
            } else {
                AudioSource audioSource = transform.GetChild(i).gameObject.GetComponent<AudioSource>();
                // The path is built from the clip's asset name, not the child's name.
                int id = AndroidNativeAudio.load("Android Native Audio/" + audioSource.clip.name + ".wav", false, null);
                androidSounds.Add(name, id);
                androidStreamIDs.Add(name, -1);
            }
        }
    }

    private IEnumerator PlayAndroidSoundWithDelay(string soundName, float delay) {
        yield return new WaitForSeconds(delay);
        // Takes the native path, since the flag keeps its default.
        PlaySound(soundName);
    }
    #endregion Android Sounds
}
