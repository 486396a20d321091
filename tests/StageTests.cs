using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
	/// <summary>Issues 8 and 9: the stage map, the ready window, the puzzle stage and its result, from a new player's start.</summary>
	public class StageTests
	{
		// Town → the map (the footer's map button: SceneManager2.Load) → the first icon's ready window → Play → the stage's talk → the game.
		public const string ToMap = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\ntap SceneManager2.Load StageSelect000\nuntil StageSelect000\nframes 60\n";
		const string ToTalk = ToMap + "tap StageIcon.LoadStage\nframes 30\ntap StageSelectManager.Play\nuntil Stage\nframes 230\n";
		const string ToStage = ToTalk + "tap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 220\n";

		[Fact]
		public void AClearedStageSavesItsStarsAndTheMapShowsThem()
		{
			using (var game = new PlayerSession())
			{
				Assert.Contains("SaveData.instance.data.chancePoint = 4", game.Do(ToStage + "show SaveData.instance.data.chancePoint"));
				string log = "";
				for (int i = 0; i < 30 && !log.Contains("ステージ結果"); i++)
				{
					string move = PlayerSession.FindMove(game.Do("board"));
					if (move == null) break;
					log += game.Do("tap BlockManager.Swipe " + move + "\nframes 150");
				}
				log += game.Do("frames 400\nshow StageModeManager.gameMode");
				var result = System.Text.RegularExpressions.Regex.Match(log, "ステージ結果 Stage 1 クリア スコア(\\d+) 星(\\d)");
				Assert.True(result.Success, log);
				Assert.True(int.Parse(result.Groups[1].Value) >= 2200);
				Assert.Contains("StageModeManager.gameMode = Result", log);
				string stars = result.Groups[2].Value;
				string map = game.Do("tap StageModeManager.StageBack\nuntil StageSelect000\nframes 60\nshow StageIcon.name\nshow StageIcon.starTotal\nlabels");
				Assert.Contains("StageIcon.name = 1\nStageIcon.starTotal = " + stars, map);
				Assert.Contains("label StageSelectManager/stageStarNum: " + stars, map);
			}
		}

		[Fact]
		public void ASwapWithNoRunSwapsBackAndCostsNothing()
		{
			using (var game = new PlayerSession())
			{
				string before = game.Do(ToStage + "board");
				string still = PlayerSession.FindStill(before);
				string after = game.Do("tap BlockManager.Swipe " + still + "\nframes 60\nboard\nshow StageModeManager.restTouch\nshow StageModeManager.score.currentValue");
				Assert.Equal(PlayerSession.Board(before), PlayerSession.Board(after));
				Assert.Contains("StageModeManager.restTouch = 15\nStageModeManager.score.currentValue = 0\n", after);
				// the swap that makes a run releases it, scores, refills and costs a move
				string run = game.Do("tap BlockManager.Swipe " + PlayerSession.FindMove(after) + "\nframes 150\nboard\nshow StageModeManager.restTouch\nshow StageModeManager.score.currentValue");
				Assert.NotEqual(PlayerSession.Board(after), PlayerSession.Board(run));
				Assert.DoesNotContain('.', string.Concat(PlayerSession.Board(run)));
				Assert.Contains("StageModeManager.restTouch = 14\n", run);
				Assert.DoesNotContain("StageModeManager.score.currentValue = 0\n", run);
			}
		}

		[Fact]
		public void BackPausesTheStageAndBackAgainResumesIt()
		{
			using (var game = new PlayerSession())
			{
				string move = PlayerSession.FindMove(game.Do(ToStage + "frames 60\nboard"));
				string paused = game.Do("key Escape\nframes 30\nshow StageModeManager.menuWindow.openFlag\nshow BlockManager.stopFlag\n"
					+ "tap BlockManager.Swipe " + move + "\nframes 60\nshow StageModeManager.restTouch");
				Assert.Contains("StageModeManager.menuWindow.openFlag = True\nBlockManager.stopFlag = True\nStageModeManager.restTouch = 15\n", paused);
				string resumed = game.Do("key Escape\nframes 60\nshow StageModeManager.menuWindow.openFlag\nshow BlockManager.stopFlag\ntap BlockManager.Swipe " + move + "\nframes 120\nshow StageModeManager.restTouch");
				Assert.Contains("StageModeManager.menuWindow.openFlag = False\nBlockManager.stopFlag = False\nStageModeManager.restTouch = 14\n", resumed);
			}
		}

		[Fact]
		public void BackClosesTheOpenHelpPaperFirstAndPausesNothing()
		{
			string output = Run.Player(ToStage + "tap StageModeManager.helpManager.helpPaper.SetActive True\nkey Escape\nframes 30\n"
				+ "show StageModeManager.helpManager.helpPaper.activeSelf\nshow StageModeManager.menuWindow.openFlag\nshow BlockManager.stopFlag\n"
				+ "key Escape\nframes 30\nshow StageModeManager.menuWindow.openFlag\n");
			Assert.Contains("StageModeManager.helpManager.helpPaper.activeSelf = False\nStageModeManager.menuWindow.openFlag = False\nBlockManager.stopFlag = False\n"
				+ "StageModeManager.menuWindow.openFlag = True\n", output);
		}

		[Fact]
		public void TheStageStartShowsItsTalkThenPlays()
		{
			using (var game = new PlayerSession())
			{
				string talk = game.Do(ToTalk + "show StageModeManager.gameMode\nshow BlockManager.enabled\nlabels");
				Assert.Contains("StageModeManager.gameMode = Talk\nBlockManager.enabled = False\n", talk);
				Assert.Contains("label TalkEvent/indexOriginal(Clone)/talkLabel: ", talk);
				// each Next adds the next line of the talk; after the last one the stage goes on (stage 1, a first play: no mission window)
				string lines = game.Do("tap TalkEvent.Next\nframes 20\nlabels");
				Assert.True(lines.Split('\n').Count(l => l.StartsWith("label TalkEvent/indexOriginal(Clone)/talkLabel")) >= 2, lines);
				for (int i = 0; i < 10 && !lines.Contains("gameMode = Mission") && !lines.Contains("gameMode = Game"); i++) lines = game.Do("tap TalkEvent.Next\nframes 20\nshow StageModeManager.gameMode");
				Assert.Contains("StageModeManager.gameMode = Game\nBlockManager.enabled = True\nStageModeManager.missionWindow.window.openFlag = False\n",
					game.Do("frames 30\nshow StageModeManager.gameMode\nshow BlockManager.enabled\nshow StageModeManager.missionWindow.window.openFlag"));
			}
		}

		[Fact]
		public void TheTownsStageButtonStartsTheNextStageToPlay()
		{
			string output = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\ntap CityFooter.StageStart\nuntil Stage\nframes 60\n"
				+ "show StageData.stageNumber\nshow StageModeManager.restTouch\nboard\n");
			Assert.Contains("StageData.stageNumber = 1\nStageModeManager.restTouch = 15\n", output);
			Assert.DoesNotContain("at StageModeManager.Awake", output);
			Assert.Equal(11, output.Split('\n').Count(l => l.StartsWith("board ")));
		}
	}

	/// <summary>The player driven a step at a time, as a person plays: each step's commands, then what they printed.</summary>
	public sealed class PlayerSession : IDisposable
	{
		const string Sync = "show __step_end";
		readonly Process process;
		readonly StringBuilder pending = new StringBuilder();

		public PlayerSession(string serverStore = null)
		{
			string dataPath = Run.NewFolder();
			var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Player.dll"))
			{
				RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true, UseShellExecute = false,
			};
			info.Environment["GAME_DATA_PATH"] = dataPath;
			info.Environment["GAME_SERVER_STORE"] = serverStore ?? Path.Combine(dataPath, "server.json");
			info.Environment.Remove("GAME_SERVER_URL");
			process = Process.Start(info);
			process.ErrorDataReceived += (s, e) => { };
			process.BeginErrorReadLine();
		}

		/// <summary>Runs the script's lines and returns what they printed.</summary>
		public string Do(string script)
		{
			process.StandardInput.Write(script.TrimEnd('\n') + "\n" + Sync + "\n");
			process.StandardInput.Flush();
			var output = new StringBuilder();
			string line;
			while ((line = process.StandardOutput.ReadLine()) != null && !line.StartsWith("__step_end = ")) output.Append(line).Append('\n');
			return output.ToString();
		}

		public void Dispose()
		{
			try { process.StandardInput.Write("quit\n"); process.StandardInput.Close(); process.WaitForExit(20000); }
			finally { if (!process.HasExited) process.Kill(); process.Dispose(); }
		}

		/// <summary>The last board printed: its rows, a letter a colour.</summary>
		public static List<string> Board(string output)
		{
			var rows = output.Split('\n').Where(l => l.StartsWith("board ")).Select(l => l.Substring(6)).ToList();
			return rows.Skip(Math.Max(0, rows.Count - 11)).ToList();
		}

		/// <summary>A swap (x,y,Right|Down) of two colour blocks that makes the longest run of a colour, or null.</summary>
		public static string FindMove(string output)
		{
			return Swaps(Board(output)).Where(s => s.Item2 >= 3).OrderByDescending(s => s.Item2).Select(s => s.Item1).FirstOrDefault();
		}

		/// <summary>A swap of two different colour blocks that makes no run.</summary>
		public static string FindStill(string output)
		{
			return Swaps(Board(output)).Where(s => s.Item2 < 3).Select(s => s.Item1).First();
		}

		static IEnumerable<Tuple<string, int>> Swaps(List<string> board)
		{
			for (int y = 0; y < board.Count; y++)
				for (int x = 0; x < board[y].Length; x++)
					foreach (var d in new[] { Tuple.Create(1, 0, "Right"), Tuple.Create(0, 1, "Down") })
					{
						int x2 = x + d.Item1, y2 = y + d.Item2;
						if (y2 >= board.Count || x2 >= board[y2].Length || !Colour(board[y][x]) || !Colour(board[y2][x2]) || board[y][x] == board[y2][x2]) continue;
						var b = board.Select(r => r.ToCharArray()).ToArray();
						char c = b[y][x]; b[y][x] = b[y2][x2]; b[y2][x2] = c;
						yield return Tuple.Create(x + "," + y + "," + d.Item3, Math.Max(RunAt(b, x, y), RunAt(b, x2, y2)));
					}
		}

		static bool Colour(char c) { return c >= 'A' && c <= 'Z'; }

		static int RunAt(char[][] b, int x, int y)
		{
			int h = 1, v = 1;
			for (int i = x - 1; i >= 0 && b[y][i] == b[y][x]; i--) h++;
			for (int i = x + 1; i < b[y].Length && b[y][i] == b[y][x]; i++) h++;
			for (int i = y - 1; i >= 0 && b[i][x] == b[y][x]; i--) v++;
			for (int i = y + 1; i < b.Length && b[i][x] == b[y][x]; i++) v++;
			return Math.Max(h, v);
		}
	}
}
