// Stand-in for the game's score server, the backend galveLix.RequestService talks to. A small HTTP
// server on 127.0.0.1 that keeps the posted scores in memory (one entry per user id, the last post
// wins) and answers score queries:
//   POST /score   body {"id":"1001","progress":3,"gold":1,"silver":0,"copper":2}  -> {"result":"ok"}
//   GET  /scores?ids=1001,1002                                                    -> {"scores":[{...},...]}
//        (only the ids that have a score, in the order asked)
// Its address is the setting SCORE_SERVER (e.g. http://127.0.0.1:5000/). EnsureStarted() starts it
// in-process on a free loopback port, prints its address and sets SCORE_SERVER, unless the setting is
// already there.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public static class ScoreServer
{
	private static readonly object _gate = new object();
	private static readonly Dictionary<string, JObject> _scores = new Dictionary<string, JObject>();
	private static HttpListener _listener;

	/// <summary>Returns the server address, starting the in-process server when SCORE_SERVER is not set.</summary>
	public static string EnsureStarted()
	{
		lock (_gate)
		{
			string address = System.Environment.GetEnvironmentVariable("SCORE_SERVER");
			if (!string.IsNullOrEmpty(address)) return address;

			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			address = "http://127.0.0.1:" + port + "/";
			_listener = new HttpListener();
			_listener.Prefixes.Add(address);
			_listener.Start();
			new Thread(Serve) { IsBackground = true, Name = "ScoreServer" }.Start();
			System.Environment.SetEnvironmentVariable("SCORE_SERVER", address);
			System.Console.WriteLine("Score server started at " + address);
			return address;
		}
	}

	private static void Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = _listener.GetContext();
			}
			catch (Exception)
			{
				return;
			}
			int status = 200;
			object answer;
			try
			{
				answer = Answer(context.Request, ref status);
			}
			catch (JsonException e)
			{
				status = 400;
				answer = new JObject { { "error", e.Message } };
			}
			byte[] body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
			context.Response.StatusCode = status;
			context.Response.ContentType = "application/json";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	private static object Answer(HttpListenerRequest request, ref int status)
	{
		string path = request.Url.AbsolutePath.TrimEnd('/');
		if (request.HttpMethod == "POST" && path == "/score")
		{
			string text = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
			JObject entry = JObject.Parse(text);
			if (string.IsNullOrEmpty((string)entry["id"]))
			{
				status = 400;
				return new JObject { { "error", "id is missing" } };
			}
			Store(entry);
			return new JObject { { "result", "ok" } };
		}
		if (request.HttpMethod == "GET" && path == "/scores")
		{
			string ids = request.QueryString["ids"] ?? "";
			lock (_gate)
			{
				return new JObject { { "scores", new JArray(ids.Split(',').Where(_scores.ContainsKey).Select(id => _scores[id].DeepClone())) } };
			}
		}
		status = 404;
		return new JObject { { "error", "no " + request.HttpMethod + " " + path } };
	}

	private static void Store(JObject entry)
	{
		var score = new JObject { { "id", (string)entry["id"] } };
		foreach (string key in new[] { "progress", "gold", "silver", "copper" })
		{
			score[key] = (int?)entry[key] ?? 0;
		}
		lock (_gate)
		{
			_scores[(string)score["id"]] = score;
		}
	}
}
