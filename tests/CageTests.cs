using Xunit;

namespace Tests
{
	/// <summary>Issue 4: the town (Cage) with its hamsters, header and footer, windows and tutorial, as a new player meets it.</summary>
	public class CageTests
	{
		/// <summary>A new player: the town's name in the tutorial's first window, then the first hamster (the first candidate).</summary>
		const string NewTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
			+ "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
			+ "tap InitialAnimalWindow.Select 0\nframes 30\n";

		/// <summary>The tutorial ended, the town entered again.</summary>
		const string AfterTutorial = NewTown + "tap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\n";

		[Fact]
		public void EnterTownShowsTheHamsterTheHeaderAndTheFooter()
		{
			string output = Run.Player(NewTown + "show CageManager.catNum\nshow SaveData.instance.tbl_user_catList\nlabels\n");
			Assert.Contains("CageManager.catNum = 1", output);
			Assert.Contains("SaveData.instance.tbl_user_catList = [Tbl_User_Item]", output);
			Assert.Contains("label CityHeader/levelLabel: 1", output);
			Assert.Contains("label CityHeader/expLabel: 0/50", output);
			Assert.Contains("label CityHeader/coinNumList0: 5000", output);
			Assert.Contains("label CityHeader/diamondNum: 25252525", output);
			Assert.Contains("label CityFooter/lifeNumLabel: 5", output);
			Assert.Contains("label CityFooter/lifeTimeLabel: FULL", output);
		}

		[Fact]
		public void TutorialNamesTheTownGivesTheFirstHamsterThenLeadsToTheKitchen()
		{
			string output = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
				+ "show NameInputWindow.window.openFlag\ntype NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
				+ "show SaveData.instance.data.userName\nshow InitialAnimalWindow.window.openFlag\nshow InitialAnimalWindow.candidateList\n"
				+ "tap InitialAnimalWindow.Select 0\nframes 30\nshow SaveData.instance.data.tutorial\nshow CityTutorial.messageLabel.text\n"
				+ "tap CityTutorial.NextData\nframes 5\nshow SaveData.instance.data.tutorial\nshow CityTutorial.messageLabel.text\n");
			Assert.Contains("NameInputWindow.window.openFlag = True", output);
			Assert.Contains("SaveData.instance.data.userName = Hamtown", output);
			Assert.Contains("InitialAnimalWindow.window.openFlag = True", output);
			Assert.Contains("InitialAnimalWindow.candidateList = [1, 2, 7, 8]", output);
			Assert.Contains("SaveData.instance.data.tutorial = 1\nCityTutorial.messageLabel.text = ようこそ！", output.Replace("\r", ""));
			Assert.Contains("SaveData.instance.data.tutorial = 2\nCityTutorial.messageLabel.text = まずはキッチンをタップしてみよう！", output.Replace("\r", ""));
		}

		[Fact]
		public void HamsterListShowsEveryHamsterAndSwitchesItsSort()
		{
			string output = Run.Player(AfterTutorial + "tap CageManager.OpenCatSelectWindow\nframes 5\n"
				+ "show CatSelectWindow.catSelectWindow.openFlag\nshow CatSelectWindow.catIconList\nshow CatSelectWindow.SortType\n"
				+ "tap CatSelectWindow.TouchSortButton\nshow CatSelectWindow.SortType\n");
			Assert.Contains("CatSelectWindow.catSelectWindow.openFlag = True", output);
			Assert.Contains("CatSelectWindow.catIconList = [CatIcon1_0 (CatIcon), CatIcon2 (CatIcon), CatIcon3 (CatIcon), CatIcon4 (CatIcon), CatIcon5 (CatIcon), CatIcon6 (CatIcon), CatIcon7 (CatIcon), CatIcon8 (CatIcon)]", output);
			Assert.True(output.IndexOf("CatSelectWindow.SortType = 0") >= 0 && output.IndexOf("CatSelectWindow.SortType = 0") < output.IndexOf("CatSelectWindow.SortType = 1"));
		}

		[Fact]
		public void InfoWindowShowsTheHamsterAndRenamesIt()
		{
			string data = Run.NewFolder();
			Run.Player(AfterTutorial + "tap CageWindowManager.OpenCatInfoWindow 1 0\nframes 5\ntap CatInfoWindow.OpenCatNameInputWindow\nframes 5\n"
				+ "type NameInputWindow.inputName Mochi\ntap NameInputWindow.SaveUserName\nframes 5\n", data);
			string output = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
				+ "tap CageWindowManager.OpenCatInfoWindow 1 0\nframes 5\nshow CatInfoWindow.catStatusWindow.openFlag\nlabels\n", data);
			Assert.Contains("CatInfoWindow.catStatusWindow.openFlag = True", output);
			Assert.Contains("label CatInfoWindow/catNameLabel: Mochi", output);
		}

		[Fact]
		public void WindowRouterOpensEachWindow()
		{
			string output = Run.Player(AfterTutorial
				+ "tap CageWindowManager.OpenCoinShopWindow\nshow CageWindowManager.coinShopWindow.openFlag\n"
				+ "tap CageWindowManager.OpenDiamondShopWindow\nshow CageWindowManager.diamondShopWindow.openFlag\n"
				+ "tap CageWindowManager.OpenNoLifeWindow\nshow CageWindowManager.noLifeWindow.openFlag\n"
				+ "tap CageWindowManager.OpenShopWindow\nshow CageWindowManager.shopWindow.messageWindow.openFlag\n"
				+ "tap CageWindowManager.OpenAnimalSelectWindowWithSelectFavorite\nshow AnimalSelectWindow.window.openFlag\n"
				+ "tap CageWindowManager.OpenCatInfoWindow 1 0\nshow CatInfoWindow.catStatusWindow.openFlag\n"
				+ "tap CageWindowManager.OpenEmergencyOrderManager\nshow EmergencyOrderManager.messageWindow.openFlag\n"
				+ "tap CageWindowManager.OpenOrderManager\nshow CageWindowManager.orderManager.orderWindow.openFlag\n");
			foreach (string window in new[] { "CageWindowManager.coinShopWindow", "CageWindowManager.diamondShopWindow", "CageWindowManager.noLifeWindow",
				"CageWindowManager.shopWindow.messageWindow", "AnimalSelectWindow.window", "CatInfoWindow.catStatusWindow", "EmergencyOrderManager.messageWindow",
				"CageWindowManager.orderManager.orderWindow" })
			{
				Assert.Contains(window + ".openFlag = True", output);
			}
		}
	}
}
