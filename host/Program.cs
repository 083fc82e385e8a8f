// The host: does Unity's part for the game. It builds each level and prefab (Levels.cs), loads `Startup`
// and runs the frame loop, reading one typed command a line (CommandRunner.cs).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
		for (int i = 0; i < args.Length - 1; i++)
		{
			if (args[i] == "--data")
				data = Path.GetFullPath(args[i + 1]);
		}
		CommandRunner runner = Start(data, Console.Out);
		string line;
		while (!EngineHost.pQuitRequested && (line = Console.ReadLine()) != null)
		{
			if (!runner.Execute(line))
				break;
		}
		// The game ends as an app quits: its behaviours get OnApplicationQuit.
		EngineHost.Quit();
		return 0;
	}

	public static CommandRunner Start(string dataDir, TextWriter output)
	{
		Directory.CreateDirectory(dataDir);
		EngineHost.Reset(dataDir);
		Levels.Register();
		Application.LoadLevel("Startup");
		return new CommandRunner(output);
	}
}
