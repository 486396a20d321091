/*
 * Checks the town's progress features by running scripts through Run.Player or Run.WithEnvironment
 * and reading back the "name = value" lines and the "label path: text" lines printed by "labels".
 * Each script starts from Town, a new player with one hamster in the town, or from Back, which
 * resumes an earlier run's save when given the same folder. Many tests show one count several
 * times and compare the list of matches, so a reward paid twice or not at all shows up as a wrong
 * step between counts. Cook is a script fragment that is repeated to build up love for the first
 * hamster.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>Level-up, city and daily missions, achievements, the collection book and the food roulette, in the town.</summary>
	public class ProgressTests
	{
		/// <summary>A new player who named the town, took the first hamster and ended the tutorial, back in the town.</summary>
		const string Town = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
			+ "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
			+ "tap InitialAnimalWindow.Select 0\nframes 30\ntap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\n";

		[Fact]
		public void LevelUpOpensItsWindowPaysDiamondsAndCloses()
		{
			// AddExp 100 and five frames open the level-up window; "labels" then dumps the
			// header's level and EXP labels before the window is closed.
			string output = Run.Player(Town + "tap CityLevelUpManager.AddExp 100 0\nframes 5\n"
				+ "show CityLevelUpManager.messageWindow.openFlag\nshow CityLevelUpManager.text.text\nshow SaveData.instance.data.diamondPoint\nlabels\n"
				+ "tap CityLevelUpManager.Close\nshow CityLevelUpManager.messageWindow.openFlag\n");
			Assert.Contains("CityLevelUpManager.messageWindow.openFlag = True", output);
			Assert.Contains("CityLevelUpManager.text.text = Lv.1 → Lv.2", output);
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252530", output);
			Assert.Contains("label CityHeader/levelLabel: 2", output);
			// After the level-up the header reads 100 EXP out of the next level's 120.
			Assert.Contains("label CityHeader/expLabel: 100/120", output);
			Assert.Contains("CityLevelUpManager.messageWindow.openFlag = False", output);
		}

		[Fact]
		public void ReachedAchievementPaysItsRewardAndLowersTheNotice()
		{
			// AddExp 1200 raises the level enough for the level achievement, and the town reloads
			// before the achievement window is opened.
			string output = Run.Player(Town + "tap CityLevelUpManager.AddExp 1200 0\nframes 5\ntap CityLevelUpManager.Close\n"
				+ "tap SceneManager2.Load Cage\nframes 60\ntap AchieveManager.Open\nframes 5\n"
				+ "show AchieveBase.conditionLabel.text\nshow AchieveBase.conditionNumLabel.text\nlabels\n"
				+ "tap AchieveBase.GetItem\nframes 5\nshow SaveData.instance.data.bombPoint\nshow AchieveManager.getItemWindow.openFlag\nlabels\n");
			Assert.Contains("AchieveBase.conditionLabel.text = レベル", output);
			Assert.Contains("AchieveBase.conditionNumLabel.text = 10/10", output);
			// The notice count reads 1 before GetItem and 0 after it, and the reward sets the bomb
			// count to 1.
			Assert.Contains("label AchieveManager/achieveNumLabelList0: 1", output);
			Assert.Contains("SaveData.instance.data.bombPoint = 1", output);
			Assert.Contains("AchieveManager.getItemWindow.openFlag = True", output);
			Assert.Contains("label AchieveManager/achieveNumLabelList0: 0", output);
		}

		[Fact]
		public void CityMissionCountsTheRouletteOnce()
		{
			// The wheel is spun twice, 120 frames apart; the mission label must read 1/1 and never
			// 2/1.
			string output = Run.Player(Town + "tap CityMissionManager.Open\nshow SaveData.instance.data.isStartMission\n"
				+ "tap RouletteManager.Open\ntap RouletteManager.Spin\nframes 120\ntap RouletteManager.Spin\nframes 120\n"
				+ "tap CityMissionManager.Open\nlabels\n");
			Assert.Contains("SaveData.instance.data.isStartMission = True", output);
			Assert.Contains("label CityMissionManager/cityMissionItemBase(Clone)/countLabel: 1/1", output);
			Assert.DoesNotContain("countLabel: 2/1", output);
		}

		/// <summary>The roulette's wheel shows its eight prizes (foods, one to three of each).</summary>
		[Fact]
		public void FoodRouletteWheelShowsItsPrizes()
		{
			// Shows the sprite of the first slot and dumps labels, so slots 0 and 7, the first and
			// the last of eight, can be checked.
			string output = Run.Player(Town + "tap RouletteManager.Open\nshow RouletteManager.rouletteWindow.openFlag\nshow RouletteManager.targetList.0.itemSprite.spriteName\nlabels\n");
			Assert.Contains("RouletteManager.rouletteWindow.openFlag = True", output);
			Assert.Contains("RouletteManager.targetList.0.itemSprite.spriteName = item_3", output);
			Assert.Contains("label RouletteManager/targetList0/itemNum: x1", output);
			Assert.Contains("label RouletteManager/targetList7/itemNum: x2", output);
		}

		/// <summary>Today's three, of a level-1 player (the salad counter, no friends yet); only what they can do (salads, coins, EXP, orders, the fortune).</summary>
		[Fact]
		public void DailyMissionsOpenWithTodaysThree()
		{
			// Shows the drawn ids and their counts right after the window opens, before any play.
			string output = Run.Player(Town + "tap DailyMissionManager.Open\nshow DailyMissionManager.listWindow.openFlag\n"
				+ "show SaveData.instance.data.missionIds\nshow SaveData.instance.data.missionCounts\nshow DailyMissionManager.rewardButton.activeSelf\n");
			Assert.Contains("DailyMissionManager.listWindow.openFlag = True", output);
			// Three positive ids with no leading zero.
			Assert.Matches(@"SaveData.instance.data.missionIds = \[[1-9]\d*, [1-9]\d*, [1-9]\d*\]", output);
			// Takes the bracketed list and checks each number in it against the ids a level-1
			// player can be given.
			Assert.All(Regex.Matches(Regex.Match(output, @"missionIds = \[.*\]").Value, @"\d+"), id => Assert.Contains(int.Parse(id.Value), new[] { 1, 8, 9, 11, 13 }));
			Assert.Contains("SaveData.instance.data.missionCounts = [0, 0, 0]", output);
			Assert.Contains("DailyMissionManager.rewardButton.activeSelf = False", output);
		}

		/// <summary>A player back in the town the next time (the save of the last pause).</summary>
		const string Back = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 60\n";

		[Fact]
		public void DailyMissionsCountPlayPayEachRewardOnceAndAreSaved()
		{
			// Today's three are drawn at random; EXP (GetExp), a fortune at level 20 (UseCoin 1000, FortuneTelling) finish theirs.
			string data = Run.NewFolder();
			// Opens the missions, adds 5250 EXP to reach the fortune level, runs the fortune with
			// its animation skipped, and shows the counts before pausing.
			string play = Run.Player(Town + "tap DailyMissionManager.Open\nshow SaveData.instance.data.missionIds\n"
				+ "tap CityLevelUpManager.AddExp 5250 0\nframes 5\ntap CityLevelUpManager.Close\ntap FortuneTellingManager.Open\nframes 3\n"
				+ "tap FortuneTellingManager.StartAnimation\nframes 3\ntap FortuneTellingManager.SkipAnimation\nframes 5\n"
				+ "show SaveData.instance.data.missionCounts\npause\nframes 5\n", data);
			// Splits a list such as "1, 9, 13" into the ids 1, 9 and 13.
			int[] ids = Regex.Match(play, @"missionIds = \[(.*)\]").Groups[1].Value.Split(", ").Select(int.Parse).ToArray();
			// Expected count per id: 100 for id 9, 1000 for id 8, 1 for id 13, 0 otherwise; ids 1,
			// 9, 13 give [0, 100, 1] and a clear of 2.
			int[] done = ids.Select(id => id == 9 ? 100 : id == 8 ? 1000 : id == 13 ? 1 : 0).ToArray();
			int clear = done.Count(n => n > 0);
			string counts = "SaveData.instance.data.missionCounts = [" + string.Join(", ", done) + "]";
			Assert.Contains(counts, play);

			// Back resumes the save in the same folder; GetReward is tapped twice, with coins
			// shown before and after each tap.
			string reward = Run.Player(Back + "tap DailyMissionManager.Open\nshow SaveData.instance.data.missionCounts\nshow DailyMissionManager.rewardButton.activeSelf\n"
				+ "show SaveData.instance.data.coinNum\ntap DailyMissionManager.GetReward\nframes 3\nshow SaveData.instance.data.coinNum\n"
				+ "tap DailyMissionManager.GetReward\nframes 3\nshow SaveData.instance.data.coinNum\nshow SaveData.instance.data.missionAchieveReceive\n", data);
			Assert.Contains(counts, reward);   // saved
			Assert.Contains("DailyMissionManager.rewardButton.activeSelf = " + (clear > 0 ? "True" : "False"), reward);
			int[] coins = Regex.Matches(reward, @"data\.coinNum = (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
			// Any cleared mission pays 300 coins on the first tap and nothing on the second; when
			// none is cleared, all three counts are equal.
			Assert.Equal(new[] { coins[0], coins[0] + (clear > 0 ? 300 : 0), coins[0] + (clear > 0 ? 300 : 0) }, coins);   // paid once
			// One low bit per cleared mission: a clear of 2 gives 3 (binary 11), and a clear of 0
			// gives 0.
			Assert.Contains("SaveData.instance.data.missionAchieveReceive = " + ((1 << clear) - 1), reward);
		}

		/// <summary>The kitchen's salad cooked by the first hamster and harvested at once for a diamond: a point of its love each.</summary>
		const string Cook = "tap RecipeWindow.Create\nframes 5\ntap RecipeWindow.recipeItemList.0.SetCreateFood\nframes 3\n"
			+ "tap RecipeWindow.careSelectButtonList.0.Click\nframes 3\ntap RecipeWindow.CheckMaterial\nframes 5\n"
			+ "tap RecipeWindow.selectKitchen.Shortening\ntap ShorterWorkingWindow.ClickOk\nframes 3\ntap RecipeWindow.selectKitchen.FurnitureTap\nframes 5\n";

		[Fact]
		public void LoveRankOfTheCollectionBookPaysItsRewardOnceAndFillsAStar()
		{
			// Taps the first love entry and shows diamonds; it is run twice to check that the
			// rank's reward is paid only once.
			const string Detail = "tap CollectionListWindow.loveCollectionListItemList.0.Click\nframes 3\nshow SaveData.instance.data.diamondPoint\n";
			// Fifteen cook rounds give the first hamster a love of 15 before the love list is
			// opened.
			string output = Run.Player(Town + string.Concat(Enumerable.Repeat(Cook, 15)) + "tap CollectionListWindow.Open\ntap CollectionListWindow.OpenLoveList\n"
				+ "show CollectionListWindow.loveRankLabel.text\nshow CollectionListWindow.loveCollectionListItemList.0.isReward\nshow SaveData.instance.data.diamondPoint\n"
				+ Detail + "show CollectionListWindow.rewardWindow.openFlag\nshow CollectionListWindow.nextLoveLabel.text\n"
				+ "show CollectionListWindow.loveRankStars.0.spriteName\nshow CollectionListWindow.loveRankStars.1.spriteName\n"
				+ "show CollectionListWindow.loveCollectionListItemList.0.isReward\n" + Detail
				+ "tap CollectionListWindow.OpenCookingList\nshow CollectionListWindow.cookingRankLabel.text\nshow CollectionListWindow.cookingCategoryLabels.0.text\n");
			Assert.Contains("CollectionListWindow.loveRankLabel.text = 1/156", output);   // love 15: the first star
			Assert.Contains("CollectionListWindow.loveCollectionListItemList.0.isReward = True", output);
			Assert.Contains("CollectionListWindow.rewardWindow.openFlag = True", output);
			Assert.Contains("CollectionListWindow.nextLoveLabel.text = 35", output);
			Assert.Contains("CollectionListWindow.loveRankStars.0.spriteName = star_1\nCollectionListWindow.loveRankStars.1.spriteName = star_2", output.Replace("\r", ""));
			Assert.Contains("CollectionListWindow.loveCollectionListItemList.0.isReward = False", output);
			int[] diamonds = Regex.Matches(output, @"data\.diamondPoint = (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
			// Diamonds before the first Detail, after it, and after the second: for example 50,
			// 51, 51.
			Assert.Equal(new[] { diamonds[0], diamonds[0] + 1, diamonds[0] + 1 }, diamonds);   // the rank's gem, once
			// The cooking collection: six dishes of each cooking type at cooking levels 13-18, none cooked yet.
			Assert.Contains("CollectionListWindow.cookingRankLabel.text = 0/108", output);
			Assert.Contains("CollectionListWindow.cookingCategoryLabels.0.text = 0/6", output);
		}

		[Fact]
		public void FinishedCityMissionPaysOnceAndAnUnfinishedOneOffersNoButton()
		{
			// Taps mission entry 7, the roulette's mission; it is tapped again after the reward to
			// try for a second payout.
			const string Roulette = "tap CityMissionManager.cityMissionItemList.7.Click\n";
			string output = Run.Player(Town + "tap CityMissionManager.Open\ntap RouletteManager.Open\ntap RouletteManager.Spin\nframes 120\n"
				+ "tap CityMissionManager.Open\nshow SaveData.instance.data.chancePoint\n" + Roulette + "show CityMissionManager.buttonCollider.enabled\n"
				+ "tap CityMissionManager.GetReward\nframes 5\nshow SaveData.instance.data.chancePoint\n" + Roulette + "tap CityMissionManager.GetReward\nframes 5\n"
				+ "show SaveData.instance.data.chancePoint\ntap CityMissionManager.cityMissionItemList.3.Click\nshow CityMissionManager.countLabel.text\n"
				+ "show CityMissionManager.buttonCollider.enabled\n");
			Assert.Contains("CityMissionManager.buttonCollider.enabled = True", output);
			// Life counts before the first GetReward, after it, and after the second.
			int[] lives = Regex.Matches(output, @"data\.chancePoint = (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToArray();
			Assert.Equal(new[] { lives[0], lives[0] + 1, lives[0] + 1 }, lives);   // the roulette's life, once
			// Entry 3 is unfinished at 0 of 7, so its reward button's collider stays off.
			Assert.Contains("CityMissionManager.countLabel.text = 0/7", output);
			Assert.Contains("CityMissionManager.buttonCollider.enabled = False", output);
		}

		[Fact]
		public void CollectionBookCountsTheHamstersAndTheFoods()
		{
			// Opens the category window, the love list, the food list, then the collection window,
			// showing a count at each step.
			string output = Run.Player(Town + "tap CollectionListWindow.Open\nshow CollectionListWindow.categoryWindow.openFlag\n"
				+ "tap CollectionListWindow.OpenLoveList\nshow CollectionListWindow.animalNumLabel.text\nshow CollectionListWindow.loveRankLabel.text\n"
				+ "tap CollectionListWindow.OpenFoodList\nshow CollectionListWindow.rankLabel.text\n"
				+ "tap CollectionWindow.OpenCollectionWindow\nshow CollectionWindow.collectionWindow.openFlag\nshow CollectionWindow.collectionManager.hamsterButton.activeSelf\n");
			Assert.Contains("CollectionListWindow.categoryWindow.openFlag = True", output);
			// One of 52 hamsters: the one chosen in Town.
			Assert.Contains("CollectionListWindow.animalNumLabel.text = 1/52", output);
			Assert.Contains("CollectionListWindow.loveRankLabel.text = 0/156", output);
			Assert.Contains("CollectionListWindow.rankLabel.text = 0/54", output);
			Assert.Contains("CollectionWindow.collectionWindow.openFlag = True", output);
			// With no badges yet, the hamster button stays hidden.
			Assert.Contains("CollectionWindow.collectionManager.hamsterButton.activeSelf = False", output);
		}

		[Fact]
		public void FiveBadgesFromPresentsGrantTheFirstBadgeHamsterOnce()
		{
			// Five presents, each a badge (category Collection, 73); five badges are what the first badge hamster (25) needs.
			string data = Run.NewFolder();
			// Builds five presents with ids and element ids 1 to 5, each of volume 1.
			string settings = Run.Settings(data, s => s["presents"] = new System.Text.Json.Nodes.JsonArray(Enumerable.Range(1, 5)
				.Select(i => (System.Text.Json.Nodes.JsonNode)new System.Text.Json.Nodes.JsonObject { ["id"] = i, ["presentType"] = 73, ["elementId"] = i, ["elementVolume"] = 1, ["userMessage"] = "Badge" }).ToArray()));
			// Opens the gift window and taps each of the five entries, with five frames after each
			// tap.
			string script = Town + "tap GiftWinodw.ClickOpenButton\nframes 3\n" + string.Concat(Enumerable.Range(0, 5).Select(i => "tap GiftWinodw.indexList." + i + ".OnClick\nframes 5\n"))
				+ "tap CollectionWindow.OpenCollectionWindow\nshow CollectionWindow.collectionManager.hamsterButton.activeSelf\n"
				+ "tap CollectionWindow.collectionManager.OpenHamsterGetWindow\nshow CollectionWindow.collectionManager.itemGetWindow.openFlag\nshow SaveData.instance.tbl_user_catList.1.item_id\n"
				+ "tap CollectionWindow.collectionManager.GetHamsterCloseButton\nframes 60\ntap CollectionWindow.OpenCollectionWindow\n"
				+ "show CollectionWindow.collectionManager.hamsterButton.activeSelf\nshow SaveData.instance.tbl_user_catList.Count\n";
			string output = Run.WithEnvironment(script, data, "GAME_SERVER_SETTINGS", settings).Replace("\r", "");
			Assert.Contains("hamsterButton.activeSelf = True\n", output);
			Assert.Contains("CollectionWindow.collectionManager.itemGetWindow.openFlag = True", output);
			Assert.Contains("SaveData.instance.tbl_user_catList.1.item_id = 25", output);
			// after the town reloads: the next badge hamster wants ten badges, and the first is not given twice
			Assert.Contains("hamsterButton.activeSelf = False\nSaveData.instance.tbl_user_catList.Count = 2", output);
		}

		[Fact]
		public void RouletteGivesOneFoodThenWaitsForItsTimer()
		{
			// Spins, then lets 120 frames pass so that the wheel can stop before the result window
			// is read.
			string output = Run.Player(Town + "tap RouletteManager.Open\nshow RouletteManager.rouletteWindow.openFlag\nshow RouletteManager.spinButton.activeSelf\n"
				+ "tap RouletteManager.Spin\nframes 120\nshow RouletteManager.getWindow.openFlag\nshow RouletteManager.getSprite.spriteName\n"
				+ "show RouletteManager.spinButton.activeSelf\nshow RouletteManager.timeLabel.text\n");
			Assert.Contains("RouletteManager.rouletteWindow.openFlag = True", output);
			Assert.Contains("RouletteManager.spinButton.activeSelf = True", output);
			Assert.Contains("RouletteManager.getWindow.openFlag = True", output);
			Assert.Matches(@"RouletteManager.getSprite.spriteName = item_\d+", output);
			Assert.Contains("RouletteManager.spinButton.activeSelf = False", output);
			// Only the hours and minutes are fixed; the seconds depend on how many frames passed
			// since the spin.
			Assert.Contains("RouletteManager.timeLabel.text = 02:59:", output);
		}
	}
}
