using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The town's work, driven as a player does.</summary>
	public class TownWorkTests
	{
		const string ToTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";

		/// <summary>A new player who named the town, took the first hamster and ended the tutorial, back in the town.</summary>
		const string Town = ToTown + "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
			+ "tap InitialAnimalWindow.Select 0\nframes 30\ntap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\n";

		/// <summary>Taps the closed floor (floorManagers index) and says yes in the extension window.</summary>
		static string Expand(int floor)
		{
			return "tap ExtensionManager.floorManagers." + floor + ".TapFloorExtension\ntap ExtensionManager.buyDiamondButton.OpenBuyWindow\nframes 3\n";
		}

		/// <summary>The hamster's order (to use the kitchen), its "go" leading to the care window at the kitchen.</summary>
		const string OrderToCare = "tap OrderManager.Open\nframes 5\ntap OrderManager.orderItemList.0.ClickOrder\nframes 5\n"
			+ "tap OrderManager.animalOrderItemList.0.ClickGo\nframes 3\ntap OrderManager.ClickCreateGo\nframes 5\n";

		/// <summary>The first hamster of the care window chosen and sent.</summary>
		const string SendToCare = "tap CareSelectWindow.careSelectButtonList.0.Click\ntap CareSelectWindow.StartCare\nframes 5\n";

		[Fact]
		public void HamsterOrderFulfilledPaysItsReward()
		{
			// The first order asks to use the kitchen once; it pays 10 coins and 1 EXP (about 9% of level 1's 5) once done.
			string output = Run.Player(Town + OrderToCare + "show OrderManager.receiveButtonCollider.enabled\n" + SendToCare
				+ "tap OrderManager.Open\nframes 5\ntap OrderManager.orderItemList.0.ClickOrder\nframes 30\nshow OrderManager.receiveButtonCollider.enabled\nlabels\n"
				+ "tap OrderManager.GetReward\nframes 5\nshow SaveData.instance.data.coinNum\nshow SaveData.instance.data.trainingExp\n");
			Assert.Contains("OrderManager.receiveButtonCollider.enabled = False", output);
			Assert.Contains("label OrderManager/animalOrderItemList0/des: キッチンを使いたいな", output);
			Assert.Contains("label OrderManager/animalOrderItemList0/num: 1[FFFFFF]/1", output);
			Assert.Contains("label OrderManager/rewarditemNum10: x10", output);
			Assert.Contains("OrderManager.receiveButtonCollider.enabled = True", output);
			Assert.Contains("SaveData.instance.data.coinNum = 5010", output);
			Assert.Contains("SaveData.instance.data.trainingExp = 1\n", output.Replace("\r", ""));
		}

		/// <summary>The reward window closed, the hamster takes its next order: the one paid is not offered again.</summary>
		[Fact]
		public void PaidOrderIsNotOfferedAgain()
		{
			string output = Run.Player(Town + OrderToCare + SendToCare + "tap OrderManager.Open\nframes 5\ntap OrderManager.orderItemList.0.ClickOrder\nframes 30\n"
				+ "tap OrderManager.GetReward\nframes 5\ntap OrderManager.CloseReceiveWindow\nframes 5\nshow OrderManager.currentTblOrder.0.item_id\nshow OrderManager.receiveButtonCollider.enabled\n");
			Assert.Contains("OrderManager.currentTblOrder.0.item_id = 2", output);
			Assert.Contains("OrderManager.receiveButtonCollider.enabled = False", output);
		}

		[Fact]
		public void HamsterSentToCareWorksAtTheKitchenUntilItIsTapped()
		{
			string output = Run.Player(Town + "tap CageWindowManager.OpenCareSelectWindow 1\nshow CareSelectWindow.animalSelectWindow.openFlag\n" + SendToCare
				+ "show CageManager.catList.0.careFlag\nshow CageManager.catList.0.motionType\nshow CageManager.catList.0.transform.parent.parent.name\n"
				+ "tap CageWindowManager.OpenCareSelectWindow 1\n" + SendToCare + "show CareSelectWindow.careCatList\n"
				+ "tap CageManager.catList.0.careFurniture.FurnitureTap\nframes 5\nshow CageManager.catList.0.careFlag\nshow CageManager.catList.0.motionType\n");
			Assert.Contains("CareSelectWindow.animalSelectWindow.openFlag = True", output);
			Assert.Contains("CageManager.catList.0.careFlag = True\nCageManager.catList.0.motionType = Care1\nCageManager.catList.0.transform.parent.parent.name = kitchen1_0", output.Replace("\r", ""));
			// A hamster at care is not sent twice; the kitchen's tap sends it back.
			Assert.Contains("CareSelectWindow.careCatList = [Cat1 (CatManager)]", output);
			Assert.Contains("CageManager.catList.0.careFlag = False\nCageManager.catList.0.motionType = FinishCare", output.Replace("\r", ""));
		}

		/// <summary>The planter (the table) offers the expand item of its category, the carrot; StartPlant plants it
		/// (createNo, restTime, maxTime of the planter, saved). No code of the game harvests a planter.</summary>
		[Fact]
		public void CropIsPlantedInThePlanterAndSaved()
		{
			string output = Run.Player(Town + "tap SelectVegetables.Open\nframes 10\nshow SelectVegetables.selectPlanter\n"
				+ "tap SelectVegetables.selectVegetablesButtonList.0.OnClick\nshow SelectVegetables.confirmWindow.openFlag\nshow SelectVegetables.createPlantNameLabel.text\n"
				+ "tap SelectVegetables.StartPlant\nframes 5\nshow SelectVegetables.confirmWindow.openFlag\nshow SelectVegetables.selectPlanter.buildingItem.createNo\n"
				+ "show SelectVegetables.selectPlanter.buildingItem.maxTime\ntap SceneManager2.Load Cage\nframes 60\nshow CreateFurniture.tableList.0.buildingItem.createNo\n");
			Assert.Contains("SelectVegetables.selectPlanter = table7_0 (FurnitureManager)", output);
			Assert.Contains("SelectVegetables.confirmWindow.openFlag = True", output);
			Assert.Contains("SelectVegetables.createPlantNameLabel.text = Carrotを作る", output);
			// growing for the seconds that its button shows (the item's id), kept when the town is built again
			Assert.Contains("SelectVegetables.confirmWindow.openFlag = False\nSelectVegetables.selectPlanter.buildingItem.createNo = 2\n"
				+ "SelectVegetables.selectPlanter.buildingItem.maxTime = 2", output.Replace("\r", ""));
			Assert.Contains("CreateFurniture.tableList.0.buildingItem.createNo = 2", output);
		}

		[Fact]
		public void FortuneTellingPaysCoinsAndGivesAFortuneForThreeHours()
		{
			// Level 1: 50 coins; a beginner waits only the fortune's 3 hours for the next.
			string output = Run.Player(Town + "tap FortuneTellingManager.Open\nlabels\ntap FortuneTellingManager.StartAnimation\nframes 5\n"
				+ "tap FortuneTellingManager.SkipAnimation\nframes 5\nshow SaveData.instance.data.coinNum\nshow SaveData.instance.data.fortuneTellingType\n"
				+ "show FortuneTellingManager._resultWindow.openFlag\ntap FortuneTellingManager.CloseFirstWindow\ntap FortuneTellingManager.Open\nframes 2\nlabels\n");
			Assert.Contains("label FortuneTellingManager/_needCoinLael: 50", output);
			Assert.Contains("SaveData.instance.data.coinNum = 4950", output);
			Assert.Matches("fortuneTellingType = [1-4]\\b", output);
			Assert.Contains("FortuneTellingManager._resultWindow.openFlag = True", output);
			Assert.Contains("label FortuneTellingManager/_effectTimeLabel: 02:59:5", output);
			Assert.Contains("label FortuneTellingManager/_waitTimeLabel: 02:59:5", output);
		}

		[Fact]
		public void PastLevelFiveTheFortuneWaitsTwelveHoursBeforeTheNext()
		{
			string output = Run.Player(Town + "tap CityLevelUpManager.AddExp 450 0\nframes 5\ntap FortuneTellingManager.Open\ntap FortuneTellingManager.StartAnimation\n"
				+ "tap FortuneTellingManager.SkipAnimation\nframes 5\ntap FortuneTellingManager.CloseFirstWindow\ntap FortuneTellingManager.Open\nframes 2\n"
				+ "show FortuneTellingManager._readyWindow.openFlag\nshow FortuneTellingManager._timerWindow.openFlag\nshow SaveData.instance.data.coinNum\nlabels\n");
			Assert.Contains("FortuneTellingManager._readyWindow.openFlag = False", output);
			Assert.Contains("FortuneTellingManager._timerWindow.openFlag = True", output);
			Assert.Contains("SaveData.instance.data.coinNum = 4700", output);
			Assert.Contains("label FortuneTellingManager/_waitTimeLabel: 11:59:5", output);
		}

		[Fact]
		public void ExpandingAFloorPaysItsCoinsAndOpensIt()
		{
			// Level 3 may open a second floor: floor 1, beside the first floor (2), for 500 coins.
			string data = Run.NewFolder();
			string output = Run.Player(Town + "tap CityLevelUpManager.AddExp 200 0\nframes 5\ntap ExtensionManager.floorManagers.1.TapFloorExtension\n"
				+ "show ExtensionManager.extensionWindow.openFlag\ntap ExtensionManager.buyDiamondButton.OpenBuyWindow\nframes 3\n"
				+ "show SaveData.instance.data.coinNum\nshow SaveData.instance.data.extensionFloor\nshow ExtensionManager.floorManagers.1.isRelease\n"
				+ "show ExtensionManager.extensionWindow.openFlag\n", data);
			Assert.Contains("ExtensionManager.extensionWindow.openFlag = True", output);
			Assert.Contains("SaveData.instance.data.coinNum = 4500", output);
			Assert.Contains("SaveData.instance.data.extensionFloor = 2_1", output);
			Assert.Contains("ExtensionManager.floorManagers.1.isRelease = True", output);
			Assert.Contains("ExtensionManager.extensionWindow.openFlag = False", output);
			Assert.Contains("\"item_category\":\"93\",\"item_id\":\"1\",\"coin_type\":\"1\",\"coin_usage\":\"500\"", File.ReadAllText(Path.Combine(data, "server.json")));
		}

		/// <summary>Each floor is its own area; opening floor 1 frees the obstacles on it (their taps), and only those.</summary>
		[Fact]
		public void OpeningAFloorFreesItsObstacles()
		{
			// moveItemList 7: a grass on the first floor (2), 19: an obstacle on floor 1, 13: one on floor 3
			string items = string.Concat(new[] { 7, 19, 13 }.Select(i => "show CageManager.moveItemList." + i + ".furnitureManager.floorId\nshow CageManager.moveItemList." + i + ".furnitureManager.isReleaseFloor\n"));
			string output = Run.Player(Town + items + "tap CityLevelUpManager.AddExp 200 0\nframes 5\n" + Expand(1) + "frames 2\n" + items);
			var floors = Regex.Matches(output, @"\.floorId = (\d+)").Select(m => m.Groups[1].Value);
			Assert.Equal(new[] { "2", "1", "3", "2", "1", "3" }, floors);
			var free = Regex.Matches(output, @"isReleaseFloor = (\w+)").Select(m => m.Groups[1].Value);
			Assert.Equal(new[] { "True", "False", "False", "True", "True", "False" }, free);
		}

		[Fact]
		public void FloorsWaitForTheLevelAndTheirRisingPrice()
		{
			// Level 1 opens no floor; at level 14 the fourth floor costs 5000 coins, and 1500 are left after 500 + 1000 + 2000.
			string output = Run.Player(Town + "tap ExtensionManager.floorManagers.1.TapFloorExtension\nshow ExtensionManager.floorManagers.1.warningLabel.text\n"
				+ "tap CityLevelUpManager.AddExp 2400 0\nframes 5\n" + Expand(1) + Expand(2) + Expand(3) + Expand(4)
				+ "show SaveData.instance.data.coinNum\nshow SaveData.instance.data.extensionFloor\nshow BuyDiamondWindow.checkWindow.messageWindow.openFlag\n"
				+ "tap BuyCheckWindow.ClickCheckWindow\nshow CageWindowManager.coinShopWindow.openFlag\n");
			Assert.Contains("ExtensionManager.floorManagers.1.warningLabel.text = レベル3で広げられます", output);
			Assert.Contains("SaveData.instance.data.coinNum = 1500", output);
			Assert.Contains("SaveData.instance.data.extensionFloor = 2_1_3_4\n", output.Replace("\r", ""));
			Assert.Contains("BuyDiamondWindow.checkWindow.messageWindow.openFlag = True", output);
			// Its "Yes" opens the coin shop
			Assert.Contains("CageWindowManager.coinShopWindow.openFlag = True", output);
		}

		/// <summary>In the town entered again (six cooking levels saved) the list opens with them, and a pick closes the picker.</summary>
		[Fact]
		public void MenuEditorSetsTheDishTheRestaurantServes()
		{
			// The menu's one slot holds the salad (recipe 1); the list offers the owned recipes, corn soup (recipe 3) second.
			string output = Run.Player(Town + "tap RecipeMenuWindow.Open\nshow RecipeMenuWindow.listWindow.openFlag\ntap RecipeMenuWindow.menuListItemList.0.Click\n"
				+ "show RecipeMenuWindow.recipeListItemList.1.mstRecipe.id\ntap RecipeMenuWindow.recipeListItemList.1.Click\n"
				+ "show SaveData.instance.data.cityMenu\nshow RecipeMenuWindow.recipeWindow.openFlag\nlabels\n");
			Assert.Contains("RecipeMenuWindow.listWindow.openFlag = True", output);
			Assert.Contains("RecipeMenuWindow.recipeListItemList.1.mstRecipe.id = 3", output);
			Assert.Contains("SaveData.instance.data.cityMenu = 3", output);
			Assert.Contains("RecipeMenuWindow.recipeWindow.openFlag = False", output);
			Assert.Contains("label RecipeMenuWindow/cookExpLabels5: Lv.1  0/10", output);
			Assert.Contains("label RecipeMenuWindow/menuListItemBase(Clone)/nameLabel: Corn Soup", output);
		}
	}
}
