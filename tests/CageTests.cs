/*
 * Plays a new player's town through command scripts and checks the printed fields, labels and
 * scene names: stroking, level-up, moving a hamster out and back, the tutorial from naming the
 * town to the first puzzle clear, the header and footer, the hamster list, renaming, the window
 * router and taps on hidden hamsters. Scripts build on the NewTown, AfterTutorial and Restart
 * constants. Tests that pass a data folder run the player twice on it, so the second run checks
 * what the first one saved. The tutorial test keeps one PlayerSession open so it can read each
 * board and answer it with a swipe.
 */
using Xunit;

namespace Tests
{
	/// <summary>The town (Cage) with its hamsters, header and footer, windows and tutorial, as a new player meets it.</summary>
	public class CageTests
	{
		/// <summary>A new player: the town's name in the tutorial's first window, then the first hamster (the first candidate).</summary>
		const string NewTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
			+ "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
			+ "tap InitialAnimalWindow.Select 0\nframes 30\n";

		/// <summary>The tutorial ended, the town entered again.</summary>
		const string AfterTutorial = NewTown + "tap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\n";

		/// <summary>The first hamster's touch as TouchEventCamera sends it to the hamster's collider.</summary>
		const string Stroke = "tap CageManager.catList.0.TouchEventDown\ntap CageManager.catList.0.TouchEventUp\n";

		/// <summary>The game started again on the same data.</summary>
		const string Restart = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";

		[Fact]
		public void StrokingTheHamsterCountsTheStrokeAndTheExpAndBothAreSaved()
		{
			string data = Run.NewFolder();
			// One stroke after the tutorial; labels prints every label, so strokeNumLabel and
			// expLabel can be read.
			string output = Run.Player(AfterTutorial + Stroke + "frames 5\nlabels\n", data);
			// The game's log line for the stroke total must read 1.
			Assert.Contains("猫ちゃんの撫で総数1", output);
			Assert.Contains("label CageManager/strokeNumLabel: 1", output);
			// One stroke gives 1 of the 5 EXP that level 1 needs; the trailing newline keeps 1/50
			// or 1/5x from matching.
			Assert.Contains("label CityHeader/expLabel: 1/5\n", output.Replace("\r", ""));
			// After a restart on the same data, StrokeNum, the hamster's state01 and the EXP label
			// must all come back from the save.
			output = Run.Player(Restart + "show CatManager.StrokeNum\nshow SaveData.instance.tbl_user_catList.0.state01\nlabels\n", data);
			Assert.Contains("CatManager.StrokeNum = 1", output);
			Assert.Contains("SaveData.instance.tbl_user_catList.0.state01 = 1", output);
			Assert.Contains("label CityHeader/expLabel: 1/5\n", output.Replace("\r", ""));
		}

		[Fact]
		public void ExpPastTheLevelOpensTheLevelUpWindow()
		{
			// Prints the level-up window's flag before and after AddExp 60 0.6, so the order of
			// its opening can be checked.
			string output = Run.Player(AfterTutorial + "show CityLevelUpManager.messageWindow.openFlag\ntap CageWindowManager.cityLevelUpManager.AddExp 60 0.6\nframes 30\n"
				+ "show CityLevelUpManager.messageWindow.openFlag\nshow CityLevelUpManager.text.text\nlabels\n");
			// The first openFlag False must come before the True, so the window opened only after
			// the EXP was added.
			Assert.True(output.IndexOf("openFlag = False") >= 0 && output.IndexOf("openFlag = False") < output.IndexOf("CityLevelUpManager.messageWindow.openFlag = True"));
			// 60 EXP goes past the 5 needed at level 1.
			Assert.Contains("CityLevelUpManager.text.text = Lv.1 → Lv.2", output);
			Assert.Contains("label CityHeader/levelLabel: 2", output);
		}

