// Stand-in for Unity's AudioSource (engine): keeps its clip, volume and play state, plays no sound.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool playing;

		public AudioClip clip;
		public bool loop;
		public bool playOnAwake = true;
		public bool mute;
		public float volume = 1f;

		// A looping source plays until stopped; a single clip until its length has passed (real time).
		float playStart;

		public bool isPlaying
		{
			get
			{
				if (!playing)
					return false;
				if (loop)
					return true;
				return (object)clip != null && Time.realtimeSinceStartup - playStart < clip.length;
			}
		}

		public void Play()
		{
			playing = (object)clip != null;
			playStart = Time.realtimeSinceStartup;
		}

		public void Stop()
		{
			playing = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
		}
	}
}
