// Stand-in for Unity's AudioClip (engine): a named sound with no samples.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;
	}
}
