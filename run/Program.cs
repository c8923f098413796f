// The launcher: registers the scene table, loads the first scene and steps frames until the game quits or the
// seconds of game time given as the first argument (default 5) have passed. The engine stand-in prints the game's log.
using System.Globalization;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 5f;
		Scenes.Register();
		EngineHost.LoadScene("InitScene");
		bool quit = EngineHost.RunUntil(() => EngineHost.QuitRequested, seconds);
		System.Console.WriteLine(quit ? "[run] the game quit" : "[run] stopped after " + seconds + " s of game time");
		return 0;
	}
}
