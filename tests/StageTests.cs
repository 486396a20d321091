using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>Issues 8 and 9: the stage map, the ready window, the puzzle stage and its result, from a new player's start.</summary>
	public class StageTests
	{
		// Town → the map (the footer's map button: SceneManager2.Load) → the first icon's ready window → Play → the stage's talk → the game.
		const string ToStage = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\ntap SceneManager2.Load StageSelect000\nuntil StageSelect000\nframes 60\n"
			+ "tap StageIcon.LoadStage\nframes 30\ntap StageSelectManager.Play\nuntil Stage\nframes 230\n"
			+ "tap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 220\n";
		// The board is the same on every run from a new player (the engine's random source is seeded): swipes read from it
		// (row 1 BCDCADBAA, row 2 DDBBACCBA: 0,1,Right makes no run; 2,1,Down makes DDD).
		const string Moves = "6,6,Right 1,8,Right 1,8,Down 1,8,Down 2,2,Right 7,8,Down 4,4,Right 1,5,Right 2,4,Right 3,2,Down 6,1,Down 4,7,Right 2,5,Right 6,8,Right 3,7,Down 3,7,Down 4,6,Right 4,6,Right 0,8,Right 7,2,Down";

		[Fact]
		public void AClearedStageSavesItsStarsAndTheMapShowsThem()
		{
			string play = string.Concat(Moves.Split(' ').Select(m => "frames 120\ntap BlockManager.Swipe " + m + "\n"));
			string output = Run.Player(ToStage + "show SaveData.instance.data.chancePoint\n" + play + "frames 600\nshow StageModeManager.gameMode\n"
				+ "tap StageModeManager.StageBack\nuntil StageSelect000\nframes 60\nshow StageIcon.name\nshow StageIcon.starTotal\nlabels\n");
			Assert.Contains("SaveData.instance.data.chancePoint = 4", output);
			Assert.Contains("ステージ結果 Stage 1 クリア スコア18310 星3", output);
			Assert.Contains("StageModeManager.gameMode = Result", output);
			Assert.Contains("StageIcon.name = 1\nStageIcon.starTotal = 3", output);
			Assert.Contains("label StageSelectManager/stageStarNum: 3", output);
		}

		[Fact]
		public void ASwapWithNoRunSwapsBackAndCostsNothing()
		{
			string output = Run.Player(ToStage + "board\ntap BlockManager.Swipe 0,1,Right\nframes 60\nboard\nshow StageModeManager.restTouch\nshow StageModeManager.score.currentValue\n"
				+ "tap BlockManager.Swipe 2,1,Down\nframes 120\nboard\nshow StageModeManager.restTouch\nshow StageModeManager.score.currentValue\n");
			var rows = output.Split('\n').Where(l => l.StartsWith("board ")).ToList();
			Assert.Equal(33, rows.Count);
			Assert.Equal(rows.Take(11), rows.Skip(11).Take(11));
			Assert.Contains("StageModeManager.restTouch = 15\nStageModeManager.score.currentValue = 0\n", output);
			// the swap that makes a run (DDD) releases it, scores, refills (a special block, 4, comes of it here) and costs a move
			Assert.Equal("board DA4CADBAA", rows[23]);
			Assert.Contains("StageModeManager.restTouch = 14\nStageModeManager.score.currentValue = 130\n", output);
		}

		[Fact]
		public void BackPausesTheStageAndBackAgainResumesIt()
		{
			string output = Run.Player(ToStage + "frames 60\nkey Escape\nframes 30\nshow StageModeManager.menuWindow.openFlag\nshow BlockManager.stopFlag\n"
				+ "tap BlockManager.Swipe 2,1,Down\nframes 60\nshow StageModeManager.restTouch\n"
				+ "key Escape\nframes 60\nshow StageModeManager.menuWindow.openFlag\nshow BlockManager.stopFlag\ntap BlockManager.Swipe 2,1,Down\nframes 120\nshow StageModeManager.restTouch\n");
			Assert.Contains("StageModeManager.menuWindow.openFlag = True\nBlockManager.stopFlag = True\nStageModeManager.restTouch = 15\n", output);
			Assert.Contains("StageModeManager.menuWindow.openFlag = False\nBlockManager.stopFlag = False\nStageModeManager.restTouch = 14\n", output);
		}
	}
}
