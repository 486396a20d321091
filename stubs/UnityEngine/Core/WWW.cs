// Stand-in for UnityEngine.WWW and WWWForm: real HTTP requests. The game's server hosts (game-api.example, files.example,
// 203.0.113.10, any port) and bare paths go to the server stand-in at GAME_SERVER_URL, path and query kept; any other host
// fails at once, as with no network. The engine loop waits for requests in flight before it resumes coroutines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	public class WWWForm
	{
		class Field { public string name; public byte[] data; public string fileName; public string mimeType; }
		readonly List<Field> m_Fields = new List<Field>();
		bool m_Multipart;
		/// <summary>
		/// The boundary is a fixed string here, where Unity's WWWForm makes a random one for each
		/// form.
		/// </summary>
		const string Boundary = "wwwformboundary0123456789";

		public void AddField(string fieldName, string value) { AddField(fieldName, value, Encoding.UTF8); }
		public void AddField(string fieldName, string value, Encoding e) { m_Fields.Add(new Field { name = fieldName, data = e.GetBytes(value ?? "") }); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
		public void AddBinaryData(string fieldName, byte[] contents) { AddBinaryData(fieldName, contents, null, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName) { AddBinaryData(fieldName, contents, fileName, null); }
		public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
		{
			m_Multipart = true;
			m_Fields.Add(new Field { name = fieldName, data = contents ?? new byte[0], fileName = fileName ?? fieldName + ".dat", mimeType = mimeType ?? "application/octet-stream" });
		}

		public Dictionary<string, string> headers
		{
			get
			{
				return new Dictionary<string, string>
				{
					{ "Content-Type", m_Multipart ? "multipart/form-data; boundary=\"" + Boundary + "\"" : "application/x-www-form-urlencoded" }
				};
			}
		}

		public byte[] data
		{
			get
			{
				var ms = new MemoryStream();
				void Write(string s) { byte[] b = Encoding.UTF8.GetBytes(s); ms.Write(b, 0, b.Length); }
				if (!m_Multipart)
				{
					for (int i = 0; i < m_Fields.Count; i++)
					{
						Write((i > 0 ? "&" : "") + WWW.EscapeURL(m_Fields[i].name) + "=");
						Write(HttpUtility.UrlEncode(m_Fields[i].data));
					}
					return ms.ToArray();
				}
				foreach (Field f in m_Fields)
				{
					Write("--" + Boundary + "\r\n");
					if (f.fileName == null)
						Write("Content-Type: text/plain; charset=\"utf-8\"\r\nContent-disposition: form-data; name=\"" + f.name + "\"\r\n\r\n");
					else
						Write("Content-Type: " + f.mimeType + "\r\nContent-disposition: form-data; name=\"" + f.name + "\"; filename=\"" + f.fileName + "\"\r\n\r\n");
					ms.Write(f.data, 0, f.data.Length);
					Write("\r\n");
				}
				Write("--" + Boundary + "--\r\n");
				return ms.ToArray();
			}
		}
	}

	public class WWW : CustomYieldInstruction, IDisposable
	{
		class Result { public byte[] bytes = new byte[0]; public string error; public Dictionary<string, string> headers = new Dictionary<string, string>(); }

		static readonly HttpClient s_Http = new HttpClient(new SocketsHttpHandler { UseProxy = false }) { Timeout = TimeSpan.FromSeconds(30) };
		static readonly List<WWW> s_InFlight = new List<WWW>();
		static readonly string[] ServerHosts = { "game-api.example", "files.example", "203.0.113.10" };

		readonly Task<Result> m_Task;
		readonly int m_CacheVersion = -1;
		AssetBundle m_Bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData) : this(url, postData, null) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			string target = Map(url, out string error);
			if (target == null)
			{
				m_Task = Task.FromResult(new Result { error = error });
				return;
			}
			m_Task = target.StartsWith("file://") ? Task.FromResult(ReadFile(target)) : Send(target, postData, headers);
			lock (s_InFlight) s_InFlight.Add(this);
		}

		WWW(string url, int version) : this(url) { m_CacheVersion = version; }
		/// <summary>
		/// Always downloads anew and never serves a cached copy as Unity does; the version only
		/// marks the cache once the bundle is read.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, version); }
		/// <summary>
		/// The crc is ignored, where Unity checks the bundle against it and fails on a mismatch.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url, version); }

		/// The address a URL goes to: the server stand-in for the game's hosts and bare paths; null (and why) otherwise.
		static string Map(string url, out string error)
		{
			error = "Cannot resolve destination host";
			if (string.IsNullOrEmpty(url)) return null;
			if (url.StartsWith("file://")) return url;
			string pathAndQuery;
			int scheme = url.IndexOf("://", StringComparison.Ordinal);
			if (scheme >= 0)
			{
				if (!Uri.TryCreate(url, UriKind.Absolute, out Uri u) || Array.IndexOf(ServerHosts, u.Host.ToLowerInvariant()) < 0) return null;
				pathAndQuery = u.PathAndQuery;
			}
			else
			{
				pathAndQuery = url;
			}
			string baseUrl = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(baseUrl)) return null;
			return baseUrl.TrimEnd('/') + "/" + pathAndQuery.TrimStart('/');
		}

		static Result ReadFile(string url)
		{
			try { return new Result { bytes = File.ReadAllBytes(new Uri(url).LocalPath) }; }
			catch (Exception e) { return new Result { error = e.Message }; }
		}

		static async Task<Result> Send(string target, byte[] postData, Dictionary<string, string> headers)
		{
			var r = new Result();
			try
			{
				var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
				if (postData != null)
				{
					req.Content = new ByteArrayContent(postData);
					req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
				}
				if (headers != null)
				{
					foreach (KeyValuePair<string, string> h in headers)
					{
						if (req.Content != null && h.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
						{
							req.Content.Headers.Remove(h.Key);
							req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
						}
						else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
					}
				}
				using (HttpResponseMessage res = await s_Http.SendAsync(req).ConfigureAwait(false))
				{
					r.bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
					r.headers["STATUS"] = "HTTP/" + res.Version + " " + (int)res.StatusCode + " " + res.ReasonPhrase;
					foreach (var h in res.Headers) r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (var h in res.Content.Headers) r.headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					if ((int)res.StatusCode >= 400) r.error = (int)res.StatusCode + " " + res.ReasonPhrase;
				}
			}
			catch (TaskCanceledException)
			{
				r.error = "Request timeout";
			}
			catch (HttpRequestException)
			{
				r.error = "Cannot connect to destination host";
			}
			catch (Exception e)
			{
				r.error = e.Message;
			}
			return r;
		}

		/// Waits (up to a limit, in real time) for the requests in flight, so a run does not depend on the network's speed.
		internal static void WaitForAll(float seconds)
		{
			Task[] tasks;
			lock (s_InFlight)
			{
				s_InFlight.RemoveAll(w => w.m_Task.IsCompleted);
				tasks = s_InFlight.ConvertAll(w => (Task)w.m_Task).ToArray();
			}
			if (tasks.Length == 0) return;
			try { Task.WaitAll(tasks, TimeSpan.FromSeconds(seconds)); }
			catch (AggregateException) { }
		}

		Result Done { get { return m_Task.IsCompleted ? m_Task.Result : null; } }

		public string url { get; private set; }
		public bool isDone { get { return m_Task.IsCompleted; } }
		public override bool keepWaiting { get { return !isDone; } }
		/// <summary>
		/// Only 0 or 1, with nothing in between, unlike Unity, which reports the share done so far;
		/// uploadProgress does the same.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public float uploadProgress { get { return isDone ? 1f : 0f; } }
		public string error { get { return Done?.error; } }
		public byte[] bytes { get { return Done?.bytes ?? new byte[0]; } }
		public int bytesDownloaded { get { return bytes.Length; } }
		public Dictionary<string, string> responseHeaders { get { return Done?.headers ?? new Dictionary<string, string>(); } }
		public string text
		{
			get
			{
				byte[] b = bytes;
				int o = b.Length >= 3 && b[0] == 0xEF && b[1] == 0xBB && b[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(b, o, b.Length - o);
			}
		}
		/// <summary>
		/// A 2×2 placeholder named after the URL whatever the bytes hold, where Unity decodes the
		/// downloaded image.
		/// </summary>
		public Texture2D texture { get { return new Texture2D(2, 2) { name = Placeholders.AssetName(url) }; } }
		public Texture2D textureNonReadable { get { return texture; } }
		public AssetBundle assetBundle
		{
			get
			{
				if (m_Bundle is null && isDone && error == null)
				{
					m_Bundle = new AssetBundle(Placeholders.AssetName(url.Split('?')[0]), bytes);
					if (m_CacheVersion >= 0) Caching.MarkCached(url, m_CacheVersion);
				}
				return m_Bundle;
			}
		}

		/// <summary>
		/// Does nothing: a request in flight runs on and the engine loop still waits for it, unlike
		/// Unity's Dispose, which aborts it.
		/// </summary>
		public void Dispose() { }

		public static string EscapeURL(string s) { return HttpUtility.UrlEncode(s ?? "", Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return HttpUtility.UrlEncode(s ?? "", e); }
		public static string UnEscapeURL(string s) { return HttpUtility.UrlDecode(s ?? "", Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e) { return HttpUtility.UrlDecode(s ?? "", e); }
	}
}
