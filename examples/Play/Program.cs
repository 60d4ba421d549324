// Starts a scene and reads commands from standard input, one a line; after each it prints what the
// screen would show. Arguments: [menu] [--prefs FILE] [--seed N].
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		string scene = "game", prefs = null;
		int seed = 1;
		for (int i = 0; i < args.Length; i++)
		{
			if (args[i] == "--prefs")
				prefs = args[++i];
			else if (args[i] == "--seed")
				seed = int.Parse(args[++i]);
			else
				scene = args[i];
		}
		Host host = Host.Start(scene, prefs, seed);
		Console.Write(host.Run("show"));
		string line;
		while (!host.quit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim() == "")
				continue;
			Console.WriteLine("> " + line.Trim());
			try
			{
				Console.Write(host.Run(line));
			}
			catch (FormatException)
			{
				Console.WriteLine("a number was expected: " + line.Trim());
			}
		}
	}
}
