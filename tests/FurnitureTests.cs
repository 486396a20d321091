using System.IO;
using Xunit;

namespace Tests
{
	/// <summary>The town's furniture (shop, box, kitchen) as a player uses it.</summary>
	public class FurnitureTests
	{
		const string Start = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";

		/// <summary>A new player: the town named, the first hamster chosen, the tutorial ended, the town entered again.</summary>
		const string AfterTutorial = Start + "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
			+ "tap InitialAnimalWindow.Select 0\nframes 30\ntap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\n";

		[Fact]
		public void TheFirstKitchenAndTableStandOnTheTownsFloor()
		{
			string output = Run.Player(Start + "show CreateFurniture.kitchenList.0.mstBuilding.name\nshow CreateFurniture.kitchenList.0.floorId\n"
				+ "show CreateFurniture.tableList.0.mstBuilding.name\nshow CreateFurniture.KitchenNum\nshow CreateFurniture.TableNum\n"
				+ "show CreateFurniture.kitchenList.Count\nshow CreateFurniture.tableList.Count\n");
			Assert.Contains("CreateFurniture.kitchenList.0.mstBuilding.name = Salad Counter", output);
			Assert.Contains("CreateFurniture.kitchenList.0.floorId = 2", output);
			Assert.Contains("CreateFurniture.tableList.0.mstBuilding.name = Wooden Table", output);
			Assert.Contains("CreateFurniture.KitchenNum = 1", output);
			Assert.Contains("CreateFurniture.TableNum = 1", output);
			Assert.Contains("CreateFurniture.kitchenList.Count = 1\nCreateFurniture.tableList.Count = 1\n", output);   // each listed once
		}

		[Fact]
		public void BoughtFurnitureStandsIsSavedGoesToTheBoxAndIsPlacedAgain()
		{
			string data = Run.NewFolder();
			string bought = Run.Player(AfterTutorial + "tap CageWindowManager.OpenShopWindow\nframes 10\ntap ShopWindow.tabItemList.2.OnClick\nframes 5\n"
				+ "tap ShopWindow.shopItemList.1.OpenConfirmationWindow\nframes 5\nshow ShopWindow.currentShopItem.building.name\n"
				+ "tap ShopWindow.SetPriceAndBuy\nframes 10\ntap SelectBuilding.BuildingMoveFinish\nframes 10\n"
				+ "show SaveData.instance.data.coinNum\nshow CreateFurniture.decorationList\n", data);
			Assert.Contains("ShopWindow.currentShopItem.building.name = Flower Pot", bought);
			Assert.Contains("SaveData.instance.data.coinNum = 4900", bought);
			Assert.Contains("CreateFurniture.decorationList = [decoration31_0 (FurnitureManager)]", bought);

			string output = Run.Player(Start + "show CreateFurniture.decorationList\nshow CreateFurniture.decorationList.0.floorId\n"
				+ "tap CreateFurniture.decorationList.0.stationaryMove.SetStationary\nframes 5\ntap SelectBuilding.BuildingBox\nframes 5\n"
				+ "show CreateFurniture.decorationList\ntap BoxWindow.SetTab 2\nframes 5\nshow BoxWindow.buildingItemList.0.itemNum\n"
				+ "tap BoxWindow.buildingItemList.0.Click\nframes 5\ntap SelectBuilding.BuildingMoveFinish\nframes 5\n"
				+ "show CreateFurniture.decorationList\nshow CreateFurniture.decorationList.0.useItem.use_flag\n", data);
			// placed where the camera looks: the town's centre, floor 5
			Assert.Contains("CreateFurniture.decorationList = [decoration31_0 (FurnitureManager)]\nCreateFurniture.decorationList.0.floorId = 5", output.Replace("\r", ""));
			Assert.Contains("CreateFurniture.decorationList = []\n", output.Replace("\r", ""));
			Assert.Contains("BoxWindow.buildingItemList.0.itemNum = 1", output);
			Assert.Contains("CreateFurniture.decorationList.0.useItem.use_flag = 0", output);
		}

