// Stands in for the game server that NetPlugin posts its packets to (GAME_SERVER_URL + OptCode name).
// Each request body is PacketCipher text "json=<request JSON>"; each answer is PacketCipher text of the answer JSON.
// It answers "login" (a uid for the device), "gsi" (the first 30 rows, and the rows from the player's own on,
// 26 at most) and "uus" (stores the player's score). Scores live in memory. It listens on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace GameServer
{
	public class RankingServer : IDisposable
	{
		public readonly int Port;
		readonly List<Player> players = new List<Player>();
		readonly Dictionary<string, Player> byDevice = new Dictionary<string, Player>();
		int nextUid = 1000001;
		HttpListener listener;

		/// <param name="port">0 picks a free loopback port</param>
		public RankingServer(int port = 0)
		{
			Port = port != 0 ? port : FreePort();
		}

		public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

		static int FreePort()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			return port;
		}

		/// <summary>An account that has already uploaded a score (another device).</summary>
		public Player AddPlayer(string name, int score)
		{
			lock (players)
			{
				var player = new Player { uid = "UID:" + nextUid++, name = name, score = score };
				players.Add(player);
				return player;
			}
		}

		public void Start()
		{
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			Task.Run(() => Serve(listener));
		}

		public void Stop()
		{
			if (listener != null)
				listener.Close();
			listener = null;
		}

		public void Dispose()
		{
			Stop();
		}

		async Task Serve(HttpListener open)
		{
			while (true)
			{
				HttpListenerContext context;
				try { context = await open.GetContextAsync(); }
				catch (Exception) { return; }   // closed by Stop
				Handle(context);
			}
		}

		void Handle(HttpListenerContext context)
		{
			string opt = context.Request.Url.AbsolutePath.Trim('/');
			string body;
			using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			JsonObject answer = null;
			try
			{
				string text = PacketCipher.Decrypt(body);
				if (text.StartsWith("json="))
					answer = Answer(opt, JsonNode.Parse(text.Substring(5)));
			}
			catch (Exception e)
			{
				Console.WriteLine("bad packet on /" + opt + ": " + e.Message);
			}
			Console.WriteLine("/" + opt + " -> " + (answer == null ? "404" : answer.ToJsonString()));
			if (answer == null)
			{
				context.Response.StatusCode = 404;
				context.Response.Close();
				return;
			}
			byte[] bytes = Encoding.UTF8.GetBytes(PacketCipher.Encrypt(answer.ToJsonString()));
			context.Response.ContentType = "text/plain";
			context.Response.Close(bytes, false);
		}

		JsonObject Answer(string opt, JsonNode request)
		{
			lock (players)
			{
				switch (opt)
				{
					case "login": return Login((string)request["did"], (string)request["uname"]);
					case "gsi": return Query((string)request["uid"]);
					case "uus": return Upload((string)request["uid"], (int)request["score"]);
					default: return null;
				}
			}
		}

		JsonObject Login(string did, string uname)
		{
			Player player;
			if (!byDevice.TryGetValue(did, out player))
			{
				player = AddPlayer(uname, 0);
				byDevice[did] = player;
			}
			return new JsonObject { ["status"] = 0, ["err"] = "", ["uid"] = player.uid };
		}

		JsonObject Query(string uid)
		{
			List<Player> ranked = players.OrderByDescending(p => p.score).ToList();
			int mine = ranked.FindIndex(p => p.uid == uid);
			if (mine < 0)
				return new JsonObject { ["status"] = 1, ["err"] = "unknown uid", ["first30"] = new JsonArray(), ["after26"] = new JsonArray() };
			return new JsonObject { ["status"] = 0, ["err"] = "", ["first30"] = Rows(ranked, 0, 30), ["after26"] = Rows(ranked, mine, 26) };
		}

		static JsonArray Rows(List<Player> ranked, int from, int count)
		{
			var rows = new JsonArray();
			for (int i = from; i < ranked.Count && i < from + count; i++)
				rows.Add(new JsonObject { ["rank"] = i + 1, ["name"] = ranked[i].name, ["score"] = ranked[i].score });
			return rows;
		}

		JsonObject Upload(string uid, int score)
		{
			Player player = players.Find(p => p.uid == uid);
			if (player == null)
				return new JsonObject { ["status"] = 1, ["err"] = "unknown uid", ["tips"] = "" };
			player.score = score;
			return new JsonObject { ["status"] = 0, ["err"] = "", ["tips"] = "" };
		}
	}
}
