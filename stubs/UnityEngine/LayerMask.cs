// Stand-in for Unity's LayerMask (engine): the project's layer names (Unity's built-in ones and the game's "T4MObj").
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "T4MObj" };

		public static string LayerToName(int layer)
		{
			return layer >= 0 && layer < names.Length ? names[layer] : "";
		}

		public static int NameToLayer(string layerName)
		{
			return System.Array.IndexOf(names, layerName);
		}
	}
}
