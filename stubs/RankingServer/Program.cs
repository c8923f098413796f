// Stands in for the game server process: `dotnet run --project stubs/RankingServer -- [port] [name=score ...]`.
// Port: the first argument, else env RANKING_SERVER_PORT, else 8089. Each name=score adds a ranked account.
using System;
using System.Threading;

namespace GameServer
{
	static class Program
	{
		static void Main(string[] args)
		{
			int port;
			if (args.Length == 0 || !int.TryParse(args[0], out port))
				if (!int.TryParse(Environment.GetEnvironmentVariable("RANKING_SERVER_PORT"), out port))
					port = 8089;
			var server = new RankingServer(port);
			foreach (string arg in args)
			{
				int eq = arg.IndexOf('=');
				if (eq > 0)
					server.AddPlayer(arg.Substring(0, eq), int.Parse(arg.Substring(eq + 1)));
			}
			server.Start();
			Console.WriteLine("ranking server on " + server.Url + " (GAME_SERVER_URL=" + server.Url + "); Ctrl+C stops it");
			var stop = new ManualResetEventSlim();
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			stop.Wait();
			server.Stop();
		}
	}
}
