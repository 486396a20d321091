/*
 * Drives the stage editor and posted stages through the player's script: ToEditor reaches the
 * editor from the map, Cell addresses a board square and Counts prints the editor's counts of what
 * must be cleared. Each test lays blocks from palettes, exports, reads the exported stage back
 * through StageData.TryStageData and plays it. The first test keeps one PlayerSession so its later
 * Do calls continue where the previous ones left off. The last seeds the server store file with
 * another user's posted stage before the run starts.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>The stage editor (scene CreateStage) and players' posted stages, from a new player's start.</summary>
	public class StageEditorTests
	{
		// The map's button to the editor; the editor's blocks are the children of its board, its palettes Palette0…23 (a block mode each).
		const string ToEditor = StageTests.ToMap + "tap CreateStageButton.OnClick\nuntil CreateStage\nframes 30\n";
		/// <summary>
		/// Children are counted row by row, nine to a row, after one child at index 0; Cell(5, 4)
		/// gives 1 + 4 * 9 + 4 = 41 and Cell(1, 0) gives 1.
		/// </summary>
		static string Cell(int y, int x) { return "CreateBlockManager.blockBase.transform.parent.m_Children." + (1 + (y - 1) * 9 + x) + ".gameObject.m_Components.1"; }
		const string Counts = "show CreateBlock.clearPanelNum\nshow CreateBlock.clearBlockNum\n";

		[Fact]
		public void AStageMadeFromThePaletteIsKeptAndPlayedAsATry()
		{
			using (var game = new PlayerSession())
			{
				// the palette starts on the plate; the mouse's button picks the mouse (the block to clear)
				string made = game.Do(ToEditor + "tap " + Cell(1, 0) + ".OnClick\ntap Palette23.OnClick\ntap " + Cell(5, 4) + ".OnClick\n" + Counts
					+ "tap CreateStageModeManager.ExportStage\nframes 10\nshow CreateStageModeManager.tryMessageWindow.openFlag\nshow StageData.TryStageData.16");
				// One tapped square from the default palette and one from Palette23 give one panel
				// and one block to clear, and the export opens the try window.
				Assert.Contains("CreateBlock.clearPanelNum = 1\nCreateBlock.clearBlockNum = 1\nCreateStageModeManager.tryMessageWindow.openFlag = True\n", made);
				Assert.Contains("StageData.TryStageData.16 = ggggggggg100000000" + new string('0', 27) + "0000a0000" + new string('0', 36) + "ggggggggg", made);
				// Trying the exported stage leaves the editor for scene Stage; the board dump at
				// the end feeds FindMove below.
				string tried = game.Do("tap TryButton.OnClick\nuntil Stage\nframes 200\nshow StageModeManager.gameMode\nshow StageModeManager.restTouch\nshow BlockManager.plateTotal\n"
					+ "show BlockManager.clearBlockATotal\nshow SaveData.instance.data.chancePoint\nboard");
				Assert.Contains("StageModeManager.gameMode = Game\nStageModeManager.restTouch = 20\nBlockManager.plateTotal = 1\n", tried);
				Assert.DoesNotContain("BlockManager.clearBlockATotal = 0\n", tried);
				// The try is expected to leave five chances; the posted stage's play in the last
				// test expects four.
				Assert.Contains("SaveData.instance.data.chancePoint = 5\n", tried);
				// One swipe on the tried board is expected to take the touches from 20 down to 19.
				Assert.Contains("StageModeManager.restTouch = 19", game.Do("tap BlockManager.Swipe " + PlayerSession.FindMove(tried) + "\nframes 150\nshow StageModeManager.restTouch"));
				// back from the try: the editor again, with the stage as it was kept
				string back = game.Do("tap StageModeManager.StageBack\nuntil CreateStage\nframes 30\n" + Counts + "tap CreateBlockManager.Clear\n" + Counts);
				// Returning from the try shows the kept counts (1 and 1); CreateBlockManager.Clear
				// then brings both to 0.
				Assert.Contains("scene CreateStage\nCreateBlock.clearPanelNum = 1\nCreateBlock.clearBlockNum = 1\nCreateBlock.clearPanelNum = 0\nCreateBlock.clearBlockNum = 0\n", back);
			}
		}

		/// <summary>The palettes of the blocks the editor writes; a stone and a lock, with a mouse to clear, tried from the try
		/// window's button; then back to the map.</summary>
		[Fact]
		public void AStoneAndALockFromThePalettesAreTriedOnTheBoard()
		{
			string output = Run.Player(ToEditor + "tap Palette3.OnClick\ntap " + Cell(3, 2) + ".OnClick\ntap Palette6.OnClick\ntap " + Cell(4, 5) + ".OnClick\n"
				+ "tap Palette23.OnClick\ntap " + Cell(5, 4) + ".OnClick\nshow Palette6.check.gameObject.activeSelf\nshow Palette23.check.gameObject.activeSelf\n"
				+ "tap CreateStageModeManager.ExportStage\nframes 10\nshow StageData.TryStageData.16\ntap TryButton.OnClick\nuntil Stage\nframes 200\nshow StageModeManager.gameMode\nboard\n"
				+ "tap StageModeManager.StageBack\nuntil CreateStage\nframes 30\ntap CreateStageModeManager.End\nuntil StageSelect000\n");
			// Only the last palette tapped, Palette23, shows its check mark.
			Assert.Contains("Palette6.check.gameObject.activeSelf = False\nPalette23.check.gameObject.activeSelf = True\n", output);
			Assert.Contains("StageData.TryStageData.16 = ggggggggg" + new string('0', 18) + "003000000" + "000006000" + "0000a0000" + new string('0', 36) + "ggggggggg\n", output);
			// on the tried board: the stone (1) and the lock (3) where they were laid, the mouse (19) to bring down
			Assert.Contains("StageModeManager.gameMode = Game\n", output);
			var board = PlayerSession.Board(output);
			// Rows and columns of the parsed board line up with the Cell arguments used to lay
			// each block.
			Assert.Equal(new[] { '1', '3', '9' }, new[] { board[3][2], board[4][5], board[5][4] });
			// Ending the editor goes straight back to the map.
			Assert.Contains("scene CreateStage\nscene StageSelect000\n", output);
		}

		[Fact]
		public void ExportRefusesAStageWithNothingToClearNoMovesOrAMouseThatCannotFall()
		{
			// Three exports in turn: an empty board, a single Palette23 block on the bottom row,
			// then that square tapped again, a block on the row above and the touch count typed as
			// 0.
			string output = Run.Player(ToEditor + "tap CreateStageModeManager.ExportStage\nframes 10\nshow CreateStageModeManager.errorLabel.text\nshow CreateStageModeManager.tryMessageWindow.openFlag\n"
				+ "tap Palette23.OnClick\ntap " + Cell(9, 3) + ".OnClick\ntap CreateStageModeManager.ExportStage\nframes 10\nshow CreateStageModeManager.errorLabel.text\n"
				+ "tap " + Cell(9, 3) + ".OnClick\ntap " + Cell(8, 3) + ".OnClick\ntap CreateStageModeManager.RestTouchWindowOpen\ntype CreateStageModeManager.inputRestTouchLabel 0\n"
				+ "tap CreateStageModeManager.RestTouchWindowClose\ntap CreateStageModeManager.ExportStage\nframes 10\nshow CreateStageModeManager.errorLabel.text\n"
				+ "show CreateStageModeManager.tryMessageWindow.openFlag\nshow StageData.TryStageData.1\n");
			Assert.Contains("CreateStageModeManager.errorLabel.text = 消すブロックを指定してね\nCreateStageModeManager.tryMessageWindow.openFlag = False\n", output);
			Assert.Contains("CreateStageModeManager.errorLabel.text = 最初からクリアしています\n", output);
			// The refused export leaves the try data's touch entry at 20, not the typed 0.
			Assert.Contains("CreateStageModeManager.errorLabel.text = タッチ数が足りません\nCreateStageModeManager.tryMessageWindow.openFlag = False\nStageData.TryStageData.1 = 20\n", output);
		}

		[Fact]
		public void APlayersPostedStageIsListedWithItsPreviewAndPlayedFromTheReadyWindow()
		{
			// The store file is placed in the player's data folder and also passed as the server
			// store, so the run reads the seeded data.
			string folder = Run.NewFolder(), store = Path.Combine(folder, "server.json");
			string blocks = "\"ggggggggg\"+\n\"100000000\"+\n" + string.Concat(Enumerable.Repeat("\"000000000\"+\n", 8)) + "\"ggggggggg\",";
			// The second field, 12, is the touch count that the played stage is expected to show.
			string stage = "\"5\",\n\"12\",\n\"0\",\n\"1000\",\n\"2000\",\n\"0\",\n\"0\",\n\"0\",\"0\",\"0\",\n\"0\",\"0\",\"0\",\"0\",\"0\",\"0\",\n" + blocks;
			// A second user with id 9 owns the posted stage, so the list names its producer, Hana.
			File.WriteAllText(store, new System.Text.Json.Nodes.JsonObject
			{
				["users"] = new System.Text.Json.Nodes.JsonArray(new System.Text.Json.Nodes.JsonObject { ["user_id"] = 9, ["device_id"] = "another-device", ["user_name"] = "Hana" }),
				["posted_stages"] = new System.Text.Json.Nodes.JsonArray(new System.Text.Json.Nodes.JsonObject { ["id"] = 1, ["user_id"] = 9, ["stage_data"] = stage }),
			}.ToJsonString());
			// The first child under the posted list's parent, at index 1 as in Cell, is the entry
			// that is previewed and played.
			const string Posted = "UserStageManager.stageBase.transform.parent.m_Children.1.gameObject.m_Components.1";
			string output = Run.Player(StageTests.ToMap + "labels\nshow " + Posted + ".blockBase.transform.parent.childCount\n"
				+ "tap " + Posted + ".Play\nframes 30\nlabels\ntap StageSelectManager.Play\nuntil Stage\nframes 200\n"
				+ "show StageModeManager.gameMode\nshow StageModeManager.restTouch\nshow BlockManager.plateTotal\nshow SaveData.instance.data.chancePoint\n", folder, store);
			Assert.Contains("label UserStageManager/stageBase(Clone)/producerNameLabel: Hana\n", output);
			Assert.Contains(Posted + ".blockBase.transform.parent.childCount = 83\n", output);
			// The ready window shows the stage by its producer's name rather than a stage number.
			Assert.Contains("label StageSelectManager/stageNumLabel: CREATE:Hana\n", output);
			Assert.Contains("StageModeManager.gameMode = Game\nStageModeManager.restTouch = 12\nBlockManager.plateTotal = 1\nSaveData.instance.data.chancePoint = 4\n", output);
		}
	}
}
