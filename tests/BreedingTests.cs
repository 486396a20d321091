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
