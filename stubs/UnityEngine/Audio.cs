// Stand-in for the Unity engine's audio: clips and sources keep their state and play nothing.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		internal float length => 0f;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		[System.NonSerialized] bool playing;
		[System.NonSerialized] float startedAt;

		/// <summary>Playing from Play until Stop, or for the clip's length when it does not loop.</summary>
		public bool isPlaying => playing && (loop || (clip != null && Time.time < startedAt + clip.length));

		public float time { get; set; }

		public void Play()
		{
			playing = true;
			startedAt = Time.time;
			time = 0;
		}

		public void PlayDelayed(float delay)
		{
			Play();
			startedAt = Time.time + delay;
		}

		public void Stop() => playing = false;
	}
}
