using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>Issue 10: the stage editor (scene CreateStage) and players' posted stages, from a new player's start.</summary>
	public class StageEditorTests
	{
		// The map's button to the editor (SceneManager2.Load CreateStage); the editor's blocks are the children of its board.
		const string ToEditor = StageTests.ToMap + "tap SceneManager2.Load CreateStage\nuntil CreateStage\nframes 30\n";
		static string Cell(int y, int x) { return "CreateBlockManager.blockBase.transform.parent.m_Children." + (1 + (y - 1) * 9 + x) + ".gameObject.m_Components.1"; }
		const string Counts = "show CreateBlock.clearPanelNum\nshow CreateBlock.clearBlockNum\n";

		[Fact]
		public void AStageMadeFromThePaletteIsKeptAndPlayedAsATry()
		{
			using (var game = new PlayerSession())
			{
				// the palette starts on the plate; its button picks the mouse (the block to clear)
				string made = game.Do(ToEditor + "tap " + Cell(1, 0) + ".OnClick\ntap Palette.OnClick\ntap " + Cell(5, 4) + ".OnClick\n" + Counts
					+ "tap CreateStageModeManager.ExportStage\nframes 10\nshow CreateStageModeManager.tryMessageWindow.openFlag\nshow StageData.TryStageData.16");
				Assert.Contains("CreateBlock.clearPanelNum = 1\nCreateBlock.clearBlockNum = 1\nCreateStageModeManager.tryMessageWindow.openFlag = True\n", made);
				Assert.Contains("StageData.TryStageData.16 = ggggggggg100000000" + new string('0', 27) + "0000a0000" + new string('0', 36) + "ggggggggg", made);
				string tried = game.Do("tap SceneManager2.Load Stage\nuntil Stage\nframes 200\nshow StageModeManager.gameMode\nshow StageModeManager.restTouch\nshow BlockManager.plateTotal\n"
					+ "show BlockManager.clearBlockATotal\nshow SaveData.instance.data.chancePoint\nboard");
				Assert.Contains("StageModeManager.gameMode = Game\nStageModeManager.restTouch = 20\nBlockManager.plateTotal = 1\n", tried);
				Assert.DoesNotContain("BlockManager.clearBlockATotal = 0\n", tried);
				Assert.Contains("SaveData.instance.data.chancePoint = 5\n", tried);
				Assert.Contains("StageModeManager.restTouch = 19", game.Do("tap BlockManager.Swipe " + PlayerSession.FindMove(tried) + "\nframes 150\nshow StageModeManager.restTouch"));
				// back from the try: the editor again, with the stage as it was kept
				string back = game.Do("tap StageModeManager.StageBack\nuntil CreateStage\nframes 30\n" + Counts + "tap CreateBlockManager.Clear\n" + Counts);
				Assert.Contains("scene CreateStage\nCreateBlock.clearPanelNum = 1\nCreateBlock.clearBlockNum = 1\nCreateBlock.clearPanelNum = 0\nCreateBlock.clearBlockNum = 0\n", back);
			}
		}

		[Fact]
		public void ExportRefusesAStageWithNothingToClearNoMovesOrAMouseThatCannotFall()
		{
			string output = Run.Player(ToEditor + "tap CreateStageModeManager.ExportStage\nframes 10\nshow CreateStageModeManager.errorLabel.text\nshow CreateStageModeManager.tryMessageWindow.openFlag\n"
				+ "tap Palette.OnClick\ntap " + Cell(9, 3) + ".OnClick\ntap CreateStageModeManager.ExportStage\nframes 10\nshow CreateStageModeManager.errorLabel.text\n"
				+ "tap " + Cell(9, 3) + ".OnClick\ntap " + Cell(8, 3) + ".OnClick\ntap CreateStageModeManager.RestTouchWindowOpen\ntype CreateStageModeManager.inputRestTouchLabel 0\n"
				+ "tap CreateStageModeManager.RestTouchWindowClose\ntap CreateStageModeManager.ExportStage\nframes 10\nshow CreateStageModeManager.errorLabel.text\n"
				+ "show CreateStageModeManager.tryMessageWindow.openFlag\nshow StageData.TryStageData.1\n");
			Assert.Contains("CreateStageModeManager.errorLabel.text = 消すブロックを指定してね\nCreateStageModeManager.tryMessageWindow.openFlag = False\n", output);
			Assert.Contains("CreateStageModeManager.errorLabel.text = 最初からクリアしています\n", output);
			Assert.Contains("CreateStageModeManager.errorLabel.text = タッチ数が足りません\nCreateStageModeManager.tryMessageWindow.openFlag = False\nStageData.TryStageData.1 = 20\n", output);
		}

		[Fact]
		public void APlayersPostedStageIsListedWithItsPreviewAndPlayedFromTheReadyWindow()
		{
			string folder = Run.NewFolder(), store = Path.Combine(folder, "server.json");
			string blocks = "\"ggggggggg\"+\n\"100000000\"+\n" + string.Concat(Enumerable.Repeat("\"000000000\"+\n", 8)) + "\"ggggggggg\",";
			string stage = "\"5\",\n\"12\",\n\"0\",\n\"1000\",\n\"2000\",\n\"0\",\n\"0\",\n\"0\",\"0\",\"0\",\n\"0\",\"0\",\"0\",\"0\",\"0\",\"0\",\n" + blocks;
			File.WriteAllText(store, new System.Text.Json.Nodes.JsonObject
			{
				["users"] = new System.Text.Json.Nodes.JsonArray(new System.Text.Json.Nodes.JsonObject { ["user_id"] = 9, ["device_id"] = "another-device", ["user_name"] = "Hana" }),
				["posted_stages"] = new System.Text.Json.Nodes.JsonArray(new System.Text.Json.Nodes.JsonObject { ["id"] = 1, ["user_id"] = 9, ["stage_data"] = stage }),
			}.ToJsonString());
			const string Posted = "UserStageManager.stageBase.transform.parent.m_Children.1.gameObject.m_Components.1";
			string output = Run.Player(StageTests.ToMap + "labels\nshow " + Posted + ".blockBase.transform.parent.childCount\n"
				+ "tap " + Posted + ".Play\nframes 30\nlabels\ntap StageSelectManager.Play\nuntil Stage\nframes 200\n"
				+ "show StageModeManager.gameMode\nshow StageModeManager.restTouch\nshow BlockManager.plateTotal\nshow SaveData.instance.data.chancePoint\n", folder, store);
			Assert.Contains("label UserStageManager/stageBase(Clone)/producerNameLabel: Hana\n", output);
			Assert.Contains(Posted + ".blockBase.transform.parent.childCount = 83\n", output);
			Assert.Contains("label StageSelectManager/stageNumLabel: CREATE:Hana\n", output);
			Assert.Contains("StageModeManager.gameMode = Game\nStageModeManager.restTouch = 12\nBlockManager.plateTotal = 1\nSaveData.instance.data.chancePoint = 4\n", output);
		}
	}
}
