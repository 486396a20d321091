using System.IO;
using Xunit;

namespace Tests
{
	/// <summary>Coins, diamonds and billing, driven in the town as a player does.</summary>
	public class ShopTests
	{
		const string ToTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\n";

		/// <summary>A new player who named the town, took the first hamster and ended the tutorial, back in the town.</summary>
		const string Town = ToTown + "frames 30\ntype NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
			+ "tap InitialAnimalWindow.Select 0\nframes 30\ntap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\n";

		/// <summary>Level 2 (a level-up gives 5 diamonds), the town entered again.</summary>
		const string Level2 = "tap CityLevelUpManager.AddExp 60 0\nframes 5\ntap SceneManager2.Load Cage\nframes 60\n";

		[Fact]
		public void DiamondsBuyARoomForOneMoreHamsterAndTheServerLogsIt()
		{
			// The hamster list's buy button (a room in the yard, 30 diamonds): BuyDiamondWindow asks, BuyStart pays and adds it.
			string data = Run.NewFolder();
			string output = Run.Player(Town + "tap CatSelectWindow.diamondButton.OpenBuyWindow\nlabels\ntap BuyDiamondWindow.BuyStart\nframes 5\n"
				+ "show SaveData.instance.data.diamondPoint\nshow SaveData.instance.data.catCapacityBuy\nshow BuyDiamondWindow.window.openFlag\n", data);
			Assert.Contains("label BuyDiamondWindow/title: お庭を広げる", output);
			Assert.Contains("label BuyDiamondWindow/diamondText: x30", output);
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252495", output);
			Assert.Contains("SaveData.instance.data.catCapacityBuy = 1", output);
			Assert.Contains("BuyDiamondWindow.window.openFlag = False", output);
			Assert.Contains("\"item_category\":\"18\",\"item_id\":\"1\",\"coin_type\":\"0\",\"coin_usage\":\"30\",\"coin_before\":\"25252525\",\"coin_after\":\"25252495\"",
				File.ReadAllText(Path.Combine(data, "server.json")));
		}

		/// <summary>The kitchen's first recipe (salad, 20 coins, 2 minutes) cooked by the first hamster.</summary>
		const string Cook = "tap CreateFurniture.kitchenList.0.FurnitureTap\nframes 5\ntap RecipeWindow.recipeItemList.0.SetCreateFood\nframes 3\n"
			+ "tap RecipeWindow.careSelectButtonList.0.Click\nframes 3\ntap RecipeWindow.CheckMaterial\nframes 5\n";

		[Fact]
		public void DiamondsShortenTheKitchensWait()
		{
			// No wait but a furniture's has a shortening (ShorterWorkingWindow takes a FurnitureManager): a diamond a 10 minutes.
			string output = Run.Player(Town + Cook + "show RecipeWindow.selectKitchen.buildingItem.createNo\ntap RecipeWindow.selectKitchen.Shortening\nframes 3\n"
				+ "show ShorterWorkingWindow.payNum.text\ntap ShorterWorkingWindow.ClickOk\nframes 3\nshow SaveData.instance.data.diamondPoint\n"
				+ "show RecipeWindow.selectKitchen.buildingItem.restTime\nshow ShorterWorkingWindow.messageWindow.openFlag\n"
				+ "tap RecipeWindow.selectKitchen.FurnitureTap\nframes 5\nshow RecipeWindow.selectKitchen.buildingItem.createNo\n");
			Assert.Contains("RecipeWindow.selectKitchen.buildingItem.createNo = 3", output);
			Assert.Contains("ShorterWorkingWindow.payNum.text = 1", output);
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252524", output);
			Assert.Contains("RecipeWindow.selectKitchen.buildingItem.restTime = 0", output);
			Assert.Contains("ShorterWorkingWindow.messageWindow.openFlag = False", output);
			// The dish is harvested at once.
			Assert.Contains("RecipeWindow.selectKitchen.buildingItem.createNo = 0", output);
		}

		[Fact]
		public void AWaitAlreadyOverCostsNoDiamondsAndTheWindowCloses()
		{
			string output = Run.Player(Town + Cook + "tap RecipeWindow.selectKitchen.Shortening\ntap ShorterWorkingWindow.ClickOk\nframes 3\n"
				+ "tap RecipeWindow.selectKitchen.Shortening\nframes 3\nshow ShorterWorkingWindow.messageWindow.openFlag\n"
				+ "tap ShorterWorkingWindow.ClickOk\nframes 3\nshow SaveData.instance.data.diamondPoint\n");
			Assert.Contains("ShorterWorkingWindow.messageWindow.openFlag = False", output);
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252524", output);
		}

