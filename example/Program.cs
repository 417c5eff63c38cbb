using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Starts the game: `dotnet run --project example [-- script]`, commands from the script or stdin.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		PlayerPrefs.FilePath = Environment.GetEnvironmentVariable("PLANEGAME_PREFS") ?? "planegame.prefs";
		Screen.width = 1280;
		Screen.height = 720;
		Host.Boot();

		TextReader input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		Host host = new Host();
		string line;
		while (!Engine.QuitRequested && (line = input.ReadLine()) != null)
		{
			if (!host.Execute(line, Console.Out))
			{
				break;
			}
		}
	}
}
