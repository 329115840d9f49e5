/*
 * Plays game sounds on Android by routing each named sound either through a Unity AudioSource pool
 * or through the native Android audio plugin. Init builds the pools from this object's children,
 * keyed by child name and paired with their starting volumes, and loads every child as a native
 * sound. Names registered through SetAmbientSound are played, faded and stopped as AudioSources.
 * Other names play natively, and every stream ID they return is recorded so that later stop and
 * volume calls reach all of them. Effective volume is the start volume times a per-call factor
 * times the global volume for that kind of sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundHandlerAndroid : MonoBehaviour, ISoundHandler
{
    /// <summary>
    /// One pool per sound name; it starts with the child's own AudioSource and grows with clones
    /// made by GetAudioSource.
    /// </summary>
    Dictionary<string, List<AudioSource>> sounds;
    Dictionary<string, float> soundStartVolumes;
    Dictionary<string, int> androidSounds;
    /// <summary>
    /// Stream IDs returned by every native play of a name; this class only appends to these lists,
    /// so stop and volume changes apply to every stream started so far.
    /// </summary>
    Dictionary<string, List<int>> androidStreamIDs;

    List<string> ambientSound;

    /// <summary>
    /// Set by ChangeVolumeAll and ChangeVolumeAmbiantSound; for example, a start volume of 0.8 with
    /// a global of 0.5 plays at 0.4.
    /// </summary>
    float globalVolume = 1.0f;
    float globalVolumeAmbient = 1.0f;

    public void Init()
    {
        soundStartVolumes = new Dictionary<string, float>();

        sounds = new Dictionary<string, List<AudioSource>>();

        ambientSound = new List<string>();

        for (int i = 0; i < transform.childCount; i++)
        {
            AudioSource audioSource = transform.GetChild(i).gameObject.GetComponent<AudioSource>();

            string key = transform.GetChild(i).gameObject.name;

            List<AudioSource> audioSources = new List<AudioSource>();
            audioSources.Add(audioSource);

            // Dictionary.Add throws on a repeated child name, so every child under this object
            // needs a unique name.
            sounds.Add(key, audioSources);

            soundStartVolumes.Add(key, audioSource.volume);
        }

        androidSounds = new Dictionary<string, int>();
        androidStreamIDs = new Dictionary<string, List<int>>();

        AndroidNativeAudio.makePool(transform.childCount);
        for (int i = 0; i < transform.childCount; i++)
        {
            string key = transform.GetChild(i).gameObject.name;
            // ambientSound was emptied just above, so every child is loaded natively here; names
            // passed to SetAmbientSound later switch to AudioSource playback but keep their loaded
            // ID.
            if (!isAmbientSound(key))
            {
                AudioSource audioSource = transform.GetChild(i).gameObject.GetComponent<AudioSource>();

                // The native file is found by the clip's name, not the child name, under
                // AndroidAudio with a .wav extension.
                int soundID = AndroidNativeAudio.load("AndroidAudio/" + audioSource.clip.name + ".wav");

                androidSounds.Add(key, soundID);

                androidStreamIDs.Add(key, new List<int>());
            }
        }
    }

    public void SetAmbientSound(string soundName)
    {
        ambientSound.Add(soundName);
    }

    public AudioSource PlaySound(string soundName)
    {
        // A pooled source is fetched even for native playback so that callers always get an
        // AudioSource back, although the native branch never plays it.
        AudioSource audioSource = GetAudioSource(soundName);

        if (isAmbientSound(soundName))
        {
            audioSource.loop = false;
            audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);
            audioSource.Play();
        }
        else
        {
            int id = AndroidNativeAudio.play(androidSounds[soundName], soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName));
            androidStreamIDs[soundName].Add(id);
        }

        return audioSource;
    }

    public AudioSource PlaySound(string soundName, float volume)
    {
        AudioSource audioSource = GetAudioSource(soundName);
        if (isAmbientSound(soundName))
        {
            audioSource.loop = false;
            audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);
            audioSource.Play();

            ChangeVolumeSound(audioSource, volume, true);
        }
        else
        {
            int id = AndroidNativeAudio.play(androidSounds[soundName], soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName));
            androidStreamIDs[soundName].Add(id);

            // Setting the volume for a native name changes every recorded stream of that name, not
            // only the one just started.
            ChangeVolumeSound(soundName, volume, false);
        }

        return audioSource;
    }

    public AudioSource PlaySoundWithDelay(string soundName, float delayInSeconds)
    {
        AudioSource audioSource = GetAudioSource(soundName);

        if (isAmbientSound(soundName))
        {
            audioSource.loop = false;
            audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);
            audioSource.PlayDelayed(delayInSeconds);
        }
        else
        {
            // Native sounds are delayed by a coroutine that calls PlaySound later, so the returned
            // AudioSource is unrelated to that playback, and the pending play is lost if this
            // object is disabled before the delay ends.
            StartCoroutine(PlayAndroidSoundWithDelay(soundName, delayInSeconds));
        }

        return audioSource;
    }

    IEnumerator PlayAndroidSoundWithDelay(string soundName, float delay)
    {
        yield return new WaitForSeconds(delay);
        PlaySound(soundName);
    }

    /// <summary>
    /// Looping ignores the ambient split and always plays through an AudioSource; the volume uses
    /// whichever global applies to the name.
    /// </summary>
    public AudioSource LoopSound(string soundName)
    {
        AudioSource audioSource = GetAudioSource(soundName);

        audioSource.loop = true;
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);
        audioSource.Play();

        return audioSource;
    }

    public AudioSource LoopSound(string soundName, float time)
    {
        AudioSource audioSource = GetAudioSource(soundName);

        audioSource.loop = true;
        audioSource.time = time;
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);
        audioSource.Play();

        return audioSource;
    }

    public AudioSource LoopSoundWithDelay(string soundName, float delayInSeconds)
    {
        AudioSource audioSource = GetAudioSource(soundName);

        audioSource.loop = true;
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);
        audioSource.PlayDelayed(delayInSeconds);

        return audioSource;
    }

    public AudioSource LoopSoundWithDelay(string soundName, float time, float delayInSeconds)
    {
        AudioSource audioSource = GetAudioSource(soundName);

        audioSource.loop = true;
        audioSource.time = time;
        audioSource.volume = soundStartVolumes[soundName] * GetGlobalVolumeForSound(soundName);
        audioSource.PlayDelayed(delayInSeconds);

        return audioSource;
    }

    public void FadeSound(string soundName, float volume, float time)
    {
        // A new SoundFader is added to every pooled source of the name, whether it is playing or
        // not; native streams are not faded by this.
        List<AudioSource> audioSources = sounds[soundName];
        foreach (AudioSource audioSource in audioSources)
        {
            SoundFader fader = audioSource.gameObject.AddComponent<SoundFader>();
            fader.volumeDefault = soundStartVolumes[soundName];
            fader.volumeTarget = volume;
            fader.time = time;
        }
    }

    public void FadeSoundWithDelay(string soundName, float volume, float time, float delay)
    {
        StartCoroutine(FadeWithDelay(soundName, volume, time, delay));
    }

    IEnumerator FadeWithDelay(string soundName, float volume, float time, float delay)
    {
        yield return new WaitForSeconds(delay);
        FadeSound(soundName, volume, time);
    }

    public void StopSound(string soundName)
    {
        if (isAmbientSound(soundName))
        {
            List<AudioSource> audioSources = sounds[soundName];
            foreach (AudioSource audioSource in audioSources)
            {
                audioSource.Stop();
            }
        }
        else
        {
            foreach (int id in androidStreamIDs[soundName])
            {
                AndroidNativeAudio.stop(id);
            }
        }
    }

    public void StopSound(AudioSource audioSource)
    {
        if (isAmbientSound(audioSource.gameObject.name))
        {
            audioSource.Stop();
        }
        else
        {
            foreach (int id in androidStreamIDs[audioSource.gameObject.name])
            {
                AndroidNativeAudio.stop(id);
            }
        }
    }

    public void StopAllSounds()
    {
        foreach (KeyValuePair<string, List<AudioSource>> entry in sounds)
        {
            List<AudioSource> audioSources = entry.Value;
            foreach (AudioSource audioSource in audioSources)
            {
                StopSound(audioSource);
            }
        }
    }

    /// <summary>
    /// perc becomes the new global for later plays too, but only the native streams of non-ambient
    /// names are updated now.
    /// </summary>
    public void ChangeVolumeAll(float perc)
    {
        globalVolume = perc;

        foreach (KeyValuePair<string, List<AudioSource>> entry in sounds)
        {
            if (!isAmbientSound(entry.Key))
            {
                List<AudioSource> audioSources = entry.Value;
                foreach (AudioSource audioSource in audioSources)
                {
                    ChangeVolumeSound(audioSource, 1, false);
                }
            }
        }
    }

    public void ChangeVolumeAmbiantSound(float perc)
    {
        globalVolumeAmbient = perc;

        foreach (string sound in ambientSound)
        {
            ChangeVolumeSound(sound, 1, true);
        }
    }

    /// <summary>
    /// Ambient sources get start volume × perc × the ambient global, and native streams get start
    /// volume × perc × globalVolume; for example, 0.8 × 0.5 × 1 = 0.4.
    /// </summary>
    public void ChangeVolumeSound(string soundName, float perc, bool ambientSound)
    {
        if (isAmbientSound(soundName))
        {
            List<AudioSource> audioSources = sounds[soundName];
            foreach (AudioSource audioSource in audioSources)
            {
                audioSource.volume = soundStartVolumes[soundName] * perc * GetGlobalVolumeForSound(soundName);
            }
        }
        else
        {
            foreach (int id in androidStreamIDs[soundName])
            {
                AndroidNativeAudio.setVolume(id, soundStartVolumes[soundName] * perc * globalVolume);
            }
        }
    }

    public void ChangeVolumeSound(AudioSource audioSource, float perc, bool isAmbientSound)
    {
        if (isAmbientSound)
        {
            // The start volume is looked up by object name, which is why GetAudioSource names
            // clones after the original.
            audioSource.volume = soundStartVolumes[audioSource.gameObject.name] * perc * globalVolumeAmbient;
        }
        else
        {
            foreach (int id in androidStreamIDs[audioSource.gameObject.name])
            {
                AndroidNativeAudio.setVolume(id, soundStartVolumes[audioSource.gameObject.name] * perc * globalVolume);
            }
        }
    }

    public AudioSource GetAudioSource(string soundName)
    {
        AudioSource source = null;

        List<AudioSource> audioSources = sounds[soundName];

        // Picks the last idle source in the list; when all are playing, the first one is cloned
        // and added, so the pool grows with overlapping plays.
        foreach (AudioSource audioSource in audioSources)
        {
            if (!audioSource.isPlaying)
            {
                source = audioSource;
            }
        }

        if (source == null)
        {
            source = Instantiate(audioSources[0]);
            audioSources.Add(source);
            // Instantiate appends "(Clone)" to the name; resetting it keeps name-based lookups
            // such as soundStartVolumes working for the clone.
            source.name = audioSources[0].name;

            // Clones are created without a parent, so without this they would be destroyed on
            // scene load while still listed in the pool.
            DontDestroyOnLoad(source.gameObject);

            source.Stop();
        }

        return source;
    }

    public float GetGlobalVolumeForSound(string soundName)
    {
        return (isAmbientSound(soundName))
            ? globalVolumeAmbient
            : globalVolume;
    }

    bool isAmbientSound(string soundName)
    {
        return ambientSound.Contains(soundName);
    }
}
