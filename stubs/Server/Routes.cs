// Stand-in for the game's server: the endpoints it answers, each from the rows the game sent before, and the helpers
// they share (users by device id, ids, times, the settings file that holds what only a server would hold).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace Server
{
	public partial class GameServer
	{
		void MapRoutes()
		{
			// The file server's asset bundles: their art is blank, so a bundle is its name alone.
			Map("/AssetBundles/Android/*", r => Encoding.UTF8.GetBytes("AssetBundle:" + r.Path.Substring(r.Path.LastIndexOf('/') + 1)));
			MapAccount();
			MapLogs();
			MapMaster();
			MapFriends();
			MapPost();
			MapRanking();
		}

		// ---- answers ----

		/// <summary>The answer that refuses a request (unknown user or code): an HTTP error, which the game's JsonOperation takes as failure.</summary>
		static readonly object Refused = HttpStatusCode.Forbidden;

		static JsonObject Ok() { return new JsonObject { ["status"] = true, ["eof"] = true }; }

		/// <summary>A new array of copies (a node belongs to one parent).</summary>
		static JsonArray Copy(IEnumerable<JsonNode> nodes) { return new JsonArray(nodes.Select(n => n == null ? null : n.DeepClone()).ToArray()); }

		// ---- values ----

		static string Str(JsonObject o, string key)
		{
			JsonNode n = o == null ? null : o[key];
			return n == null ? "" : n.ToString();
		}

		static int Int(JsonObject o, string key)
		{
			int v;
			return int.TryParse(Str(o, key), out v) ? v : 0;
		}

		static bool Flag(JsonObject o, string key)
		{
			JsonNode n = o == null ? null : o[key];
			return n != null && n.ToString() == "true";
		}

		static string Now() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

		static DateTime Time(JsonObject o, string key)
		{
			DateTime t;
			return DateTime.TryParse(Str(o, key), out t) ? t : DateTime.MinValue;
		}

		/// <summary>The next id of a sequence (1, 2, 3 …), kept in the store.</summary>
		int NextId(string sequence)
		{
			if (!(Store["sequence"] is JsonObject seq)) Store["sequence"] = seq = new JsonObject();
			int id = Int(seq, sequence) + 1;
			seq[sequence] = id;
			return id;
		}

		IEnumerable<JsonObject> Rows(string table) { return Table(table).OfType<JsonObject>(); }

		void Remove(string table, Func<JsonObject, bool> match)
		{
			JsonArray rows = Table(table);
			for (int i = rows.Count - 1; i >= 0; i--)
			{
				if (rows[i] is JsonObject o && match(o)) rows.RemoveAt(i);
			}
		}

		/// <summary>Copies the request's fields (those present) into a row.</summary>
		static void Keep(JsonObject row, Request r, params string[] keys)
		{
			foreach (string key in keys)
			{
				if (r[key] != null) row[key] = r[key];
			}
		}

		// ---- users ----

		JsonObject UserByDevice(string deviceId)
		{
			if (string.IsNullOrEmpty(deviceId)) return null;
			return Rows("users").FirstOrDefault(u => Str(u, "device_id") == deviceId);
		}

		JsonObject UserById(int userId) { return Rows("users").FirstOrDefault(u => Int(u, "user_id") == userId); }

		/// <summary>The sender: the user of the device id that the request carries (device_id or deviceId).</summary>
		JsonObject Me(Request r) { return UserByDevice(r["device_id"] ?? r["deviceId"]); }

		/// <summary>A new account for a device; its invitation code (resistered_id) is nine digits made from its id.</summary>
		JsonObject NewUser(string deviceId)
		{
			int id = NextId("users");
			var user = new JsonObject
			{
				["user_id"] = id,
				["device_id"] = deviceId,
				["user_name"] = "",
				["resistered_id"] = (100000000L + (long)id * 7919 % 900000000).ToString(),
				["delete_flg"] = 0,
				["welcomed"] = false,
				["insert_datetime"] = Now(),
			};
			Table("users").Add(user);
			return user;
		}

		/// <summary>Others as the friend lists show them.</summary>
		JsonObject FriendInfo(JsonObject me, JsonObject other)
		{
			return new JsonObject
			{
				["friendId"] = Int(other, "user_id"),
				["friendName"] = Str(other, "user_name"),
				["iconId"] = IconId(other),
				["isFriend"] = IsFriend(me, other) ? 1 : 0,
				["isVisit"] = 0,
			};
		}

		/// <summary>The icon a user chose (SetIconId), else the favourite animal it sent with its status.</summary>
		static int IconId(JsonObject user)
		{
			int icon = Int(user, "icon_id");
			return icon > 0 ? icon : Int(user, "favorite_animal_id");
		}

		// ---- settings ----

		JsonObject settings;

		/// <summary>A copy of a value of the settings file (server-settings.json, built into the assembly; GAME_SERVER_SETTINGS may name
		/// another): master-like data that only a server would hold (ad table, products, sales, news, presents, shops, events).</summary>
		JsonNode Setting(string name)
		{
			if (settings == null)
			{
				string path = Environment.GetEnvironmentVariable("GAME_SERVER_SETTINGS");
				if (!string.IsNullOrEmpty(path)) settings = JsonNode.Parse(File.ReadAllText(path)) as JsonObject;
				else
				{
					using (Stream s = typeof(GameServer).Assembly.GetManifestResourceStream("server-settings.json"))
					using (var reader = new StreamReader(s)) settings = JsonNode.Parse(reader.ReadToEnd()) as JsonObject;
				}
			}
			JsonNode n = settings[name];
			return n == null ? null : n.DeepClone();
		}

		int SettingInt(string name)
		{
			int v;
			JsonNode n = Setting(name);
			return n != null && int.TryParse(n.ToString(), out v) ? v : 0;
		}

		JsonArray SettingList(string name) { return Setting(name) as JsonArray ?? new JsonArray(); }
	}
}
