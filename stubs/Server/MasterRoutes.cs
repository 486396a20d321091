// Stand-in for the game's server: the logs the game sends (kept as rows, answered as received) and the settings that
// only a server holds (ad table, ad flags, information dialog, products, sales, install referrer), from the settings file.
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
	public partial class GameServer
	{
		void MapLogs()
		{
			// Kept in a table of the endpoint's name, with the time and every field sent.
			foreach (string path in new[]
			{
				"/history/insertUserLogin", "/User/SendCrashLog", "/history/insertUserAction", "/history/insertUserAction2",
				"/history/insertUserAction2_2", "/history/insertUserAction_2", "/history/insertUserItems", "/history/insertUserPurchase",
				"/user/updateDeviceTokenStatus", "/user/insertUserFBInvitation", "/line/sendMessage",
			})
			{
				Map(path, r =>
				{
					Log(r);
					return Ok();
				});
			}
			// Cross.WebService (UtilityJsonObject): count is the number of rows of this kind so far.
			foreach (string path in new[] { "/history/insertCommonHistory", "/history/addStageHistoryPlay", "/history/updateStageHistoryContinue", "/history/updateUserDailyHistory" })
			{
				Map(path, r => Utility(Log(r).Count));
			}
			// TweetButtonCustom.TweetSuccess: count is this device's tweets of this type.
			Map("/twitter/tweet", r => Utility(Log(r).OfType<JsonObject>().Count(o => Str(o, "deviceId") == r["deviceId"] && Str(o, "type") == r["type"])));
		}

		/// <summary>Keeps a request as a row of the table named after its path; returns that table.</summary>
		JsonArray Log(Request r)
		{
			var row = new JsonObject { ["insert_datetime"] = Now() };
			foreach (var f in r.Fields) row[f.Key] = f.Value;
			JsonArray table = Table("log" + r.Path.Substring(r.Path.LastIndexOf('/', r.Path.LastIndexOf('/') - 1)).Replace('/', '_'));
			table.Add(row);
			return table;
		}

		static JsonObject Utility(int count)
		{
			JsonObject a = Ok();
			a["count"] = count;
			a["result"] = true;
			return a;
		}

		void MapMaster()
		{
			// Cross.AdManager.LoadAdTable (AdTable).
			Map("/ad/loadAdTable", r =>
			{
				JsonObject a = Ok();
				a["list"] = SettingList("adTable");
				return a;
			});
			// MainManager.LoadAdvertisementFlagSuccess (AdList).
			Map("/user/loadAdStatus", r => new JsonObject { ["adList"] = SettingList("adStatus") });
			// MainManager.LoadAdReffereTypeSuccess (AdReferrerType).
			Map("/referrer/loadAdReferrerType", r => new JsonObject { ["referrerTypeList"] = SettingList("referrerTypes") });
			// DiamondShop.LoadProductInfo (ProductInfoJson): the shop's products and settings.
			Map("/user/loadProductInfo", r =>
			{
				JsonObject a = Setting("productInfo") as JsonObject ?? new JsonObject();
				a["status"] = true;
				a["eof"] = true;
				return a;
			});
			// SaleManager.LoadMstSaleListSuccess (MstSaleList): the sales, the user's first day and the server's time.
			Map("/user/loadMstSale2", r =>
			{
				JsonObject u = Me(r);
				if (u == null) return Refused;
				return new JsonObject
				{
					["mstSaleList"] = SettingList("sales"),
					["insertTime"] = Time(u, "insert_datetime").ToString("yyyy-MM-ddTHH:mm:ss"),
					["nowTime"] = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
				};
			});
			// MainManager.LoadIncentiveFlagSuccess (IncentiveFlag): the information dialogs of the display type asked for, active and
			// in their period; one shown once per user (isOneTimeOnly 2) is not given again.
			Map("/user/loadIncentiveFlgResource", r =>
			{
				JsonObject u = Me(r);
				int dispType = r.Int("disp_type");
				DateTime now = DateTime.Now;
				var list = SettingList("incentives").OfType<JsonObject>().Where(a =>
					Int(a, "activeFlg") == 1 && Int(a, "dispType") == dispType
					&& (Str(a, "startDatetime") == "" || Time(a, "startDatetime") <= now)
					&& (Str(a, "endDatetime") == "" || now <= Time(a, "endDatetime"))
					&& !(Int(a, "isOneTimeOnly") == 2 && (u == null || Rows("incentives_shown").Any(o => Int(o, "user_id") == Int(u, "user_id") && Int(o, "id") == Int(a, "id"))))).ToList();
				foreach (JsonObject a in list.Where(a => Int(a, "isOneTimeOnly") == 2))
				{
					Table("incentives_shown").Add(new JsonObject { ["user_id"] = Int(u, "user_id"), ["id"] = Int(a, "id") });
				}
				return new JsonObject { ["incentive_list"] = Copy(list) };
			});
		}
	}
}
