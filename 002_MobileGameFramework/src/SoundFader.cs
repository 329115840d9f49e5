/*
 * Added at runtime to an AudioSource's object to fade its volume over time seconds, after which it
 * removes itself.
 */
using UnityEngine;

public class SoundFader : MonoBehaviour {
    public float volumeDefault;
    public float volumeTarget;
    public float time;

    AudioSource audioSource;
    float timeCounter;
    float currVolume;
    float startVolume;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();

        // The source's volume already holds the start volume and the global level that Update
        // multiplies in, so the fade starts from the factor left after them.
        float volumeScale = volumeDefault * SoundManager.instance.GetGlobalVolumeForSound(audioSource.name);
        currVolume = volumeScale > 0 ? audioSource.volume / volumeScale : 0;
        startVolume = currVolume;

        timeCounter = time;

        // Removes only this component after time seconds, whether or not the fade finished, since
        // Update does not advance while the source is not playing.
        Destroy(this, time);
    }

	void Update(){
        if (timeCounter > 0 && audioSource.isPlaying)
        {
            // progress runs from 0 to 1: with time 2, after 0.5 s the counter is 1.5 and progress is 0.25,
            // so a fade-out from 1 to 0 gives 0.75 and snaps to 0 once it drops below 0.1.
            timeCounter -= Time.deltaTime;

            //normale zeitdilatation
            float progress = 1.0f - (timeCounter / time);

            if (currVolume != volumeTarget)
            {
                //if we are fading out
                if (startVolume > volumeTarget)
                {
                    currVolume = startVolume - ((startVolume - volumeTarget) * progress);

                    if (currVolume < 0.1f)
                    {
                        currVolume = 0;
                    }
                }
                //else fade in
                else
                {
                    currVolume = volumeTarget * progress;
                }
            }

            audioSource.volume = volumeDefault * SoundManager.instance.GetGlobalVolumeForSound(audioSource.name) * currVolume;
        }
    }
}
