using Xunit;

namespace Tests
{
	/// <summary>Issue 5: coins, diamonds and billing, driven in the town as a player does.</summary>
	public class ShopTests
	{
		const string ToTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\n";

		[Fact]
		public void CoinShopTurnsDiamondsIntoCoins()
		{
			// The diamond shop seen first puts its item template away; the coin shop's first item (25 diamonds for 5000 coins) is then tapped.
			string output = Run.Player(ToTown + "frames 30\ntap DiamondShop.OpenOrConnect\ntap DiamondShop.Close\n"
				+ "tap DiamondShopItem.OpenConfirmationWindow\ntap CoinShop.BuyCoin\nframes 5\n"
				+ "show SaveData.instance.data.coinNum\nshow SaveData.instance.data.diamondPoint\nlabels\n");
			Assert.Contains("SaveData.instance.data.coinNum = 10000", output);
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252500", output);
			Assert.Contains("label CityHeader/diamondNum: 25252500", output);
		}

		[Fact]
		public void DiamondsBoughtForMoneyAreAnsweredUnpaidAndNoneAdded()
		{
			// The diamond shop is opened before the coin shop lays out its items, so its first item is the first one tapped.
			string output = Run.Player(ToTown + "tap DiamondShop.OpenOrConnect\nframes 30\n"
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