		[Fact]
		public void HamsterGoesOutOfTheYardAndBackAndStaysWhereItWasPut()
		{
			string data = Run.NewFolder();
			// Selecting icon 0 takes the first hamster out of the yard (catNum 0), and the
			// reopened list shows its check mark off. Selecting icon 1 then opens catOverWindow.
			string output = Run.Player(AfterTutorial + "tap CageManager.OpenCatSelectWindow\nframes 5\ntap CatSelectWindow.catIconList.0.SelectCat\n"
				+ "show CageManager.catNum\ntap CatSelectWindow.catSelectWindow.Close\nframes 40\ntap CageManager.OpenCatSelectWindow\nframes 5\n"
				+ "show CatSelectWindow.catIconList.0.checkSprite.gameObject.activeSelf\ntap CatSelectWindow.catIconList.1.SelectCat\nshow CageManager.catOverWindow.openFlag\n", data);
			Assert.Contains("CageManager.catNum = 0", output);
			Assert.Contains("CatSelectWindow.catIconList.0.checkSprite.gameObject.activeSelf = False", output);
			Assert.Contains("CageManager.catOverWindow.openFlag = True", output);
			// After a restart catNum is still 0; selecting icon 0 again puts the hamster back and
			// makes its object active.
			output = Run.Player(Restart + "show CageManager.catNum\ntap CageManager.OpenCatSelectWindow\nframes 5\ntap CatSelectWindow.catIconList.0.SelectCat\n"
				+ "show CageManager.catNum\nshow CageManager.catList.0.gameObject.activeSelf\n", data);
			Assert.Contains("CageManager.catNum = 0\n", output.Replace("\r", ""));
			Assert.Contains("CageManager.catNum = 1\nCageManager.catList.0.gameObject.activeSelf = True", output.Replace("\r", ""));
		}

		[Fact]
		public void SortAndNurseryButtonsShowOnlyAfterTheTutorial()
		{
			// Prints sortButton during the tutorial, then again after CityTutorial.End and a
			// reload of Cage.
			string output = Run.Player(NewTown + "tap CageManager.OpenCatSelectWindow\nframes 5\nshow CatSelectWindow.sortButton.activeSelf\n"
				+ "tap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\ntap CageManager.OpenCatSelectWindow\nframes 5\n"
				+ "show CatSelectWindow.sortButton.activeSelf\nshow CatSelectWindow.babyButton.activeSelf\n");
			// False must print before True: the button is hidden in the tutorial and appears after
			// it.
			Assert.True(output.IndexOf("sortButton.activeSelf = False") >= 0 && output.IndexOf("sortButton.activeSelf = False") < output.IndexOf("sortButton.activeSelf = True"));
			Assert.Contains("CatSelectWindow.babyButton.activeSelf = True", output);
		}