		/// <summary>The furniture seed (first in the Decoration tab, 2000 coins) is placed as a seed, grows for its
		/// hours and, tapped, turns into its decoration, saved. The hours pass as the device's clock moves on: the first run keeps
		/// the time of UTC−12, the next that of UTC+12 (a day later).</summary>
		[Fact]
		public void TheFurnitureSeedGrowsForItsTimeIntoItsDecoration()
		{
			string data = Run.NewFolder();
			string bought = Run.WithEnvironment(AfterTutorial + "tap CageWindowManager.OpenShopWindow\nframes 10\ntap ShopWindow.tabItemList.2.OnClick\nframes 5\n"
				+ "tap ShopWindow.shopItemList.0.OpenConfirmationWindow\nframes 5\ntap ShopWindow.SetPriceAndBuy\nframes 10\n"
				+ "tap SelectBuilding.BuildingMoveFinish\nframes 10\nshow ShopWindow.transform.localPosition\nshow SaveData.instance.data.coinNum\nshow CreateFurniture.decorationList.0.useItem.use_flag\n"
				+ "tap CreateFurniture.decorationList.0.FurnitureTap\nframes 5\nshow CreateFurniture.decorationList.0.useItem.use_flag\npause\nframes 2\n", data, "TZ", "Etc/GMT+12");
			Assert.Contains("ShopWindow.transform.localPosition = (0.0, 0.0, 0.0)", bought);   // placed: the shop back on the screen
			Assert.Contains("SaveData.instance.data.coinNum = 3000", bought);
			// a seed (use_flag -6) that a tap before its time leaves a seed
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(bought, @"decorationList\.0\.useItem\.use_flag = -6\b").Count);

			string grown = Run.WithEnvironment(Start + "show CreateFurniture.decorationList.0.buildingItem.restTime\ntap CreateFurniture.decorationList.0.FurnitureTap\nframes 30\n"
				+ "tap SceneManager2.Load Cage\nframes 60\nshow CreateFurniture.decorationList\nshow CreateFurniture.decorationList.0.useItem.use_flag\n"
				+ "show CreateFurniture.decorationList.0.mstBuilding.category\n", data, "TZ", "Etc/GMT-12");
			Assert.Contains("CreateFurniture.decorationList.0.buildingItem.restTime = 0", grown);
			Assert.Matches(@"decorationList = \[decoration\d+_0 \(FurnitureManager\)\]", grown);
			Assert.Contains("CreateFurniture.decorationList.0.useItem.use_flag = 0", grown);
			Assert.Contains("CreateFurniture.decorationList.0.mstBuilding.category = 4", grown);
		}

		[Fact]
		public void CookingAtTheKitchenPaysCoinsAndTheHarvestStocksTheDish()
		{
			string output = Run.Player(AfterTutorial + "show SaveData.instance.foodList.0\ntap CreateFurniture.kitchenList.0.FurnitureTap\nframes 10\nshow RecipeWindow.messageWindow.openFlag\n"
				+ "tap RecipeWindow.recipeItemList.0.SetCreateFood\nframes 5\nshow RecipeWindow.currentRecipeItem.recipe.name\n"
				+ "tap RecipeWindow.careSelectButtonList.0.Click\nframes 5\ntap RecipeWindow.CheckMaterial\nframes 5\n"
				+ "show SaveData.instance.data.coinNum\nshow CreateFurniture.kitchenList.0.buildingItem.createNo\n"
				+ "tap CreateFurniture.kitchenList.0.Shortening\nframes 5\ntap ShorterWorkingWindow.ClickOk\nframes 5\n"
				+ "tap CreateFurniture.kitchenList.0.FurnitureTap\nframes 5\nshow CreateFurniture.kitchenList.0.buildingItem.createNo\n"
				+ "show SaveData.instance.foodList.0\nshow SaveData.instance.collectionFoodList.0\n");
			Assert.Contains("RecipeWindow.messageWindow.openFlag = True", output);
			Assert.Contains("RecipeWindow.currentRecipeItem.recipe.name = Salad", output);
			Assert.Contains("SaveData.instance.data.coinNum = 4980\nCreateFurniture.kitchenList.0.buildingItem.createNo = 3", output.Replace("\r", ""));
			Assert.Contains("CreateFurniture.kitchenList.0.buildingItem.createNo = 0", output);
			// the salad (the first dish) in stock one more, and in the food collection
			Assert.True(output.IndexOf("SaveData.instance.foodList.0 = 3") < output.IndexOf("SaveData.instance.foodList.0 = 4"));
			Assert.Contains("SaveData.instance.foodList.0 = 3", output);
			Assert.Contains("SaveData.instance.collectionFoodList.0 = 1", output);
		}

