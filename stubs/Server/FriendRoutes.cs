// Stand-in for the game's server: friends and visits. Friends, searches and recommendations from the users it knows;
// a friend's town from the status that friend sent; visits, strokes, floor votes and stamps as rows; friend points
// (the amounts are in the settings file) paid for visits received, votes and stamps sent, spent in the friend and
// stamp shops; the emergency visitor, the showroom, the market, the babyroom, profile comment and icon, guilds.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
	public partial class GameServer
	{
		bool IsFriend(JsonObject me, JsonObject other)
		{
			return me != null && other != null && Rows("friends").Any(o => Int(o, "user_id") == Int(me, "user_id") && Int(o, "friend_id") == Int(other, "user_id"));
		}

		static int Id(JsonObject u) { return Int(u, "user_id"); }

		/// <summary>Rows of a table written today by a user (column "user_id") about another (column "target_id").</summary>
		IEnumerable<JsonObject> Today(string table, JsonObject me, int targetId)
		{
			return Rows(table).Where(o => Int(o, "user_id") == Id(me) && Int(o, "target_id") == targetId && Time(o, "insert_datetime").Date == DateTime.Today);
		}

		void AddPoints(JsonObject u, int points) { u["friend_point"] = Int(u, "friend_point") + points; }

		static JsonObject FriendJson(int friendPoint, int visitedFlag, int receiveReward, int int1, int int2, IEnumerable<JsonObject> friends)
		{
			return new JsonObject
			{
				["friendPoint"] = friendPoint, ["visitedFlag"] = visitedFlag, ["receiveReward"] = receiveReward, ["int1"] = int1, ["int2"] = int2,
				["friendInfo"] = new JsonArray((friends ?? new JsonObject[0]).Select(f => (JsonNode)f).ToArray()),
			};
		}

		/// <summary>The users a visitor can meet: others, not erased (delete_flg), friends first, then the latest active.</summary>
		IEnumerable<JsonObject> Others(JsonObject me)
		{
			return Rows("users").Where(u => Id(u) != Id(me) && Int(u, "delete_flg") == 0 && Flag(u, "welcomed"))
				.OrderByDescending(u => IsFriend(me, u)).ThenByDescending(u => Id(u));
		}

		void MapFriends()
		{
			// FriendManager (FriendInfoJson). OpenFriend: points, unseen visits; with getStamp the points for stamps received are paid.
			Map("/Friend/OpenFriend", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				int reward = 0;
				if (r["getStamp"] == "1")
				{
					foreach (JsonObject s in Rows("stamps").Where(o => Int(o, "target_id") == Id(me) && !Flag(o, "rewarded")))
					{
						s["rewarded"] = true;
						reward += SettingInt("friendPointStampReceived");
					}
					AddPoints(me, reward);
				}
				bool unseen = Rows("visits").Any(o => Int(o, "target_id") == Id(me) && !Flag(o, "seen"));
				return FriendJson(Int(me, "friend_point"), unseen ? 1 : 0, reward, 0, 0, null);
			});
			Map("/Friend/GetFriendList", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				var friends = Rows("friends").Where(o => Int(o, "user_id") == Id(me)).Select(o => UserById(Int(o, "friend_id"))).Where(u => u != null);
				return FriendJson(Int(me, "friend_point"), 0, 0, SettingInt("friendMax"), 0, friends.Select(u => FriendInfo(me, u)).ToList());
			});
			// addFlag 1 adds (int1 1, or 0 when the list is full), 0 deletes.
			Map("/Friend/AddFriend", r =>
			{
				JsonObject me = Me(r), other = UserById(r.Int("friendId"));
				if (me == null || other == null || other == me) return Refused;
				int result = 1;
				if (r["addFlag"] == "0") Remove("friends", o => Int(o, "user_id") == Id(me) && Int(o, "friend_id") == Id(other));
				else if (!IsFriend(me, other))
				{
					if (Rows("friends").Count(o => Int(o, "user_id") == Id(me)) >= SettingInt("friendMax")) result = 0;
					else Table("friends").Add(new JsonObject { ["user_id"] = Id(me), ["friend_id"] = Id(other), ["insert_datetime"] = Now() });
				}
				return FriendJson(Int(me, "friend_point"), 0, 0, result, 0, null);
			});
			Map("/Friend/GetRecommendedFriend", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				return FriendJson(Int(me, "friend_point"), 0, 0, 0, 0, Others(me).Where(u => !IsFriend(me, u)).Take(10).Select(u => FriendInfo(me, u)).ToList());
			});
			// By name (part of it) or by the invitation code; an unknown one finds no one.
			Map("/Friend/SearchFriend", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				string text = (r["friendName"] ?? "").Trim();
				var found = text.Length == 0 ? new List<JsonObject>() : Others(me).Where(u => Str(u, "resistered_id") == text
					|| (Str(u, "user_name").Length > 0 && Str(u, "user_name").IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)).Take(20).ToList();
				return FriendJson(Int(me, "friend_point"), 0, 0, 0, 0, found.Select(u => FriendInfo(me, u)).ToList());
			});

			// The friend shop (FriendShopJson): dayLimit is what is left today (-1 without a limit).
			Map("/Friend/LoadMstFriendShop", r =>
			{
				JsonObject me = Me(r);
				return me == null ? Refused : FriendShop(me, 0);
			});
			// BuyFriendShop (FriendInfoJson and FriendShopJson): int2 1 bought, 2 no such item, 3 not enough points or none left today.
			Map("/Friend/BuyFriendShop", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				JsonObject item = SettingList("friendShop").OfType<JsonObject>().FirstOrDefault(o => Int(o, "id") == r.Int("mstShopId"));
				int result = item == null ? 2 : Int(me, "friend_point") < Int(item, "buyPrice") || LeftToday(me, item) == 0 ? 3 : 1;
				if (result == 1)
				{
					AddPoints(me, -Int(item, "buyPrice"));
					Table("friend_shop_buys").Add(new JsonObject { ["user_id"] = Id(me), ["target_id"] = Int(item, "id"), ["insert_datetime"] = Now() });
				}
				return FriendShop(me, result);
			});

			// Visits: VisitFriend and StrokeAnimal are kept; the visited user gets the visit's points, shown by CheckVisitedUser.
			Map("/Friend/VisitFriend", r =>
			{
				JsonObject me = Me(r), other = UserById(r.Int("friendId"));
				if (me == null || other == null) return Refused;
				int points = SettingInt("friendPointVisit");
				Table("visits").Add(new JsonObject { ["user_id"] = Id(me), ["target_id"] = Id(other), ["points"] = points, ["strokes"] = 0, ["seen"] = false, ["insert_datetime"] = Now() });
				AddPoints(other, points);
				return Ok();
			});
			Map("/Friend/StrokeAnimal", r =>
			{
				JsonObject me = Me(r), other = UserById(r.Int("friendId"));
				if (me == null || other == null) return Refused;
				JsonObject visit = Rows("visits").LastOrDefault(o => Int(o, "user_id") == Id(me) && Int(o, "target_id") == Id(other));
				if (visit == null) return Refused;
				visit["strokes"] = Int(visit, "strokes") + Math.Max(0, r.Int("strokeCount"));
				return Ok();
			});
			Map("/Friend/CheckVisitedUser", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				var unseen = Rows("visits").Where(o => Int(o, "target_id") == Id(me) && !Flag(o, "seen")).ToList();
				foreach (JsonObject v in unseen) v["seen"] = true;
				var visitors = unseen.Select(o => Int(o, "user_id")).Distinct().Select(UserById).Where(u => u != null);
				return FriendJson(Int(me, "friend_point"), 0, 0, Int(me, "friend_point"), unseen.Sum(o => Int(o, "points")), visitors.Select(u => FriendInfo(me, u)).ToList());
			});
			Map("/Friend/GetVisitedHistory", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				var visitors = Rows("visits").Where(o => Int(o, "target_id") == Id(me)).Reverse().Select(o => Int(o, "user_id")).Distinct().Take(20).Select(UserById).Where(u => u != null);
				return FriendJson(Int(me, "friend_point"), 0, 0, 0, 0, visitors.Select(u => { JsonObject f = FriendInfo(me, u); f["isVisit"] = 1; return f; }).ToList());
			});

			// Floor votes (VoteFloorJson): the votes others gave to my floors; a vote pays the voter once a day per user.
			Map("/Friend/GetVoteData", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				var floors = Rows("votes").Where(o => Int(o, "target_id") == Id(me)).GroupBy(o => Int(o, "floor_id"));
				return new JsonObject { ["voteFloor"] = new JsonArray(floors.Select(g => (JsonNode)new JsonObject { ["floorId"] = g.Key, ["voteCount"] = g.Count() }).ToArray()) };
			});
			Map("/Friend/VoteFloor", r =>
			{
				JsonObject me = Me(r), other = UserById(r.Int("friendId"));
				if (me == null || other == null || r.Int("floorId") <= 0) return Refused;
				int points = Today("votes", me, Id(other)).Any() ? 0 : SettingInt("friendPointVote");
				Table("votes").Add(new JsonObject { ["user_id"] = Id(me), ["target_id"] = Id(other), ["floor_id"] = r.Int("floorId"), ["insert_datetime"] = Now() });
				AddPoints(me, points);
				return FriendJson(Int(me, "friend_point"), 0, 0, points, 0, null);
			});
			Map("/Friend/ResetVoteFloor", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				Remove("votes", o => Int(o, "target_id") == Id(me));
				return Ok();
			});

			// Stamps: the stamp master and shop (StampShopJson) from the settings, what the user bought, friend points as its coin.
			Map("/Friend/GetStampShop", r =>
			{
				JsonObject me = Me(r);
				return me == null ? Refused : StampShop(me, 0);
			});
			// BuyStampShop: resultId 1 bought, 2 bought before, 3 not enough friend points, 4 no such item. Coins and diamonds are the
			// game's own (it pays them when resultId is not 2).
			Map("/Friend/BuyStampShop", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				JsonObject item = SettingList("stampShop").OfType<JsonObject>().FirstOrDefault(o => Int(o, "id") == r.Int("mstShopId"));
				int result = item == null ? 4 : StampShopBought(me, Int(item, "id")) ? 2 : Int(item, "moneyType") == 2 && Int(me, "friend_point") < Int(item, "money") ? 3 : 1;
				if (result == 1)
				{
					if (Int(item, "moneyType") == 2) AddPoints(me, -Int(item, "money"));
					Table("stamp_buys").Add(new JsonObject { ["user_id"] = Id(me), ["target_id"] = Int(item, "id"), ["insert_datetime"] = Now() });
				}
				return StampShop(me, result);
			});
			// SendStamp2 (FriendInfoJson): friendPoint is what this stamp paid (the first to a user each day), receiveReward the points now.
			Func<Request, object> sendStamp = r =>
			{
				JsonObject me = Me(r), other = UserById(r.Int("friendId"));
				if (me == null || other == null || r.Int("stampId") <= 0) return Refused;
				int points = Today("stamps", me, Id(other)).Any() ? 0 : SettingInt("friendPointStamp");
				bool reply = Rows("stamps").Any(o => Int(o, "user_id") == Id(other) && Int(o, "target_id") == Id(me) && !Flag(o, "replied"));
				foreach (JsonObject s in Rows("stamps").Where(o => Int(o, "user_id") == Id(other) && Int(o, "target_id") == Id(me))) s["replied"] = true;
				Table("stamps").Add(new JsonObject
				{
					["id"] = NextId("stamps"), ["user_id"] = Id(me), ["target_id"] = Id(other), ["stamp_id"] = r.Int("stampId"),
					["reply"] = reply ? 1 : 0, ["insert_datetime"] = Now(),
				});
				AddPoints(me, points);
				return FriendJson(points, 0, Int(me, "friend_point"), 0, 0, null);
			};
			Map("/Friend/SendStamp2", sendStamp);
			Map("/Friend/SendStamp", sendStamp);
			// GetStampData (StampDataJo): the stamps received, newest first; reading them marks them seen.
			Map("/Friend/GetStampData", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				var list = Rows("stamps").Where(o => Int(o, "target_id") == Id(me)).Reverse().Take(50).ToList();
				var a = new JsonObject
				{
					["stampData"] = new JsonArray(list.Select(s =>
					{
						JsonObject sender = UserById(Int(s, "user_id"));
						JsonObject f = FriendInfo(me, sender ?? new JsonObject());
						f["id"] = Int(s, "id"); f["sendUserId"] = Int(s, "user_id"); f["stampId"] = Int(s, "stamp_id");
						f["checkReceive"] = Flag(s, "checked") ? 1 : 0; f["insertDatetime"] = Time(s, "insert_datetime").ToString("yyyy-MM-ddTHH:mm:ss");
						f["needVer"] = 0; f["reply"] = Flag(s, "replied") ? 0 : Int(s, "reply");
						f["isVisit"] = Rows("visits").Any(o => Int(o, "user_id") == Id(me) && Int(o, "target_id") == Int(s, "user_id")) ? 1 : 0;
						return (JsonNode)f;
					}).ToArray()),
					["now"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
				};
				foreach (JsonObject s in list) s["checked"] = true;
				return a;
			});

			// A friend's town (PostManager.CityData) from the status and furniture that user sent.
			Map("/Friend/GetCityData", r =>
			{
				JsonObject me = Me(r), other = UserById(r.Int("userId"));
				if (me == null || other == null || Int(other, "delete_flg") != 0) return Refused;
				int strokesToday = Today("visits", me, Id(other)).Sum(o => Int(o, "strokes"));
				Cat[] cats = Cats(other).Where(c => c.UseFlag >= 0).ToArray();
				return new JsonObject
				{
					["kitchen"] = Furniture(other, "kitchen"), ["table"] = Furniture(other, "table"), ["decoration"] = Furniture(other, "decoration"),
					["obstacle"] = new JsonArray(), ["obstacle2"] = Str(other, "obstacle_2"),
					["catExtra"] = new JsonArray(cats.Select(c => (JsonNode)new JsonObject
					{
						["catNo"] = c.No, ["name"] = c.Name, ["status01"] = c.St[0], ["status02"] = c.St[1], ["status03"] = c.St[2], ["status04"] = c.St[3],
						["status05"] = c.St[4], ["status06"] = c.St[5], ["status07"] = c.St[6], ["status08"] = c.St[7],
					}).ToArray()),
					["restaurant"] = Restaurant(other), ["extension"] = 0, ["userName"] = Str(other, "user_name"), ["userComment"] = Str(other, "comment"),
					["extensionFloor"] = Str(other, "extension_floor"), ["isFriend"] = IsFriend(me, other) ? 1 : 0,
					["strokeMax"] = Math.Max(0, Math.Min(cats.Length, SettingInt("friendStrokePerDay")) - strokesToday),
					["voteRewardNum"] = Today("votes", me, Id(other)).Any() ? 0 : SettingInt("friendPointVote"),
					["sendStampRewardNum"] = Today("stamps", me, Id(other)).Any() ? 0 : SettingInt("friendPointStamp"),
					["result"] = 1,
				};
			});
			// The old town list and house (VisitManager): others with their favourite hamster; their hamsters.
			Map("/friend/loadOuchiUserList", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				return new JsonObject
				{
					["userList"] = new JsonArray(Others(me).Take(10).Select(u => (JsonNode)new JsonObject
					{
						["userId"] = Id(u), ["userName"] = Str(u, "user_name"), ["catId"] = IconId(u), ["bedId"] = 0,
					}).ToArray()),
				};
			});
			Map("/friend/loadUserOuchiInfo", r =>
			{
				JsonObject me = Me(r), other = UserById(r.Int("ouchi_user_id"));
				if (me == null || other == null) return Refused;
				return new JsonObject { ["cats"] = new JsonArray(Cats(other).Where(c => c.UseFlag >= 0).Select(c => (JsonNode)new JsonObject { ["id"] = c.No, ["s"] = c.St[3] }).ToArray()) };
			});

			// The visitor of the restaurant and the emergency order (FriendInfoJson): another user, friends first, the one that came
			// least lately.
			Map("/Friend/GetVisitor", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				JsonObject visitor = Others(me).OrderBy(u => Rows("visitors").Where(o => Int(o, "user_id") == Id(me) && Int(o, "target_id") == Id(u)).Select(o => Int(o, "n")).DefaultIfEmpty(0).Max())
					.ThenByDescending(u => IsFriend(me, u)).FirstOrDefault();
				if (visitor == null) return FriendJson(Int(me, "friend_point"), 0, 0, 0, 0, null);
				Table("visitors").Add(new JsonObject { ["user_id"] = Id(me), ["target_id"] = Id(visitor), ["n"] = NextId("visitors"), ["insert_datetime"] = Now() });
				return FriendJson(Int(me, "friend_point"), 0, 0, 0, 0, new[] { FriendInfo(me, visitor) });
			});
			Func<Request, object> finishVisitor = r =>
			{
				JsonObject me = Me(r), visitor = UserById(r.Int("visitorId"));
				if (me == null || visitor == null) return Refused;
				Log(r);
				return Ok();
			};
			Map("/Friend/FinishVisitor", finishVisitor);
			Map("/Friend/FinishRestaurantOrder", finishVisitor);

			// The showroom (UserShowroomJson): others' placed furniture, one floor each.
			Map("/Showroom/GetShowroomData", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				int[] floors = { 1, 2, 3, 4, 5, 6, 8, 9, 13 };
				var users = Others(me).Take(floors.Length).ToList();
				return new JsonObject
				{
					["userShowroom"] = new JsonArray(users.Select((u, i) => (JsonNode)new JsonObject
					{
						["id"] = i + 1, ["state"] = Rows("visits").Any(o => Int(o, "user_id") == Id(me) && Int(o, "target_id") == Id(u)) ? 1 : 0,
						["userId"] = Id(u), ["userName"] = Str(u, "user_name"), ["selectedCount"] = Rows("visits").Count(o => Int(o, "target_id") == Id(u)),
						["iconId"] = IconId(u), ["floorId"] = floors[i],
						["building"] = Placed(u, "kitchen", "table"), ["decoration"] = Placed(u, "decoration"), ["interior"] = "", ["maker"] = "", ["goods"] = "",
					}).ToArray()),
				};
			});

			// The market (ExhibitionSaleJson): the sets in the settings; what the game did there is kept.
			Map("/ExhibitionSale/GetExhibitionSale", r =>
			{
				JsonObject me = Me(r);
				return me == null ? Refused : new JsonObject { ["exhibitionSale"] = SettingList("exhibitionSale") };
			});
			Map("/ExhibitionSale/InsertHistoryExhibitionSale", r =>
			{
				if (Me(r) == null) return Refused;
				Log(r);
				return Ok();
			});

			// The babyroom (BabyroomResult, iconId 1 success): a care started, then finished.
			Map("/Babyroom/StartNewBaby", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				me["baby_care"] = Int(me, "baby_care") + 1;
				return new JsonObject { ["iconId"] = 1 };
			});
			Map("/Babyroom/FinishBabyCare", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				me["baby_care_finished"] = Int(me, "baby_care");
				return new JsonObject { ["iconId"] = 1 };
			});

			// The profile (what friends and visitors see).
			Map("/User/SetComment", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				me["comment"] = r["comment"] ?? "";
				return Ok();
			});
			Map("/User/SetIconId", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				me["icon_id"] = r.Int("iconId");
				return Ok();
			});

			// Guilds (GuildManager): result 0 on success; the members with their guild event points.
			Map("/guild_2/gen", r =>
			{
				JsonObject me = Me(r);
				if (me == null || string.IsNullOrEmpty(r["guild_name"])) return new JsonObject { ["result"] = 1, ["guildId"] = 0 };
				int id = NextId("guilds");
				Table("guilds").Add(new JsonObject { ["guild_id"] = id, ["name"] = r["guild_name"], ["master_id"] = Id(me), ["insert_datetime"] = Now() });
				me["guild_id"] = id;
				me["guild_join_datetime"] = Now();
				return new JsonObject { ["result"] = 0, ["guildId"] = id };
			});
			Map("/guild_2/inj", r =>
			{
				JsonObject me = Me(r), guild = Rows("guilds").FirstOrDefault(o => Str(o, "guild_id") == r["guild_id"]);
				if (me == null || guild == null) return new JsonObject { ["result"] = 1, ["guildId"] = 0 };
				me["guild_id"] = Int(guild, "guild_id");
				me["guild_join_datetime"] = Now();
				return new JsonObject { ["result"] = 0, ["guildId"] = Int(guild, "guild_id") };
			});
			Map("/guild_2/mlist", r =>
			{
				JsonObject me = Me(r), guild = Rows("guilds").FirstOrDefault(o => Str(o, "guild_id") == r["guild_id"]);
				if (me == null || guild == null) return Refused;
				DateTime week = WeekStart(DateTime.Now);
				var members = Rows("users").Where(u => Int(u, "guild_id") == Int(guild, "guild_id")).Select(u => new
				{
					u,
					point = Rows("guild_scores").Where(o => Int(o, "user_id") == Id(u)).Sum(o => Int(o, "point01")),
					plus = Rows("guild_scores").Where(o => Int(o, "user_id") == Id(u) && Time(o, "insert_datetime") >= week).Sum(o => Int(o, "point01")),
				}).OrderByDescending(m => m.point).ThenBy(m => Id(m.u)).ToList();
				return new JsonObject
				{
					["masterId"] = Int(guild, "master_id"),
					["memberList"] = new JsonArray(members.Select((m, i) => (JsonNode)new JsonObject
					{
						["userId"] = Id(m.u), ["rank"] = i + 1, ["level"] = Int(m.u, "level"), ["userName"] = Str(m.u, "user_name"),
						["plusPoint"] = m.plus, ["point"] = m.point, ["insertDatetime"] = Str(m.u, "guild_join_datetime"),
					}).ToArray()),
				};
			});
		}

		int LeftToday(JsonObject me, JsonObject item)
		{
			int max = Int(item, "dayLimitMax");
			return max < 0 ? -1 : Math.Max(0, max - Today("friend_shop_buys", me, Int(item, "id")).Count());
		}

		JsonObject FriendShop(JsonObject me, int result)
		{
			var shop = SettingList("friendShop").OfType<JsonObject>().ToList();
			foreach (JsonObject o in shop) o["dayLimit"] = LeftToday(me, o);
			JsonObject a = FriendJson(Int(me, "friend_point"), 0, 0, Int(me, "friend_point"), result, null);
			a["friendShop"] = Copy(shop);
			return a;
		}

		bool StampShopBought(JsonObject me, int shopId) { return Rows("stamp_buys").Any(o => Int(o, "user_id") == Id(me) && Int(o, "target_id") == shopId); }

		JsonObject StampShop(JsonObject me, int result)
		{
			var shop = SettingList("stampShop").OfType<JsonObject>().ToList();
			foreach (JsonObject o in shop) o["isBuy"] = StampShopBought(me, Int(o, "id")) ? 1 : 0;
			var bought = shop.Where(o => Int(o, "isBuy") == 1).SelectMany(o => Str(o, "stampId").Split(',', StringSplitOptions.RemoveEmptyEntries))
				.Select(s => { int v; return int.TryParse(s, out v) ? v : 0; }).Where(v => v > 0).Distinct();
			return new JsonObject
			{
				["stampList"] = SettingList("stamps"), ["buyStampList"] = new JsonArray(bought.Select(v => (JsonNode)v).ToArray()),
				["stampShopList"] = Copy(shop), ["friendCoin"] = Int(me, "friend_point"), ["resultId"] = result,
			};
		}

		/// <summary>Furniture as MainManager.UpdateItemStatus sends it (item_identity_useFlag_x_y_r_maxTime_nowTime_state09_state10, '&amp;'
		/// between); the placed ones (use flag 0, or -6 building) as PostManager.FurnitureData.</summary>
		static IEnumerable<int[]> Items(JsonObject u, string key)
		{
			foreach (string s in Str(u, key).Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int[] p = s.Split('_').Select(x => { int v; return int.TryParse(x, out v) ? v : 0; }).ToArray();
				if (p.Length >= 6 && (p[2] == 0 || p[2] == -6)) yield return p.Concat(new int[10]).Take(10).ToArray();
			}
		}

		static JsonArray Furniture(JsonObject u, string key)
		{
			return new JsonArray(Items(u, key).Select(p => (JsonNode)new JsonObject
			{
				["itemId"] = p[0], ["identityNo"] = p[1], ["x"] = p[3], ["y"] = p[4], ["r"] = p[5], ["maxTime"] = p[6], ["nowTime"] = p[7], ["state09"] = p[8], ["state10"] = p[9],
			}).ToArray());
		}

		/// <summary>Placed furniture as the showroom reads it: id_x_y_angle, ',' between.</summary>
		static string Placed(JsonObject u, params string[] keys)
		{
			return string.Join(",", keys.SelectMany(k => Items(u, k)).Select(p => p[0] + "_" + p[3] + "_" + p[4] + "_" + p[5]));
		}

		/// <summary>The restaurant's orders as MainManager.UpdateRestaurantItemStatus sends them (item_useFlag_state01…state10_name).</summary>
		static JsonArray Restaurant(JsonObject u)
		{
			var list = new List<JsonNode>();
			foreach (string s in Str(u, "restaurant").Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				string[] p = s.Split('_');
				if (p.Length < 12) continue;
				Func<int, int> at = i => { int v; return int.TryParse(p[i], out v) ? v : 0; };
				list.Add(new JsonObject
				{
					["itemId"] = at(0), ["identityNo"] = at(4), ["name"] = string.Join("_", p.Skip(12)),
					["state01"] = at(2), ["state02"] = at(3), ["state04"] = at(5), ["state05"] = at(6), ["state06"] = at(7), ["state07"] = at(8),
					["state08"] = at(9), ["state09"] = at(10), ["state10"] = at(11),
				});
			}
			return new JsonArray(list.ToArray());
		}
	}
}