		/// <summary>The tutorial played through; its stage step shows the puzzle's paper and the first clear ends it (CityTutorial.End) in the stage.</summary>
		[Fact]
		public void TutorialRunsStepByStepFromTheKitchenThroughTheShopToThePuzzleAndEnds()
		{
			// Touches the first kitchen as a finger does, down then up.
			string kitchen = "tap CreateFurniture.kitchenList.0.stationaryMove.TouchEventDown\ntap CreateFurniture.kitchenList.0.stationaryMove.TouchEventUp\nframes 10\n";
			string table = "tap CreateFurniture.tableList.0.stationaryMove.TouchEventDown\ntap CreateFurniture.tableList.0.stationaryMove.TouchEventUp\nframes 10\n";
			// Prints the tutorial step and its message; each entry in steps below matches one such
			// pair.
			string step = "show SaveData.instance.data.tutorial\nshow CityTutorial.messageLabel.text\n";
			// One session keeps the game running across Do calls, so the puzzle loop can read each
			// board and answer it.
			using (var game = new PlayerSession())
			{
				// Cooks at the kitchen with the paper guide, shortens the wait, takes the dish,
				// serves a table, levels up, and buys and places a table. It then starts the
				// stage, steps through the talk event and closes the help paper.
				string output = game.Do(NewTown + "tap CityTutorial.NextData\nframes 5\n" + kitchen + "show CityTutorial.paperTutorial.activeSelf\ntap CityTutorial.EndPaper\nframes 5\n"
					+ "tap CageWindowManager.recipeWindow.recipeItemList.0.SetCreateFood\nframes 10\ntap CageWindowManager.recipeWindow.careSelectButtonList.0.Click\nframes 10\n"
					+ "tap CageWindowManager.recipeWindow.StartCreateFood\nframes 10\n" + step
					+ "tap CreateFurniture.kitchenList.0.Shortening\nframes 10\ntap ShorterWorkingWindow.ClickOk\nframes 10\n" + step + kitchen + step
					+ table + "tap CityTutorial.EndPaper\nframes 5\n" + step + "tap RestaurantManager.ClickFeed\nframes 10\n"
					+ "tap CreateFurniture.tableList.0.Shortening\nframes 10\ntap ShorterWorkingWindow.ClickOk\nframes 10\n" + step
					// the first order's EXP reaches level 2: its window, then the result, then the shop on its table tab
					+ table + "show SaveData.instance.data.tutorial\nframes 60\nshow CityLevelUpManager.messageWindow.openFlag\ntap CityLevelUpManager.Close\nframes 10\n" + step
					+ "tap RestaurantManager.CloseResult\nframes 10\n" + step + "tap CageWindowManager.OpenShopWindow\nframes 10\n" + step
					+ "tap ShopWindow.shopItemList.0.OpenConfirmationWindow\nframes 5\ntap ShopWindow.SetPriceAndBuy\nframes 10\n" + step
					+ "tap SelectBuilding.BuildingMoveFinish\nframes 10\n" + step + "show CreateFurniture.TableNum\n"
					+ "tap CityFooter.StageStart\nuntil Stage\nframes 230\nshow SaveData.instance.data.tutorial\n"
					+ "tap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 20\ntap TalkEvent.Next\nframes 220\n"
					+ "show StageModeManager.helpManager.helpPaper.activeSelf\ntap StageModeManager.helpManager.EndPaper\nframes 5\n");
				Assert.Contains("StageModeManager.helpManager.helpPaper.activeSelf = True", output);
				Assert.Contains("CityTutorial.paperTutorial.activeSelf = True", output);
				Assert.Contains("CityLevelUpManager.messageWindow.openFlag = True", output);
				Assert.Contains("CreateFurniture.TableNum = 2", output);
				// Each entry is a step number followed by the newline and message printed with it;
				// 14 and 20 check the number only.
				string[] steps = { "7\nCityTutorial.messageLabel.text = 料理ができるまでには時間がかかるよ。", "8\nCityTutorial.messageLabel.text = できた料理をタップして受け取ろう！",
					"9\nCityTutorial.messageLabel.text = 次はテーブルをタップしてみよう！", "11\nCityTutorial.messageLabel.text = ハムスターを選んでスタートを押そう！",
					"13\nCityTutorial.messageLabel.text = 売り上げを受け取ろう！", "14\n", "15\nCityTutorial.messageLabel.text = テーブルをもうひとつ置けるようになったよ！",
					"16\nCityTutorial.messageLabel.text = お店を大きくしよう！ショップを開いてね", "17\nCityTutorial.messageLabel.text = 好きなテーブルを選んで買おう！",
					"18\nCityTutorial.messageLabel.text = 置きたい場所に動かして決定しよう！", "19\nCityTutorial.messageLabel.text = パズルに挑戦してみよう！", "20\n" };
				// at only moves forward, so the steps must appear in this order, not just
				// anywhere.
				int at = 0;
				foreach (string s in steps)
				{
					at = output.IndexOf("SaveData.instance.data.tutorial = " + s, at);
					// A missing or out-of-order step gives -1, and the assertion names that step.
					Assert.True(at >= 0, s);
				}

				// the first puzzle cleared, the map, then the town: the tutorial is over
				string log = "";
				// At most 30 moves, stopping early once the stage result appears in the log.
				for (int i = 0; i < 30 && !log.Contains("ステージ結果"); i++)
				{
					string move = PlayerSession.FindMove(game.Do("board"));
					// With no move found, the loop ends and the clear assertion below decides.
					if (move == null) break;
					// 150 frames run after each swipe before the next board is read.
					log += game.Do("tap BlockManager.Swipe " + move + "\nframes 150");
				}
				Assert.Contains("ステージ結果 Stage 1 クリア", log);
				// 400 frames later, step 21 is saved while the game is still in the stage.
				Assert.Contains("SaveData.instance.data.tutorial = 21", game.Do("frames 400\nshow SaveData.instance.data.tutorial"));   // still in the stage
				// Back to the stage map, then the town; there the tutorial must be off and its
				// window hidden.
				string town = game.Do("tap StageModeManager.StageBack\nuntil StageSelect000\nframes 60\ntap SceneManager2.Load Cage\nuntil Cage\nframes 60\n"
					+ "show SaveData.instance.data.tutorial\nshow CityTutorial.Tutorial\nshow CityTutorial.window.activeSelf\n");
				Assert.Contains("SaveData.instance.data.tutorial = 21\nCityTutorial.Tutorial = False\nCityTutorial.window.activeSelf = False", town);
			}
		}

