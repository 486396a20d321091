using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
	/// <summary>The stage map, the ready window, the puzzle stage and its result, from a new player's start.</summary>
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
				// the result window shows the score; Next, after a first clear, goes by the map, where the new stage opens
				// and then its ready window
				string window = game.Do("show ResultWindow.gameObject.activeSelf\nlabels");
				Assert.Contains("ResultWindow.gameObject.activeSelf = True\n", window);
				Assert.Contains("label ResultWindow/scoreLabel: " + result.Groups[1].Value + "\n", window);
				string map = game.Do("tap StageModeManager.NextStage\nuntil StageSelect000\nframes 60\nshow StageIcon.name\nshow StageIcon.starTotal\nlabels\nframes 100\n"
					+ "show StageSelectManager.readyWindow.openFlag\nlabels");
				Assert.Contains("StageIcon.name = 1\nStageIcon.starTotal = " + stars, map);
				Assert.Contains("label StageSelectManager/stageStarNum: " + stars, map);
				Assert.Contains("StageSelectManager.readyWindow.openFlag = True\n", map);
				Assert.Contains("label StageSelectManager/stageNumLabel: STAGE:2\n", map);
			}
		}

		/// <summary>A stage lost (stage 9's time runs out) shows the result window with the score and its Retry button,
		/// which opens the stage's ready window on the map again.</summary>
		[Fact]
		public void ALostStageShowsItsResultAndRetryOpensItsReadyWindowAgain()
		{
			string eightCleared = string.Concat(Enumerable.Repeat("tap SaveData.instance.data.stageStars.Add 1\n", 8));
			string output = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n" + eightCleared
				+ "tap SceneManager2.Load StageSelect000\nuntil StageSelect000\nframes 60\ntap StageMapManager.stageIconManager.stageIconList.8.LoadStage\nframes 30\ntap StageSelectManager.Play\nuntil Stage\nframes 66\nshow MissionWindow.window.openFlag\nframes 1934\n"
				+ "show StageModeManager.gameMode\nshow ResultWindow.gameObject.activeSelf\nshow ResultWindow.retryButton.gameObject.activeInHierarchy\nlabels\n"
				+ "tap ResultWindow.retryButton.OnClick\nuntil StageSelect000\nframes 60\nshow StageSelectManager.readyWindow.openFlag\nlabels\n");
			Assert.Contains("MissionWindow.window.openFlag = True\n", output);   // the goals show their two seconds from the window's opening
			Assert.Contains("ステージ結果 Stage 9 ゲームオーバー スコア0 星0\n", output);
			Assert.Contains("StageModeManager.gameMode = Result\nResultWindow.gameObject.activeSelf = True\nResultWindow.retryButton.gameObject.activeInHierarchy = True\n", output);
			Assert.Contains("label ResultWindow/scoreLabel: 0\n", output);
			Assert.Contains("StageSelectManager.readyWindow.openFlag = True\n", output);
			Assert.Contains("label StageSelectManager/stageNumLabel: STAGE:9\n", output);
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

		/// <summary>A new stage played until a swap forms the kind of special and the board then offers one that fires it (PlayerSession.MakeSpecial);
		/// a fresh stage, played a little later (other blocks come in) with other swaps, when one runs out of moves first.</summary>
		static PlayerSession PlayToSpecial(string kind, out PlayerSession.Special special)
		{
			for (int variant = 0; ; variant++)
			{
				var game = new PlayerSession();
				game.Do(ToStage + "frames " + (1 + variant * 10));
				special = game.MakeSpecial(kind, variant);
				if (special != null || variant == 5) return game;
				game.Dispose();
			}
		}

		[Fact]
		public void ARunOfFourMakesALineBlockAndAnLOrTABombThatReleaseTheirWholeLineOrTheAreaAroundThem()
		{
			foreach (string kind in new[] { "Line", "Bomb" })
			{
				PlayerSession.Special special;
				using (var game = PlayToSpecial(kind, out special))
				{
					// the swap's run is released and its moved block turns into the special (in the run's colour): a run of four across
					// a row-releasing block (6), down a column-releasing one (7), an L or T a bomb (4); 10 a block
					Assert.True(special != null, "no " + kind + " formed");
					Assert.Superset(new HashSet<Tuple<int, int>>(special.Swap.Cells), special.Formed.Released);
					Assert.Equal(kind == "Bomb" ? 4 : special.Swap.Across ? 6 : 7, special.Type);
					Assert.Equal(special.Formed.ScoreBefore + 10 * special.Formed.Released.Count, special.Formed.ScoreAfter);
					// a run of its colour through it releases its whole row, column or the 3×3 area around it (not the board's edge rows)
					var board = PlayerSession.Board(game.Do("board"));
					var fire = PlayerSession.FireMove(board, special);
					var fired = game.Play(fire.Move);
					int x0 = fire.At.Item1, y0 = fire.At.Item2;
					var area = Enumerable.Range(1, board.Count - 2).SelectMany(y => Enumerable.Range(0, board[y].Length).Select(x => Tuple.Create(x, y)))
						.Where(c => special.Type == 6 ? c.Item2 == y0 : special.Type == 7 ? c.Item1 == x0 : Math.Abs(c.Item1 - x0) <= 1 && Math.Abs(c.Item2 - y0) <= 1);
					Assert.Superset(new HashSet<Tuple<int, int>>(area), fired.Released);
					Assert.Equal(fired.ScoreBefore + 10 * fired.Released.Count, fired.ScoreAfter);
				}
			}
		}

		[Fact]
		public void ARunOfFiveMakesARainbowThatReleasesEveryBlockOfTheColourSwappedOntoIt()
		{
			PlayerSession.Special rainbow;
			using (var game = PlayToSpecial("Rainbow", out rainbow))
			{
				Assert.True(rainbow != null, "no rainbow formed");
				Assert.Superset(new HashSet<Tuple<int, int>>(rainbow.Swap.Cells), rainbow.Formed.Released);
				Assert.Equal(2, rainbow.Type);
				// a neighbour swapped onto it: it releases itself and every block of that neighbour's colour, the moved one too
				var board = PlayerSession.Board(game.Do("board"));
				var fire = PlayerSession.FireMove(board, rainbow);
				char colour = board[fire.At.Item2][fire.At.Item1];
				var fired = game.Play(fire.Move);
				var expected = new HashSet<Tuple<int, int>>(Enumerable.Range(0, board.Count).SelectMany(y => Enumerable.Range(0, board[y].Length)
					.Where(x => board[y][x] == colour).Select(x => Tuple.Create(x, y)))) { Tuple.Create(rainbow.X, rainbow.Y) };
				Assert.Superset(expected, fired.Released);
				Assert.Equal(fired.ScoreBefore + 10 * fired.Released.Count, fired.ScoreAfter);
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
			process = Process.Start(Run.StartInfo(Run.NewFolder(), serverStore));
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

		/// <summary>The path for `show` to the block at (x, y) (the board's blocks are children of its blockBase's parent, row by row).</summary>
		public string Cell(int x, int y)
		{
			if (firstCell < 0)
			{
				string children = Do("show BlockManager.blockBase.transform.parent.m_Children");
				firstCell = children.Substring(children.IndexOf('[') + 1).Split(", ").ToList().FindIndex(n => n.StartsWith("Block0_0 "));
			}
			return "BlockManager.blockBase.transform.parent.m_Children." + (firstCell + y * 9 + x) + ".gameObject.m_Components.1";
		}
		int firstCell = -1;

		/// <summary>A value as the game holds it (`show`).</summary>
		public string Show(string path)
		{
			string line = Do("show " + path);
			return line.Substring(line.IndexOf(" = ") + 3).TrimEnd('\n');
		}

		/// <summary>Runs frames until the board is still: nothing swaps, falls, is being released or waits to be judged.</summary>
		public void Settle()
		{
			for (int i = 0; i < 40; i++)
				if (Do("frames 10\nshow BlockManager.swapTotal\nshow BlockManager.fallTotal\nshow BlockManager.releaseFinish\nshow BlockManager.resetBlockCount\nshow BlockManager.judgeFlag")
					.EndsWith("swapTotal = 0\nBlockManager.fallTotal = 0\nBlockManager.releaseFinish = 0\nBlockManager.resetBlockCount = 0\nBlockManager.judgeFlag = False\n")) return;
		}

		/// <summary>What one swap released in its first wave: the board before, the cells released (and what each turns into), the score before and after.</summary>
		public sealed class Wave
		{
			public List<string> Board;
			public HashSet<Tuple<int, int>> Released = new HashSet<Tuple<int, int>>();
			public Dictionary<Tuple<int, int>, int> Changes = new Dictionary<Tuple<int, int>, int>();
			public int ScoreBefore, ScoreAfter;
		}

		/// <summary>Plays the swap and watches its first wave of releases a frame at a time, then lets the board settle.</summary>
		public Wave Play(string move)
		{
			Settle();
			var wave = new Wave { Board = Board(Do("board")), ScoreBefore = int.Parse(Show("StageModeManager.score.currentValue")) };
			Do("tap BlockManager.Swipe " + move);
			for (int i = 0; i < 30 && Show("BlockManager.releaseFinish") == "0"; i++) Do("frames 1");
			var cells = Enumerable.Range(0, wave.Board.Count).SelectMany(y => Enumerable.Range(0, wave.Board[y].Length).Select(x => Tuple.Create(x, y))).ToList();
			var flags = Do(string.Join("\n", cells.Select(c => "show " + Cell(c.Item1, c.Item2) + ".releaseFlag\nshow " + Cell(c.Item1, c.Item2) + ".changeType"))).Split('\n');
			for (int i = 0; i < cells.Count; i++)
			{
				if (flags[2 * i].EndsWith(" = True")) wave.Released.Add(cells[i]);
				int change = int.Parse(flags[2 * i + 1].Substring(flags[2 * i + 1].IndexOf(" = ") + 3));
				if (change != 0) wave.Changes[cells[i]] = change;
			}
			for (int i = 0; i < 30 && Show("BlockManager.releaseFinish") != "0"; i++) Do("frames 1");
			wave.ScoreAfter = int.Parse(Show("StageModeManager.score.currentValue"));
			Settle();
			return wave;
		}

		/// <summary>A special block on the board: where, its type and colour; the swap and wave that formed it.</summary>
		public sealed class Special
		{
			public int X, Y, Type, Colour;
			public Swap Swap;
			public Wave Formed;
		}

		/// <summary>The special blocks on the board (a digit between the rows of the board's edge), with their type and colour.</summary>
		public List<Special> Specials()
		{
			var board = Board(Do("board"));
			var specials = new List<Special>();
			for (int y = 1; y < board.Count - 1; y++)
				for (int x = 0; x < board[y].Length; x++)
					if (char.IsDigit(board[y][x]))
						specials.Add(new Special { X = x, Y = y, Type = int.Parse(Show(Cell(x, y) + ".type")), Colour = int.Parse(Show(Cell(x, y) + ".blockColor")) });
			return specials;
		}

		/// <summary>Plays swaps that make a simple run (the best, or the variant-th) until the board offers one that forms the kind of special
		/// (see Swap); plays it and returns the special where it lies once the board is still, when the board then offers a swap that fires it
		/// (FireMove); null when the moves run out first.</summary>
		public Special MakeSpecial(string kind, int variant = 0)
		{
			Special made = null;
			for (int i = 0; i < 15 && Show("StageModeManager.restTouch") != "0"; i++)
			{
				Settle();
				var board = Board(Do("board"));
				var found = made == null ? null : Specials().Where(s => s.Type == made.Type && (s.Type == 2 || s.Colour == made.Swap.Colour - 'A'))
					.OrderBy(s => Math.Abs(s.X - made.Swap.X) + Math.Abs(s.Y - made.Swap.Y)).FirstOrDefault();
				if (found != null)
				{
					found.Swap = made.Swap;
					found.Formed = made.Formed;
					if (FireMove(board, found) != null) return found;
				}
				var forming = Swaps(board).Where(s => s.Kind == kind).ToList();
				var swap = forming.Count == 0 ? null : forming[variant % forming.Count];
				if (found != null || swap == null)
				{
					// a simple run; by a special that nothing fires yet, one that brings other blocks beside it (releases above it or beside it)
					var runs = Swaps(board).Where(s => s.Run >= 3).OrderByDescending(s => s.Run).ToList();
					var near = found == null ? null : runs.OrderBy(s => s.Cells.Min(c => c.Item1 == found.X && c.Item2 < found.Y ? 0
						: Math.Abs(c.Item1 - found.X) + Math.Max(0, found.Y - 1 - c.Item2) + (c.Item2 > found.Y + 1 ? 9 : 0))).First();
					Do("tap BlockManager.Swipe " + (near ?? runs[variant % runs.Count]).Move);
					continue;
				}
				var wave = Play(swap.Move);
				int type;
				made = new Special { Swap = swap, Formed = wave, Type = wave.Changes.TryGetValue(Tuple.Create(swap.X, swap.Y), out type) ? type : -1 };
			}
			return null;
		}

		/// <summary>The swap that fires the special, with where the special then lies (At): a colour block beside a rainbow swaps onto it;
		/// another special joins a run of its colour (moved or not).</summary>
		public static Swap FireMove(List<string> board, Special special)
		{
			if (special.Type == 2)
				return new[] { Tuple.Create(-1, 0, "Right"), Tuple.Create(1, 0, "Left"), Tuple.Create(0, -1, "Down"), Tuple.Create(0, 1, "Up") }
					.Where(d => special.Y + d.Item2 >= 0 && special.Y + d.Item2 < board.Count && special.X + d.Item1 >= 0 && special.X + d.Item1 < board[0].Length
						&& Colour(board[special.Y + d.Item2][special.X + d.Item1]))
					.Select(d => new Swap { Move = (special.X + d.Item1) + "," + (special.Y + d.Item2) + "," + d.Item3, At = Tuple.Create(special.X + d.Item1, special.Y + d.Item2) })
					.FirstOrDefault();
			return Swaps(board, special.X, special.Y, (char)('A' + special.Colour)).Where(s => s.Cells.Contains(s.At)).FirstOrDefault();
		}

		/// <summary>The last board printed: its rows, a letter a colour.</summary>
		public static List<string> Board(string output)
		{
			var rows = output.Split('\n').Where(l => l.StartsWith("board ")).Select(l => l.Substring(6)).ToList();
			return rows.Skip(Math.Max(0, rows.Count - 11)).ToList();
		}

		/// <summary>A swap (x,y,Right|Down) of two colour blocks that makes the longest run of a colour, the lowest of those first (what falls into its place may run again), or null.</summary>
		public static string FindMove(string output)
		{
			return Swaps(Board(output)).Where(s => s.Run >= 3).OrderByDescending(s => s.Run).ThenByDescending(s => s.Y).Select(s => s.Move).FirstOrDefault();
		}

		/// <summary>A swap of two different colour blocks that makes no run.</summary>
		public static string FindStill(string output)
		{
			return Swaps(Board(output)).Where(s => s.Run < 3).Select(s => s.Move).First();
		}

		/// <summary>A swap of two blocks and what it makes: the longest run, the special its run forms at that moved cell X, Y (Kind: "Line" a run of
		/// four, "Bomb" an L or T, "Rainbow" a run of five), the run's colour, the cells of its runs, and where a special block it moves lands (At).</summary>
		public sealed class Swap
		{
			public string Move, Kind;
			public int Run, X, Y;
			public bool Across;
			public Tuple<int, int> At;
			public char Colour;
			public List<Tuple<int, int>> Cells = new List<Tuple<int, int>>();
		}

		/// <summary>The swaps of two different colour blocks; a special at (sx, sy) counts as the colour sc.</summary>
		public static IEnumerable<Swap> Swaps(List<string> board, int sx = -1, int sy = -1, char sc = ' ')
		{
			var start = board.Select(r => r.ToCharArray()).ToArray();
			if (sy >= 0) start[sy][sx] = sc;
			for (int y = 0; y < start.Length; y++)
				for (int x = 0; x < start[y].Length; x++)
					foreach (var d in new[] { Tuple.Create(1, 0, "Right"), Tuple.Create(0, 1, "Down") })
					{
						int x2 = x + d.Item1, y2 = y + d.Item2;
						if (y2 >= start.Length || x2 >= start[y2].Length || !Colour(start[y][x]) || !Colour(start[y2][x2]) || start[y][x] == start[y2][x2]) continue;
						var b = start.Select(r => (char[])r.Clone()).ToArray();
						char c = b[y][x]; b[y][x] = b[y2][x2]; b[y2][x2] = c;
						var swap = new Swap { Move = x + "," + y + "," + d.Item3, At = x == sx && y == sy ? Tuple.Create(x2, y2) : x2 == sx && y2 == sy ? Tuple.Create(x, y) : Tuple.Create(sx, sy) };
						foreach (var p in new[] { Tuple.Create(x, y), Tuple.Create(x2, y2) })
						{
							var h = Line(b, p.Item1, p.Item2, 1, 0);
							var v = Line(b, p.Item1, p.Item2, 0, 1);
							int run = Math.Max(h.Count, v.Count);
							if (h.Count >= 3) swap.Cells.AddRange(h);
							if (v.Count >= 3) swap.Cells.AddRange(v);
							if (run < 3 || run < swap.Run) continue;
							swap.Run = run;
							swap.X = p.Item1;
							swap.Y = p.Item2;
							swap.Colour = b[p.Item2][p.Item1];
							swap.Across = h.Count >= v.Count;
							swap.Kind = run >= 5 ? "Rainbow" : run == 4 ? "Line" : h.Count >= 3 && v.Count >= 3 ? "Bomb" : null;
						}
						yield return swap;
					}
		}

		static bool Colour(char c) { return c >= 'A' && c <= 'Z'; }

		/// <summary>The cells of (x, y)'s colour in the line through it along (dx, dy).</summary>
		static List<Tuple<int, int>> Line(char[][] b, int x, int y, int dx, int dy)
		{
			var cells = new List<Tuple<int, int>> { Tuple.Create(x, y) };
			for (int i = 1; y - i * dy >= 0 && x - i * dx >= 0 && b[y - i * dy][x - i * dx] == b[y][x]; i++) cells.Add(Tuple.Create(x - i * dx, y - i * dy));
			for (int i = 1; y + i * dy < b.Length && x + i * dx < b[y].Length && b[y + i * dy][x + i * dx] == b[y][x]; i++) cells.Add(Tuple.Create(x + i * dx, y + i * dy));
			return cells;
		}
	}
}
