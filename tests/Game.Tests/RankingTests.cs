/*
 * Runs the Ranking component against a local RankingServer, and also with that server never
 * started. The constructor passes the server's URL through GAME_SERVER_URL, registers BuildRanking
 * as the "RankingScene" builder and installs the game. Dispose stops the server and clears the
 * variable. BuildRanking supplies the objects Ranking reads through its Scroll, RankingItem and
 * First30_Btn fields.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

// The ranking (Ranking.Start: login, then the list) against the game-server stand-in, and with no server at all.
public class RankingTests : IDisposable
{
	readonly RankingServer server = new RankingServer();

	public RankingTests()
	{
		// Set before any scene loads, so Ranking reads this server's URL.
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", server.Url);
		EngineHost.RegisterScene("RankingScene", BuildRanking);
		Game.Install();
	}

	public void Dispose()
	{
		server.Stop();
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
	}

	// The ranking panel as a scene holds it: a scrollable area whose content is Scroll, a row prefab
	// (Rank, Name, Score texts and the hidden own-row background mybg) and the "first 30" button prefab.
	static void BuildRanking()
	{
		GameObject row = new GameObject("RankingItem");
		foreach (string text in new[] { "Rank", "Name", "Score" })
			Child(row, text).AddComponent<tk2dTextMesh>();
		// Hidden by default; only the player's own row shows it.
		Child(row, "mybg").SetActive(false);
		GameObject button = new GameObject("First30_Btn");
		button.AddComponent<tk2dUIItem>();
		Ranking ranking = new GameObject("Ranking").AddComponent<Ranking>();
		GameObject area = Child(ranking.gameObject, "ScrollableArea");
		area.AddComponent<tk2dUIScrollableArea>();
		ranking.Scroll = Child(area, "Scroll");
		ranking.RankingItem = row;
		ranking.First30_Btn = button;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.SetParent(parent.transform);
		return child;
	}

	static string Text(Transform row, string name)
	{
		return row.Find(name).GetComponent<tk2dTextMesh>().text;
	}

	[Fact]
	public void LogsInAndListsTheTopThreeThenThePlayersOwnRowHighlighted()
	{
		server.AddPlayer("ace", 900);
		server.AddPlayer("bob", 500);
		server.AddPlayer("cid", 300);
		server.AddPlayer("dan", 100);
		server.Start();
		EngineHost.LoadScene("RankingScene");
		Transform scroll = EngineHost.Find<Ranking>().Scroll.transform;

		// Waits up to two seconds for the list. The next line keeps only children with a Rank
		// text, so a fifth child that is not a row is left out.
		Assert.True(EngineHost.RunUntil(() => scroll.childCount == 5, 2f));
		Transform[] rows = Enumerable.Range(0, scroll.childCount).Select(scroll.GetChild).Where(t => t.Find("Rank") != null).ToArray();
		// The three top players come first, then the account's own row at rank 5 with score 0,
		// below the four added players.
		Assert.Equal(new[] { "1 ace 900", "2 bob 500", "3 cid 300", "5 test89 0" },
			rows.Select(r => Text(r, "Rank") + " " + Text(r, "Name") + " " + Text(r, "Score")));
		// Rows are named by their rank, so only row "5" has its background on.
		Assert.Equal(new[] { "5" }, rows.Where(r => r.Find("mybg").gameObject.activeSelf).Select(r => r.name));
		// Four rows at 35 each give a content length of 140.
		Assert.Equal(4 * 35, scroll.parent.GetComponent<tk2dUIScrollableArea>().ContentLength);
	}

	[Fact]
	public void WithNoServerLoginAnswersErrorAndNoListIsAskedFor()
	{
		EngineHost.LoadScene("RankingScene");
		// Server never started: four seconds is enough time for the login attempt to fail.
		EngineHost.RunSeconds(4f);

		Assert.Contains(EngineHost.LogLines, line => line.StartsWith("error:"));
		Assert.Contains(EngineHost.LogLines, line => line.Contains("InvalidCastException"));
		// No logged request ends in "/gsi", so the list was never asked for after the failed
		// login.
		Assert.DoesNotContain(EngineHost.LogLines, line => line.EndsWith("/gsi"));
		Assert.Equal(0, EngineHost.Find<Ranking>().Scroll.transform.childCount);
	}
}
