using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>Breeding and the nursery (the Babyroom scene).</summary>
	public class BreedingTests
	{
		const string ToTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";

		/// <summary>A new player who named the town, took the first hamster offered (0: Ham, 1: Choco) and ended the tutorial, back in the town.</summary>
		static string Town(int hamster)
		{
			return ToTown + "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
				+ "tap InitialAnimalWindow.Select " + hamster + "\nframes 30\ntap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\n";
		}

		const string ToNursery = "tap CityHeader.ClickBabyroomButton\nuntil Babyroom\nframes 30\n";

		/// <summary>Drags a seed from the bait button onto the baby as a finger does (out of the button, over the baby once it is
		/// awake, up), then lets it eat (10 s). Three seeds, then each waits three hours; a drag beyond them, or onto a sleeping
		/// baby, gives none.</summary>
		static string Feed(int times)
		{
			return string.Concat(Enumerable.Repeat("tap BabyroomBaitButton.OnDragOut\nwhile BabyroomManager.babyManager.motionType Sleep\n"
				+ "while BabyroomManager.babyManager.motionType WakeUp\ntap BabyroomManager.babyManager.TouchEventMove\n"
				+ "tap BabyroomManager.babyManager.TouchEventUp\nframes 320\n", times));
		}

		/// <summary>The first baby of the nursery (nine seeds) from the first hamster, over three runs of the game ten hours apart
		/// by the device's clock (UTC−12, −2, +8): three seeds in each of the first two (four drags); the third goes on with
		/// <paramref name="last"/> in the nursery. Returns the three outputs.</summary>
		static string Raise(string data, int hamster, string last)
		{
			const string Seeds = "show SaveData.instance.data.babyCareCount\npause\nframes 2\n";
			return Run.WithEnvironment(Town(hamster) + "show SaveData.instance.tbl_user_catList.Count\n" + ToNursery + "show BabyroomListWindow.listWindow.openFlag\n"
					+ "tap BabyroomListItem.SelectAnimal\nshow BabyroomListWindow.nameLabel.text\ntap BabyroomListWindow.DecideNextBaby\nframes 5\n"
					+ "show SaveData.instance.data.babyId\nshow BabyroomManager.CurrentBabyCare.count\n" + Feed(4) + Seeds, data, "TZ", "Etc/GMT+12")
				+ Run.WithEnvironment(ToTown + ToNursery + Feed(4) + Seeds, data, "TZ", "Etc/GMT+2")
				+ Run.WithEnvironment(ToTown + ToNursery + last, data, "TZ", "Etc/GMT-8");
		}

		const string ChooseSize = "tap BabyroomManager.OpenSelectSize\ntap BabyroomManager.SelectSize 2\ntap BabyroomManager.DecideSize\nuntil Cage\nframes 30\n";

		/// <summary>The hamster list, and the pairing list that its baby button opens once the list has closed.</summary>
		const string OpenPairing = "tap CageManager.OpenCatSelectWindow\nframes 30\ntap CatSelectWindow.CloseNormalAndOpenCoupling\nframes 60\n";

		/// <summary>The icons of the two Chocos (after Ham's, not owned); their lock and heart marks start hidden, as the scene's
		/// icon holds them (the engine's blank placeholders start shown).</summary>
		static readonly string Icons = string.Concat(Enumerable.Range(1, 2).Select(i => "tap CatSelectWindow.catIconList." + i + ".lockSprite.gameObject.SetActive False\n"
			+ "tap CatSelectWindow.catIconList." + i + ".heartSprite.gameObject.SetActive False\n"));

		/// <summary>The two Chocos paired, their wait shortened with diamonds, their baby born, the town again.</summary>
		static readonly string Pair = OpenPairing + Icons + "tap CatSelectWindow.catIconList.1.SelectCat\ntap CatSelectWindow.catIconList.2.SelectCat\n"
			+ "tap CatSelectWindow.OpenCouplingDes\nframes 30\ntap CouplingCheckWindow.SetMagniTime 0\ntap CatSelectWindow.StartCoupling\nframes 60\n"
			+ "tap CatSelectWindow.OpenCoupling\nframes 30\ntap CouplingCheckWindow.buyShortButton.OpenBuyWindow\nframes 5\ntap BuyDiamondWindow.BuyStart\nframes 3\n"
			+ "tap CatSelectWindow.BornBaby\nframes 300\ntap CatSelectWindow.ReloadScene\nuntil Cage\nframes 30\n";

		/// <summary>Choco × Choco (the first hamster and the one the nursery raised from it) has a baby, from
		/// Choco's mst_mix row.</summary>
		[Fact]
		public void PairingWaitIsKeptShortenedAndEndsInABirthThatFreesTheParents()
		{
			string data = Run.NewFolder();
			// Level 3 opens pairing; the nursery gives the second hamster.
			string start = Raise(data, 1, Feed(3) + ChooseSize + "tap CityLevelUpManager.AddExp 200 0\nframes 5\n" + OpenPairing
				+ "show CatSelectWindow.couplingFlag\n" + Icons + "tap CatSelectWindow.catIconList.1.SelectCat\ntap CatSelectWindow.catIconList.2.SelectCat\n"
				+ "show CatSelectWindow.couplingButton.activeSelf\ntap CatSelectWindow.OpenCouplingDes\nframes 30\nshow CouplingCheckWindow.window.openFlag\n"
				+ "tap CouplingCheckWindow.SetMagniTime 0\ntap CatSelectWindow.StartCoupling\nframes 60\nshow SaveData.instance.couplingCatList.Count\n"
				+ "show CouplingCheckWindow.restTimeLabelFooter.text\nshow CatSelectWindow.catIconList.1.useFlag\npause\n");
			Assert.Contains("CatSelectWindow.couplingFlag = True", start);   // the list reopened in pairing mode
			Assert.Contains("CatSelectWindow.couplingButton.activeSelf = True", start);
			Assert.Contains("CouplingCheckWindow.window.openFlag = True", start);
			Assert.Contains("SaveData.instance.couplingCatList.Count = 2", start);
			Assert.Matches(@"restTimeLabelFooter\.text = 07:59:5\d", start);   // eight hours, the first time in the list
			Assert.Contains("CatSelectWindow.catIconList.1.useFlag = -3", start);

			string uses = "";
			for (int i = 0; i < 3; i++)
			{
				uses += "show SaveData.instance.tbl_user_catList." + i + ".use_flag\n";
			}
			string later = Run.WithEnvironment("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
				+ "show SaveData.instance.couplingCatList.Count\ntap CatSelectWindow.OpenCoupling\nframes 30\nshow CouplingCheckWindow.restTimeLabel.text\n"
				+ "show BuyDiamondButton.itemList.46.itemPrice\nshow SaveData.instance.data.diamondPoint\ntap CouplingCheckWindow.buyShortButton.OpenBuyWindow\nframes 5\n"
				+ "tap BuyDiamondWindow.BuyStart\nframes 3\nshow SaveData.instance.data.diamondPoint\nshow SaveData.instance.couplingCatList.Count\n"
				+ "show CouplingCheckWindow.nextObject.activeSelf\nshow SaveData.instance.data.couplingFree\n"
				+ "tap CatSelectWindow.BornBaby\nframes 300\nshow CouplingCheckWindow.bornLabel.text\nshow CouplingCheckWindow.finishButtonObject.activeSelf\n"
				+ "show CouplingCheckWindow.babyIconSprite.scale\nshow SaveData.instance.tbl_user_catList.Count\n" + uses
				+ "tap CatSelectWindow.ReloadScene\nuntil Cage\nframes 30\npause\n", data, "TZ", "Etc/GMT-8");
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
			string again = Run.WithEnvironment("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
				+ "show SaveData.instance.tbl_user_catList.Count\ntap CageManager.OpenMenuWindow\nframes 5\nshow CatSelectWindow.menuCouplingUpperLimit.text\n"
				+ "tap CageManager.OpenCatSelectWindow\nframes 30\ntap CatSelectWindow.CloseNormalAndOpenCoupling\nframes 60\n" + Icons
				+ "tap CatSelectWindow.catIconList.1.SelectCat\ntap CatSelectWindow.catIconList.2.SelectCat\ntap CatSelectWindow.OpenCouplingDes\nframes 30\n"
				+ "tap CouplingCheckWindow.SetMagniTime 0\ntap CatSelectWindow.StartCoupling\nframes 60\ntap CatSelectWindow.OpenCoupling\nframes 30\n"
				+ "show BuyDiamondButton.itemList.46.itemPrice\nshow SaveData.instance.data.diamondPoint\ntap CouplingCheckWindow.buyShortButton.OpenBuyWindow\nframes 5\n"
				+ "tap BuyDiamondWindow.BuyStart\nframes 3\nshow SaveData.instance.data.diamondPoint\nshow CouplingCheckWindow.nextObject.activeSelf\n", data, "TZ", "Etc/GMT-8");
			Assert.Contains("SaveData.instance.tbl_user_catList.Count = 3", again);
			Assert.Contains("CatSelectWindow.menuCouplingUpperLimit.text = 2/5", again);
			Assert.Contains("BuyDiamondButton.itemList.46.itemPrice = 8", again);
			int paid = int.Parse(System.Text.RegularExpressions.Regex.Match(again, @"diamondPoint = (\d+)").Groups[1].Value);
			Assert.Contains("diamondPoint = " + (paid - 8), again);
			Assert.Contains("CouplingCheckWindow.nextObject.activeSelf = True", again);
		}

		/// <summary>The pairing window offers the server's second time, 24 hours at 150 %, and the pairing takes it.</summary>
		[Fact]
		public void TheLongerPairingTimeCanBeChosen()
		{
			string output = Raise(Run.NewFolder(), 1, Feed(3) + ChooseSize + "tap CityLevelUpManager.AddExp 200 0\nframes 5\n" + OpenPairing + Icons
				+ "tap CatSelectWindow.catIconList.1.SelectCat\ntap CatSelectWindow.catIconList.2.SelectCat\ntap CatSelectWindow.OpenCouplingDes\nframes 30\nlabels\n"
				+ "tap CouplingCheckWindow.SetMagniTime 1\ntap CatSelectWindow.StartCoupling\nframes 60\n"
				+ "show SaveData.instance.data.bornPercent\nshow CouplingCheckWindow.restTimeLabelFooter.text\n");
			Assert.Contains("label CatSelectWindow/CouplingCheckWindow/UILabel: 24時間", output);
			Assert.Contains("SaveData.instance.data.bornPercent = 150", output);
			Assert.Matches(@"restTimeLabelFooter\.text = 23:59:5\d", output);
		}

		[Fact]
		public void FullNurseryAsksToBuyCapacityBeforePairing()
		{
			// Each baby counts against the nursery's capacity of five: the one it raised, and the four born of pairings.
			string output = Raise(Run.NewFolder(), 1, Feed(3) + ChooseSize + "tap CityLevelUpManager.AddExp 200 0\nframes 5\n" + string.Concat(Enumerable.Repeat(Pair, 4))
				+ "show SaveData.instance.tbl_user_catList.Count\n" + OpenPairing + "show CatSelectWindow.couplingFlag\nshow BuyDiamondWindow.window.openFlag\n"
				+ "show BuyDiamondWindow.itemType\nshow BuyDiamondWindow.itemPrise\nshow SaveData.instance.data.diamondPoint\ntap BuyDiamondWindow.BuyStart\nframes 3\n"
				+ "show SaveData.instance.data.diamondPoint\nshow SaveData.instance.data.babyCatCapacityCurrent\ntap CatSelectWindow.OpenCoupling\nframes 30\n"
				+ "show CatSelectWindow.couplingFlag\n");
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

		/// <summary>The seeds dragged onto the baby as a finger does, three, then their wait.</summary>
		[Fact]
		public void NurseryRaisesABabyThatJoinsTheHamstersAndIsSaved()
		{
			string data = Run.NewFolder();
			string output = Raise(data, 0, Feed(2) + "show SaveData.instance.data.babyCareCount\nshow BabyroomManager.finishCareWindow.openFlag\n"
				+ Feed(1) + "show SaveData.instance.data.babyCareCount\nshow BabyroomManager.finishCareWindow.openFlag\n" + ChooseSize
				+ "show SaveData.instance.tbl_user_catList.Count\nshow SaveData.instance.data.babyId\n");
			Assert.Contains("SaveData.instance.tbl_user_catList.Count = 1", output);
			Assert.Contains("BabyroomListWindow.listWindow.openFlag = True", output);
			Assert.Contains("BabyroomListWindow.nameLabel.text = ハム", output);
			Assert.Contains("SaveData.instance.data.babyId = 1", output);
			Assert.Contains("BabyroomManager.CurrentBabyCare.count = 9", output);
			// four drags a run: the fourth seed waits for the first three
			Assert.Contains("SaveData.instance.data.babyCareCount = 3\n", output.Replace("\r", ""));
			Assert.Contains("SaveData.instance.data.babyCareCount = 6\n", output.Replace("\r", ""));
			Assert.Contains("SaveData.instance.data.babyCareCount = 8\nBabyroomManager.finishCareWindow.openFlag = False", output.Replace("\r", ""));
			Assert.Contains("SaveData.instance.data.babyCareCount = 9\nBabyroomManager.finishCareWindow.openFlag = True", output.Replace("\r", ""));
			Assert.Contains("SaveData.instance.tbl_user_catList.Count = 2\nSaveData.instance.data.babyId = 0", output.Replace("\r", ""));

			string next = Run.Player("until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\nshow SaveData.instance.tbl_user_catList.Count\n", data);
			Assert.Contains("SaveData.instance.tbl_user_catList.Count = 2", next);

			// with no network, choosing the next baby opens the error window instead of leaving the nursery empty and silent
			string offline = Run.WithEnvironment(ToTown + ToNursery + "tap BabyroomListItem.SelectAnimal\ntap BabyroomListWindow.DecideNextBaby\nframes 5\n"
				+ "show BabyroomManager.errorWindow.openFlag\n", data, "GAME_SERVER_URL", "none");
			Assert.Contains("BabyroomManager.errorWindow.openFlag = True", offline);

			// the 51st baby, past the 50 care rows, is raised on the last row
			SQLitePCL.Batteries_V2.Init();
			using (var db = new SQLite.SQLiteConnection(System.IO.Path.Combine(data, "user.bytes")))
				db.Execute("UPDATE Tbl_Data_Int SET Data = 50 WHERE Id = ?", (int)SaveData.tbl_data_int_index.babyCount);
			string past = Run.Player(ToTown + ToNursery + "tap BabyroomListItem.SelectAnimal\ntap BabyroomListWindow.DecideNextBaby\nframes 5\n" + Feed(1)
				+ "show SaveData.instance.data.babyCareCount\nshow BabyroomManager.CurrentBabyCare.count\n", data);
			Assert.Contains("SaveData.instance.data.babyCareCount = 1\nBabyroomManager.CurrentBabyCare.count = 107", past.Replace("\r", ""));
		}
	}
}
