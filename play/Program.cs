// The start: opens the game scene (or the scene named as the first argument), reads one command a
// line from standard input and prints after each what the screen shows and the engine's log.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scenes.Start(args.Length > 0 ? args[0] : "Game");
		var logged = 0;
		Print(ref logged);
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			if (!Session.Run(line)) Console.WriteLine("unknown command: " + line);
			if (line.Trim().ToLowerInvariant() == "relaunch") logged = 0;
			Print(ref logged);
			if (Application.QuitRequested)
			{
				Console.WriteLine("The game quit.");
				return;
			}
		}
	}

	private static void Print(ref int logged)
	{
		Console.Write(Session.Describe());
		for (; logged < Host.Log.Count; logged++) Console.WriteLine("  log: " + Host.Log[logged]);
		Console.WriteLine();
	}
}
