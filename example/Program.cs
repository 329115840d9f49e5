// The start: `dotnet run --project example -- LEVEL` runs the game from its first scene on the engine
// stand-in, plays the level as a user would, prints the engine log and a summary, and saves the
// progress as the phone would, so that the next run continues from it.
using System;
using System.IO;
using UnityEngine.StandIn;

public static class Program
{
	static readonly string[] medals = { "none", "bronze", "silver", "gold" };

	public static int Main(string[] args)
	{
		if (args.Length != 1 || !int.TryParse(args[0], out int level))
		{
			Console.Error.WriteLine("usage: dotnet run --project example -- LEVEL");
			return 2;
		}

		Scenes.Register();
		Player.say = what => Console.WriteLine("Player " + what);
		Player.Result result;
		try { result = Player.Play(level); }
		catch (TimeoutException e)
		{
			Console.WriteLine();
			Console.WriteLine("Stopped: " + e.Message);
			return 1;
		}
		Host.Quit();

		Console.WriteLine();
		if (result.refused != null)
		{
			Console.WriteLine(result.refused);
			return 1;
		}
		Console.WriteLine("Level " + level + ": " + (result.won ? "won" : "lost") + "; its best result saved: medal " + medals[result.stars] + ", " + result.stars + " of 3 stars");
		Console.WriteLine("Coins: " + result.coinsBefore + " before, " + result.coinsAfter + " after");
		Console.WriteLine("Trophies: " + result.trophies);
		Console.WriteLine(result.nextUnlocked ? "Level " + (level + 1) + " is unlocked" : "Level " + (level + 1) + " is still locked");
		Console.WriteLine("Back on the map: " + (result.backOnMap ? "yes" : "no") + "; engine exceptions: " + Host.exceptions.Count);
		Console.WriteLine("Progress saved to " + Host.playerPrefsFile + (File.Exists(Host.playerPrefsFile) ? "" : " (missing!)"));
		return Host.exceptions.Count == 0 && result.backOnMap ? 0 : 1;
	}
}