		[Fact]
		public void AGuestFromAnotherTownEatsTheSaladAndPaysCoinsAndExp()
		{
			// Another town on the same server is the guest that GetVisitor sends; its name is on the order.
			string store = Path.Combine(Run.NewFolder(), "server.json");
			Run.Player(AfterTutorial, Run.NewFolder(), store);
			string output = Run.Player(AfterTutorial + "frames 60\ntap CreateFurniture.tableList.0.FurnitureTap\nframes 10\nshow RestaurantManager.readyWindow.openFlag\nlabels\n"
				+ "tap RestaurantManager.ClickFeed\nframes 10\nshow SaveData.instance.foodList.0\nframes 1250\ntap CreateFurniture.tableList.0.FurnitureTap\nframes 10\n"
				+ "show RestaurantManager.resultWindow.openFlag\nshow SaveData.instance.data.coinNum\nshow SaveData.instance.data.trainingExp\n", Run.NewFolder(), store);
			Assert.Contains("RestaurantManager.readyWindow.openFlag = True", output);
			Assert.Contains("label RestaurantManager/readyNameLabel: Hamtown", output);
			Assert.Contains("label RestaurantManager/restaurantItems0/itemLabel: Salad", output);
			Assert.Contains("SaveData.instance.foodList.0 = 2", output);
			// eaten in 40 seconds: the result pays the salad's 40 coins and 6 EXP, and the server hears the guest was served
			Assert.Contains("RestaurantManager.resultWindow.openFlag = True", output);
			Assert.Contains("SaveData.instance.data.coinNum = 5040", output);
			Assert.Contains("SaveData.instance.data.trainingExp = 6", output);
			Assert.Contains("\"visitorId\":\"1\"", File.ReadAllText(store));
		}

		/// <summary>An obstacle on the first floor (the grass obstacle21_0): tapped, removed with a tool.</summary>
		const string RemoveGrass = "tap CageManager.moveItemList.7.furnitureManager.FurnitureTap\nframes 10\ntap ObstacleRemovalWindow.ClickItem\nframes 10\n";

		[Fact]
		public void RemovingAnObstacleSpendsAToolPaysCoinsAndIsSaved()
		{
			string data = Run.NewFolder();
			string output = Run.Player(AfterTutorial + "show CageManager.moveItemList.7.name\ntap CageManager.moveItemList.7.furnitureManager.FurnitureTap\nframes 10\n"
				+ "show ObstacleRemovalWindow.needNumLabel.text\nshow ObstacleRemovalWindow.needCheseLabels.0.text\ntap ObstacleRemovalWindow.ClickItem\nframes 10\nshow ObstacleRemovalWindow.messageWindow.openFlag\n"
				+ "show SaveData.instance.data.coinNum\nshow SaveData.instance.expandList\npause\nframes 2\n", data);
			Assert.Contains("CageManager.moveItemList.7.name = obstacle21_0", output);
			Assert.Contains("ObstacleRemovalWindow.needNumLabel.text = 1/3", output);
			Assert.Contains("ObstacleRemovalWindow.needCheseLabels.0.text = 20", output);   // or 20 diamonds
			Assert.Contains("ObstacleRemovalWindow.messageWindow.openFlag = False", output);
			Assert.Contains("SaveData.instance.data.coinNum = 6000", output);
			Assert.Contains("SaveData.instance.expandList = [2, 1]", output);

			string again = Run.Player(Start + "show CageManager.moveItemList.7.name\nshow SaveData.instance.data.coinNum\n", data);
			Assert.Contains("CageManager.moveItemList.7.name = obstacle21_1", again);
			Assert.Contains("SaveData.instance.data.coinNum = 6000", again);
		}

