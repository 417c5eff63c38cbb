// Stand-in for Unity's ParticleSystem (engine): keeps its play state and emission settings, emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		bool playing;

		public bool enableEmission = true;
		public float emissionRate = 10f;
		public float startSpeed = 5f;

		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = true;
		}

		public void Stop()
		{
			playing = false;
		}

		public void Clear()
		{
		}
	}
}
