// Stand-in for Unity's Application (engine): deferred LoadLevel, Quit flag for the host, OpenURL prints, reachable by default.
using System;

namespace UnityEngine
{
	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string loadedLevelName
		{
			get { return Engine.CurrentScene; }
		}

		public static void LoadLevel(string name)
		{
			Engine.LoadScene(name);
		}

		public static void Quit()
		{
			Engine.RequestQuit();
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
		}
	}
}
