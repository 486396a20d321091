using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>The stage map (StageSelect000) — icons, worlds, the ready window, lives, the play lock and unlocks.</summary>
	public class MapTests
	{
		const string ToTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";
		const string ToMap = "tap SceneManager2.Load StageSelect000\nuntil StageSelect000\nframes 60\n";
		// the map loads itself again (a new stage opened): the fade out, the new map, its first frames
		const string Reload = "tap SceneManager2.Load StageSelect000\nframes 100\n";
		// a world button: its world is set, then the map loads itself again (the fade out, the new map, its first frames)
		static string Tap(string button) { return "tap " + button + ".OnClick\nframes 100\n"; }
		const string Icons = "StageMapManager.stageIconManager.stageIconList.";

		/// <summary>A saved game that has cleared the first n stages with these stars each: the list a cleared stage saves
		/// its stars in (StageTests clears stage 1 for real), filled in the town before the map opens.</summary>
		static string Cleared(int n, int stars)
		{
			return string.Concat(Enumerable.Repeat("tap SaveData.instance.data.stageStars.Add " + stars + "\n", n));
		}

		static string Show(params string[] paths)
		{
			return string.Concat(paths.Select(p => "show " + p + "\n"));
		}

		[Fact]
		public void TheMapShowsStarsAndLocksAndCentresOnTheNextStage()
		{
			string fresh = Run.Player(ToTown + ToMap + Show(Icons + "0.lockIcon.gameObject.activeSelf", Icons + "0.star1.spriteName",
				Icons + "1.lockIcon.gameObject.activeSelf", Icons + "1.star1.gameObject.activeSelf", "StageSelectManager.targetStageIcon.name"));
			string played = Run.Player(ToTown + Cleared(20, 2) + ToMap
				+ Show(Icons + "19.starTotal", Icons + "19.star2.spriteName", Icons + "19.star3.spriteName", Icons + "20.lockIcon.gameObject.activeSelf",
					Icons + "21.lockIcon.gameObject.activeSelf", "StageSelectManager.targetStageIcon.name", "StageSelectManager.targetStageIcon.transform.localPosition",
					"StageMapManager.touchMove.camera.transform.localPosition", Icons + "25.transform.localPosition") + "labels\n");
			// a new player: stage 1 open with three empty stars, stage 2 locked without stars; the map is on stage 1
			Assert.Contains(Icons + "0.lockIcon.gameObject.activeSelf = False\n" + Icons + "0.star1.spriteName = star_2\n"
				+ Icons + "1.lockIcon.gameObject.activeSelf = True\n" + Icons + "1.star1.gameObject.activeSelf = False\nStageSelectManager.targetStageIcon.name = 1\n", fresh);
			// 20 stages cleared with 2 stars: stage 21 is the open one the camera stands on, 22 is locked
			Assert.Contains(Icons + "19.starTotal = 2\n" + Icons + "19.star2.spriteName = star_1\n" + Icons + "19.star3.spriteName = star_2\n"
				+ Icons + "20.lockIcon.gameObject.activeSelf = False\n" + Icons + "21.lockIcon.gameObject.activeSelf = True\n"
				+ "StageSelectManager.targetStageIcon.name = 21\nStageSelectManager.targetStageIcon.transform.localPosition = (-105.1, 256.0, 0.0)\n"
				+ "StageMapManager.touchMove.camera.transform.localPosition = (0.0, 256.0, 0.0)\n", played);
			// stage 26 starts the second map, one map (800) above the first
			Assert.Contains(Icons + "25.transform.localPosition = (0.0, 416.0, 0.0)\n", played);
			Assert.Contains("label StageSelectManager/stageStarNum: 40", played);
		}

		[Fact]
		public void EachWorldPlaysItsOwnStageTable()
		{
			string output = Run.Player(ToTown + ToMap + Tap("DifficultWorldButton")
				+ Show("StageSelectObjects.cloud1.spriteName", Icons + "4.gameObject.activeSelf", Icons + "5.gameObject.activeSelf")
				+ "tap " + Icons + "0.LoadStage\nframes 30\ntap StageSelectManager.Play\nuntil Stage\nframes 30\n"
				+ Show("WorldManager.worldMode", "BlockManager.blockColorTotal") + "tap StageModeManager.StageBack\nuntil StageSelect000\nframes 60\n"
				+ "tap SaveData.instance.stageStarsData.monday.Add 3\ntap SaveData.instance.stageStarsData.monday.Add 3\n"
				+ Tap("MondayWorldButton")
				+ Show("StageSelectObjects.cloud1.spriteName", Icons + "2.lockIcon.gameObject.activeSelf", Icons + "3.gameObject.activeSelf")
				+ "tap " + Icons + "2.LoadStage\nframes 30\ntap StageSelectManager.Play\nuntil Stage\nframes 30\n"
				+ Show("WorldManager.worldMode", "StageModeManager.touchTotal", "StageModeManager.timeTotal"));
			// the hard world: its own map and clouds, 5 stages; its stage 1 has 5 colours (the normal one 4)
			Assert.Contains("StageSelectObjects.cloud1.spriteName = object_1_2\n" + Icons + "4.gameObject.activeSelf = True\n" + Icons + "5.gameObject.activeSelf = False\n", output);
			Assert.Contains("WorldManager.worldMode = Difficult\nBlockManager.blockColorTotal = 5\n", output);
			// Monday's world: the event map with its 3 stages; its stage 3 is played against the clock (the normal stage 3 by moves)
			Assert.Contains("StageSelectObjects.cloud1.spriteName = object_1_3\n" + Icons + "2.lockIcon.gameObject.activeSelf = False\n" + Icons + "3.gameObject.activeSelf = False\n", output);
			Assert.Contains("WorldManager.worldMode = Monday\nStageModeManager.touchTotal = 0\nStageModeManager.timeTotal = 60\n", output);
		}

		/// <summary>Each world button sets its world and the map loads again with that world's map (its clouds); the hard
		/// world's button takes any other world back to the normal one.</summary>
		[Fact]
		public void EachWorldButtonLoadsItsWorldsMap()
		{
			string[] days = { "Sunday", "Monday", "Tuesday", "Wednesday", "Thursday", "Friday" };
			string clouds = "StageSelectObjects.cloud1.spriteName";
			string output = Run.Player(ToTown + ToMap + Tap("DifficultWorldButton") + Show("WorldManager.worldMode", clouds)
				+ string.Concat(days.Select(day => Tap(day + "WorldButton") + Show("WorldManager.worldMode", clouds) + Tap("DifficultWorldButton") + Show("WorldManager.worldMode", clouds))));
			Assert.Contains("WorldManager.worldMode = Difficult\n" + clouds + " = object_1_2\n", output);
			foreach (string day in days)
				Assert.Contains("WorldManager.worldMode = " + (day == "Sunday" ? "Saturday_Sunday" : day) + "\n" + clouds + " = object_1_3\n", output);
			Assert.Equal(days.Length, output.Split("WorldManager.worldMode = Normal\n" + clouds + " = object_1\n").Length - 1);
		}

		[Fact]
		public void TheEventWorldOpensAndTheNormalWorldsOnePageHidesThePageButtons()
		{
			string output = Run.Player(ToTown + Cleared(50, 3) + ToMap + "tap StageSelectManager.SetEventMap\nframes 100\n"
				+ Show("WorldManager.worldMode", Icons + "2.gameObject.activeSelf", Icons + "3.gameObject.activeSelf")
				+ "tap StageSelectManager.SetNormalMap\nframes 100\n" + Show("WorldManager.worldMode", Icons + "Count")
				+ Show("StageSelectManager.nextWorldButton.activeSelf", "StageSelectManager.prevWorldButton.activeSelf") + Tap("NextWorldButton") + Show("StageData.worldNumber"));
			Assert.Contains("WorldManager.worldMode = Event1\n" + Icons + "2.gameObject.activeSelf = True\n" + Icons + "3.gameObject.activeSelf = False\n", output);
			Assert.Contains("WorldManager.worldMode = Normal\n" + Icons + "Count = 50\n", output);
			// the 50 stages fit one page (a map holds 400): even with all cleared, no page button shows, and the hidden one takes no tap
			Assert.Contains("StageSelectManager.nextWorldButton.activeSelf = False\nStageSelectManager.prevWorldButton.activeSelf = False\n"
				+ "tap: NextWorldButton is not active\nStageData.worldNumber = 0\n", output);
		}

		[Fact]
		public void TheReadyWindowShowsTheStarsAndPlayPaysForTheChosenBoosterAndALife()
		{
			string output = Run.Player(ToTown + Cleared(6, 3) + ToMap + "tap " + Icons + "5.LoadStage\nframes 30\n"
				+ Show("StageSelectManager.readyStars.2.spriteName", "StageSelectManager.bombBlock.checkSprite.gameObject.activeSelf")
				+ "tap StageSelectManager.UseItem Bomb\n" + Show("StageSelectManager.bombBlock.checkSprite.gameObject.activeSelf", "BlockManager.startCreateBlocks")
				+ "labels\ntap StageSelectManager.Play\nuntil Stage\n" + Show("SaveData.instance.data.chancePoint", "SaveData.instance.data.diamondPoint", "StageData.stageNumber"));
			Assert.Contains("label StageSelectManager/stageNumLabel: STAGE:6", output);
			Assert.Contains("StageSelectManager.readyStars.2.spriteName = result_star_1\nStageSelectManager.bombBlock.checkSprite.gameObject.activeSelf = False\n"
				+ "StageSelectManager.bombBlock.checkSprite.gameObject.activeSelf = True\nBlockManager.startCreateBlocks = [Bomb]\n", output);
			Assert.Contains("label StageSelectManager/itemHelpLabel: まわりのブロックをまとめて消せるよ！", output);
			// none owned: the bomb costs its 9 diamonds, and the stage a life
			Assert.Contains("scene Stage\nSaveData.instance.data.chancePoint = 4\nSaveData.instance.data.diamondPoint = 25252516\nStageData.stageNumber = 6\n", output);
		}

		[Fact]
		public void WithNoLivesPlayOpensTheLifeWindowAndBoughtLivesLetItStart()
		{
			string output = Run.Player(ToTown + "tap SaveData.AddChancePoint -5\n" + ToMap + Show("Heart.heartList.0.gameObject.activeSelf")
				+ "tap " + Icons + "0.LoadStage\nframes 30\ntap StageSelectManager.Play\nframes 60\nscene\n"
				+ Show("StageSelectManager.lifePointBuyButton.buyDiamondWindow.window.openFlag") + "labels\n"
				+ "tap StageSelectManager.lifePointBuyButton.buyDiamondWindow.BuyStart\nframes 30\n"
				+ Show("SaveData.instance.data.chancePoint", "SaveData.instance.data.diamondPoint", "Heart.heartList.4.gameObject.activeSelf")
				+ "tap StageSelectManager.Play\nuntil Stage\n" + Show("SaveData.instance.data.chancePoint"));
			// no heart shows; Play stays on the map and opens the window that sells lives
			Assert.Contains("Heart.heartList.0.gameObject.activeSelf = False\n", output);
			Assert.Contains("scene StageSelect000\nStageSelectManager.lifePointBuyButton.buyDiamondWindow.window.openFlag = True\n", output);
			Assert.Contains("buyDiamondWindow/diamondText: x10", output);
			// 10 diamonds buy 5 lives, the hearts show them, and Play goes to the stage with one spent
			Assert.Contains("SaveData.instance.data.chancePoint = 5\nSaveData.instance.data.diamondPoint = 25252515\nHeart.heartList.4.gameObject.activeSelf = True\n", output);
			Assert.Contains("scene Stage\nSaveData.instance.data.chancePoint = 4\n", output);
		}

		[Fact]
		public void ALockedStageOpensOnlyWhenItsStarsStrokesTimeOrDiamondsAreThere()
		{
			string window = "tap StageSelectManager.playLockTextWindow.Close\nframes 30\n";
			string output = Run.Player(ToTown + Cleared(34, 2) + ToMap + "tap " + Icons + "34.LoadStage\nframes 30\n"
				+ Show("StageSelectManager.playLock.activeSelf", "StageSelectManager.playButtonCollider.enabled")
				+ "tap PlayLockButton.OnClick\nframes 30\nlabels\n"
				+ "tap StageSelectManager.StageUnlockStarButton\nframes 30\n" + Show("StageSelectManager.playLockTextWindow.text") + window
				+ "tap StageSelectManager.StageUnlockStrokeButton\nframes 30\n" + Show("StageSelectManager.playLockTextWindow.text") + window
				+ "tap StageSelectManager.StageUnlockTimeButton\nframes 30\n" + Show("StageSelectManager.playLockTextWindow.text") + window
				+ Show("StageSelectManager.playLock.activeSelf", "SaveData.instance.data.playLockStage")
				+ "tap StageSelectManager.StageUnlockDiamondButton\nframes 30\n"
				+ Show("StageSelectManager.playLock.activeSelf", "StageSelectManager.playButtonCollider.enabled", "SaveData.instance.data.diamondPoint", "SaveData.instance.data.playLockStage")
				+ "tap StageSelectManager.Play\nuntil Stage\n" + Show("StageData.stageNumber"));
			// stage 35 is the first locked one: Play is covered until it opens
			Assert.Contains("StageSelectManager.playLock.activeSelf = True\nStageSelectManager.playButtonCollider.enabled = False\n", output);
			Assert.Contains("label StageSelectManager/unlockStarTitleLabel: ステージ20～34の星を集める", output);
			Assert.Contains("label StageSelectManager/unlockStarLabel: 30/36", output);
			Assert.Contains("label StageSelectManager/unlockDiamondLabel: x30", output);
			// 30 of 36 stars, no strokes, a day not gone by: each says what is missing and the stage stays locked
			Assert.Contains("StageSelectManager.playLockTextWindow.text = 星が足りません\n", output);
			Assert.Contains("StageSelectManager.playLockTextWindow.text = なでた数が足りません\n", output);
			Assert.Contains("StageSelectManager.playLockTextWindow.text = まだ時間になっていません\n", output);
			Assert.Contains("StageSelectManager.playLock.activeSelf = True\nSaveData.instance.data.playLockStage = 35\n", output);
			// 30 diamonds open it; the next lock is at stage 60
			Assert.Contains("StageSelectManager.playLock.activeSelf = False\nStageSelectManager.playButtonCollider.enabled = True\n"
				+ "SaveData.instance.data.diamondPoint = 25252495\nSaveData.instance.data.playLockStage = 60\n", output);
			Assert.Contains("scene Stage\nStageData.stageNumber = 35\n", output);
		}

		[Fact]
		public void EnoughStarsOpenALockedStage()
		{
			string output = Run.Player(ToTown + Cleared(34, 3) + ToMap + "tap " + Icons + "34.LoadStage\nframes 30\ntap PlayLockButton.OnClick\nframes 30\nlabels\n"
				+ "tap StageSelectManager.StageUnlockStarButton\nframes 30\n" + Show("StageSelectManager.playLock.activeSelf", "SaveData.instance.data.diamondPoint", "SaveData.instance.data.playLockStage"));
			Assert.Contains("label StageSelectManager/unlockStarLabel: 45/36", output);
			Assert.Contains("StageSelectManager.playLock.activeSelf = False\nSaveData.instance.data.diamondPoint = 25252525\nSaveData.instance.data.playLockStage = 60\n", output);
		}

		[Fact]
		public void ANewlyOpenedStageGivesItsBoosterAndANewHamsterLeadsToTheTown()
		{
			// the stage cleared for the first time opens the next one (StageModeManager.StageBack → SetNextStageMotion): here stage 6
			string output = Run.Player(ToTown + Cleared(6, 2) + ToMap + "tap StageMapManager.SetNextStageMotion\n" + Reload + "frames 100\n"
				+ Show("StageData.stageNumber", "UnlockManager.unlockWindow.openFlag", "SaveData.instance.data.bombPoint", "StageSelectManager.readyWindow.openFlag",
					"StageSelectManager.bombBlock.checkSprite.gameObject.activeSelf", "BlockManager.startCreateBlocks") + "labels\n"
				+ "tap UnlockManager.UnlockCat 3\nframes 10\n" + Show("UnlockManager.strokeButton.activeSelf") + "labels\ntap UnlockManager.GoCage\nuntil Cage\n");
			// stage 7 opens with the bomb: one given, already chosen in the ready window that opens by itself
			Assert.Contains("StageData.stageNumber = 7\nUnlockManager.unlockWindow.openFlag = True\nSaveData.instance.data.bombPoint = 1\nStageSelectManager.readyWindow.openFlag = True\n"
				+ "StageSelectManager.bombBlock.checkSprite.gameObject.activeSelf = True\nBlockManager.startCreateBlocks = [Bomb]\n", output);
			Assert.Contains("label UnlockManager/unlockItemName: ボム", output);
			Assert.Contains("label StageSelectManager/stageNumLabel: STAGE:7", output);
			// a hamster won: the window says so, and its button goes to the town
			Assert.Contains("UnlockManager.strokeButton.activeSelf = True\n", output);
			Assert.Contains("label UnlockManager/unlockItemName: 新しいハムスター", output);
			Assert.Contains("scene Cage", output.Substring(output.IndexOf("UnlockManager.strokeButton.activeSelf")));
		}

		/// <summary>With a cleared stage and a hamster other than the first in the town (its art still loading), the map
		/// places the hamster's icon near the next stage.</summary>
		[Fact]
		public void TheMapShowsTheTownsHamsterAfterAClearedStage()
		{
			string output = Run.Player(ToTown + "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\ntap InitialAnimalWindow.Select 1\nframes 30\n"
				+ "tap CityTutorial.End\n" + Cleared(1, 3) + ToMap + Show("StageMapManager.catIcon.catNo", "StageMapManager.catIcon.transform.localPosition"));
			Assert.DoesNotContain("NullReferenceException", output);
			Assert.Contains("StageMapManager.catIcon.catNo = 2", output);
			Assert.DoesNotContain("StageMapManager.catIcon.transform.localPosition = (0.0, 0.0,", output);
		}
	}
}
