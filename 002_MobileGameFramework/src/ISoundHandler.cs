using UnityEngine;

public interface ISoundHandler {
    void Init();
    void SetAmbientSound(string soundName);
    AudioSource PlaySound(string soundName);
    AudioSource PlaySound(string soundName, float volume);
    AudioSource PlaySoundWithDelay(string soundName, float delayInSeconds);
    AudioSource LoopSound(string soundName);
    AudioSource LoopSound(string soundName, float time);
    AudioSource LoopSoundWithDelay(string soundName, float delayInSeconds);
    AudioSource LoopSoundWithDelay(string soundName, float time, float delayInSeconds);
    void FadeSound(string soundName, float volume, float time);
    void FadeSoundWithDelay(string soundName, float volume, float time, float delay);
    void StopSound(string soundName);
    void StopSound(AudioSource audioSource);
    void StopAllSounds();
    void ChangeVolumeAll(float perc);
    void ChangeVolumeAmbiantSound(float perc);
    void ChangeVolumeSound(string soundName, float perc, bool isAmbientSound);
    void ChangeVolumeSound(AudioSource audioSource, float perc, bool isAmbientSound);
    float GetGlobalVolumeForSound(string soundName);
}
