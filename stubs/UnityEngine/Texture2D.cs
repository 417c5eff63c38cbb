// Stand-in for Unity's Texture and Texture2D (engine): a sized image with no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
		public int width;
		public int height;
	}

	public class Texture2D : Texture
	{
	}
}
