// Stand-in for Unity's Texture and Texture2D (engine): an image with no pixels.
namespace UnityEngine
{
	public class Texture : Object
	{
	}

	public class Texture2D : Texture
	{
	}
}
