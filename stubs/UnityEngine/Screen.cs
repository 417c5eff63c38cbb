// Stand-in for Unity's Screen (engine): size set by the host (default 1280x720).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static int sleepTimeout = -2;
	}
}
