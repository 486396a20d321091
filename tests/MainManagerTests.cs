/*
 * Drives the game through text scripts and checks the text each run prints back, covering sound,
 * the information dialog, leaving the game, notifications, lives and server logs. Each run gets a
 * script and a data folder. When a test reuses one folder for two runs, the second run reads what
 * the first left behind. Some tests also pass server settings through an environment variable, or
 * edit the save database or the data-folder JSON files directly between runs.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>MainManager's own jobs — sound, the information dialog, notifications, chance points, logs, quit.</summary>
	public class MainManagerTests
	{
		/// <summary>
		/// Shared script prefix that waits for the Title scene and then 30 more frames before
		/// anything is tapped.
		/// </summary>
		const string ToTitle = "until Title\nframes 30\n";
		/// <summary>
		/// Builds on ToTitle: it taps start and waits for the Cage scene, the town that later
		/// scripts begin in.
		/// </summary>
		const string ToTown = ToTitle + "tap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";

		[Fact]
		public void SoundPlaysIsSilencedByMuteAndKeepsItsVolume()
		{
			// The second run reuses this folder, so it can only pass if mute and both volumes were
			// saved by the first run.
			string data = Run.NewFolder();
			// Volumes are set and mute is toggled in the town, then a stage is started before
			// quitting, and the music state is read before and after the mute.
			string first = Run.Player(ToTitle + "show MainManager.bgm\nshow MainManager.bgm.isPlaying\n"
				+ "tap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
				+ "tap MainManager.SetBGMVolume 0.5\ntap MainManager.SetSEVolume 0.25\nshow MainManager.bgm.volume\n"
				+ "tap Setting.ToggleMute\nshow MainManager.bgm.isPlaying\ntap CityFooter.StageStart\nframes 10\nquit\n", data);
			Assert.Contains("MainManager.bgm = bgmList0", first);
			Assert.Contains("MainManager.bgm.isPlaying = True", first);
			Assert.Contains("MainManager.bgm.volume = 0.5", first);
			Assert.Contains("MainManager.bgm.isPlaying = False", first);

			// A fresh start on the same data: the music must still be off and both volumes must be
			// unchanged.
			string next = Run.Player(ToTitle + "show MainManager.bgm.isPlaying\nshow MainManager.bgm.volume\nshow MainManager.SEVolume\n", data);
			Assert.Contains("MainManager.bgm.isPlaying = False", next);
			Assert.Contains("MainManager.bgm.volume = 0.5", next);
			Assert.Contains("MainManager.SEVolume = 0.25", next);
		}

		[Fact]
		public void InformationDialogOpensAndItsPositiveGrantsOnce()
		{
			string data = Run.NewFolder();
			// Writes one active incentive into server settings, which reach the game through the
			// GAME_SERVER_SETTINGS variable. Its incentiveType 21 grants 100 diamonds, and its
			// title and button texts are matched below.
			string settings = Run.Settings(data, all => all["incentives"] = JsonNode.Parse("[{\"id\":1,\"activeFlg\":1,\"dispType\":0,\"intervalType\":-1,\"intervalVolume\":0,\"isOneTimeOnly\":0,"
				+ "\"incentiveType\":21,\"incentiveVolume\":100,\"title\":\"Present\",\"message\":\"100 diamonds\",\"textOk\":\"Get\",\"textNg\":\"Later\"}]"));

			// The labels dump shows the dialog's title and button texts. Pause comes before quit,
			// the same order other tests use when a saved value is checked in a later run.
			string first = Run.WithEnvironment(ToTitle + "labels\nshow MainManager.informationDialog.openFlag\n"
				+ "tap MainManager.InformationDialogPositive\nshow SaveData.instance.data.diamondPoint\npause\nquit\n", data, "GAME_SERVER_SETTINGS", settings);
			Assert.Contains("informationDialogTitle: Present", first);
			Assert.Contains("informationDialogPositiveLabel: Get", first);
			Assert.Contains("MainManager.informationDialog.openFlag = True", first);
			// A new save holds 25252525 diamonds, so 25252525 + 100 = 25252625 shows the grant
			// landed.
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252625", first);

			// Same settings, same folder: the dialog must not reopen and the balance must not
			// grow, which proves the grant happens only once.
			string next = Run.WithEnvironment(ToTitle + "show MainManager.informationDialog.openFlag\nshow SaveData.instance.data.diamondPoint\n", data, "GAME_SERVER_SETTINGS", settings);
			Assert.Contains("MainManager.informationDialog.openFlag = False", next);
			Assert.Contains("SaveData.instance.data.diamondPoint = 25252625", next);
		}

		[Fact]
		public void InformationDialogInTheTownOpensAndItsPositiveGrantsOnce()
		{
			string data = Run.NewFolder();
			// display type 5: the town (InformationType.Cat)
			string settings = Run.Settings(data, all => all["incentives"] = JsonNode.Parse("[{\"id\":2,\"activeFlg\":1,\"dispType\":5,\"intervalType\":-1,\"intervalVolume\":0,\"isOneTimeOnly\":0,"
				+ "\"incentiveType\":21,\"incentiveVolume\":50,\"title\":\"Town gift\",\"message\":\"50 diamonds\",\"textOk\":\"Take\",\"textNg\":\"Later\"}]"));

			string first = Run.WithEnvironment(ToTitle + "show MainManager.informationDialog.openFlag\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n"
				+ "show MainManager.informationDialog.openFlag\nshow MainManager.informationDialogTitle.text\nshow SaveData.instance.data.diamondPoint\n"
				+ "tap MainManager.InformationDialogPositive\nshow SaveData.instance.data.diamondPoint\npause\nquit\n", data, "GAME_SERVER_SETTINGS", settings);
			// not at the title (its display type has none), open in the town
			Assert.Equal(new[] { "False", "True" }, Regex.Matches(first, @"informationDialog.openFlag = (\w+)").Select(m => m.Groups[1].Value));
			Assert.Contains("MainManager.informationDialogTitle.text = Town gift", first);
			// The balance is read just before and just after the tap, so the check depends on the
			// difference and not on the starting amount.
			var diamonds = Regex.Matches(first, @"diamondPoint = (\d+)").Select(m => long.Parse(m.Groups[1].Value)).ToList();
			Assert.Equal(diamonds[0] + 50, diamonds[1]);

			// The second run goes straight to the town, and the balance must equal the value after
			// the grant.
			string next = Run.WithEnvironment(ToTown + "show MainManager.informationDialog.openFlag\nshow SaveData.instance.data.diamondPoint\n", data, "GAME_SERVER_SETTINGS", settings);
			Assert.Contains("MainManager.informationDialog.openFlag = False", next);
			Assert.Contains("SaveData.instance.data.diamondPoint = " + diamonds[1], next);
		}

		/// <summary>The town's information dialog closes on its buttons, Take (which grants) and Later (which does not).</summary>
		[Fact]
		public void InformationDialogClosesOnTakeAndOnLater()
		{
			// The settings are written once and shared. Each button's run below gets its own new
			// folder, so neither run inherits the other's grant.
			string settings = Run.Settings(Run.NewFolder(), all => all["incentives"] = JsonNode.Parse("[{\"id\":2,\"activeFlg\":1,\"dispType\":5,\"intervalType\":-1,\"intervalVolume\":0,\"isOneTimeOnly\":0,"
				+ "\"incentiveType\":21,\"incentiveVolume\":50,\"title\":\"Town gift\",\"message\":\"50 diamonds\",\"textOk\":\"Take\",\"textNg\":\"Later\"}]"));
			// The {0} placeholder becomes Positive or Negative, choosing which button object gets
			// the OnClick message.
			string script = ToTown + "show MainManager.informationDialog.openFlag\nshow SaveData.instance.data.diamondPoint\ntap MainManager.informationDialog{0}Object.SendMessage OnClick\nframes 5\n"
				+ "show MainManager.informationDialog.openFlag\nshow SaveData.instance.data.diamondPoint\n";
			foreach (var button in new[] { "Positive", "Negative" })
			{
				string output = Run.WithEnvironment(string.Format(script, button), Run.NewFolder(), "GAME_SERVER_SETTINGS", settings);
				Assert.Equal(new[] { "True", "False" }, Regex.Matches(output, @"informationDialog.openFlag = (\w+)").Select(m => m.Groups[1].Value));
				var diamonds = Regex.Matches(output, @"diamondPoint = (\d+)").Select(m => long.Parse(m.Groups[1].Value)).ToList();
				// Positive grants the incentive's 50 diamonds and Negative grants none, while both
				// buttons close the dialog.
				Assert.Equal(button == "Positive" ? 50 : 0, diamonds[1] - diamonds[0]);
			}
		}

		[Fact]
		public void MenuKeyAsksAndYesSavesAndEndsTheProgram()
		{
			string data = Run.NewFolder();
			// a second press within a second of the first is not taken
			string first = Run.Player(ToTitle + "frames 300\nkey Menu\nframes 2\nshow AndroidDevice.dialog\ntap AndroidDevice.dialog.Negative\nkey Menu\nframes 2\nshow AndroidDevice.dialog\n"
				+ "frames 30\nkey Menu\nframes 2\ntap AndroidDevice.dialog.Positive\nscene\n", data);
			Assert.Contains("AndroidDevice.dialog = 終了しますか？ /  [はい][いいえ]", first);
			// After Negative and an immediate second press, no dialog is showing. Carriage returns
			// are removed so the empty value ends in a bare newline on any platform.
			Assert.Contains("AndroidDevice.dialog = \n", first.Replace("\r", ""));
			Assert.Single(Regex.Matches(first, "scene Title"));

			string next = Run.Player(ToTitle + "show SaveData.instance.data.playTime\n", data);
			// Parsed with the invariant culture so the decimal point reads the same under any
			// machine locale.
			double playTime = double.Parse(Regex.Match(next, @"playTime = ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
			// Between 10 and 20 s shows the time played before Yes was saved on the way out.
			Assert.InRange(playTime, 10, 20);
		}

		[Fact]
		public void NotificationsAreScheduledOnPauseAndCancelledOnResume()
		{
			string paused = Run.NewFolder();
			Run.Player(ToTitle + "pause\nquit\n", paused);
			// A pause leaves notifications 1 and 2 scheduled.
			Assert.Equal("1,2", ScheduledNotifications(paused));

			string resumed = Run.NewFolder();
			Run.Player(ToTitle + "pause\nresume\nquit\n", resumed);
			// A resume after the pause cancels both, leaving an empty list.
			Assert.Equal("", ScheduledNotifications(resumed));
		}

		[Fact]
		public void ChallengeStageTimerRunsAndFullLivesWaitForNone()
		{
			string output = Run.Player(ToTown + "show SaveData.instance.data.challengeStageTimer\nframes 300\n"
				+ "show SaveData.instance.data.challengeStageTimer\nshow SaveData.instance.data.addChanceTimer\nlabels\n");
			float[] timer = Regex.Matches(output, @"challengeStageTimer = ([\d.]+)").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
			// a new player's timer is set to the 30 minutes span, then counts down in game time (300 frames = 10 s)
			Assert.InRange(timer[0], 1780f, 1800f);
			// At 300 frames per 10 s, the timer must drop by 10 s, give or take 0.1.
			Assert.InRange(timer[0] - timer[1], 9.9f, 10.1f);
			// With all five lives, the life timer stays at its full 1800 and does not count.
			Assert.Contains("SaveData.instance.data.addChanceTimer = 1800", output);
			Assert.Contains("label CityFooter/lifeNumLabel: 5", output);
			Assert.Contains("label CityFooter/lifeTimeLabel: FULL", output);
		}

		[Fact]
		public void SpentLivesComeBackOnTheirTimer()
		{
			string data = Run.NewFolder();
			// A first run creates the save database that is edited below.
			Run.Player(ToTitle + "quit\n", data);
			// the save of a player who has spent two lives (in a stage), 40 s before the next one comes back
			SQLitePCL.Batteries_V2.Init();
			using (var db = new SQLite.SQLiteConnection(Path.Combine(data, "user.bytes")))
			{
				// Three lives is two short of the full five.
				db.Execute("UPDATE Tbl_Data_Int SET Data = 3 WHERE Id = ?", (int)SaveData.tbl_data_int_index.chancePoint);
				// The life timer lives in the string table, so 40 s is written as text.
				db.Execute("UPDATE Tbl_Data_Str SET Data = '40' WHERE Id = ?", (int)SaveData.tbl_data_str_index.addChanceTimer);
			}

			// 1200 frames is 40 s at 300 frames per 10 s, just enough for one life to return, so
			// the count goes from 3 to 4.
			string output = Run.Player(ToTown + "labels\nframes 1200\nlabels\npause\nquit\n", data);
			Assert.Contains("label CityFooter/lifeNumLabel: 3", output);
			Assert.Contains("label CityFooter/lifeNumLabel: 4", output);
			// on pause the device is told when the lives are full again (notification 0), beside the two reminders
			Assert.Equal("0,1,2", ScheduledNotifications(data));
		}

		[Fact]
		public void LoginAndCrashLogsReachTheServer()
		{
			string data = Run.NewFolder();
			// The server calls the game makes are collected in this file, keyed by call name.
			string store = Path.Combine(data, "server.json");
			Run.Player(ToTitle + "pause\nquit\n", data);
			JsonObject server = JsonNode.Parse(File.ReadAllText(store)).AsObject();
			// The first run sends one login record and no crash report.
			Assert.Single(server["log_history_insertUserLogin"].AsArray());
			Assert.Null(server["log_User_SendCrashLog"]);

			// started again within ten minutes of the last start: reported as a crash
			Run.Player(ToTitle + "quit\n", data);
			server = JsonNode.Parse(File.ReadAllText(store)).AsObject();
			// Exactly one crash report is expected, and its deviceId must match the device_id sent
			// with the login.
			JsonNode crash = server["log_User_SendCrashLog"].AsArray().Single();
			Assert.Equal((string)server["log_history_insertUserLogin"][0]["device_id"], (string)crash["deviceId"]);
		}

		[Fact]
		public void QuitFromTheTitleSavesAndEndsTheProgram()
		{
			string data = Run.NewFolder();
			// Quitting from the title ends the run, so the show after it never prints.
			string first = Run.Player(ToTitle + "frames 300\ntap TitleManager.Positive\nshow SaveData.instance.data.loginTotal\n", data);
			Assert.DoesNotContain("SaveData.instance.data.loginTotal", first);

			string next = Run.Player(ToTitle + "show SaveData.instance.data.playTime\n", data);
			double playTime = double.Parse(Regex.Match(next, @"playTime = ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
			// The next run's playTime confirms the game saved before ending.
			Assert.InRange(playTime, 10, 20);
		}

		/// <summary>
		/// Returns the comma-separated notification ids that the run left under the strings section
		/// of playerprefs.json.
		/// </summary>
		static string ScheduledNotifications(string dataPath)
		{
			JsonNode prefs = JsonNode.Parse(File.ReadAllText(Path.Combine(dataPath, "playerprefs.json")));
			return (string)prefs["strings"]["Cross.Android.Notification.ScheduleIds"];
		}
	}
}
