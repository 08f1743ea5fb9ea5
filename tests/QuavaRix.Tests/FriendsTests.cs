/*
 * Each test gets a fresh game and its own board server on a free loopback port, and Dispose stops
 * that server after the test. The board's network replies come back over later frames, so
 * RunUntilLogged steps the engine until the expected text appears in the log. The first test works
 * through each error the board reports, and the second goes from a level load and a click to
 * printed scores.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>FriendsBoard against the friends-board server stand-in on 127.0.0.1.</summary>
public class FriendsTests : IDisposable
{
	readonly int port = FreePort();
	readonly FriendsBoardServer server;

	public FriendsTests()
	{
		Game.Fresh();
		server = new FriendsBoardServer(port);
		server.Start();
	}

	public void Dispose()
	{
		server.Dispose();
	}

	/// <summary>
	/// Binding to port 0 makes the system choose a free port; the listener is stopped so that the
	/// number can be handed to a server or used as an address with nothing behind it.
	/// </summary>
	static int FreePort()
	{
		TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	string Url(string path = "/friendsboard")
	{
		return "http://127.0.0.1:" + port + path;
	}

	FriendsBoard Board(string url)
	{
		FriendsBoard board = new GameObject("Board").AddComponent<FriendsBoard>();
		board.FriendsBoardServiceURL = url;
		return board;
	}

	/// <summary>Runs frames until the log holds the text, or 5 s of real time pass.</summary>
	static void RunUntilLogged(string text)
	{
		DateTime end = DateTime.UtcNow.AddSeconds(5);
		while (!Game.Log.Contains(text) && DateTime.UtcNow < end)
		{
			Engine.Frame(1 / 30f);
			Thread.Sleep(5);
		}
		Assert.Contains(text, Game.Log);
	}

	[Fact]
	public void EachErrorTheBoardChecksForIsLogged()
	{
		// This check fails before any request is sent, so the message is already in the log
		// without running frames.
		Board(Url()).Execute(new List<string>(), 10);
		Assert.Contains("You have not called SetPlayerIDs", Game.Log);

		FriendsBoard noFriends = Board(Url());
		noFriends.SetPlayerIDs("PlayerA", "fbA");
		noFriends.Execute(null, 10);
		Assert.Contains("You have not defined a list of facebook ids", Game.Log);

		// The server is up, but this path is not one it serves.
		Board(Url("/nosuch")).Execute("PlayerA", 10, new List<string>(), "fbA");
		RunUntilLogged("Service Error: no such service");

		using (HttpListener notJson = new HttpListener())
		{
			int other = FreePort();
			notJson.Prefixes.Add("http://127.0.0.1:" + other + "/");
			notJson.Start();
			// BeginGetContext answers only the first request that arrives, which is the one the
			// board below sends. The reply is an HTML page instead of JSON.
			notJson.BeginGetContext(r =>
			{
				HttpListenerContext context = notJson.EndGetContext(r);
				byte[] page = Encoding.UTF8.GetBytes("<html>busy</html>");
				context.Response.OutputStream.Write(page, 0, page.Length);
				context.Response.Close();
			}, null);
			Board("http://127.0.0.1:" + other + "/friendsboard").Execute("PlayerA", 10, new List<string>(), "fbA");
			RunUntilLogged("may not be a valid JSON string");
		}

		// A port that was just freed has no listener, so the connection itself fails.
		Board("http://127.0.0.1:" + FreePort() + "/friendsboard").Execute("PlayerA", 10, new List<string>(), "fbA");
		RunUntilLogged("Error in connecting to the store service");
	}

	[Fact]
	public void TheTestLevelsBoardSendsTheRaisedBestScoreOnAClickAndPrintsTheResults()
	{
		// Levels.FriendsBoardURL is static, so it is saved here and restored in the finally block;
		// otherwise later tests would point at this test's server.
		string url = Levels.FriendsBoardURL;
		// The game's own form of the address: this machine's name, no scheme
		Levels.FriendsBoardURL = "localhost:" + port + "/friendsboard";
		try
		{
			Levels.Install();
			Program.Command("load friendsboard");
			Program.Command("mouse 0");
			Assert.Contains("FriendBoard scores", Game.Log);
			// The pattern accepts any score from 250 to 269.
			Assert.Matches("1 - PlayerOneOnFacebook - 2[5-6][0-9]", Game.Log);
		}
		finally
		{
			Levels.FriendsBoardURL = url;
		}
	}
}
