using Xunit;

namespace Tests
{
	/// <summary>The player's state kept in the user database across leaving a scene, pausing and restarting; the master data the screens show.</summary>
	public class SaveTests
	{
		const string ToTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";
		// As in ShopTests: the coin shop's first item, 5000 coins for 25 diamonds.
		const string BuyCoins = "tap CageWindowManager.OpenCoinShopWindow\ntap DiamondShopItem.OpenConfirmationWindow\ntap CoinShop.BuyCoin\n";
		const string Shown = "show SaveData.instance.data.coinNum\nlabels\n";

		[Fact]
		public void CoinsBoughtInTheTownSurviveLeavingItAndARestart()
		{
			string data = Run.NewFolder();
			// Leaving the town (for a stage) saves; the program is then ended without any other save.
			Run.Player(ToTown + BuyCoins + "tap CityFooter.StageStart\nframes 10\nquit\n", data);

			string next = Run.Player(ToTown + Shown, data);
			Assert.Contains("SaveData.instance.data.coinNum = 10000", next);
			Assert.Contains("label CityHeader/diamondNum: 25252500", next);
		}

		[Fact]
		public void PausingSavesWhatTheNextStartLoads()
		{
			string data = Run.NewFolder();
			Run.Player(ToTown + BuyCoins + "pause\nquit\n", data);

			string next = Run.Player(ToTown + Shown, data);
			Assert.Contains("SaveData.instance.data.coinNum = 10000", next);
			Assert.Contains("label CityHeader/diamondNum: 25252500", next);
		}

		[Fact]
		public void WithoutLeavingOrPausingTheChangeIsNotKept()
		{
			string data = Run.NewFolder();
			Run.Player(ToTown + BuyCoins + "quit\n", data);

			string next = Run.Player(ToTown + Shown, data);
			Assert.Contains("SaveData.instance.data.coinNum = 5000", next);
			Assert.Contains("label CityHeader/diamondNum: 25252525", next);
		}

		[Fact]
		public void TheTownShowsTheMasterDataThroughSaveData()
		{
			string output = Run.Player(ToTown + "tap CageWindowManager.OpenShopWindow\nframes 5\nlabels\n");
			// mst_user_level through SaveData.GetLevel: level 1, 5 EXP to level 2 (the tutorial's first order), one kitchen and one table allowed (the shop's limits)
			Assert.Contains("label CityHeader/levelLabel: 1", output);
			Assert.Contains("label CityHeader/expLabel: 0/5\n", output.Replace("\r", ""));
			Assert.Matches(@"kitchenLimitLabel: \d+/1\n", output.Replace("\r", ""));
			Assert.Matches(@"tableLimitLabel: \d+/1\n", output.Replace("\r", ""));
		}
	}
}
