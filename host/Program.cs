// The console start: builds the scene, then reads the player's commands one a line from standard input.
using System;
using System.IO;

public static class Program
{
	public static int Main(string[] args)
	{
		string saveDir = Path.Combine(Directory.GetCurrentDirectory(), "save");
		int seed = 0;
		// --debug ticks the GameController's DebugMode in the scene (debug keys, free Pandaro pulls)
		bool debug = Array.IndexOf(args, "--debug") >= 0;
		args = Array.FindAll(args, a => a != "--debug");
		for(int i = 0; i < args.Length; i += 2)
		{
			if(i + 1 < args.Length && args[i] == "--save") saveDir = Path.GetFullPath(args[i + 1]);
			else if(i + 1 < args.Length && args[i] == "--seed" && int.TryParse(args[i + 1], out seed)) continue;
			else
			{
				Console.Error.WriteLine("usage: Host [--save DIR] [--seed N] [--debug] < commands");
				return 2;
			}
		}

		GameHost.Start(saveDir, seed);
		Controllers.GetGameController().DebugMode = debug;
		Console.WriteLine("Ready. Commands: " + GameHost.Commands);
		bool echo = Console.IsInputRedirected;
		string line;
		while((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if(line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			if(echo)
			{
				Console.WriteLine("> " + line);
			}
			string output = GameHost.Execute(line);
			if(output.Length > 0)
			{
				Console.WriteLine(output);
			}
			if(GameHost.quit)
			{
				return 0;
			}
		}
		GameHost.Execute("quit");
		return 0;
	}
}
