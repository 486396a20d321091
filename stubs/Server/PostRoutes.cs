// Stand-in for the game's server: the post (requests for items that other players fill, the items arriving, letters of
// thanks that pay the helper), presents and news (what they are comes from the settings file; who received or read
// what is kept).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
	public partial class GameServer
	{
		void MapPost()
		{
			// PostManager (CheckList). CheckPost: what waits (items arrived for my requests, letters); CheckRequest also hands the
			// items over, and each requester thanks the helper with a letter; CheckLetter pays the letters.
			Map("/Post/CheckPost", r =>
			{
				JsonObject me = Me(r);
				return me == null ? Refused : CheckList(me, Arrived(me), Letters(me), 0);
			});
			Map("/Post/CheckRequest", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				var arrived = Arrived(me).ToList();
				foreach (JsonObject q in arrived)
				{
					q["delivered"] = true;
					Table("letters").Add(new JsonObject
					{
						["id"] = NextId("letters"), ["user_id"] = Int(q, "filled_by"), ["from_id"] = Id(me),
						["coin"] = SettingInt("requestThanksCoin"), ["diamond"] = SettingInt("requestThanksDiamond"), ["paid"] = false, ["insert_datetime"] = Now(),
					});
				}
				return CheckList(me, arrived, Letters(me), 0);
			});
			Map("/Post/CheckLetter", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				var letters = Letters(me).ToList();
				foreach (JsonObject l in letters) l["paid"] = true;
				return CheckList(me, Arrived(me), letters, 0);
			});
			// A request for an item in a slot (a newer one in the same slot replaces the open one).
			Map("/Post/InsertRequest", r =>
			{
				JsonObject me = Me(r);
				if (me == null || r.Int("mstId") <= 0) return Refused;
				Remove("requests", o => Int(o, "user_id") == Id(me) && Int(o, "slot_id") == r.Int("slotId") && Int(o, "filled_by") == 0);
				Table("requests").Add(new JsonObject
				{
					["request_id"] = NextId("requests"), ["user_id"] = Id(me), ["mst_id"] = r.Int("mstId"), ["slot_id"] = r.Int("slotId"),
					["filled_by"] = 0, ["delivered"] = false, ["insert_datetime"] = Now(),
				});
				return CheckList(me, null, null, 1);
			});
			// Others' open requests, those this player holds the item for first.
			Map("/Post/GetRequestList", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				var held = new HashSet<int>(new[] { r["fruit"], r["vegetables"], r["food"] }.SelectMany(s => (s ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
					.Select(s => s.Split('_')).Where(p => p.Length >= 2 && p[1] != "0").Select(p => { int v; return int.TryParse(p[0], out v) ? v : 0; }));
				var open = Rows("requests").Where(o => Int(o, "user_id") != Id(me) && Int(o, "filled_by") == 0 && !Expired(o) && UserById(Int(o, "user_id")) != null)
					.OrderByDescending(o => held.Contains(Int(o, "mst_id"))).ThenByDescending(o => IsFriend(me, UserById(Int(o, "user_id")))).Take(20);
				return CheckList(me, open.Select(o => Receive(o, Int(o, "user_id"))).ToList(), null, 0, r.Int("slotCount"), true);
			});
			// ReceiveOK: result 1 sent, 0 already filled (or gone), 2 expired, 3 no sends left today.
			Map("/Post/ExecuteRequest", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				JsonObject q = Rows("requests").FirstOrDefault(o => Int(o, "request_id") == r.Int("requestId") && Int(o, "user_id") != Id(me));
				int result = q == null || Int(q, "filled_by") != 0 ? 0 : Expired(q) ? 2 : SendsLeft(me, r.Int("slotCount")) <= 0 ? 3 : 1;
				if (result == 1)
				{
					q["filled_by"] = Id(me);
					q["filled_datetime"] = Now();
				}
				return CheckList(me, null, null, result, r.Int("slotCount"));
			});

			// Presents (GiftWinodw.Data): those of the settings file a user has not taken yet, and those taken (history). Taking one
			// (GiftIndex) a second time, or one that doesn't exist, is refused.
			Map("/user/requestPresentList", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				return Presents(me, SettingList("presents").OfType<JsonObject>().Where(p => Taken(me, Int(p, "id")) == null));
			});
			Map("/user/requestPresentHistory", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				return Presents(me, SettingList("presents").OfType<JsonObject>().Where(p => Taken(me, Int(p, "id")) != null));
			});
			Map("/user/requestPresentItem", r =>
			{
				JsonObject me = Me(r);
				JsonObject present = SettingList("presents").OfType<JsonObject>().FirstOrDefault(p => Int(p, "id") == r.Int("present_id"));
				if (me == null || present == null || Taken(me, Int(present, "id")) != null) return Refused;
				Table("presents_taken").Add(new JsonObject { ["user_id"] = Id(me), ["present_id"] = Int(present, "id"), ["insert_datetime"] = Now() });
				return Ok();
			});

			// Stages players posted (UserStageManager, StageDataList): the rows insertPostingStage kept, newest first, with their
			// plays and stars as updatePostingStage counted them.
			Map("/user/losdPostingStageList", r =>
			{
				if (Me(r) == null) return Refused;
				return new JsonObject
				{
					["stageList"] = new JsonArray(Rows("posted_stages").Reverse().Take(50).Select(o => (JsonNode)new JsonObject
					{
						["id"] = Int(o, "id"), ["user_id"] = Int(o, "user_id"), ["user_name"] = Str(UserById(Int(o, "user_id")), "user_name"),
						["play_count"] = Int(o, "play_count"), ["star3"] = Int(o, "star3"), ["star2"] = Int(o, "star2"), ["star1"] = Int(o, "star1"),
						["good"] = Int(o, "good"), ["stage_data"] = Str(o, "stage_data"),
					}).ToArray()),
				};
			});
			Map("/user/insertPostingStage", r =>
			{
				JsonObject me = Me(r);
				if (me == null || string.IsNullOrEmpty(r["stage_data"])) return Refused;
				Table("posted_stages").Add(new JsonObject { ["id"] = NextId("posted_stages"), ["user_id"] = Id(me), ["stage_data"] = r["stage_data"], ["insert_datetime"] = Now() });
				return Ok();
			});
			Map("/user/updatePostingStage", r =>
			{
				JsonObject stage = Rows("posted_stages").FirstOrDefault(o => Int(o, "id") == r.Int("id"));
				if (Me(r) == null || stage == null) return Refused;
				stage["play_count"] = Int(stage, "play_count") + 1;
				int star = r.Int("star");
				if (star >= 1 && star <= 3) stage["star" + star] = Int(stage, "star" + star) + 1;
				if (r["good"] == "1") stage["good"] = Int(stage, "good") + 1;
				return Ok();
			});

			// News (NewsJson): those of the settings file that are active, each read or not by this user.
			Map("/News/GetNews", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				var news = SettingList("news").OfType<JsonObject>().Where(n => Int(n, "active") == 1).ToList();
				foreach (JsonObject n in news) n["isRead"] = Rows("news_read").Any(o => Int(o, "user_id") == Id(me) && Int(o, "news_id") == Int(n, "id")) ? 1 : 0;
				return new JsonObject { ["news"] = Copy(news) };
			});
			Map("/News/SetRead", r =>
			{
				JsonObject me = Me(r);
				if (me == null || !SettingList("news").OfType<JsonObject>().Any(n => Int(n, "id") == r.Int("mstId"))) return Refused;
				if (!Rows("news_read").Any(o => Int(o, "user_id") == Id(me) && Int(o, "news_id") == r.Int("mstId")))
					Table("news_read").Add(new JsonObject { ["user_id"] = Id(me), ["news_id"] = r.Int("mstId"), ["insert_datetime"] = Now() });
				return Ok();
			});
		}

		bool Expired(JsonObject request) { return Time(request, "insert_datetime").AddHours(Math.Max(1, SettingInt("requestHours"))) < DateTime.Now; }

		/// <summary>Items others sent for this user's requests, not handed over yet.</summary>
		IEnumerable<JsonObject> Arrived(JsonObject me)
		{
			return Rows("requests").Where(o => Int(o, "user_id") == Id(me) && Int(o, "filled_by") != 0 && !Flag(o, "delivered"));
		}

		IEnumerable<JsonObject> Letters(JsonObject me) { return Rows("letters").Where(o => Int(o, "user_id") == Id(me) && !Flag(o, "paid")); }

		/// <summary>The requests this user may still fill today with a number of slots (requestDailyLimit of the settings).</summary>
		int SendsLeft(JsonObject me, int slotCount)
		{
			JsonArray limits = SettingList("requestDailyLimit");
			if (limits.Count == 0) return 0;
			int limit = (int)limits[Math.Min(Math.Max(0, slotCount), limits.Count - 1)];
			return Math.Max(0, limit - Rows("requests").Count(o => Int(o, "filled_by") == Id(me) && Time(o, "filled_datetime").Date == DateTime.Today));
		}

		/// <summary>PostManager.ReceiveData of a request (or a letter), with the user it shows.</summary>
		JsonObject Receive(JsonObject row, int userId)
		{
			JsonObject u = UserById(userId);
			return new JsonObject
			{
				["requestId"] = Int(row, "request_id"), ["mstId"] = Int(row, "mst_id"), ["slotId"] = Int(row, "slot_id"),
				["diamond"] = Int(row, "diamond"), ["coin"] = Int(row, "coin"),
				["userId"] = userId, ["userName"] = Str(u, "user_name"), ["iconId"] = u == null ? 0 : IconId(u),
			};
		}

		JsonObject CheckList(JsonObject me, IEnumerable<JsonObject> request, IEnumerable<JsonObject> letter, int result, int slotCount = 0, bool prepared = false)
		{
			JsonArray limits = SettingList("requestDailyLimit");
			var left = Enumerable.Range(0, limits.Count).Select(i => (JsonNode)SendsLeft(me, i)).ToArray();
			return new JsonObject
			{
				["request"] = new JsonArray((request ?? new JsonObject[0]).Select(o => (JsonNode)(prepared ? o : Receive(o, Int(o, "filled_by")))).ToArray()),
				["letter"] = new JsonArray((letter ?? new JsonObject[0]).Select(o => (JsonNode)Receive(o, Int(o, "from_id"))).ToArray()),
				["result"] = result,
				["dailyLimit"] = new JsonArray(left),
			};
		}

		JsonObject Taken(JsonObject me, int presentId)
		{
			return Rows("presents_taken").FirstOrDefault(o => Int(o, "user_id") == Id(me) && Int(o, "present_id") == presentId);
		}

		JsonObject Presents(JsonObject me, IEnumerable<JsonObject> presents)
		{
			return new JsonObject
			{
				["present_list"] = new JsonArray(presents.Select(p =>
				{
					JsonObject taken = Taken(me, Int(p, "id"));
					return (JsonNode)new JsonObject
					{
						["id"] = Int(p, "id"), ["userId"] = Id(me), ["senderId"] = 0, ["presentType"] = Int(p, "presentType"),
						["elementId"] = Int(p, "elementId"), ["elementVolume"] = Int(p, "elementVolume"), ["isPending"] = 0,
						["insertDatetime"] = Str(me, "insert_datetime"), ["presentGetTime"] = Str(taken, "insert_datetime"), ["userMessage"] = Str(p, "userMessage"),
					};
				}).ToArray()),
			};
		}
	}
}
