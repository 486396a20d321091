using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>Issue 13: the star ranking and the event, battle and guild rankings, with several players' scores on one server.</summary>
	public class RankingTests : IClassFixture<RankingTests.StarPlayers>
	{
		const string ToTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";
		const string ToMap = "tap SceneManager2.Load StageSelect000\nuntil StageSelect000\nframes 60\n";
		const string Back = "frames 600\ntap StageModeManager.StageBack\nuntil StageSelect000\nframes 60\n";

		static string Name(string name)
		{
			return "tap NameInputWindow.Open\ntype NameInputWindow.inputName " + name + "\ntap NameInputWindow.SaveUserName\nframes 10\n";
		}

		static string Swipes(string moves, int frames)
		{
			return string.Concat(moves.Split(' ').Select(m => "frames " + frames + "\ntap BlockManager.Swipe " + m + "\n"));
		}

		/// <summary>An event stage from the map: the event window's play button (SetEventData), the ready window, Play; then swipes
		/// along every row (or column) of the board until the time is up, and back to the map.</summary>
		static string PlayEvent(string manager, string direction)
		{
			var moves = from y in Enumerable.Range(0, 9) from x in Enumerable.Range(0, 9)
						where direction == "Right" ? x < 8 : y < 8 select x + "," + y + "," + direction;
			return "tap " + manager + ".SetEventData\ntap StageSelectManager.PlayEndlessEvent\nframes 30\ntap StageSelectManager.Play\nuntil Stage\nframes 300\n"
				+ Swipes(string.Join(" ", moves), 8) + "frames 1500\n" + Back;
		}

		static int Score(string output)
		{
			return int.Parse(Regex.Match(output, @"ステージ結果 .* スコア(\d+)").Groups[1].Value);
		}

		/// <summary>The rows a ranking shows, in order: "name rank point" (the name is blank for a player without one).</summary>
		static List<string> Rows(string output)
		{
			var rows = new List<string>();
			string name = "";
			foreach (Match m in Regex.Matches(output, @"^label \S*(?:indexOriginal\(Clone\)|Index_\d+)/(playerName|rank|point): (.*)$", RegexOptions.Multiline))
			{
				string value = m.Groups[2].Value.TrimEnd('\r');
				if (m.Groups[1].Value == "playerName") name = value;
				else if (m.Groups[1].Value == "rank") { rows.Add(name + " " + value); name = ""; }
				else rows[rows.Count - 1] += " " + value;
			}
			return rows;
		}

		/// <summary>Two players of the star ranking on one server: Carol clears stages 1 and 2 (6 stars), then Alice clears stage 1
		/// (3 stars) and opens the ranking on the map. Each takes a name in the town afterwards.</summary>
		public class StarPlayers
		{
			// The board is the same on every new player's run (the engine's random source is seeded): stage 1's swipes as in
			// StageTests, stage 2's read from its board the same way (a run each, or a special block's swap).
			const string ToStage = ToTown + ToMap + "tap StageIcon.LoadStage\nframes 30\ntap StageSelectManager.Play\nuntil Stage\nframes 230\n"
				+ "tap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 220\n";
			const string Stage1 = "6,6,Right 1,8,Right 1,8,Down 1,8,Down 2,2,Right 7,8,Down 4,4,Right 1,5,Right 2,4,Right 3,2,Down 6,1,Down 4,7,Right 2,5,Right 6,8,Right 3,7,Down 3,7,Down 4,6,Right 4,6,Right 0,8,Right 7,2,Down";
			const string Stage2 = "3,6,Down 7,8,Right 3,7,Right 3,7,Down 3,8,Right 3,8,Down 2,8,Right 2,8,Down 2,9,Right 1,7,Right 1,7,Down 0,7,Right 1,6,Down 6,6,Down 2,5,Down 6,7,Right 2,5,Right 7,8,Down 6,8,Right 7,7,Down 1,5,Right 2,4,Down 7,3,Down 5,6,Right 7,3,Right 6,3,Right 6,3,Down 6,4,Right 6,4,Down 6,5,Right 6,5,Down 5,5,Right 3,4,Right 5,3,Right 6,2,Down 6,6,Right 3,7,Down 5,4,Right 2,6,Right";
			const string ToTownAgain = "tap SceneManager2.Load Cage\nuntil Cage\nframes 30\n";

			public readonly string Store = Path.Combine(Run.NewFolder(), "server.json");
			public readonly string Carol, Alice;

			public StarPlayers()
			{
				Carol = Run.Player(ToStage + Swipes(Stage1, 120) + Back + "frames 240\ntap StageSelectManager.Play\nuntil Stage\nframes 450\n"
					+ Swipes(Stage2, 150) + Back + ToTownAgain + Name("Carol"), null, Store);
				Alice = Run.Player(ToStage + Swipes(Stage1, 120) + Back + "tap RankingManager.SetRanking\nframes 20\nlabels\n" + ToTownAgain + Name("Alice"), null, Store);
			}
		}

		readonly StarPlayers stars;

		public RankingTests(StarPlayers stars)
		{
			this.stars = stars;
		}

		[Fact]
		public void TheRankingListsTheTopPlayersInOrder()
		{
			Assert.Contains("ステージ結果 Stage 2 クリア スコア8170 星3", stars.Carol);
			// On the map, then (its back button) in the ranking's own scene, ModeSelect.
			const string Ranking = "tap RankingManager.SetRanking\nframes 20\nlabels\n";
			string output = Run.Player(ToTown + ToMap + Ranking + "tap RankingManager.TouchBackButton\nuntil ModeSelect\nframes 30\n" + Ranking, null, stars.Store);
			Assert.Contains("scene ModeSelect", output);
			Assert.Equal(new[] { "Carol 1th ★6", "Alice 2th ★3", "Carol 1th ★6", "Alice 2th ★3" }, Rows(output));
			Assert.Contains("label RankingManager/selfRankLabel: 全期間ランキングは : [FF88CC]ランク外", output);
			Assert.Contains("label RankingManager/selfScoreLabel: 0", output);
		}

		[Fact]
		public void AClearedStageSendsItsStarsAndTheListShowsThePlayersRank()
		{
			Assert.Contains("ステージ結果 Stage 1 クリア スコア18310 星3", stars.Alice);
			Assert.Equal(new[] { "Carol 1th ★6", " 2th ★3" }, Rows(stars.Alice));
			Assert.Contains("label RankingManager/selfRankLabel: 全期間の順位 : [FF88CC]2位", stars.Alice);
			Assert.Contains("label RankingManager/selfScoreLabel: 3", stars.Alice);
		}

		[Fact]
		public void TheEventShowsItsInfoRewardsAndRankingAndSavesTheScoreOfItsStage()
		{
			string store = Path.Combine(Run.NewFolder(), "server.json");
			string alice = Run.Player(ToTown + Name("Alice") + ToMap + PlayEvent("EventRankingManager", "Right"), null, store);
			string bob = Run.Player(ToTown + Name("Bob") + ToMap + "labels\ntap EventRankingManager.SwitchTab HowTo\nframes 5\nshow EventRankingManager.informationLabel.text\n"
				+ PlayEvent("EventRankingManager", "Down") + "tap EventRankingManager.SetRanking\nframes 20\nlabels\n", null, store);
			Assert.Contains("/getRankLabel: 1位 ～ 10位\n", bob.Replace("\r", ""));
			Assert.Contains("/itemNameLabel: 1～10位 ダイヤ5個\n", bob.Replace("\r", ""));
			Assert.Contains("EventRankingManager.informationLabel.text = イベント\n\n◆イベント期間:\n2000-01-01 00:00:00 ～ 2099-12-31 23:59:59", bob.Replace("\r", ""));
			int a = Score(alice), b = Score(bob);
			Assert.True(a > 0 && b > 0 && a != b, "scores " + a + " " + b);
			var expected = a > b ? new[] { "Alice 1th " + a, "Bob 2th " + b } : new[] { "Bob 1th " + b, "Alice 2th " + a };
			Assert.Equal(expected, Rows(bob));
			Assert.Contains("label EventRankingManager/selfRankLabel: あなたの順位 : [0088FF]" + (b > a ? 1 : 2) + "位", bob);
		}

		[Fact]
		public void TheBattleSetsUpTheRivalAndSendsTheResult()
		{
			string store = Path.Combine(Run.NewFolder(), "server.json");
			const string Rival = "show StageModeManager.EnemyId\nshow StageModeManager.EnemyName\nshow StageModeManager.EnemyScore\n";
			string alice = Run.Player(ToTown + Name("Alice") + ToMap + Rival + PlayEvent("BattleEventRankingManager", "Right"), null, store);
			string bob = Run.Player(ToTown + Name("Bob") + ToMap + Rival + PlayEvent("BattleEventRankingManager", "Down")
				+ "tap BattleEventRankingManager.SetRankingThisWeek\nframes 20\nlabels\n", null, store);
			int a = Score(alice), b = Score(bob);
			// Alone this week, Alice meets a made-up rival (none on the server); Bob meets Alice and her score.
			Assert.Contains("StageModeManager.EnemyId = 0\nStageModeManager.EnemyName = \n", alice.Replace("\r", ""));
			Assert.Contains("StageModeManager.EnemyId = 1\nStageModeManager.EnemyName = Alice\nStageModeManager.EnemyScore = " + a + "\n", bob.Replace("\r", ""));
			Assert.True(a > 0 && b != a, "scores " + a + " " + b);
			var rows = Rows(bob);
			if (b > a) Assert.Equal(new[] { "Bob 1th 1勝", "Alice 2th 1勝" }, rows);
			else Assert.Equal(new[] { "Alice 1th 1勝" }, rows);
			Assert.Contains("label BattleEventRankingManager/selfRankLabel: 今週の順位 : [0088FF]" + (b > a ? "1位" : "ランク外"), bob);
		}

		[Fact]
		public void TheGuildEventRanksThisWeeksPointsNotLastWeeksAndShowsItsRewards()
		{
			string store = Path.Combine(Run.NewFolder(), "server.json");
			const string Ranking = "tap SceneManager2.Load Cage\nuntil Cage\nframes 60\ntap GuildEventRankingManager.SetRankingThisWeek\nframes 20\nlabels\n"
				+ "tap GuildEventRankingManager.SetRankingLastWeek\nframes 20\nshow GuildEventRankingManager.selfRankLabel.text\n";
			string alice = Run.Player(ToTown + Name("Alice") + ToMap + PlayEvent("GuildEventRankingManager", "Right"), null, store);
			string bob = Run.Player(ToTown + Name("Bob") + "labels\n" + ToMap + PlayEvent("GuildEventRankingManager", "Down") + Ranking, null, store);
			Assert.Contains("label GuildEventRankingManager/rewardIndexOriginal(Clone)/itemNameLabel: 1～10位 ダイヤ5個", bob);
			int a = Score(alice), b = Score(bob);
			Assert.True(a > 0 && b > 0 && a != b, "scores " + a + " " + b);
			var expected = a > b ? new[] { "Alice 1th " + a + "勝", "Bob 2th " + b + "勝" } : new[] { "Bob 1th " + b + "勝", "Alice 2th " + a + "勝" };
			Assert.Equal(expected, Rows(bob));
			Assert.Contains("label GuildEventRankingManager/selfRankLabel: 今週の順位 : [0088FF]" + (b > a ? 1 : 2) + "位", bob);
			Assert.Contains("GuildEventRankingManager.selfRankLabel.text = 先週の順位 : [0088FF]ランク外", bob);
		}

		[Fact]
		public void AnEventPastItsPlayPeriodLocksPlayAndOneOverLocksTheEvent()
		{
			const string Event = ToTown + ToMap + "show EventRankingManager.EventId\nshow EventRankingManager.eventButtonCollider\n"
				+ "show EventRankingManager.eventButtonLockSprite.gameObject.activeSelf\nshow EventRankingManager.playEventButtonLock.activeSelf\n"
				+ "show EventRankingManager.playEventButtonCollider.enabled\n";
			string playOver = WithSettings(Event, e => e["ttlEndDatetime"] = "2000-01-02 00:00:00");
			Assert.Contains("EventRankingManager.EventId = 1\nEventRankingManager.eventButtonCollider = True\n"
				+ "EventRankingManager.eventButtonLockSprite.gameObject.activeSelf = False\nEventRankingManager.playEventButtonLock.activeSelf = True\n"
				+ "EventRankingManager.playEventButtonCollider.enabled = False\n", playOver.Replace("\r", ""));
			string over = WithSettings(Event, e => e["eventEndDatetime"] = "2000-01-02 00:00:00");
			Assert.Contains("EventRankingManager.EventId = -1\nEventRankingManager.eventButtonCollider = False\n"
				+ "EventRankingManager.eventButtonLockSprite.gameObject.activeSelf = True\n", over.Replace("\r", ""));
		}

		/// <summary>A new player's run with the server stand-in's settings changed in their event (GAME_SERVER_SETTINGS).</summary>
		static string WithSettings(string script, Action<JsonObject> change)
		{
			string data = Run.NewFolder();
			JsonObject all;
			using (Stream s = typeof(Server.GameServer).Assembly.GetManifestResourceStream("server-settings.json"))
			using (var reader = new StreamReader(s)) all = JsonNode.Parse(reader.ReadToEnd()).AsObject();
			change(all["event"].AsObject());
			File.WriteAllText(Path.Combine(data, "settings.json"), all.ToJsonString());
			var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			};
			info.Environment["GAME_DATA_PATH"] = data;
			info.Environment["GAME_SERVER_STORE"] = Path.Combine(data, "server.json");
			info.Environment["GAME_SERVER_SETTINGS"] = Path.Combine(data, "settings.json");
			info.Environment.Remove("GAME_SERVER_URL");
			using (var p = Process.Start(info))
			{
				var err = p.StandardError.ReadToEndAsync();
				p.StandardInput.Write(script);
				p.StandardInput.Close();
				string output = p.StandardOutput.ReadToEnd();
				p.WaitForExit();
				return output + err.Result;
			}
		}
	}
}