		[Fact]
		public void EnterTownShowsTheHamsterTheHeaderAndTheFooter()
		{
			// Before the tutorial ends, the town has one hamster in the yard and in the save list,
			// level 1 with 0 of 5 EXP, the starting coins and diamonds, and full lives.
			string output = Run.Player(NewTown + "show CageManager.catNum\nshow SaveData.instance.tbl_user_catList\nlabels\n");
			Assert.Contains("CageManager.catNum = 1", output);
			Assert.Contains("SaveData.instance.tbl_user_catList = [Tbl_User_Item]", output);
			Assert.Contains("label CityHeader/levelLabel: 1", output);
			Assert.Contains("label CityHeader/expLabel: 0/5\n", output.Replace("\r", ""));
			Assert.Contains("label CityHeader/coinNumList0: 5000", output);
			Assert.Contains("label CityHeader/diamondNum: 25252525", output);
			Assert.Contains("label CityFooter/lifeNumLabel: 5", output);
			Assert.Contains("label CityFooter/lifeTimeLabel: FULL", output);
		}

		[Fact]
		public void TutorialNamesTheTownGivesTheFirstHamsterThenLeadsToTheKitchen()
		{
			// Spells out the start without NewTown, so each window's flag and the saved name can
			// be printed between the steps.
			string output = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
				+ "show NameInputWindow.window.openFlag\ntype NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
				+ "show SaveData.instance.data.userName\nshow InitialAnimalWindow.window.openFlag\nshow InitialAnimalWindow.candidateList\n"
				+ "tap InitialAnimalWindow.Select 0\nframes 30\nshow SaveData.instance.data.tutorial\nshow CityTutorial.messageLabel.text\n"
				+ "tap CityTutorial.NextData\nframes 5\nshow SaveData.instance.data.tutorial\nshow CityTutorial.messageLabel.text\n");
			Assert.Contains("NameInputWindow.window.openFlag = True", output);
			Assert.Contains("SaveData.instance.data.userName = Hamtown", output);
			Assert.Contains("InitialAnimalWindow.window.openFlag = True", output);
			Assert.Contains("InitialAnimalWindow.candidateList = [1, 2]", output);   // the free ones only, not King (paid) nor Baby Ham
			// Choosing the first candidate starts tutorial step 1 with its welcome; NextData moves
			// the tutorial to step 2.
			Assert.Contains("SaveData.instance.data.tutorial = 1\nCityTutorial.messageLabel.text = ようこそ！", output.Replace("\r", ""));
			Assert.Contains("SaveData.instance.data.tutorial = 2\nCityTutorial.messageLabel.text = まずはキッチンをタップしてみよう！", output.Replace("\r", ""));
		}

