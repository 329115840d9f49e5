/*
 * Plays named sounds from the AudioSources on this object's children, keyed by each child's name,
 * and keeps each child's starting volume as the base for every later volume change. Init must run
 * first, because it builds the lookup tables and the ambient list that every other method reads.
 * Each name owns a growing list of sources. The play and loop methods ask GetAudioSource for an
 * idle source and clone the first one when all are busy, so the same sound can overlap itself.
 * Volume is always the starting volume times a per-call factor times one of two global levels,
 * chosen by whether the name was registered as ambient.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SoundHandlerIOS : MonoBehaviour, ISoundHandler {
    private float globalVolume = 1f;
    private float globalVolumeAmbient = 1f;

    /// <summary>
    /// Each list starts with the child's own source and only grows, as GetAudioSource appends
    /// copies.
    /// </summary>
    private Dictionary<string, List<AudioSource>> sounds;
    /// <summary>
    /// Starting volume per name, read once in Init; every volume written later scales this value,
    /// never the source's current volume.
    /// </summary>
    private Dictionary<string, float> soundStartVolumes;

    /// <summary>
    /// Names registered through SetAmbientSound; these use globalVolumeAmbient instead of
    /// globalVolume.
    /// </summary>
    private List<string> ambientSound;


    public void Init() {
        // cache audiosources
        soundStartVolumes = new Dictionary<string, float>();
        sounds = new Dictionary<string, List<AudioSource>>();

        ambientSound = new List<string>();

        // Every child needs an AudioSource, because its volume is read right away, and child names
        // must be unique, since Dictionary.Add throws on a repeated key.
        for(int i = 0; i < transform.childCount; i++) {
            AudioSource audioSource = transform.GetChild(i).gameObject.GetComponent<AudioSource>();
            string name = transform.GetChild(i).gameObject.name;

            List<AudioSource> audioSouceList = new List<AudioSource>();

            audioSouceList.Add(audioSource);

            sounds.Add(name, audioSouceList);
            soundStartVolumes.Add(name, audioSource.volume);
        }

    }

    /// <summary>
    /// Relies on Init having created the list; adding a name twice does not change the Contains
    /// check.
    /// </summary>
    public void SetAmbientSound(string soundName) {
        ambientSound.Add(soundName);
    }

    public AudioSource PlaySound(string soundName) {
        AudioSource audioSource = GetAudioSource(soundName);

        if(audioSource == null) {
            return null;
        }

        audioSource.loop = false;
        // The volume is rebuilt from the starting value on every play, so a level set on a reused
        // source by an earlier call does not carry over.
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);

        audioSource.Play();

        return audioSource;
    }

    public AudioSource PlaySound(string soundName, float volume) {
        AudioSource audioSource = GetAudioSource(soundName);

        if(audioSource == null) {
            return null;
        }

        audioSource.loop = false;
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);

        audioSource.Play();
        // Replaces the volume just set with starting volume × volume × global level; for example,
        // 0.8 × 0.5 × 0.5 gives 0.2.
        ChangeVolumeSound(audioSource, volume, isAmbientSound(soundName));

        return audioSource;
    }

    public AudioSource PlaySoundWithDelay(string soundName, float delayInSeconds) {
        AudioSource audioSource = GetAudioSource(soundName);

        if(audioSource == null) {
            return null;
        }

        audioSource.loop = false;
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);

        // Unity schedules the delayed start, so the source is returned before it begins to sound.
        audioSource.PlayDelayed(delayInSeconds);

        return audioSource;
    }

    public AudioSource LoopSound(string soundName) {
        AudioSource audioSource = GetAudioSource(soundName);

        if(audioSource == null) {
            return null;
        }

        audioSource.loop = true;
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);

        audioSource.Play();

        return audioSource;
    }

    public AudioSource LoopSound(string soundName, float time) {
        AudioSource audioSource = GetAudioSource(soundName);

        if(audioSource == null) {
            return null;
        }

        audioSource.loop = true;
        // Sets the playback position in seconds before starting, so the first pass of the loop
        // begins there.
        audioSource.time = time;
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);

        audioSource.Play();

        return audioSource;
    }

    public AudioSource LoopSoundWithDelay(string soundName, float delayInSeconds) {
        AudioSource audioSource = GetAudioSource(soundName);

        if(audioSource == null) {
            return null;
        }

        audioSource.loop = true;
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);

        audioSource.PlayDelayed(delayInSeconds);

        return audioSource;
    }

    public AudioSource LoopSoundWithDelay(string soundName, float time, float delayInSeconds) {
        AudioSource audioSource = GetAudioSource(soundName);

        if(audioSource == null) {
            return null;
        }

        audioSource.loop = true;
        audioSource.time = time;
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);

        audioSource.PlayDelayed(delayInSeconds);

        return audioSource;
    }

    public void FadeSound(string soundName, float volume, float time) {
        // Unlike the play methods, an unknown name throws KeyNotFoundException here instead of
        // logging; StopSound and the name-based ChangeVolumeSound behave the same way.
        List<AudioSource> audioSources = sounds[soundName];

        foreach(AudioSource audioSource in audioSources) {
            // A new SoundFader is added to every source of the name, idle copies included, with
            // the name's starting volume as volumeDefault.
            SoundFader fader = audioSource.gameObject.AddComponent<SoundFader>();

            fader.volumeDefault = soundStartVolumes[soundName];
            fader.volumeTarget = volume;
            fader.time = time;
        }
    }

    public void FadeSoundWithDelay(string soundName, float volume, float time, float delay) {
        // The coroutine runs on this component's GameObject, so deactivating or destroying that
        // object before the delay ends means the fade never starts.
        StartCoroutine(FadeWithDelay(soundName, volume, time, delay));
    }

    private IEnumerator FadeWithDelay(string soundName, float volume, float time, float delay) {
        yield return new WaitForSeconds(delay);
        FadeSound(soundName, volume, time);
    }

    public void StopSound(string soundName) {
        // Stops every copy of the name, including copies made for overlapping plays.
        List<AudioSource> audioSources = sounds[soundName];

        foreach(AudioSource audioSource in audioSources) {
            audioSource.Stop();
        }
    }

    public void StopSound(AudioSource audioSource) {
        audioSource.Stop();
    }

    public void ChangeVolumeAll(float perc) {
        // The new level is stored first, because ChangeVolumeSound(AudioSource, ...) multiplies by
        // globalVolume; sources of ambient names are left as they are.
        globalVolume = perc;
        foreach(KeyValuePair<string, List<AudioSource>> sound in sounds) {
            if(!isAmbientSound(sound.Key)) {
                List<AudioSource> audioSources = sound.Value;

                foreach(AudioSource audioSource in audioSources) {
                    ChangeVolumeSound(audioSource, 1, false);
                }
            }
        }
    }

    public void StopAllSounds() {
        foreach(KeyValuePair<string, List<AudioSource>> sound in sounds) {
            List<AudioSource> audioSources = sound.Value;

            foreach(AudioSource audioSource in audioSources) {
                StopSound(audioSource);
            }
        }
    }

    public void ChangeVolumeAmbiantSound(float perc) {
        globalVolumeAmbient = perc;

        // Only registered ambient names are touched, each through the name-based overload.
        foreach(string ambientSoundName in ambientSound) {
            ChangeVolumeSound(ambientSoundName, 1, true);
        }
    }

    public void ChangeVolumeSound(string soundName, float perc, bool isAmbientSound) {
        List<AudioSource> audioSources = sounds[soundName];

        foreach(AudioSource audioSource in audioSources) {
            // The global level here comes from the ambient list, not from the isAmbientSound
            // argument.
            audioSource.volume = soundStartVolumes[soundName] * perc * GetGlobalVolumeForSound(soundName);
        }
    }

    public void ChangeVolumeSound(AudioSource audioSource, float perc, bool isAmbientSound) {
        float globalVol = isAmbientSound ? globalVolumeAmbient : globalVolume;
        // The starting volume is looked up by the object's name, which is why copies get the
        // original's name in GetAudioSource; a source whose object name is not a key throws
        // KeyNotFoundException.
        audioSource.volume = soundStartVolumes[audioSource.gameObject.name] * perc * globalVol;
    }

    public AudioSource GetAudioSource(string soundName) {
        AudioSource ret = null;

        // An unknown name is logged and yields null, which every play and loop method passes back
        // to its caller.
        if(!sounds.ContainsKey(soundName)) {
            Debug.LogError("Sound for key " + soundName + " not found!");
            return null;
        }

        List<AudioSource> audioSources = sounds[soundName];

        foreach(AudioSource audioSource in audioSources) {
            // Hands out the first source that is not playing, so an idle original is always reused
            // before any copy.
            if(!audioSource.isPlaying) {
                return audioSource;
            }
        }

        // if no sound source is available create new audiosource copy
        if(ret == null) {
            ret = Instantiate(audioSources[0]);
            audioSources.Add(ret);
            // Instantiate adds a "(Clone)" suffix; restoring the original name keeps the
            // object-name lookup in ChangeVolumeSound working.
            ret.name = audioSources[0].name;
            // The copy is created at the scene root, not under this object, so it needs its own
            // DontDestroyOnLoad to survive a scene change.
            DontDestroyOnLoad(ret.gameObject);
            // Stopped so the copy is handed out idle even if its source plays on awake.
            ret.Stop();
        }

        return ret;
    }

    public float GetGlobalVolumeForSound(string soundName) {
        // Checked at each play, so marking a name ambient while it is already playing only affects
        // the next play or volume change.
        return isAmbientSound(soundName) ? globalVolumeAmbient : globalVolume; ;
    }

    private bool isAmbientSound(string soundName) {
        return ambientSound.Contains(soundName);
    }
}