		[Fact]
		public void TimedSaleFromTheServerSellsItsItemsForDiamonds()
		{
			// The server's sale (3 bombs, 60 → 30 diamonds, for a day) from level 2 on.
			string output = Run.Player(Town + Level2 + "show SaleManager.saleButton.activeSelf\ntap SaleManager.OpenSale\nlabels\n"
				+ "tap SaleManager.Buy\nframes 5\nshow SaveData.instance.data.diamondPoint\nshow SaveData.instance.data.bombPoint\nshow SaleManager.successWindow.openFlag\n");
			Assert.Contains("SaleManager.saleButton.activeSelf = True", output);
			Assert.Contains("label SaleManager/offLabel: 50%OFF", output);
			// The sale's title and its item
			Assert.Contains("label SaleManager/titleLabels0: はじめてセール", output);
			Assert.Contains("label SaleManager/nameList0: ボム", output);
			Assert.Contains("label SaleManager/numList0: x3", output);
			Assert.Contains("label SaleManager/restTimeLabel: 残り 23:59:5", output);
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252500", output);
			Assert.Contains("SaveData.instance.data.bombPoint = 3", output);
			Assert.Contains("SaleManager.successWindow.openFlag = True", output);
		}

		[Fact]
		public void SaleWaitsForItsLevelAndIsSoldOnlyOnce()
		{
			string output = Run.Player(Town + "show SaleManager.saleButton.activeSelf\n" + Level2 + "tap SaleManager.Buy\nframes 5\n"
				+ "tap SceneManager2.Load Cage\nframes 60\nshow SaleManager.saleButton.activeSelf\nshow SaveData.instance.data.bombPoint\n");
			// Shown neither at level 1 nor once bought (its 3 bombs were bought at level 2).
			Assert.Contains("SaleManager.saleButton.activeSelf = False", output);
			Assert.DoesNotContain("SaleManager.saleButton.activeSelf = True", output);
			Assert.Contains("SaveData.instance.data.bombPoint = 3", output);
		}

		/// <summary>The header's coin button opens the CoinShop's own window with its six packs.</summary>
		[Fact]
		public void CoinShopTurnsDiamondsIntoCoins()
		{
			// The coin shop's first item (25 diamonds for 5000 coins) is tapped.
			string output = Run.Player(ToTown + "frames 30\ntap CageWindowManager.OpenCoinShopWindow\nlabels\n"
				+ "tap DiamondShopItem.OpenConfirmationWindow\ntap CoinShop.BuyCoin\nframes 5\n"
				+ "show SaveData.instance.data.coinNum\nshow SaveData.instance.data.diamondPoint\nlabels\n");
			Assert.Contains("label CoinShop/CoinShopItem_6/addNumLabel: x250000", output);
			Assert.Contains("SaveData.instance.data.coinNum = 10000", output);
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252500", output);
			Assert.Contains("label CityHeader/diamondNum: 25252500", output);
		}

		/// <summary>The header's diamond button opens the DiamondShop's window, which lays out the server's packs.</summary>
		[Fact]
		public void DiamondButtonOpensTheDiamondShopWithItsPacks()
		{
			string output = Run.Player(ToTown + "frames 30\ntap CageWindowManager.OpenDiamondShopWindow\nframes 40\nshow DiamondShop.messageWindow.openFlag\nlabels\n");
			Assert.Contains("DiamondShop.messageWindow.openFlag = True", output);
			Assert.Contains("label DiamondShop/DiamondShopItem_1/addNumLabel: x10", output);
			Assert.Contains("label DiamondShop/DiamondShopItem_6/addNumLabel: x600", output);
		}

		[Fact]
		public void DiamondsBoughtForMoneyAreAnsweredUnpaidAndNoneAdded()
		{
			// The header's diamond button opens the shop (laid closed, so a tap reaches it only then); its first item is tapped.
			string output = Run.Player(ToTown + "tap CageWindowManager.OpenDiamondShopWindow\nframes 40\n"
				+ "tap DiamondShopItem.OpenConfirmationWindow\nshow DiamondShop.currentDiamondShopItem.diamondInfo.productId\n"
				+ "tap DiamondShop.Buy\nframes 20\n"
				+ "show DiamondShop.errorWindow.openFlag\nshow DiamondShop.buySuccessWindow.openFlag\nshow SaveData.instance.data.diamondPoint\n");
			Assert.Contains("JsonController : Success\nUrl : https://game-api.example//Purchase/GetProductList", output.Replace("\r", ""));
			Assert.Contains("DiamondShop.currentDiamondShopItem.diamondInfo.productId = diamond1", output);
			Assert.Contains("Purchasing: diamond1 is not paid for", output);
			Assert.Contains("PurchaseManager.OnPurchaseFailed", output);
			Assert.Contains("DiamondShop.errorWindow.openFlag = True", output);
			Assert.Contains("DiamondShop.buySuccessWindow.openFlag = False", output);
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252525", output);
		}
	}
}