		[Fact]
		public void HamsterListShowsEveryHamsterAndSwitchesItsSort()
		{
			// Prints the list's icons, then its sort type before and after one sort tap.
			string output = Run.Player(AfterTutorial + "tap CageManager.OpenCatSelectWindow\nframes 5\n"
				+ "show CatSelectWindow.catSelectWindow.openFlag\nshow CatSelectWindow.catIconList\nshow CatSelectWindow.SortType\n"
				+ "tap CatSelectWindow.TouchSortButton\nshow CatSelectWindow.SortType\n");
			Assert.Contains("CatSelectWindow.catSelectWindow.openFlag = True", output);
			Assert.Contains("CatSelectWindow.catIconList = [CatIcon1_0 (CatIcon), CatIcon2 (CatIcon), CatIcon3 (CatIcon), CatIcon4 (CatIcon), CatIcon5 (CatIcon), CatIcon6 (CatIcon), CatIcon7 (CatIcon), CatIcon8 (CatIcon)]", output);
			// SortType 0 must print before 1, so one tap moved it from 0 to 1.
			Assert.True(output.IndexOf("CatSelectWindow.SortType = 0") >= 0 && output.IndexOf("CatSelectWindow.SortType = 0") < output.IndexOf("CatSelectWindow.SortType = 1"));
		}

		[Fact]
		public void InfoWindowShowsTheHamsterAndRenamesIt()
		{
			string data = Run.NewFolder();
			// The first run renames the hamster opened by OpenCatInfoWindow 1 0 to Mochi.
			Run.Player(AfterTutorial + "tap CageWindowManager.OpenCatInfoWindow 1 0\nframes 5\ntap CatInfoWindow.OpenCatNameInputWindow\nframes 5\n"
				+ "type NameInputWindow.inputName Mochi\ntap NameInputWindow.SaveUserName\nframes 5\n", data);
			// The second run, on the same data, reopens that hamster's info window, and its name
			// label must read Mochi.
			string output = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
				+ "tap CageWindowManager.OpenCatInfoWindow 1 0\nframes 5\nshow CatInfoWindow.catStatusWindow.openFlag\nlabels\n", data);
			Assert.Contains("CatInfoWindow.catStatusWindow.openFlag = True", output);
			Assert.Contains("label CatInfoWindow/catNameLabel: Mochi", output);
		}

		[Fact]
		public void WindowRouterOpensEachWindow()
		{
			// Calls each CageWindowManager opener in turn and prints the flag of the window that
			// opener should open.
			string output = Run.Player(AfterTutorial
				+ "tap CageWindowManager.OpenCoinShopWindow\nshow CageWindowManager.coinShopWindow.openFlag\n"
				+ "tap CageWindowManager.OpenDiamondShopWindow\nshow CageWindowManager.diamondShopWindow.openFlag\n"
				+ "tap CageWindowManager.OpenNoLifeWindow\nshow CageWindowManager.noLifeWindow.openFlag\n"
				+ "tap CageWindowManager.OpenShopWindow\nshow CageWindowManager.shopWindow.messageWindow.openFlag\n"
				+ "tap CageWindowManager.OpenAnimalSelectWindowWithSelectFavorite\nshow AnimalSelectWindow.window.openFlag\n"
				+ "tap CageWindowManager.OpenCatInfoWindow 1 0\nshow CatInfoWindow.catStatusWindow.openFlag\n"
				+ "tap CageWindowManager.OpenEmergencyOrderManager\nshow EmergencyOrderManager.messageWindow.openFlag\n"
				+ "tap CageWindowManager.OpenOrderManager\nshow CageWindowManager.orderManager.orderWindow.openFlag\n");
			// Each of the eight windows must have printed openFlag True.
			foreach (string window in new[] { "CageWindowManager.coinShopWindow", "CageWindowManager.diamondShopWindow", "CageWindowManager.noLifeWindow",
				"CageWindowManager.shopWindow.messageWindow", "AnimalSelectWindow.window", "CatInfoWindow.catStatusWindow", "EmergencyOrderManager.messageWindow",
				"CageWindowManager.orderManager.orderWindow" })
			{
				Assert.Contains(window + ".openFlag = True", output);
			}
		}

		/// <summary>A tap, like a touch, reaches no hamster that is not in the town (its object hidden).</summary>
		[Fact]
		public void AHiddenHamsterTakesNoStroke()
		{
			// Stroke's touch is aimed at catList.1 instead of catList.0.
			string output = Run.Player(AfterTutorial + Stroke.Replace(".0.", ".1.") + "frames 5\nshow CatManager.StrokeNum\n");
			Assert.Contains("tap: CageManager.catList.1 is not active", output);
			Assert.Contains("CatManager.StrokeNum = 0", output);
		}
	}
}
