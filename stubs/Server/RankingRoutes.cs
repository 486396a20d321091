// Stand-in for the game's server: rankings and events, from the scores the game sent (stars per mode, the level and
// strokes in its status and logins, event scores, battle results, guild points). The events themselves (their ids,
// periods, stage settings, rewards) are in the settings file.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Server
{
	public partial class GameServer
	{
		const int RankMax = 100;

		/// <summary>Monday 0:00 of the week of a time (the weekly events' weeks).</summary>
		static DateTime WeekStart(DateTime t) { return t.Date.AddDays(-(((int)t.DayOfWeek + 6) % 7)); }

		/// <summary>One ranked user.</summary>
		class Ranked { public JsonObject User; public int Value; public int Value2; public string Time; }

		/// <summary>The ranked (value above 0), best first, earlier first on a tie.</summary>
		static List<Ranked> Order(IEnumerable<Ranked> list)
		{
			return list.Where(x => x.User != null && x.Value > 0).OrderByDescending(x => x.Value).ThenByDescending(x => x.Value2).ThenBy(x => x.Time, StringComparer.Ordinal).ToList();
		}

		/// <summary>RankingManager.RankList: the top, and this user's rank (0 when not ranked) and score.</summary>
		static JsonObject RankList(JsonObject me, List<Ranked> ranked)
		{
			int self = ranked.FindIndex(x => Id(x.User) == Id(me));
			return new JsonObject
			{
				["rankList"] = new JsonArray(ranked.Take(RankMax).Select((x, i) => (JsonNode)new JsonObject
				{
					["rankNo"] = i + 1, ["userId"] = Id(x.User), ["iconId"] = IconId(x.User), ["point"] = x.Value, ["point2"] = x.Value2,
					["userName"] = Str(x.User, "user_name"), ["countryCode"] = Str(x.User, "country_code"), ["insertTime"] = x.Time ?? "",
				}).ToArray()),
				["selfRank"] = self + 1, ["selfScore"] = self < 0 ? 0 : ranked[self].Value, ["selfScore2"] = self < 0 ? 0 : ranked[self].Value2,
			};
		}

		static JsonObject EventRank(JsonObject u, int rank, Ranked x)
		{
			return new JsonObject
			{
				["deviceId"] = x == null ? null : Str(u, "device_id"), ["userRank"] = rank, ["userName"] = Str(u, "user_name"),
				["countryCode"] = Str(u, "country_code"), ["updateDatetime"] = x == null ? "" : x.Time, ["userValue"] = x == null ? 0 : x.Value,
				["userValue2"] = x == null ? 0 : x.Value2,
			};
		}

		/// <summary>An event's ranking: the top and this user (deviceId null when not ranked), under the given names.</summary>
		static JsonObject EventRankList(JsonObject me, List<Ranked> ranked, string selfKey, string listKey)
		{
			int self = ranked.FindIndex(x => Id(x.User) == Id(me));
			return new JsonObject
			{
				[selfKey] = EventRank(me, self + 1, self < 0 ? null : ranked[self]),
				[listKey] = new JsonArray(ranked.Take(RankMax).Select((x, i) => (JsonNode)EventRank(x.User, i + 1, x)).ToArray()),
			};
		}

		/// <summary>The scores of a category (UpdateUserScore2, event scores): one row a user, the best kept.</summary>
		List<Ranked> Scores(string category, Func<JsonObject, bool> filter = null)
		{
			return Order(Rows("scores").Where(o => Str(o, "category") == category && (filter == null || filter(o)))
				.Select(o => new Ranked { User = UserById(Int(o, "user_id")), Value = Int(o, "score"), Value2 = Int(o, "score2"), Time = Str(o, "update_datetime") }));
		}

		void SetScore(JsonObject me, string category, int score, int score2)
		{
			JsonObject row = Rows("scores").FirstOrDefault(o => Int(o, "user_id") == Id(me) && Str(o, "category") == category);
			if (row == null) Table("scores").Add(row = new JsonObject { ["user_id"] = Id(me), ["category"] = category, ["score"] = 0, ["score2"] = 0 });
			if (score < Int(row, "score") || (score == Int(row, "score") && score2 <= Int(row, "score2"))) return;
			row["score"] = score;
			row["score2"] = score2;
			row["update_datetime"] = Now();
		}

		/// <summary>The event of the settings (by name) that is on now, with its play period (ttl); null when none.</summary>
		JsonObject CurrentEvent(string name, out bool playable)
		{
			DateTime now = DateTime.Now;
			JsonObject e = Setting(name) as JsonObject;
			playable = e != null && Time(e, "ttlStartDatetime") <= now && now <= Time(e, "ttlEndDatetime");
			if (e == null || Int(e, "activeFlag") < 1 || now < Time(e, "eventStartDatetime") || Time(e, "eventEndDatetime") < now) return null;
			return e;
		}

		/// <summary>The rows of a weekly event (battle_results, guild_scores) of this week (or last week).</summary>
		IEnumerable<JsonObject> Week(string table, int eventId, bool lastWeek)
		{
			DateTime start = WeekStart(DateTime.Now).AddDays(lastWeek ? -7 : 0);
			return Rows(table).Where(o => Int(o, "event_id") == eventId && Time(o, "insert_datetime") >= start && Time(o, "insert_datetime") < start.AddDays(7));
		}

		/// <summary>A weekly event's ranking by user: the wins (battle) or the points (guild) of the week, the best score beside.</summary>
		List<Ranked> WeekRanking(string table, int eventId, bool lastWeek)
		{
			return Order(Week(table, eventId, lastWeek).GroupBy(o => Int(o, "user_id")).Select(g => new Ranked
			{
				User = UserById(g.Key), Value = g.Sum(o => Int(o, "value")), Value2 = g.Max(o => Int(o, "score")), Time = g.Max(o => Str(o, "insert_datetime")),
			}));
		}

		/// <summary>Battle and guild events (EventInformation): the event, this week's wins/points and best score, a rival (another
		/// player of the week whose best score is nearest; none when alone).</summary>
		object WeeklyInfo(Request r, string name, string table)
		{
			JsonObject me = Me(r);
			if (me == null) return Refused;
			bool playable;
			JsonObject e = CurrentEvent(name, out playable);
			var a = new JsonObject { ["eventInfoBean"] = e, ["isTtlStart"] = playable ? 1 : 0, ["isSunday"] = DateTime.Today.DayOfWeek == DayOfWeek.Sunday ? 1 : 0 };
			if (e == null) return a;
			List<Ranked> week = WeekRanking(table, Int(e, "eventId"), false);
			Ranked mine = week.FirstOrDefault(x => Id(x.User) == Id(me));
			Ranked rival = week.Where(x => Id(x.User) != Id(me)).OrderBy(x => Math.Abs(x.Value2 - (mine == null ? 0 : mine.Value2))).FirstOrDefault();
			a["maxScore"] = mine == null ? 0 : mine.Value;
			a["maxScore2"] = mine == null ? 0 : mine.Value2;
			a["rivalId"] = rival == null ? 0 : Id(rival.User);
			a["rivalScore"] = rival == null ? 0 : rival.Value2;
			a["rivalName"] = rival == null ? "" : Str(rival.User, "user_name");
			a["rivalCatId"] = rival == null ? 0 : IconId(rival.User);
			a["rivalBedId"] = 0;
			return a;
		}

		void MapRanking()
		{
			// RankingManager.SetScoreNewVersion: stars of a mode (category 1 difficult, 2 normal) and the stages they came from.
			Map("/battle/updateUserScore2", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				SetScore(me, "stars" + r.Int("category_id"), r.Int("user_score"), r.Int("user_score2"));
				return Ok();
			});
			// RankingManager (RankList): stars of a mode, or (category 3) the level of the status.
			Map("/battle/loadUserRank2", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				if (r.Int("category_id") == 3)
				{
					return RankList(me, Order(Rows("users").Where(u => Int(u, "delete_flg") == 0).Select(u => new Ranked { User = u, Value = Int(u, "level"), Time = Str(u, "insert_datetime") })));
				}
				return RankList(me, Scores("stars" + r.Int("category_id")));
			});
			// By period (0 all, 1 today, 2 yesterday): the normal mode's stars of those who sent them in that period.
			Map("/battle/loadRankingList", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				int period = r.Int("period");
				DateTime day = DateTime.Today.AddDays(period == 2 ? -1 : 0);
				return RankList(me, Scores("stars2", o => period == 0 || Time(o, "update_datetime").Date == day));
			});
			// Badges: the badges each user holds (none are given by this server, so only those it kept).
			Map("/battle/loadBadgeRankingList", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				return RankList(me, Order(Rows("users").Select(u => new Ranked { User = u, Value = Int(u, "badge_num"), Time = Str(u, "insert_datetime") })));
			});
			// Strokes (category 1) or feeding (2) of today, yesterday or the last week (date_type 0, 1, 2), from the counts that
			// the logins sent (user_value01, user_value02).
			Map("/battle/loadNadeEsaRank", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				int type = r.Int("date_type");
				DateTime from = type == 2 ? DateTime.Today.AddDays(-6) : DateTime.Today.AddDays(type == 1 ? -1 : 0), to = type == 1 ? DateTime.Today : DateTime.Today.AddDays(1);
				string key = r.Int("category_id") == 2 ? "user_value02" : "user_value01";
				var rows = Rows("log_history_insertUserLogin").Where(o => Time(o, "insert_datetime") >= from && Time(o, "insert_datetime") < to);
				return RankList(me, Order(rows.GroupBy(o => Str(o, "device_id")).Select(g => new Ranked
				{
					User = UserByDevice(g.Key), Value = g.Sum(o => Int(o, key)), Time = g.Max(o => Str(o, "insert_datetime")),
				})));
			});

			// The event (EventRankingManager): the current one, this user's score, its rewards and ranking.
			Map("/battle/LoadCurrentEvent", r =>
			{
				JsonObject me = Me(r);
				if (me == null) return Refused;
				bool playable;
				JsonObject e = CurrentEvent("event", out playable);
				Ranked mine = e == null ? null : Scores("event" + Int(e, "eventId")).FirstOrDefault(x => Id(x.User) == Id(me));
				return new JsonObject
				{
					["EventInfoBean"] = e, ["eventUserValue01"] = mine == null ? 0 : mine.Value, ["isTtlStart"] = playable ? 1 : 0,
					["marketURL"] = "", ["marketURLiOS"] = "",
				};
			});
			Map("/battle/LoadEventRewards", r => new JsonObject
			{
				["EventRewardBeanList"] = Copy(SettingList("eventRewards").OfType<JsonObject>().Where(o => Str(o, "eventId") == r["event_id"])),
			});
			Map("/battle/LoadEventUserRank", r =>
			{
				JsonObject me = Me(r);
				return me == null ? Refused : EventRankList(me, Scores("event" + r.Int("event_id")), "SelfUserRankDto", "EventUserRankDtoList");
			});
			// A score of the current event (the best is kept; the second value is the stages of a map event).
			Map("/battle/insertEventUserScore", r =>
			{
				JsonObject me = Me(r);
				bool playable;
				JsonObject e = CurrentEvent("event", out playable);
				if (me == null || e == null) return Refused;
				SetScore(me, "event" + Int(e, "eventId"), r.Int("user_value01"), r.Int("user_value02"));
				return Ok();
			});

			// The battle event (BattleEventRankingManager): a result is a win (user_value01) and a score (user_value02) against a rival.
			Map("/battle_3/loadEventInfo", r => WeeklyInfo(r, "battleEvent", "battle_results"));
			Map("/battle_3/loadEventRewards", r => new JsonObject
			{
				["eventRewardList"] = Copy(SettingList("battleRewards").OfType<JsonObject>().Where(o => Str(o, "eventId") == r["event_id"])),
			});
			Map("/battle_3/loadEventUserRank", r =>
			{
				JsonObject me = Me(r);
				return me == null ? Refused : EventRankList(me, WeekRanking("battle_results", r.Int("event_id"), r["type_id"] == "1"), "selfRankDto", "eventRankList");
			});
			Map("/battle_3/insertUserScore", r =>
			{
				JsonObject me = Me(r);
				bool playable;
				JsonObject e = CurrentEvent("battleEvent", out playable);
				if (me == null || e == null) return Refused;
				Table("battle_results").Add(new JsonObject
				{
					["user_id"] = Id(me), ["event_id"] = Int(e, "eventId"), ["value"] = r.Int("user_value01") > 0 ? 1 : 0, ["score"] = r.Int("user_value02"),
					["rival_id"] = r.Int("battle_user_id"), ["insert_datetime"] = Now(),
				});
				return Ok();
			});

			// The guild event (GuildEventRankingManager): points (point01) summed over the week.
			Map("/guild_2/evInfo", r => WeeklyInfo(r, "guildEvent", "guild_scores"));
			Map("/guild_2/loadEventRewards", r => new JsonObject
			{
				["eventRewardList"] = Copy(SettingList("guildRewards").OfType<JsonObject>().Where(o => Str(o, "eventId") == r["event_id"])),
			});
			Map("/guild_2/loadEventUserRank", r =>
			{
				JsonObject me = Me(r);
				return me == null ? Refused : EventRankList(me, WeekRanking("guild_scores", r.Int("event_id"), r["type_id"] == "1"), "selfRankDto", "eventRankList");
			});
			Map("/guild_2/sendScore", r =>
			{
				JsonObject me = Me(r);
				bool playable;
				JsonObject e = CurrentEvent("guildEvent", out playable);
				if (me == null || e == null) return Refused;
				Table("guild_scores").Add(new JsonObject
				{
					["user_id"] = Id(me), ["event_id"] = Int(e, "eventId"), ["guild_id"] = Int(me, "guild_id"), ["value"] = r.Int("point01"), ["score"] = r.Int("point01"),
					["point01"] = r.Int("point01"), ["point02"] = r.Int("point02"), ["insert_datetime"] = Now(),
				});
				return Ok();
			});
		}
	}
}
