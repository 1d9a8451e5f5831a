// The player: starts the game and reads the user's commands from standard input, one a line.
using System;

public static class Program
{
	public static void Main(string[] args)
	{
		Host.Boot(args.Length > 0 ? args[0] : "player.prefs");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (!Host.Command(line))
			{
				break;
			}
		}
	}
}
