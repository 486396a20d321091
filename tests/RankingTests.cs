using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The star ranking and the event, battle and guild rankings, with several players' scores on one server.</summary>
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

		/// <summary>Plays the stage on screen to its result as StageTests does: reads the board, swipes the swap that makes the
		/// longest run, until the game logs the result; returns what the swipes printed.</summary>
		static string Clear(PlayerSession game)
		{
			string log = "";
			for (int i = 0; i < 30 && !log.Contains("ステージ結果"); i++)
			{
				string move = PlayerSession.FindMove(game.Do("board"));
				if (move == null) break;
				log += game.Do("tap BlockManager.Swipe " + move + "\nframes 150");
			}
			return log;
		}

		/// <summary>The stars of the stages the output shows cleared.</summary>
		static int Stars(string output)
		{
			return Regex.Matches(output, @"ステージ結果 Stage \d+ クリア スコア\d+ 星(\d)").Sum(m => int.Parse(m.Groups[1].Value));
		}

		/// <summary>Two players of the star ranking on one server: Carol clears stages 1 and 2, then Alice clears stage 1 and
		/// opens the ranking on the map. Each takes a name in the town afterwards.</summary>
		public class StarPlayers
		{
			const string ToStage = ToTown + ToMap + "tap StageIcon.LoadStage\nframes 30\ntap StageSelectManager.Play\nuntil Stage\nframes 230\n"
				+ "tap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 220\n";
			const string ToTownAgain = "tap SceneManager2.Load Cage\nuntil Cage\nframes 30\n";

			public readonly string Store = Path.Combine(Run.NewFolder(), "server.json");
			public readonly string Carol, Alice;

			public StarPlayers()
			{
				using (var carol = new PlayerSession(Store))
					Carol = carol.Do(ToStage) + Clear(carol) + carol.Do(Back + "frames 240\ntap StageSelectManager.Play\nuntil Stage\nframes 450\n")
						+ Clear(carol) + carol.Do(Back + ToTownAgain + Name("Carol"));
				using (var alice = new PlayerSession(Store))
					Alice = alice.Do(ToStage) + Clear(alice) + alice.Do(Back + "tap RankingManager.SetRanking\nframes 20\nlabels\n" + ToTownAgain + Name("Alice"));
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
			Assert.Contains("ステージ結果 Stage 2 クリア ", stars.Carol);
			string carol = "Carol 1th ★" + Stars(stars.Carol), alice = "Alice 2th ★" + Stars(stars.Alice);
			// On the map, then (its back button) in the ranking's own scene, ModeSelect.
			const string Ranking = "tap RankingManager.SetRanking\nframes 20\nlabels\n";
			string output = Run.Player(ToTown + ToMap + Ranking + "tap RankingManager.TouchBackButton\nuntil ModeSelect\nframes 30\n" + Ranking, null, stars.Store);
			Assert.Contains("scene ModeSelect", output);
			Assert.Equal(new[] { carol, alice, carol, alice }, Rows(output));
			Assert.Contains("label RankingManager/selfRankLabel: 全期間ランキングは : [FF88CC]ランク外", output);
			Assert.Contains("label RankingManager/selfScoreLabel: 0", output);
		}

		[Fact]
		public void AClearedStageSendsItsStarsAndTheListShowsThePlayersRank()
		{
			// the stars the game logged for the clear are what the ranking shows (Carol has two stages cleared, Alice one)
			int alice = Stars(stars.Alice);
			Assert.Contains("ステージ結果 Stage 1 クリア ", stars.Alice);
			Assert.Equal(new[] { "Carol 1th ★" + Stars(stars.Carol), " 2th ★" + alice }, Rows(stars.Alice));
			Assert.Contains("label RankingManager/selfRankLabel: 全期間の順位 : [FF88CC]2位", stars.Alice);
			Assert.Contains("label RankingManager/selfScoreLabel: " + alice + "\n", stars.Alice.Replace("\r", ""));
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
			return Run.WithEnvironment(script, data, "GAME_SERVER_SETTINGS", Run.Settings(data, all => change(all["event"].AsObject())));
		}
	}
}