		[Fact]
		public void WithNoToolLeftTheObstacleStaysAndTheShortageWindowOpens()
		{
			// three tools remove three grass obstacles; the fourth asks for a tool the player has not
			string output = Run.Player(AfterTutorial + RemoveGrass + RemoveGrass.Replace(".7.", ".8.") + RemoveGrass.Replace(".7.", ".9.")
				+ RemoveGrass.Replace(".7.", ".10.") + "show ObstacleRemovalWindow.checkWindow.openFlag\nshow SaveData.instance.expandList\n"
				+ "show SaveData.instance.data.coinNum\nshow CageManager.moveItemList.10.furnitureManager.isDelete\n");
			Assert.Contains("ObstacleRemovalWindow.checkWindow.openFlag = True", output);
			Assert.Contains("SaveData.instance.expandList = [0, 1]", output);
			Assert.Contains("SaveData.instance.data.coinNum = 8000", output);
			Assert.Contains("CageManager.moveItemList.10.furnitureManager.isDelete = False", output);
		}

		[Fact]
		public void TheMarketsSetIsPlacedAndPaidFor()
		{
			// The market's first set (a flower pot and a lamp, 300 coins) placed where the camera looks (floor 5, not yet open), turned
			// so that its lamp misses the grass there (obstacle21_23, which a closed floor keeps).
			string output = Run.Player(AfterTutorial + "tap ExhibitionSaleManager.Click\nframes 90\ntap ExhibitionSaleManager._exhibisionSaleProducts.0.Click\nframes 10\n"
				+ "tap ExhibitionSaleManager.ClickBuy\nframes 90\ntap SelectBuilding.BuildingReverse\nframes 10\ntap SelectBuilding.BuildingMoveFinish\nframes 10\nshow ExhibitionSaleManager.IsMove\nshow SaveData.instance.data.coinNum\n");
			Assert.Contains("ExhibitionSaleManager.IsMove = False", output);
			Assert.Contains("SaveData.instance.data.coinNum = 4700", output);
		}

		/// <summary>A second flower pot bought onto the first one's place overlaps it and is not placed.</summary>
		[Fact]
		public void FurnitureOverlappingAnotherIsRefused()
		{
			const string Buy = "tap CageWindowManager.OpenShopWindow\nframes 10\ntap ShopWindow.tabItemList.2.OnClick\nframes 5\n"
				+ "tap ShopWindow.shopItemList.1.OpenConfirmationWindow\nframes 5\ntap ShopWindow.SetPriceAndBuy\nframes 10\ntap SelectBuilding.BuildingMoveFinish\nframes 10\n";
			string output = Run.Player(AfterTutorial + Buy + Buy + "show CreateFurniture.currentFurniture.stationaryMove.inCollision\n"
				+ "show CreateFurniture.decorationList\nshow SaveData.instance.data.coinNum\n");
			Assert.Contains("CreateFurniture.currentFurniture.stationaryMove.inCollision = True", output);
			Assert.Contains("CreateFurniture.decorationList = [decoration31_0 (FurnitureManager)]", output);
			Assert.Contains("SaveData.instance.data.coinNum = 4900", output);
		}
	}
}
