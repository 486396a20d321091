using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>Issue 14: breeding and the nursery (the Babyroom scene).</summary>
	public class BreedingTests
	{
		/// <summary>A new player who named the town, took the first hamster and ended the tutorial, back in the town.</summary>
		const string Town = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
			+ "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
			+ "tap InitialAnimalWindow.Select 0\nframes 30\ntap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\n";

		/// <summary>Drags a seed from the bait button onto the baby, then lets it eat (10 s).</summary>
		static string Feed(int times)
		{
			return string.Concat(Enumerable.Repeat("tap BabyroomBaitButton.OnDragOut\ntap BabyroomManager.SetBait\nframes 320\n", times));
		}

		/// <summary>Raises the next baby in the nursery: the parent chosen, fed as many times as its care needs, a size chosen.</summary>
		static string Raise(int feeds)
		{
			return "tap CityHeader.ClickBabyroomButton\nuntil Babyroom\nframes 30\ntap BabyroomListItem.SelectAnimal\ntap BabyroomListWindow.DecideNextBaby\nframes 5\n"
				+ Feed(feeds) + "show BabyroomManager.finishCareWindow.openFlag\n"
				+ "tap BabyroomManager.OpenSelectSize\ntap BabyroomManager.SelectSize 2\ntap BabyroomManager.DecideSize\nuntil Cage\nframes 30\n";
		}

		/// <summary>The hamster list, and the pairing list that its baby button opens once the list has closed.</summary>
		const string OpenPairing = "tap CageManager.OpenCatSelectWindow\nframes 30\ntap CatSelectWindow.CloseNormalAndOpenCoupling\nframes 60\n";

		[Fact]
		public void PairingWaitIsKeptShortenedAndEndsInABirthThatFreesTheParents()
		{
			string data = Run.NewFolder();
			// Level 3 opens pairing; the nursery gives the second hamster. The icons' lock and heart marks start hidden, as the
			// scene's icon holds them (the engine's blank placeholders start shown).
			string icons = "";
			for (int i = 0; i < 2; i++)
			{
				icons += "tap CatSelectWindow.catIconList." + i + ".lockSprite.gameObject.SetActive False\n"
					+ "tap CatSelectWindow.catIconList." + i + ".heartSprite.gameObject.SetActive False\n";
			}
			string start = Run.Player(Town + "tap CityLevelUpManager.AddExp 200 0\nframes 5\n" + Raise(9) + OpenPairing
				+ "show CatSelectWindow.couplingFlag\n" + icons + "tap CatSelectWindow.catIconList.0.SelectCat\ntap CatSelectWindow.catIconList.1.SelectCat\n"
				+ "show CatSelectWindow.couplingButton.activeSelf\ntap CatSelectWindow.OpenCouplingDes\nframes 30\nshow CouplingCheckWindow.window.openFlag\n"
				+ "tap CouplingCheckWindow.SetMagniTime 0\ntap CatSelectWindow.StartCoupling\nframes 60\nshow SaveData.instance.couplingCatList.Count\n"
				+ "show CouplingCheckWindow.restTimeLabelFooter.text\nshow CatSelectWindow.catIconList.0.useFlag\npause\n", data);
			Assert.Contains("CatSelectWindow.couplingFlag = True", start);   // the list reopened in pairing mode
			Assert.Contains("CatSelectWindow.couplingButton.activeSelf = True", start);
			Assert.Contains("CouplingCheckWindow.window.openFlag = True", start);
			Assert.Contains("SaveData.instance.couplingCatList.Count = 2", start);
			Assert.Matches(@"restTimeLabelFooter\.text = 07:59:5\d", start);   // eight hours, the first time in the list
			Assert.Contains("CatSelectWindow.catIconList.0.useFlag = -3", start);

			string uses = "";
			for (int i = 0; i < 3; i++)
			{
				uses += "show SaveData.instance.tbl_user_catList." + i + ".use_flag\n";
			}
			string later = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
				+ "show SaveData.instance.couplingCatList.Count\ntap CatSelectWindow.OpenCoupling\nframes 30\nshow CouplingCheckWindow.restTimeLabel.text\n"
				+ "show BuyDiamondButton.itemList.46.itemPrice\nshow SaveData.instance.data.diamondPoint\ntap CouplingCheckWindow.buyShortButton.OpenBuyWindow\nframes 5\n"
				+ "tap BuyDiamondWindow.BuyStart\nframes 3\nshow SaveData.instance.data.diamondPoint\nshow SaveData.instance.couplingCatList.Count\n"
				+ "show CouplingCheckWindow.nextObject.activeSelf\nshow SaveData.instance.data.couplingFree\n"
				+ "tap CatSelectWindow.BornBaby\nframes 300\nshow CouplingCheckWindow.bornLabel.text\nshow CouplingCheckWindow.finishButtonObject.activeSelf\n"
				+ "show CouplingCheckWindow.babyIconSprite.scale\nshow SaveData.instance.tbl_user_catList.Count\n" + uses
				+ "tap CatSelectWindow.ReloadScene\nuntil Cage\nframes 30\npause\n", data);
			Assert.Contains("SaveData.instance.couplingCatList.Count = 2", later);   // the wait was saved
			Assert.Matches(@"restTimeLabel\.text = 07:5\d:\d\d", later);
			Assert.Contains("BuyDiamondButton.itemList.46.itemPrice = 0", later);   // the first shortening is free
			int before = int.Parse(System.Text.RegularExpressions.Regex.Match(later, @"diamondPoint = (\d+)").Groups[1].Value);
			Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(later, "diamondPoint = " + before + "\\b").Count);
			Assert.Contains("SaveData.instance.couplingCatList.Count = 0", later);   // the wait is over: the parents wait for their baby
			Assert.Contains("CouplingCheckWindow.nextObject.activeSelf = True", later);
			Assert.Contains("SaveData.instance.data.couplingFree = 1", later);   // the next one is paid
			// Next: the baby is drawn (a new hamster, or from the parents' mst_mix) and joins the list small; the parents are free again.
			Assert.Matches(@"bornLabel\.text = (赤ちゃん|新しいハムスター)が生まれたよ！", later);
			Assert.Contains("CouplingCheckWindow.finishButtonObject.activeSelf = True", later);
			Assert.Matches(@"babyIconSprite\.scale = 0\.[5-9]\b", later);
			Assert.Contains("SaveData.instance.tbl_user_catList.Count = 3", later);
			Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(later, @"tbl_user_catList\.\d\.use_flag = -1\b").Count);

			// Kept over a restart: three hamsters, the baby counted against the nursery's capacity; pairing again, the second
			// shortening costs a diamond an hour of the wait.
			string again = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
				+ "show SaveData.instance.tbl_user_catList.Count\ntap CageManager.OpenMenuWindow\nframes 5\nshow CatSelectWindow.menuCouplingUpperLimit.text\n"
				+ "tap CageManager.OpenCatSelectWindow\nframes 30\ntap CatSelectWindow.CloseNormalAndOpenCoupling\nframes 60\n" + icons
				+ "tap CatSelectWindow.catIconList.0.SelectCat\ntap CatSelectWindow.catIconList.1.SelectCat\ntap CatSelectWindow.OpenCouplingDes\nframes 30\n"
				+ "tap CouplingCheckWindow.SetMagniTime 0\ntap CatSelectWindow.StartCoupling\nframes 60\ntap CatSelectWindow.OpenCoupling\nframes 30\n"
				+ "show BuyDiamondButton.itemList.46.itemPrice\nshow SaveData.instance.data.diamondPoint\ntap CouplingCheckWindow.buyShortButton.OpenBuyWindow\nframes 5\n"
				+ "tap BuyDiamondWindow.BuyStart\nframes 3\nshow SaveData.instance.data.diamondPoint\nshow CouplingCheckWindow.nextObject.activeSelf\n", data);
			Assert.Contains("SaveData.instance.tbl_user_catList.Count = 3", again);
			Assert.Contains("CatSelectWindow.menuCouplingUpperLimit.text = 2/5", again);
			Assert.Contains("BuyDiamondButton.itemList.46.itemPrice = 8", again);
			int paid = int.Parse(System.Text.RegularExpressions.Regex.Match(again, @"diamondPoint = (\d+)").Groups[1].Value);
			Assert.Contains("diamondPoint = " + (paid - 8), again);
			Assert.Contains("CouplingCheckWindow.nextObject.activeSelf = True", again);
		}

		/// <summary>Issue 21 item 10: the pairing window offers the server's second time, 24 hours at 150 %, and the pairing takes it.</summary>
		[Fact]
		public void TheLongerPairingTimeCanBeChosen()
		{
			string icons = "";
			for (int i = 0; i < 2; i++)
			{
				icons += "tap CatSelectWindow.catIconList." + i + ".lockSprite.gameObject.SetActive False\n"
					+ "tap CatSelectWindow.catIconList." + i + ".heartSprite.gameObject.SetActive False\n";
			}
			string output = Run.Player(Town + "tap CityLevelUpManager.AddExp 200 0\nframes 5\n" + Raise(9) + OpenPairing + icons
				+ "tap CatSelectWindow.catIconList.0.SelectCat\ntap CatSelectWindow.catIconList.1.SelectCat\ntap CatSelectWindow.OpenCouplingDes\nframes 30\nlabels\n"
				+ "tap CouplingCheckWindow.SetMagniTime 1\ntap CatSelectWindow.StartCoupling\nframes 60\n"
				+ "show SaveData.instance.data.bornPercent\nshow CouplingCheckWindow.restTimeLabelFooter.text\n");
			Assert.Contains("label CatSelectWindow/CouplingCheckWindow/UILabel: 24時間", output);
			Assert.Contains("SaveData.instance.data.bornPercent = 150", output);
			Assert.Matches(@"restTimeLabelFooter\.text = 23:59:5\d", output);
		}

		[Fact]
		public void FullNurseryAsksToBuyCapacityBeforePairing()
		{
			// Each hamster raised in the nursery counts against its capacity of five; each next baby needs two seeds more.
			string output = Run.Player(Town + "tap CityLevelUpManager.AddExp 200 0\nframes 5\n" + Raise(9) + Raise(11) + Raise(13) + Raise(15) + Raise(17)
				+ "show SaveData.instance.tbl_user_catList.Count\n" + OpenPairing + "show CatSelectWindow.couplingFlag\nshow BuyDiamondWindow.window.openFlag\n"
				+ "show BuyDiamondWindow.itemType\nshow BuyDiamondWindow.itemPrise\nshow SaveData.instance.data.diamondPoint\ntap BuyDiamondWindow.BuyStart\nframes 3\n"
				+ "show SaveData.instance.data.diamondPoint\nshow SaveData.instance.data.babyCatCapacityCurrent\ntap CatSelectWindow.OpenCoupling\nframes 30\n"
				+ "show CatSelectWindow.couplingFlag\n");
			Assert.Equal(5, System.Text.RegularExpressions.Regex.Matches(output, "finishCareWindow.openFlag = True").Count);
			Assert.Contains("SaveData.instance.tbl_user_catList.Count = 6", output);
			Assert.Contains("CatSelectWindow.couplingFlag = False", output);   // full: no pairing list
			Assert.Contains("BuyDiamondWindow.window.openFlag = True", output);
			Assert.Contains("BuyDiamondWindow.itemType = BabyCapacity", output);
			Assert.Contains("BuyDiamondWindow.itemPrise = 30", output);
			int before = int.Parse(System.Text.RegularExpressions.Regex.Match(output, @"diamondPoint = (\d+)").Groups[1].Value);
			Assert.Contains("diamondPoint = " + (before - 30), output);
			Assert.Contains("SaveData.instance.data.babyCatCapacityCurrent = 10", output);
			Assert.Contains("CatSelectWindow.couplingFlag = True", output);   // room again: the pairing list opens
		}

		[Fact]
		public void NurseryRaisesABabyThatJoinsTheHamstersAndIsSaved()
		{
			string data = Run.NewFolder();
			string output = Run.Player(Town + "show SaveData.instance.tbl_user_catList.Count\ntap CityHeader.ClickBabyroomButton\nuntil Babyroom\nframes 30\n"
				+ "show BabyroomListWindow.listWindow.openFlag\ntap BabyroomListItem.SelectAnimal\nshow BabyroomListWindow.nameLabel.text\n"
				+ "tap BabyroomListWindow.DecideNextBaby\nframes 5\nshow SaveData.instance.data.babyId\nshow BabyroomManager.CurrentBabyCare.count\n"
				+ Feed(8) + "show SaveData.instance.data.babyCareCount\nshow BabyroomManager.finishCareWindow.openFlag\n"
				+ Feed(1) + "show SaveData.instance.data.babyCareCount\nshow BabyroomManager.finishCareWindow.openFlag\n"
				+ "tap BabyroomManager.OpenSelectSize\ntap BabyroomManager.SelectSize 2\ntap BabyroomManager.DecideSize\nuntil Cage\nframes 30\n"
				+ "show SaveData.instance.tbl_user_catList.Count\nshow SaveData.instance.data.babyId\n", data);
			Assert.Contains("SaveData.instance.tbl_user_catList.Count = 1", output);
			Assert.Contains("BabyroomListWindow.listWindow.openFlag = True", output);
			Assert.Contains("BabyroomListWindow.nameLabel.text = ハム", output);
			Assert.Contains("SaveData.instance.data.babyId = 1", output);
			Assert.Contains("BabyroomManager.CurrentBabyCare.count = 9", output);
			Assert.Contains("SaveData.instance.data.babyCareCount = 8\nBabyroomManager.finishCareWindow.openFlag = False", output.Replace("\r", ""));
			Assert.Contains("SaveData.instance.data.babyCareCount = 9\nBabyroomManager.finishCareWindow.openFlag = True", output.Replace("\r", ""));
			Assert.Contains("SaveData.instance.tbl_user_catList.Count = 2\nSaveData.instance.data.babyId = 0", output.Replace("\r", ""));

			string next = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\nshow SaveData.instance.tbl_user_catList.Count\n", data);
			Assert.Contains("SaveData.instance.tbl_user_catList.Count = 2", next);
		}
	}
}
