// Stand-in for the game's server: a small HTTP server on 127.0.0.1 that answers the endpoints the game calls,
// from what the game sent to it before (kept in a JSON file), never with canned results.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
	/// <summary>One request: its path and its form or query fields.</summary>
	public class Request
	{
		public string Path;
		public Dictionary<string, string> Fields = new Dictionary<string, string>();
		public byte[] Body;

		public string this[string key] { get { string v; return Fields.TryGetValue(key, out v) ? v : null; } }
		public int Int(string key, int def = 0) { int v; return int.TryParse(this[key], out v) ? v : def; }
	}

	public partial class GameServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly Dictionary<string, Func<Request, object>> routes = new Dictionary<string, Func<Request, object>>(StringComparer.OrdinalIgnoreCase);
		readonly object gate = new object();
		readonly string storePath;
		/// <summary>Everything the game sent: tables of rows by name.</summary>
		public JsonObject Store;
		public string BaseUrl { get; private set; }

		public GameServer(string storePath)
		{
			this.storePath = storePath;
			Store = File.Exists(storePath) ? (JsonNode.Parse(File.ReadAllText(storePath)) as JsonObject ?? new JsonObject()) : new JsonObject();
			MapRoutes();
		}

		/// <summary>Starts on the given port of 127.0.0.1 (0: a free one).</summary>
		public void Start(int port = 0)
		{
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			BaseUrl = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(BaseUrl + "/");
			listener.Start();
			new Thread(Loop) { IsBackground = true, Name = "GameServer" }.Start();
		}

		void Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch { return; }
				try { Handle(ctx); } catch (Exception e) { Console.Error.WriteLine("server: " + e.Message); try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch { } }
			}
		}

		void Handle(HttpListenerContext ctx)
		{
			var req = new Request { Path = ctx.Request.Url.AbsolutePath.TrimEnd('/') };
			ParseFields(ctx.Request.Url.Query.TrimStart('?'), req.Fields);
			using (var ms = new MemoryStream()) { ctx.Request.InputStream.CopyTo(ms); req.Body = ms.ToArray(); }
			string type = ctx.Request.ContentType ?? "";
			if (type.StartsWith("multipart/form-data")) ParseMultipart(req, type);
			else if (req.Body.Length > 0) ParseFields(Encoding.UTF8.GetString(req.Body), req.Fields);

			Func<Request, object> route = FindRoute(req.Path);
			object answer = null;
			if (route != null)
				lock (gate) { answer = route(req); Save(); }
			if (answer == null || answer is HttpStatusCode)
			{
				ctx.Response.StatusCode = answer == null ? 404 : (int)(HttpStatusCode)answer;
				ctx.Response.Close();
				return;
			}
			byte[] bytes = answer as byte[] ?? Encoding.UTF8.GetBytes(answer as string ?? JsonSerializer.Serialize(answer, answer.GetType()));
			ctx.Response.ContentType = answer is byte[] ? "application/octet-stream" : "application/json";
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		/// <summary>The route whose path ends the request's path (the game's URLs carry various prefixes).</summary>
		Func<Request, object> FindRoute(string path)
		{
			foreach (var r in routes)
			{
				if (r.Key.EndsWith("/*") ? path.Contains(r.Key.Substring(0, r.Key.Length - 1), StringComparison.OrdinalIgnoreCase)
					: path.EndsWith(r.Key, StringComparison.OrdinalIgnoreCase)) return r.Value;
			}
			return null;
		}

		public void Map(string path, Func<Request, object> handler) { routes[path] = handler; }

		static void ParseFields(string text, Dictionary<string, string> fields)
		{
			foreach (var pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(eq < 0 ? pair : pair.Substring(0, eq));
				fields[key] = eq < 0 ? "" : WebUtility.UrlDecode(pair.Substring(eq + 1));
			}
		}

		static void ParseMultipart(Request req, string type)
		{
			string boundary = "--" + type.Substring(type.IndexOf("boundary=") + 9).Trim('"');
			string body = Encoding.UTF8.GetString(req.Body);
			foreach (var part in body.Split(boundary))
			{
				int head = part.IndexOf("\r\n\r\n");
				int name = part.IndexOf("name=\"");
				if (head < 0 || name < 0) continue;
				string key = part.Substring(name + 6, part.IndexOf('"', name + 6) - name - 6);
				string value = part.Substring(head + 4);
				req.Fields[key] = value.EndsWith("\r\n") ? value.Substring(0, value.Length - 2) : value;
			}
		}

		/// <summary>The rows of a table, made when first asked for.</summary>
		public JsonArray Table(string name)
		{
			if (!(Store[name] is JsonArray table)) Store[name] = table = new JsonArray();
			return table;
		}

		void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(storePath)));
			File.WriteAllText(storePath, Store.ToJsonString());
		}

		public void Dispose()
		{
			try { listener.Stop(); } catch { }
		}
	}
}
