// Stand-in for the game's server: accounts. A device's first status registers it; its status, hamsters, furniture and
// town are kept as sent and loaded back; change codes move an account to another device (the old device's progress is
// erased there); account linking (takeover ids), the JALNEDOR user and purchase endpoints.
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace Server
{
	public partial class GameServer
	{
		/// <summary>What UpdateUserStatus carries.</summary>
		static readonly string[] StatusFields =
		{
			"app_ver", "country_code", "user_name", "stage_num", "play_time", "event_stars", "all_stars", "level", "tapjoy_points",
			"event_id", "diamond", "coin", "user_achieve", "user_event", "user_difficult", "user_items", "push_flag",
			"country_code_sim", "favorite_animal_id", "int01", "user_type", "int02", "stroke_num", "eat_num", "extension_floor",
		};

		/// <summary>What UpdateJoinStatus / updateFurnitureStatus carry: hamsters, furniture, the town's items and collections.</summary>
		static readonly string[] JoinFields =
		{
			"cat_state", "kitchen", "table", "decoration", "obstacle_2", "shop", "order", "sale", "restaurant",
			"cityExpand", "cityFood", "cityRecipe", "cityMenu", "cityCookExp", "cityDecorationSeed", "cityMission",
			"collectionFood", "collectionFoodRank", "collectionRestaurantRank", "collectionLoveRank", "collectionCookingRank",
			"user_achieve",
		};

		void MapAccount()
		{
			// MainManager.LoadUserStatusSuccess (UserStatusItems): status false for a device the server doesn't know yet.
			Map("/user/loadUserStatusJewel12", r =>
			{
				JsonObject u = Me(r);
				return u == null ? new JsonObject { ["status"] = false, ["eof"] = true } : UserStatusItems(u);
			});
			// MainManager.SaveUserStatusFinish (UserStatus): the first status registers the device (isFirst 1).
			Map("/user/updateUserStatus", r =>
			{
				JsonObject u = Me(r) ?? NewUser(r["device_id"]);
				string name = Str(u, "user_name");
				if (Int(u, "delete_flg") == 0) Keep(u, r, StatusFields);
				// A device that took an account over has no name yet: the account's stays (and the answer gives it to the device).
				if (Str(u, "user_name") == "") u["user_name"] = name;
				bool first = !Flag(u, "welcomed");
				u["welcomed"] = true;
				return new JsonObject
				{
					["user_id"] = Int(u, "user_id"), ["deviceId"] = Str(u, "device_id"), ["user_name"] = Str(u, "user_name"),
					["user_state01"] = "", ["user_state02"] = "", ["user_state03"] = "", ["user_state04"] = "", ["user_state05"] = "",
					["user_state09"] = Int(u, "badge_num"), ["resistered_id"] = Str(u, "resistered_id"),
					["delete_flg"] = Int(u, "delete_flg"), ["isFirst"] = first ? 1 : 0, ["isSpAd"] = 0,
					["status"] = true, ["eof"] = true,
				};
			});
			Map("/user/updateUserStatusDeleteFlg", r =>
			{
				JsonObject u = Me(r);
				if (u == null) return Refused;
				u["delete_flg"] = 0;
				return Ok();
			});
			Func<Request, object> join = r =>
			{
				JsonObject u = Me(r) ?? NewUser(r["device_id"]);
				if (Int(u, "delete_flg") == 0) Keep(u, r, JoinFields);
				return Ok();
			};
			Map("/user/updateJoinStatus", join);
			Map("/user/updateFurnitureStatus", join);

			// DeviceChangeCode: a change code for this account (with the invitation code, resistered_id, that the game shows).
			Map("/device/loadChangeCode", r =>
			{
				JsonObject u = Me(r);
				if (u == null) return Refused;
				string code;
				do { code = RandomNumberGenerator.GetInt32(100000000, 1000000000).ToString(); }
				while (Rows("users").Any(o => Str(o, "change_code") == code));
				DateTime expires = DateTime.Now.AddDays(Math.Max(1, SettingInt("changeCodeDays")));
				u["change_code"] = code;
				u["change_code_expires"] = expires.ToString("yyyy-MM-dd HH:mm:ss");
				return new JsonObject { ["newDeviceChangeCode"] = code, ["expirationDatetime"] = expires.ToString("yyyy/MM/dd HH:mm"), ["eof"] = true };
			});
			// DeviceChangeCode.DeviceExecuteDeviceChangeSuccess (IsComplete): errorCode 2 an expired code, 1 a wrong one.
			Map("/device/executeDeviceChange", r =>
			{
				string device = r["device_id"], invitation = (r["invitation_code"] ?? "").Trim(), change = (r["change_code"] ?? "").Trim();
				JsonObject u = invitation.Length == 0 ? null : Rows("users").FirstOrDefault(o => Str(o, "resistered_id") == invitation);
				int error = 0;
				if (string.IsNullOrEmpty(device) || u == null || change.Length == 0 || Str(u, "change_code") != change || Str(u, "device_id") == device) error = 1;
				else if (Time(u, "change_code_expires") < DateTime.Now) error = 2;
				if (error == 0) MoveAccount(u, device);
				return new JsonObject { ["isComplete"] = error == 0, ["errorCode"] = error, ["eof"] = true };
			});

			// JALNEDOR.User.UserManager: Register issues a generateId, Login knows it (an unknown one is an error).
			Map("/User/Register", r =>
			{
				var row = new JsonObject { ["id"] = NextId("generate_ids"), ["generateId"] = Guid.NewGuid().ToString("N"), ["insert_datetime"] = Now() };
				Keep(row, r, "language", "appVer", "model");
				Table("generate_ids").Add(row);
				return JalnedorUser(row);
			});
			Map("/User/Login", r =>
			{
				JsonObject row = Rows("generate_ids").FirstOrDefault(o => !string.IsNullOrEmpty(r["generateId"]) && Str(o, "generateId") == r["generateId"]);
				if (row == null) return Jalnedor("unknown generateId");
				Keep(row, r, "language", "appVer", "model");
				row["login_datetime"] = Now();
				return JalnedorUser(row);
			});

			// Account linking (AccountCooperationWindow): a Google Play Games / Facebook id linked to the account of a device.
			Map("/Takeover/GetUserFromTakeoverId", r =>
			{
				if (string.IsNullOrEmpty(r["takeoverId"])) return Jalnedor("no takeoverId");
				return Takeover(UserById(Int(TakeoverLink(r), "user_id")));
			});
			Map("/Takeover/SetTakeoverId", r =>
			{
				JsonObject u = UserByDevice(r["generateId"]), link = TakeoverLink(r);
				if (u == null || string.IsNullOrEmpty(r["takeoverId"])) return Jalnedor("unknown user");
				if (link != null && Int(link, "user_id") != Int(u, "user_id") && UserById(Int(link, "user_id")) != null) return Jalnedor("linked to another user");
				Remove("takeovers", o => Str(o, "type") == r["takeoverType"] && Str(o, "takeover_id") == r["takeoverId"]);
				Table("takeovers").Add(new JsonObject { ["type"] = r["takeoverType"], ["takeover_id"] = r["takeoverId"], ["user_id"] = Int(u, "user_id") });
				return Jalnedor(null);
			});
			// The linked account moves to this device, which then loads it back (MainManager.LoadDataForcing).
			Map("/Takeover/ChangeGenerateId", r =>
			{
				JsonObject u = UserById(Int(TakeoverLink(r), "user_id"));
				if (u == null || string.IsNullOrEmpty(r["generateId"])) return Jalnedor("no linked user");
				if (Str(u, "device_id") != r["generateId"]) MoveAccount(u, r["generateId"]);
				return Takeover(u);
			});

			// JALNEDOR.Purchase: the products (settings) and the receipt check. No store can be asked here, so a receipt is
			// never found valid: the answer is PurchaseStatus.Failed.
			Func<Request, object> products = r =>
			{
				JsonObject a = Jalnedor(null);
				a["productList"] = SettingList("products");
				return a;
			};
			Map("/Purchase/GetProductList", products);
			Map("/Purchase/GetMstProduct", products);
			Map("/Purchase/Purchase", r =>
			{
				var row = new JsonObject { ["insert_datetime"] = Now(), ["status"] = -1 };
				Keep(row, r, "generateId", "productId", "language", "appVer", "model");
				Table("purchases").Add(row);
				JsonObject product = SettingList("products").OfType<JsonObject>().FirstOrDefault(p => Str(p, "id") == r["productId"]);
				JsonObject a = Jalnedor(null);
				a["status"] = -1;
				a["productId"] = Str(product, "productId");
				return a;
			});
			Map("/Purchase/InsertHistoryPurchaseFailed", r =>
			{
				var row = new JsonObject { ["insert_datetime"] = Now() };
				foreach (var f in r.Fields) row[f.Key] = f.Value;
				Table("purchase_failures").Add(row);
				return Jalnedor(null);
			});
		}

		/// <summary>UserStatusItems: what the device sent (status and join status), for a later start or another device.</summary>
		static JsonObject UserStatusItems(JsonObject u)
		{
			var a = new JsonObject
			{
				["userAchieve"] = Str(u, "user_achieve"), ["userItems"] = Str(u, "user_items"), ["userEvent"] = Str(u, "user_event"),
				["userDifficult"] = Str(u, "user_difficult"), ["userComment"] = Str(u, "comment"), ["extensionFloor"] = Str(u, "extension_floor"),
				["kitchen"] = Str(u, "kitchen"), ["table"] = Str(u, "table"), ["obstacle"] = "", ["obstacle2"] = Str(u, "obstacle_2"),
				["decoration"] = Str(u, "decoration"), ["goods"] = "", ["post"] = "", ["shop"] = Str(u, "shop"), ["order"] = Str(u, "order"),
				["sale"] = Str(u, "sale"), ["restaurant"] = Str(u, "restaurant"), ["status"] = true, ["eof"] = true,
			};
			// Parts never sent stay out (null): the game then keeps its own instead of clearing it.
			if (u["cat_state"] != null)
			{
				a["userCats"] = new JsonArray(Cats(u).Select(c => (JsonNode)new JsonObject
				{
					["name"] = c.Name, ["st01"] = c.St[0], ["st02"] = c.St[1], ["st03"] = c.St[2], ["st04"] = c.St[3], ["st05"] = c.St[4],
					["st06"] = c.St[5], ["st07"] = c.St[6], ["st08"] = c.St[7], ["no"] = c.No, ["useFlag"] = c.UseFlag,
				}).ToArray());
			}
			if (u["cityExpand"] != null)
			{
				a["cityItem"] = Pick(u, "cityExpand", "cityFood", "cityRecipe", "cityMenu", "cityCookExp", "cityDecorationSeed", "cityMission");
			}
			if (u["collectionFood"] != null)
			{
				a["cityCollection"] = Pick(u, "collectionFood", "collectionFoodRank", "collectionRestaurantRank", "collectionLoveRank", "collectionCookingRank");
			}
			return a;
		}

		static JsonObject Pick(JsonObject u, params string[] keys)
		{
			var o = new JsonObject();
			foreach (string k in keys) o[k] = Str(u, k);
			return o;
		}

		/// <summary>A hamster as MainManager.UpdateCatStatus sends it: name_st01…st07_catNo_useFlag_st08, '&amp;' between.</summary>
		class Cat { public string Name; public int[] St = new int[8]; public int No; public int UseFlag; }

		static Cat[] Cats(JsonObject u)
		{
			return Str(u, "cat_state").Split('&', StringSplitOptions.RemoveEmptyEntries).Select(s =>
			{
				string[] p = s.Split('_');
				if (p.Length < 11) return null;
				int n = p.Length - 10;
				Func<int, int> at = i => { int v; return int.TryParse(p[n + i], out v) ? v : 0; };
				var c = new Cat { Name = string.Join("_", p.Take(n)), No = at(7), UseFlag = at(8) };
				for (int i = 0; i < 7; i++) c.St[i] = at(i);
				c.St[7] = at(9);
				return c;
			}).Where(c => c != null).ToArray();
		}

		/// <summary>An account moves to another device: that device's own (new) account goes, and the old device gets an empty
		/// account marked deleted, which its next status answer reports (delete_flg 1) so that it erases its progress.</summary>
		void MoveAccount(JsonObject u, string device)
		{
			JsonObject other = UserByDevice(device);
			if (other != null && other != u)
			{
				int id = Int(other, "user_id");
				Remove("users", o => o == other);
				Remove("friends", o => Int(o, "user_id") == id || Int(o, "friend_id") == id);
			}
			string old = Str(u, "device_id");
			u["device_id"] = device;
			u.Remove("change_code");
			u.Remove("change_code_expires");
			if (!string.IsNullOrEmpty(old)) NewUser(old)["delete_flg"] = 1;
		}

		JsonObject TakeoverLink(Request r)
		{
			return Rows("takeovers").FirstOrDefault(o => Str(o, "type") == r["takeoverType"] && Str(o, "takeover_id") == r["takeoverId"]);
		}

		/// <summary>TakeoverJson: the linked account (empty deviceId when none).</summary>
		static JsonObject Takeover(JsonObject u)
		{
			JsonObject a = Jalnedor(null);
			a["deviceId"] = Str(u, "device_id");
			a["userName"] = Str(u, "user_name");
			a["iconId"] = u == null ? 0 : IconId(u);
			return a;
		}

		/// <summary>JALNEDOR's JsonBase: eof, error (a failure when not empty), serverDateTime.</summary>
		static JsonObject Jalnedor(string error)
		{
			return new JsonObject { ["eof"] = true, ["error"] = error ?? "", ["serverDateTime"] = Now() };
		}

		static JsonObject JalnedorUser(JsonObject row)
		{
			JsonObject a = Jalnedor(null);
			a["user"] = new JsonObject { ["id"] = Int(row, "id"), ["generateId"] = Str(row, "generateId") };
			return a;
		}
	}
}
