// Stand-in for the game's friends-board server: not the real service. It keeps the players' scores in memory
// and answers FriendsBoard's requests on this machine's loopback names, 127.0.0.1 and localhost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using LitJson;

/// <summary>
/// A POST carries the form field "parameter": FriendsBoard's JSON {player_id, facebook_id, score, friends}.
/// With a player id and a score of 0 or more the score is stored for facebook_id. The answer lists the stored
/// scores of the friends named: {"friends":[{"facebook_id":..,"score":..}],"error":""}, or {"error":"..."}
/// for a request it cannot read or a path other than /friendsboard.
/// </summary>
public class FriendsBoardServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, int> scores = new Dictionary<string, int>();
	Thread thread;

	public FriendsBoardServer(int port)
	{
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Prefixes.Add("http://localhost:" + port + "/");
	}

	public void Start()
	{
		listener.Start();
		thread = new Thread(Serve) { IsBackground = true };
		thread.Start();
	}

	public void Dispose()
	{
		listener.Close();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			string body;
			using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
				body = reader.ReadToEnd();
			string path = context.Request.Url.AbsolutePath;
			byte[] answer = Encoding.UTF8.GetBytes(path == "/friendsboard" ? Answer(body) : Error("no such service: " + path));
			context.Response.ContentType = "application/json";
			context.Response.OutputStream.Write(answer, 0, answer.Length);
			context.Response.Close();
		}
	}

	/// <summary>The answer to one request's url-encoded form.</summary>
	string Answer(string form)
	{
		string parameter = null;
		foreach (string field in form.Split('&'))
		{
			string[] pair = field.Split(new[] { '=' }, 2);
			if (pair.Length == 2 && WebUtility.UrlDecode(pair[0]) == "parameter") parameter = WebUtility.UrlDecode(pair[1]);
		}
		if (parameter == null) return Error("no parameter field");
		JsonData request;
		try
		{
			request = JsonMapper.ToObject(parameter);
		}
		catch (Exception e)
		{
			return Error("the parameter is not JSON: " + e.Message);
		}
		if (!request.IsObject) return Error("the parameter is not a JSON object");

		List<string> friends = new List<string>();
		lock (scores)
		{
			string player = Text(request, "player_id");
			string facebook = Text(request, "facebook_id");
			int score = Has(request, "score") && request["score"].IsInt ? (int)request["score"] : -1;
			if (!string.IsNullOrEmpty(player) && !string.IsNullOrEmpty(facebook) && score >= 0)
				scores[facebook] = score;

			JsonWriter writer = new JsonWriter();
			writer.WriteObjectStart();
			writer.WritePropertyName("friends");
			writer.WriteArrayStart();
			if (Has(request, "friends") && request["friends"].IsArray)
			{
				for (int i = 0; i < request["friends"].Count; i++)
				{
					string friend = request["friends"][i].ToString();
					int stored;
					if (!scores.TryGetValue(friend, out stored)) continue;
					writer.WriteObjectStart();
					writer.WritePropertyName("facebook_id");
					writer.Write(friend);
					writer.WritePropertyName("score");
					writer.Write(stored);
					writer.WriteObjectEnd();
				}
			}
			writer.WriteArrayEnd();
			writer.WritePropertyName("error");
			writer.Write("");
			writer.WriteObjectEnd();
			return writer.ToString();
		}
	}

	static bool Has(JsonData data, string key)
	{
		return ((System.Collections.IDictionary)data).Contains(key) && data[key] != null;
	}

	static string Text(JsonData data, string key)
	{
		return Has(data, key) && data[key].IsString ? (string)data[key] : null;
	}

	static string Error(string message)
	{
		JsonWriter writer = new JsonWriter();
		writer.WriteObjectStart();
		writer.WritePropertyName("error");
		writer.Write(message);
		writer.WriteObjectEnd();
		return writer.ToString();
	}

	/// <summary>Runs the server on 127.0.0.1 at the port given, until it is stopped (Ctrl+C).</summary>
	public static int Main(string[] args)
	{
		int port;
		if (args.Length < 1 || !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: FriendsBoardServer <port>");
			return 2;
		}
		using (FriendsBoardServer server = new FriendsBoardServer(port))
		{
			server.Start();
			Console.WriteLine("Friends board on http://127.0.0.1:" + port + "/friendsboard");
			Thread.Sleep(Timeout.Infinite);
		}
		return 0;
	}
}
