using System;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>The account with the server stand-in: registration, status, pause, device change, account linking, no network.</summary>
	public class AccountTests
	{
		/// <summary>
		/// Waits for the Title scene, then lets 30 more frames run before the script's next
		/// command.
		/// </summary>
		const string ToTitle = "until Title\nframes 30\n";
		/// <summary>
		/// Builds on ToTitle: taps start and waits for Cage, the town, for tests that need a
		/// running game.
		/// </summary>
		const string ToTown = ToTitle + "tap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";
		/// <summary>
		/// Saves the comment Hello; the reinstall and device change tests look for Hello later to
		/// show that the status came back from the server.
		/// </summary>
		const string Comment = "tap CommentInputWindow.Open\ntype CommentInputWindow.inputName Hello\ntap CommentInputWindow.Save\nframes 10\n";
		/// <summary>
		/// Prints the three account fields that most tests compare.
		/// </summary>
		const string Account = "show SaveData.instance.data.user_id\nshow SaveData.instance.data.resisteredId\nshow SaveData.instance.data.comment\n";

		[Fact]
		public void FirstStartRegistersThePlayerAndKeepsTheServersAnswer()
		{
			// With no folders passed, this is a fresh install.
			string output = Run.Player(ToTitle + Account + "show SaveData.instance.data.newUser\nshow MainManager.instance.LoadUserStatusFirst\n");
			Assert.Contains("{\"status\":false,\"eof\":true}", output);   // loadUserStatusJewel12: the server doesn't know this device yet
			Assert.Contains("\"isFirst\":1", output);
			Assert.Contains("SaveData.instance.data.user_id = 1", output);
			Assert.Contains("SaveData.instance.data.resisteredId = 100007919", output);
			Assert.Contains("SaveData.instance.data.newUser = 1", output);
			// LoadUserStatusFirst ends False here, unlike the offline first run, where it stays
			// True.
			Assert.Contains("MainManager.instance.LoadUserStatusFirst = False", output);
		}

		[Fact]
		public void LaterStartKeepsTheAccountAndAReinstallLoadsItsStatusBack()
		{
			// The store is kept apart from the save folder, so the test can wipe the save folder
			// alone and still find the account on the server.
			string data = Run.NewFolder(), store = Path.Combine(Run.NewFolder(), "server.json");
			Run.Player(ToTown + Comment, data, store);

			// Second run on the same data: loginTotal 2 counts both starts.
			string later = Run.Player(ToTitle + Account + "show SaveData.instance.data.loginTotal\n", data, store);
			Assert.Contains("\"isFirst\":0", later);
			Assert.DoesNotContain("\"userComment\"", later);   // a kept install doesn't load its status again
			Assert.Contains("SaveData.instance.data.user_id = 1", later);
			Assert.Contains("SaveData.instance.data.loginTotal = 2", later);

			// The same phone with the app's data gone: its status comes back from the server.
			Directory.Delete(data, true);
			// The emptied folder makes the next run a first install on a device the server already
			// knows.
			Directory.CreateDirectory(data);
			string reinstalled = Run.Player(ToTitle + Account, data, store);
			Assert.Contains("\"userComment\":\"Hello\"", reinstalled);
			Assert.Contains("SaveData.instance.data.comment = Hello", reinstalled);
			Assert.Contains("SaveData.instance.data.user_id = 1", reinstalled);
		}

		[Fact]
		public void PauseSendsTheStatusAndTakesTheAnswer()
		{
			// 300 frames in town give a play time above zero before the pause sends the status.
			string data = Run.NewFolder();
			string output = Run.Player(ToTown + "frames 300\npause\nframes 5\nresume\nframes 5\nshow SaveData.instance.data.playTime\n"
				+ Account + "show SaveData.instance.data.badgeNum\n", data);
			// Reads the printed play time back as digits, so the same value can be looked for in
			// the store file.
			string playTime = Regex.Match(output, @"data\.playTime = (\d+)").Groups[1].Value;
			Assert.NotEqual("0", playTime);
			Assert.Contains("\"play_time\":\"" + playTime + "\"", File.ReadAllText(Path.Combine(data, "server.json")));
			Assert.True(Regex.Matches(output, "\"resistered_id\":\"100007919\"").Count >= 2);   // the start's answer and the pause's
			Assert.Contains("SaveData.instance.data.user_id = 1", output);
			Assert.Contains("SaveData.instance.data.badgeNum = 0", output);
		}

		[Fact]
		public void ChangeCodeMovesTheAccountToAFreshDeviceAndTheOldOneStartsAnew()
		{
			// Two device folders share one store, as two phones share one server.
			string oldDevice = Run.NewFolder(), newDevice = Run.NewFolder(), store = Path.Combine(Run.NewFolder(), "server.json");
			string old = Run.Player(ToTown + Comment + "tap DeviceChangeCode.DeviceLoadChangeCode\nframes 10\nlabels\n", oldDevice, store);
			// Takes the nine-digit change code from the label line, for the new device to type.
			string code = Regex.Match(old, @"label DeviceChangeCode/changeCodeLabel: (\d{9})").Groups[1].Value;
			Assert.Contains("label DeviceChangeCode/invitationCodeLabel: 100007919", old);
			Assert.Contains("label DeviceChangeCode/expirationDateLabel: ", old);

			// The new device types a wrong code first, then an empty one, then the real code; only
			// the last should complete and return to Title.
			string moved = Run.Player(ToTown + "show SaveData.instance.data.user_id\n"
				+ "type DeviceChangeCode.uiInputInvitationCode 100007919\ntype DeviceChangeCode.uiInputChangeCode 000000000\n"
				+ "tap DeviceChangeCode.DeviceExecuteDeviceChange\nframes 10\nshow DeviceChangeCode.errorLabel.text\n"
				+ "type DeviceChangeCode.uiInputChangeCode\ntap DeviceChangeCode.DeviceExecuteDeviceChange\nframes 10\n"
				+ "type DeviceChangeCode.uiInputChangeCode " + code + "\ntap DeviceChangeCode.DeviceExecuteDeviceChange\n"
				+ "until Title\nframes 60\n" + Account, newDevice, store);
			// Before the move, the new device has registered itself as user 2.
			Assert.Contains("SaveData.instance.data.user_id = 2", moved);
			Assert.Single(Regex.Matches(moved, "\"errorCode\":1"));   // the wrong code is refused; the empty one is never sent
			Assert.Contains("DeviceChangeCode.errorLabel.text = コードが正しくありません", moved);
			Assert.Contains("\"isComplete\":true", moved);
			// Searches only after the completion answer, so Title must follow the move rather than
			// the start.
			Assert.Contains("scene Title", moved.Substring(moved.IndexOf("\"isComplete\":true")));
			Assert.Contains("SaveData.instance.data.user_id = 1", moved);
			Assert.Contains("SaveData.instance.data.resisteredId = 100007919", moved);
			Assert.Contains("SaveData.instance.data.comment = Hello", moved);

			// The old device starts again on its kept data; it registers anew as user 3 without
			// the moved resisteredId.
			string again = Run.Player(ToTitle + "frames 30\n" + Account, oldDevice, store);
			Assert.Contains("\"delete_flg\":1", again);
			Assert.Contains("SaveData.instance.data.user_id = 3", again);
			Assert.DoesNotContain("resisteredId = 100007919", again);
		}

		[Fact]
		public void AccountLinkingWithNoSignedInUserSaysSoAndChangesNothing()
		{
			string data = Run.NewFolder();
			// {0} is the method item index; each use opens the window, picks a method, prints the
			// labels and closes the window.
			string link = "tap AccountCooperationWindow.Open\ntap AccountCooperationWindow.OpenSelectMethod\ntap AccountCooperationWindow.ClickMethodItem {0}\nframes 5\nlabels\ntap AccountCooperationWindow.Close\n";
			string output = Run.Player(ToTitle + string.Format(link, 1) + string.Format(link, 2) + "show SaveData.instance.data.user_id\n", data);
			Assert.Equal(2, Regex.Matches(output, "label AccountCooperationWindow/informationlabel: IDを取得できませんでした").Count);
			Assert.Contains("SaveData.instance.data.user_id = 1", output);
			// No takeover entry reaches the store.
			Assert.DoesNotContain("takeover", File.ReadAllText(Path.Combine(data, "server.json")));
		}

		[Fact]
		public void WithNoServerEachRequestFailsAndTheGameGoesOn()
		{
			// The first run is offline, so the save folder gets no account; the store serves only
			// the middle online run.
			string data = Run.NewFolder(), store = Path.Combine(Run.NewFolder(), "server.json");
			// Ten frames after each tap let its failure message print before the next tap.
			string change = "type DeviceChangeCode.uiInputInvitationCode 100007919\ntype DeviceChangeCode.uiInputChangeCode 123456789\n"
				+ "tap DeviceChangeCode.DeviceExecuteDeviceChange\nframes 10\ntap DeviceChangeCode.DeviceExecuteDeviceChange\nframes 10\n"
				+ "tap DeviceChangeCode.DeviceLoadChangeCode\nframes 10\ntap DeviceChangeCode.DeviceLoadChangeCode\nframes 10\n";
			string first = Run.WithEnvironment(ToTown + change + "show MainManager.instance.LoadUserStatusFirst\n", data, "GAME_SERVER_URL", "none");
			Assert.Contains("ロード失敗", first);
			Assert.Contains("scene Cage", first);
			Assert.Equal(2, Regex.Matches(first, "引き継ぎ失敗").Count);
			Assert.Equal(2, Regex.Matches(first, "引き継ぎコード取得失敗").Count);   // not yet registered: each asking for a change code fails, none is left waiting
			// Stays True because the first status load never succeeded.
			Assert.Contains("MainManager.instance.LoadUserStatusFirst = True", first);

			// Registered when the server answers again, then without it: the status can't be sent, and the game goes on.
			Assert.Contains("\"isFirst\":1", Run.Player(ToTitle, data, store));
			string later = Run.WithEnvironment(ToTown + "tap DeviceChangeCode.DeviceLoadChangeCode\nframes 10\ntap DeviceChangeCode.DeviceLoadChangeCode\nframes 10\n"
				+ "pause\nframes 5\nresume\nframes 30\nscene\nshow SaveData.instance.data.user_id\n", data, "GAME_SERVER_URL", "none");
			Assert.Equal(2, Regex.Matches(later, "セーブ失敗").Count);
			// Still in Cage with user_id 1 from the online registration; carriage returns are
			// stripped so that the two adjacent lines match.
			Assert.Contains("scene Cage\nSaveData.instance.data.user_id = 1", later.Replace("\r", ""));
		}

		/// <summary>A request that fails with no network says so (key 350, as its callers mean it), not that a link was removed.</summary>
		[Fact]
		public void WithNoServerTheVisitListSaysTheConnectionFailed()
		{
			string output = Run.WithEnvironment(ToTown + "tap VisitManager.OpenVisitWindow\nframes 10\nshow VisitManager.visitErrorWindow.openFlag\nshow VisitManager.visitErrorWindow.text\n",
				Run.NewFolder(), "GAME_SERVER_URL", "none");
			// Both lines must appear one after the other.
			Assert.Contains("VisitManager.visitErrorWindow.openFlag = True\nVisitManager.visitErrorWindow.text = 通信に失敗しました", output.Replace("\r", ""));
		}
	}
}
