using Xunit;

namespace Tests
{
	/// <summary>Issue 7: level-up, city and daily missions, achievements, the collection book and the food roulette, in the town.</summary>
	public class ProgressTests
	{
		/// <summary>A new player who named the town, took the first hamster and ended the tutorial, back in the town.</summary>
		const string Town = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
			+ "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
			+ "tap InitialAnimalWindow.Select 0\nframes 30\ntap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\n";

		[Fact]
		public void LevelUpOpensItsWindowPaysDiamondsAndCloses()
		{
			string output = Run.Player(Town + "tap CityLevelUpManager.AddExp 100 0\nframes 5\n"
				+ "show CityLevelUpManager.messageWindow.openFlag\nshow CityLevelUpManager.text.text\nshow SaveData.instance.data.diamondPoint\nlabels\n"
				+ "tap CityLevelUpManager.Close\nshow CityLevelUpManager.messageWindow.openFlag\n");
			Assert.Contains("CityLevelUpManager.messageWindow.openFlag = True", output);
			Assert.Contains("CityLevelUpManager.text.text = Lv.1 → Lv.2", output);
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252530", output);
			Assert.Contains("label CityHeader/levelLabel: 2", output);
			Assert.Contains("label CityHeader/expLabel: 100/120", output);
			Assert.Contains("CityLevelUpManager.messageWindow.openFlag = False", output);
		}

		[Fact]
		public void ReachedAchievementPaysItsRewardAndLowersTheNotice()
		{
			string output = Run.Player(Town + "tap CityLevelUpManager.AddExp 1200 0\nframes 5\ntap CityLevelUpManager.Close\n"
				+ "tap SceneManager2.Load Cage\nframes 60\ntap AchieveManager.Open\nframes 5\n"
				+ "show AchieveBase.conditionLabel.text\nshow AchieveBase.conditionNumLabel.text\nlabels\n"
				+ "tap AchieveBase.GetItem\nframes 5\nshow SaveData.instance.data.bombPoint\nshow AchieveManager.getItemWindow.openFlag\nlabels\n");
			Assert.Contains("AchieveBase.conditionLabel.text = レベル", output);
			Assert.Contains("AchieveBase.conditionNumLabel.text = 10/10", output);
			Assert.Contains("label AchieveManager/achieveNumLabelList0: 1", output);
			Assert.Contains("SaveData.instance.data.bombPoint = 1", output);
			Assert.Contains("AchieveManager.getItemWindow.openFlag = True", output);
			Assert.Contains("label AchieveManager/achieveNumLabelList0: 0", output);
		}

		[Fact]
		public void CityMissionCountsTheRouletteOnce()
		{
			string output = Run.Player(Town + "tap CityMissionManager.Open\nshow SaveData.instance.data.isStartMission\n"
				+ "tap RouletteManager.Open\ntap RouletteManager.Spin\nframes 120\ntap RouletteManager.Spin\nframes 120\n"
				+ "tap CityMissionManager.Open\nlabels\n");
			Assert.Contains("SaveData.instance.data.isStartMission = True", output);
			Assert.Contains("label CityMissionManager/cityMissionItemBase(Clone)/countLabel: 1/1", output);
			Assert.DoesNotContain("countLabel: 2/1", output);
		}

		[Fact]
		public void DailyMissionsOpenWithTodaysThree()
		{
			string output = Run.Player(Town + "tap DailyMissionManager.Open\nshow DailyMissionManager.listWindow.openFlag\n"
				+ "show SaveData.instance.data.missionIds\nshow SaveData.instance.data.missionCounts\nshow DailyMissionManager.rewardButton.activeSelf\n");
			Assert.Contains("DailyMissionManager.listWindow.openFlag = True", output);
			Assert.Matches(@"SaveData.instance.data.missionIds = \[[1-9]\d*, [1-9]\d*, [1-9]\d*\]", output);
			Assert.Contains("SaveData.instance.data.missionCounts = [0, 0, 0]", output);
			Assert.Contains("DailyMissionManager.rewardButton.activeSelf = False", output);
		}

		[Fact]
		public void CollectionBookCountsTheHamstersAndTheFoods()
		{
			string output = Run.Player(Town + "tap CollectionListWindow.Open\nshow CollectionListWindow.categoryWindow.openFlag\n"
				+ "tap CollectionListWindow.OpenLoveList\nshow CollectionListWindow.animalNumLabel.text\nshow CollectionListWindow.loveRankLabel.text\n"
				+ "tap CollectionListWindow.OpenFoodList\nshow CollectionListWindow.rankLabel.text\n"
				+ "tap CollectionWindow.OpenCollectionWindow\nshow CollectionWindow.collectionWindow.openFlag\nshow CollectionWindow.collectionManager.hamsterButton.activeSelf\n");
			Assert.Contains("CollectionListWindow.categoryWindow.openFlag = True", output);
			Assert.Contains("CollectionListWindow.animalNumLabel.text = 1/8", output);
			Assert.Contains("CollectionListWindow.loveRankLabel.text = 0/24", output);
			Assert.Contains("CollectionListWindow.rankLabel.text = 0/54", output);
			Assert.Contains("CollectionWindow.collectionWindow.openFlag = True", output);
			Assert.Contains("CollectionWindow.collectionManager.hamsterButton.activeSelf = False", output);
		}

		[Fact]
		public void RouletteGivesOneFoodThenWaitsForItsTimer()
		{
			string output = Run.Player(Town + "tap RouletteManager.Open\nshow RouletteManager.rouletteWindow.openFlag\nshow RouletteManager.spinButton.activeSelf\n"
				+ "tap RouletteManager.Spin\nframes 120\nshow RouletteManager.getWindow.openFlag\nshow RouletteManager.getSprite.spriteName\n"
				+ "show RouletteManager.spinButton.activeSelf\nshow RouletteManager.timeLabel.text\n");
			Assert.Contains("RouletteManager.rouletteWindow.openFlag = True", output);
			Assert.Contains("RouletteManager.spinButton.activeSelf = True", output);
			Assert.Contains("RouletteManager.getWindow.openFlag = True", output);
			Assert.Matches(@"RouletteManager.getSprite.spriteName = item_\d+", output);
			Assert.Contains("RouletteManager.spinButton.activeSelf = False", output);
			Assert.Contains("RouletteManager.timeLabel.text = 02:59:", output);
		}
	}
}
