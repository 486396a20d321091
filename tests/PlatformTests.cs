/*
 * Exercises the game's platform services by handing text scripts of commands (wait until a scene,
 * run frames, tap a handler, type a value, press a key, show a member) to the Run helpers and
 * searching the text they return. Most scripts begin with the ToTitle, ToTown or Town prefix, so
 * each test first reaches the town before its own steps. Tests that span several runs create one
 * folder with Run.NewFolder and pass it to each run in order, so a later run sees what an earlier
 * one left there. Server answers are steered through environment variables given to
 * Run.WithEnvironment, such as settings built by Run.Settings or a server URL of "none".
 */
using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The platform's services (ads, Tapjoy, analytics, sharing, pictures, settings, the Back key, review, asset bundles).</summary>
	public class PlatformTests
	{
		const string ToTitle = "until Title\nframes 30\n";
		/// <summary>
		/// Extends ToTitle by tapping the start handler and waiting for the Cage scene, which is
		/// the name the assertions below expect to see reported as "scene Cage" once the game is in
		/// the town.
		/// </summary>
		const string ToTown = ToTitle + "tap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";
		/// <summary>A new player who named the town, took the first hamster and ended the tutorial, back in the town.</summary>
		const string Town = ToTown + "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
			+ "tap InitialAnimalWindow.Select 0\nframes 30\ntap CityTutorial.End\ntap SceneManager2.Load Cage\nframes 60\n";

		/// <summary>
		/// Uses three runs on one data folder: the first gets a one-entry ad table through the
		/// settings variable, and the next two run with the server URL set to "none" to show that
		/// later starts read the table kept from the first answer.
		/// </summary>
		[Fact]
		public void AdTableComesFromTheServerIsKeptAndTheTvGoesOnWithNoAd()
		{
			// Shared by all three runs; the two offline runs depend on what the first run left in
			// this folder.
			string data = Run.NewFolder();
			// The TV's entry (30): every draw goes to the second network; the TV: on at once, 5 s on, 10 s off, from level 0.
			string settings = Run.Settings(data, s => s["adTable"] = new JsonArray(new JsonObject
			{
				["id"] = 30, ["active"] = 1, ["state01"] = 0, ["state02"] = 100, ["string01"] = "1,5,10,0",
			}));
			// Shows the connection state and the TV's ad setting and company, then lets 400 frames
			// pass before tapping the TV so the ad cycle has time to run; the final show and scene
			// report whether the TV is off and the game is still in Cage.
			string first = Run.WithEnvironment(ToTown + "show AdManager.IsConnect\nshow TVManager._adController.adSetting\nshow TVManager.IsActive\n"
				+ "show TVManager._adController.adCompany\nframes 400\ntap TVManager.TouchTV\nframes 30\nshow TVManager.Switch\nscene\n", data, "GAME_SERVER_SETTINGS", settings);
			Assert.Contains("AdManager.IsConnect = True", first);
			Assert.Contains("TVManager._adController.adSetting = TVCMInterstitial", first);
			Assert.Contains("TVManager.IsActive = True", first);
			Assert.Contains("TVManager._adController.adCompany = 1", first);
			// Carriage returns are stripped so the "\n" between the two expected lines matches on
			// any line ending; the pair proves the Switch report came right before the scene
			// report.
			Assert.Contains("TVManager.Switch = False\nscene Cage", first.Replace("\r", ""));
			// The network answers "no ad", and the TV loads again.
			Assert.True(Regex.Matches(first, "Interstitial : GameFeat : OnLoadFailure").Count > 1);

			// With no network the table kept from the last answer is used (the default table has an entry for every setting).
			string offline = Run.WithEnvironment("frames 60\nshow AdManager.IsConnect\nshow AdManager.AdTable.List\n", data, "GAME_SERVER_URL", "none");
			// The URL "none" leaves the game unconnected for this run.
			Assert.Contains("AdManager.IsConnect = False", offline);
			// One element followed at once by the line end tells the kept one-entry table apart
			// from the default table, which has more entries.
			Assert.Contains("AdManager.AdTable.List = [Cross.AdTable+Status]\n", offline.Replace("\r", ""));
			// a request that fails runs no success handler, so the kept table outlives a second start with no network
			string again = Run.WithEnvironment("frames 60\nshow AdManager.AdTable.List.0.id\n", data, "GAME_SERVER_URL", "none");
			// Entry 0 still has id 30, the entry sent in the first run, so neither offline start
			// replaced the kept table.
			Assert.Contains("AdManager.AdTable.List.0.id = 30\n", again.Replace("\r", ""));
		}

		/// <summary>The reward video's network answers "no ad", so a tap with none (which loads again) does not leave the video loading.</summary>
		[Fact]
		public void RewardVideoWithNoAdIsNotLeftLoading()
		{
			// There are no frames between the tap and the show, so IsLoading must already be false
			// when the command right after the tap runs.
			string output = Run.Player(ToTown + "tap MainManager.ShowVideoRiward\nshow MainManager.instance.admobVideoMediationManager.IsLoading\n");
			Assert.Contains("AdmobVideoMediationManager : no video", output);
			Assert.Contains("MainManager.instance.admobVideoMediationManager.IsLoading = False", output);
		}

		/// <summary>
		/// Checks the balance reply logged on the way to the town, and that opening the offer wall
		/// changes neither the diamond count nor the stored points.
		/// </summary>
		[Fact]
		public void TapjoyBalanceIsReadAtTitleAndTheOfferWallAddsNothing()
		{
			string output = Run.Player(ToTown + "show SaveData.instance.data.diamondPoint\ntap TapjoyShowOfferButton.OnClick\nframes 10\n"
				+ "show TapjoyPlacement.Show\nshow SaveData.instance.data.diamondPoint\nshow SaveData.instance.data.tapJoyPoints\n");
			// The reply has an empty currency name and a balance of zero, and it is logged before
			// the script reaches the offer wall.
			Assert.Contains("C#: HandleGetCurrencyBalanceResponse: currencyName: , balance: 0", output);
			Assert.Contains("TapjoyPlacement.Show = True", output);
			// Captures the diamond count from the first show so the second can be compared with
			// it.
			string diamonds = Regex.Match(output, @"diamondPoint = (\d+)").Groups[1].Value;
			// The \b keeps a longer number from matching: a later "2530" does not count as "253";
			// exactly two matches means the counts before and after the offer wall are equal.
			Assert.Equal(2, Regex.Matches(output, "diamondPoint = " + diamonds + "\\b").Count);
			Assert.Contains("SaveData.instance.data.tapJoyPoints = 0", output);
		}

		[Fact]
		public void AnalyticsScreenViewsAndEventsLeaveTheGameGoingOn()
		{
			// Taps the analytics handler at Title, then carries on to the town as the other
			// scripts do.
			string output = Run.Player(ToTitle + "tap AnalyticsButton.OnClick\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\nscene\n");
			Assert.Contains("P = Cage", output);
			Assert.DoesNotContain("GoogleAnalytics", output);
			// The scene report is the last output, so nothing after the analytics tap stopped the
			// script early.
			Assert.EndsWith("scene Cage", output.TrimEnd());
		}

		[Fact]
		public void TweetAndSharesWithNoSignedInUserGiveNoReward()
		{
			// Both point counts are shown once before the three share taps and once after them,
			// with frames after each share so that it can finish.
			string output = Run.Player(ToTown + "show SaveData.instance.data.chancePoint\nshow SaveData.instance.data.diamondPoint\n"
				+ "tap TweetButtonCustom.OnClick\nshow TweetButtonCustom.errorLabel.text\nshow TweetButtonCustom.errorWindow.openFlag\n"
				+ "tap InviteShareButton.OnClick\nframes 5\ntap ScreenShotShareButton.OnClick\nframes 5\n"
				+ "show AlbumManager.finishShareWindow.openFlag\nshow AlbumManager.finishShareWindowReward.activeSelf\n"
				+ "show SaveData.instance.data.chancePoint\nshow SaveData.instance.data.diamondPoint\n");
			Assert.Contains("TweetButtonCustom.errorLabel.text = Twitterのアプリがありません", output);
			Assert.Contains("TweetButtonCustom.errorWindow.openFlag = True", output);
			Assert.Contains("SocialConnector.Share: nothing posted (no signed-in account): ハムスターたちと遊んでいるよ！", output);
			Assert.Contains("一緒に遊ぼう！100007919", output);
			// The finish window opens after the screenshot share, but its reward part stays
			// hidden.
			Assert.Contains("AlbumManager.finishShareWindow.openFlag = True", output);
			Assert.Contains("AlbumManager.finishShareWindowReward.activeSelf = False", output);
			foreach (string value in new[] { "chancePoint", "diamondPoint" })
			{
				// Each field must appear exactly twice (before and after the shares) with the same
				// value, so neither the tweet nor either share paid anything.
				var values = Regex.Matches(output, value + @" = (\d+)").Select(m => m.Groups[1].Value).ToList();
				Assert.Equal(2, values.Count);
				Assert.Equal(values[0], values[1]);
			}
		}

		/// <summary>The pictures folder is in the data folder (two folders deep here), never above it.</summary>
		[Fact]
		public void ScreenshotIsWrittenToThePicturesFolderAndTheAlbumPagesThroughIt()
		{
			// The data folder stands for the phone's storage; two pictures are in the folder already.
			string data = Run.NewFolder();
			// Appends the whole MyPictures path to the data folder, so the pictures folder lies
			// inside it: data "/tmp/d1" and MyPictures "/x/Pictures" give
			// "/tmp/d1/x/Pictures/HamsterRestaurant".
			string pictures = data + Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + "/HamsterRestaurant";
			Directory.CreateDirectory(pictures);
			// Two dated files are put in the folder so the album already has content before the
			// run.
			File.WriteAllBytes(Path.Combine(pictures, "2020-01-01-00-00-00.png"), new byte[] { 137, 80, 78, 71 });
			File.WriteAllBytes(Path.Combine(pictures, "2020-01-02-00-00-00.png"), new byte[] { 137, 80, 78, 71 });

			// The script takes a screenshot, picks a floor capture for floor 1, then opens the
			// album and pages forward and back, showing the page label after each step.
			string output = Run.Player(ToTown + "tap ScreenShotButton.OnClick\nframes 10\n"
				+ "tap AlbumManager.OpenSelect\nshow AlbumManager.selectWindow.openFlag\ntap AlbumManager.SelectCapture\nshow AlbumManager.IsSelectingFloor\n"
				+ "tap AlbumManager.SelectCaptureFloor 1\nframes 10\n"
				+ "tap AlbumManager.OpenAlbum\nshow AlbumManager.albumWindow.openFlag\nshow AlbumManager.pageLabel.text\nshow AlbumManager.nextButton.activeSelf\n"
				+ "tap AlbumManager.ClickNext\nshow AlbumManager.pageLabel.text\nshow AlbumManager.prevButton.activeSelf\n"
				+ "tap AlbumManager.ClickPrev\nshow AlbumManager.pageLabel.text\n", data);
			// The folder must be logged both in this relative form, with four parent steps, and in
			// the absolute form checked next.
			Assert.Contains("path:../../../.." + Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + "/HamsterRestaurant/", output);
			Assert.Contains("path:" + pictures + "/", output);
			Assert.Contains("AlbumManager.selectWindow.openFlag = True", output);
			Assert.Contains("AlbumManager.IsSelectingFloor = True", output);
			// The two files written above plus at least one new picture, with room for one more.
			Assert.InRange(Directory.GetFiles(pictures, "*.png").Length, 3, 4);
			Assert.Contains("AlbumManager.albumWindow.openFlag = True", output);
			Assert.Contains("AlbumManager.nextButton.activeSelf = True", output);
			Assert.Contains("AlbumManager.prevButton.activeSelf = True", output);
			// The matches keep the order of the output, so the page labels must read forward and
			// then back.
			Assert.Equal(new[] { "1/2", "2/2", "1/2" }, Regex.Matches(output, @"pageLabel.text = (\S+)").Select(m => m.Groups[1].Value));
			// both pictures are handed to the media scanner
			Assert.Equal(2, Regex.Matches(output, "search path : ").Count);
		}

		/// <summary>
		/// Two runs on one folder: the first changes every setting and ends with pause and quit,
		/// and the second starts fresh and checks that each value came back.
		/// </summary>
		[Fact]
		public void SettingsAreAppliedAndKept()
		{
			string data = Run.NewFolder();
			string first = Run.Player(ToTown + "tap Setting.Open\nshow Setting.window.openFlag\n"
				+ "tap Setting.ToggleMute\ntap Setting.ToggleMuteSE\ntap Setting.ToggleBabyNotification\ntap Setting.TogglePushNotification\n"
				+ "tap Setting.ToggleNameDisp\ntap Setting.SetNormalLanguage English\ntap Setting.SetButtonLanguage English\nframes 2\n"
				+ "type Setting.bgmVolume 0.3\ntype Setting.seVolume 0.6\nshow MainManager.bgm.volume\nshow MainManager.soundList.0.volume\n"
				+ "show MainManager.bgm.isPlaying\nshow Setting.LanguageEnCheckSprite.gameObject.activeSelf\nshow TweetButtonCustom.buttonLabel.text\npause\nquit\n", data);
			Assert.Contains("Setting.window.openFlag = True", first);
			// ToggleMute turned the music off, so the background music is not playing.
			Assert.Contains("MainManager.bgm.isPlaying = False", first);
			Assert.Contains("Setting.LanguageEnCheckSprite.gameObject.activeSelf = True", first);
			// After the button language is switched to English, the share button's label reads
			// "Tweet".
			Assert.Contains("TweetButtonCustom.buttonLabel.text = Tweet", first);
			// The "\n" after each value pins it exactly, so the typed 0.3 and 0.6 must reach the
			// music and the first sound unchanged.
			Assert.Contains("MainManager.bgm.volume = 0.3\n", first.Replace("\r", ""));
			Assert.Contains("MainManager.soundList.0.volume = 0.6\n", first.Replace("\r", ""));

			string next = Run.Player(ToTown + "show SaveData.instance.data.muteFlag\nshow SaveData.instance.data.muteSEFlag\n"
				+ "show SaveData.instance.data.babyNotificationFlag\nshow SaveData.instance.data.pushNotificationFlag\nshow Setting.SettingNameDispFlag\n"
				+ "show MainManager.bgm.isPlaying\nshow Setting.LanguageEnCheckSprite.gameObject.activeSelf\nshow Setting.ButtonLanguageEnCheckSprite.gameObject.activeSelf\n"
				+ "show Setting.deviceChangeCodeTitleLabel.text\nshow Setting.bgmVolume.value\nshow Setting.seVolume.value\nshow MainManager.bgm.volume\n", data);
			// Each toggle was tapped once: both mute flags end up true and both notification flags
			// false.
			Assert.Contains("SaveData.instance.data.muteFlag = True", next);
			Assert.Contains("SaveData.instance.data.muteSEFlag = True", next);
			Assert.Contains("SaveData.instance.data.babyNotificationFlag = False", next);
			Assert.Contains("SaveData.instance.data.pushNotificationFlag = False", next);
			Assert.Contains("Setting.SettingNameDispFlag = False", next);
			Assert.Contains("MainManager.bgm.isPlaying = False", next);
			Assert.Contains("Setting.LanguageEnCheckSprite.gameObject.activeSelf = True", next);
			Assert.Contains("Setting.ButtonLanguageEnCheckSprite.gameObject.activeSelf = True", next);
			// With English chosen, the Japanese title of the device change code must not appear.
			Assert.DoesNotContain("引き継ぎコード", next);
			// The sliders and the music volume still hold the typed values after the restart.
			Assert.Contains("Setting.bgmVolume.value = 0.3\n", next.Replace("\r", ""));
			Assert.Contains("Setting.seVolume.value = 0.6\n", next.Replace("\r", ""));
			Assert.Contains("MainManager.bgm.volume = 0.3\n", next.Replace("\r", ""));
		}

		[Fact]
		public void BackKeyAsksAndYesQuitsTheGame()
		{
			// Escape is pressed twice: the first dialog is answered with No, then after 40 frames
			// the second is answered with Yes.
			string output = Run.Player(ToTown + "key Escape\nframes 5\nshow AndroidDevice.dialog\ntap AndroidDevice.dialog.Negative\nshow AndroidDevice.dialog\nscene\n"
				+ "frames 40\nkey Escape\nframes 5\ntap AndroidDevice.dialog.Positive\nscene\n");
			Assert.Contains("AndroidDevice.dialog = 終了確認 / アプリを終了しますか？ [はい][いいえ]", output);
			// After No, the dialog reports as empty, so it closed.
			Assert.Contains("AndroidDevice.dialog = \n", output.Replace("\r", ""));
			// "No" leaves the game in the town; after "Yes" the last "scene" is not answered: the program ended.
			Assert.Equal(2, Regex.Matches(output, "scene Cage").Count);
			// "No" sends nothing that the quit button has no receiver for.
			Assert.DoesNotContain("has no receiver", output);
		}

		[Fact]
		public void PermissionsAtStartAreGrantedOrAskedForAgainWhenDenied()
		{
			// With no denied permissions the start goes on with no dialog shown.
			string granted = Run.Player("frames 3\nshow AndroidDevice.dialog\nuntil Title\n");
			Assert.Contains("RuntimePermissions.OnAlreadyPermissionsRoot()", granted);
			Assert.Contains("AndroidDevice.dialog = \n", granted.Replace("\r", ""));

			// Denied: the explanation dialog, then the system's answer, then the same request again; the game waits before Start.
			string denied = Run.WithEnvironment("frames 3\nshow AndroidDevice.dialog.title\ntap AndroidDevice.dialog.Positive\nframes 2\nshow AndroidDevice.dialog.title\nframes 30\nscene\n",
				Run.NewFolder(), "GAME_DENIED_PERMISSIONS", "WRITE_EXTERNAL_STORAGE");
			// The explanation title is shown once at start and again after the system's denial,
			// which gives two matches.
			Assert.Equal(2, Regex.Matches(denied, "AndroidDevice.dialog.title = 当アプリのご利用について").Count);
			Assert.Contains("OnRequestPermissionsResultRoot(string permissionResult) : android.permission.WRITE_EXTERNAL_STORAGE,-1", denied);
			Assert.DoesNotContain("OnAlreadyPermissionsRoot", denied);
			// The game stays in the Permission scene rather than reaching Title.
			Assert.Contains("scene Permission", denied);
		}

		[Fact]
		public void ReviewPromptAtItsLevelRewardsTheReviewOnce()
		{
			string data = Run.NewFolder();
			// Turns the review prompt on at level 2 with a store URL and a Japanese title.
			string settings = Run.Settings(data, s =>
			{
				JsonObject product = s["productInfo"].AsObject();
				product["reviewLevel"] = true;
				product["reviewLevelNum"] = 2;
				product["reviewLevelURL"] = "https://store.example/review";
				product["reviewLevelTitleJP"] = "レビューをお願いします";
			});
			// AddExp 100 takes a new player from level 1 to level 2, the review level set above;
			// CheckReview is tapped after the level-up window is closed.
			string output = Run.WithEnvironment(Town + "show SaveData.instance.data.diamondPoint\ntap CityLevelUpManager.AddExp 100 0\nframes 5\n"
				+ "tap CityLevelUpManager.Close\ntap CityLevelUpManager.CheckReview\nshow ReviewWindow.messageWindow.openFlag\nshow ReviewWindow.message.text\n"
				+ "show SaveData.instance.data.diamondPoint\ntap ReviewWindow.OpenURL\nshow ReviewWindow.messageWindow.openFlag\n"
				+ "show SaveData.instance.data.diamondPoint\nshow DiamondShop.ReviewLevelNo\n", data, "GAME_SERVER_SETTINGS", settings);
			Assert.Contains("ReviewWindow.messageWindow.openFlag = True", output);
			Assert.Contains("ReviewWindow.message.text = レビューをお願いします", output);
			Assert.Contains("OpenURL: https://store.example/review", output);
			Assert.Contains("ReviewWindow.messageWindow.openFlag = False", output);
			Assert.Contains("DiamondShop.ReviewLevelNo = True", output);
			// Three counts: before the level-up, after the review window opens, and after OpenURL.
			var diamonds = Regex.Matches(output, @"diamondPoint = (\d+)").Select(m => long.Parse(m.Groups[1].Value)).ToList();
			// Only OpenURL adds a diamond: counts such as 100, 130, 131 pass, because the level-up
			// payout falls before index 1.
			Assert.Equal(diamonds[1] + 1, diamonds[2]);
		}

		[Fact]
		public void AssetBundleSceneGoesOnToTitleWhetherTheBundleLoadsOrFails()
		{
			// The first hamster chosen is the second candidate, whose art comes in its own bundle.
			string data = Run.NewFolder();
			// The first run picks candidate 1 and quits, leaving a save whose hamster needs its
			// own bundle.
			Run.Player(ToTown + "type NameInputWindow.inputName Hamtown\ntap NameInputWindow.SaveUserName\nframes 30\n"
				+ "tap InitialAnimalWindow.Select 1\nframes 30\nquit\n", data);

			// The second run on the same data loads the bundle, so the loader writes no message.
			string loaded = Run.Player("until AssetBundleLoad\nframes 10\nshow AssetBundleLoadManager._params\nuntil Title\n", data);
			Assert.Contains("AssetBundleLoadManager._params = [AssetBundleLoadManager+Param]", loaded);
			Assert.DoesNotContain("AssetBundleLoader :", loaded);
			Assert.Contains("scene Title", loaded);

			string failed = Run.WithEnvironment("until Title\n", data, "GAME_SERVER_URL", "none");
			// With no server the loader logs a failure naming chara_2, and the scene still goes on
			// to Title.
			Assert.Matches("AssetBundleLoader : .*/chara_2 : Cannot resolve destination host", failed);
			Assert.Contains("scene Title", failed);
		}

		/// <summary>An exception in a tapped handler is logged with its text, as in Unity (the shop opened, its buy with nothing chosen).</summary>
		[Fact]
		public void AnExceptionInATappedHandlerIsLogged()
		{
			// Opens the shop, waits, and buys with nothing chosen; the exception's name and its
			// stack frame must both appear in the output.
			string output = Run.Player(ToTown + "tap CageWindowManager.OpenShopWindow\nframes 10\ntap ShopWindow.SetPriceAndBuy\n");
			Assert.Contains("IndexOutOfRangeException", output);
			Assert.Contains("at ShopWindow.SetPriceAndBuy()", output);
		}
	}
}
