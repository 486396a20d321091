/*
 * Runs scripted play sessions of the friend features and checks what they print. Each script is
 * plain text of commands such as waiting for a scene, letting frames pass, tapping, typing,
 * showing a value or listing labels. Run.Player runs a script and returns its output, and the
 * asserts look for lines like "name = value" in that output. Most tests register two or three
 * players with NewPlayer against one shared store file. Later runs in one player's data folder,
 * using that same store, see what the others wrote there. Some asserts read the store file itself
 * after a run.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>Friends and visits, driven by two players on one server stand-in.</summary>
	public class FriendTests
	{
		/// <summary>
		/// Prefix of most scripts. It waits for Title, lets 30 frames pass, taps start, then waits
		/// for Cage and settles 30 more frames, so later commands act in the player's own town.
		/// </summary>
		const string ToTown = "until Title\nframes 30\ntap TitleManager.TouchToStart\nuntil Cage\nframes 30\n";

		/// <summary>A first start: the tutorial's name and first hamster, then the rest of the tutorial skipped and level 3 reached
		/// (the friend features open there); the pause sends the status, the hamster and the town to the server.</summary>
		static string FirstStart(string name)
		{
			// The name is joined straight into the type command, so it must fit on one script
			// line. NewPlayer's regexes read the two show lines at the end.
			return ToTown + "type NameInputWindow.inputName " + name + "\ntap NameInputWindow.SaveUserName\nframes 30\ntap InitialAnimalWindow.Select 0\nframes 10\n"
				+ "tap CityTutorial.End\ntap CityLevelUpManager.AddExp 200 0\nframes 5\npause\nframes 5\n"
				+ "show SaveData.instance.data.user_id\nshow SaveData.instance.data.resisteredId\n";
		}

		/// <summary>A scene change (fade out, load, fade in) takes fewer frames than this.</summary>
		const string Load = "frames 60\n";

		/// <summary>
		/// Handle for one registered player, filled in by NewPlayer.
		/// </summary>
		class Player
		{
			/// <summary>
			/// Data is the folder given to Run.Player, Id the user id from the output, Code the
			/// registered id used as search text, and Name the name typed at first start.
			/// </summary>
			public string Data, Id, Code, Name;
		}

		/// <summary>
		/// The players of one test share this path, and that shared file is how they can find and
		/// visit each other.
		/// </summary>
		static string NewStore() { return Path.Combine(Run.NewFolder(), "server.json"); }

		/// <summary>
		/// Runs FirstStart once in a new data folder against the store and reads both ids from the
		/// output.
		/// </summary>
		static Player NewPlayer(string store, string name)
		{
			var p = new Player { Data = Run.NewFolder(), Name = name };
			string output = Run.Player(FirstStart(name), p.Data, store);
			// For an output line "SaveData.instance.data.user_id = 12" this gives "12". An
			// unmatched pattern gives an empty string rather than throwing, and only Code is
			// checked below.
			p.Id = Regex.Match(output, @"data\.user_id = (\d+)").Groups[1].Value;
			p.Code = Regex.Match(output, @"data\.resisteredId = (\d+)").Groups[1].Value;
			// A start that printed no registered id stops the test here instead of in a later
			// search or visit.
			Assert.NotEqual("", p.Code);
			return p;
		}

		/// <summary>
		/// Types the text, taps search and waits 5 frames for the result list; the caller shows the
		/// count after this.
		/// </summary>
		static string Search(string text)
		{
			return "type FriendManager.input " + text + "\ntap FriendManager.Search\nframes 5\n";
		}

		/// <summary>
		/// Visits by user id, then waits Load frames so the visited town's scene is in place before
		/// the next command runs.
		/// </summary>
		static string Visit(Player p) { return "tap PostManager.VisitFromUserId " + p.Id + "\n" + Load; }

		[Fact]
		public void FriendIsFoundByCodeAddedListedRecommendedAndDeleted()
		{
			string store = NewStore();
			// Both players exist on the store before b's session, so b's search for a.Code has
			// someone to find.
			Player a = NewPlayer(store, "Hamtown"), b = NewPlayer(store, "Chipland");
			// The lists' windows a person passes through first (each hides its blank row), then the search.
			string output = Run.Player(ToTown + "tap FriendManager.OpenFriendWindow\nframes 5\ntap FriendManager.OpenMyList\nframes 5\n"
				+ "tap FriendManager.OpenHistory\nframes 5\ntap FriendManager.OpenLetter\nframes 5\ntap FriendManager.OpenRecommend\nframes 5\n"
				+ "show FriendManager.recommendItemList.Count\n" + Search("999999999") + "show FriendManager.searchItemList.Count\n"
				+ Search(a.Code) + "show FriendManager.searchItemList.Count\nlabels\n"
				+ "tap MyListItem.AddFriend\nframes 5\ntap FriendManager.OpenMyList\nframes 5\nshow FriendManager.myListNum.text\n"
				+ "tap FriendManager.OpenRecommend\nframes 5\nshow FriendManager.recommendItemList.Count\n"
				+ "tap MyListItem.DeleteFriend\ntap FriendManager.DeleteFriend\nframes 5\nshow FriendManager.myListNum.text\n"
				+ "tap FriendManager.OpenRecommend\nframes 5\nshow FriendManager.recommendItemList.Count\n", b.Data, store);
			Assert.Contains("FriendManager.searchItemList.Count = 0", output);   // an unknown code finds no one
			// Contains only checks that the line occurs somewhere; this 1 comes from the search by
			// a.Code, the 0 above from the unknown code.
			Assert.Contains("FriendManager.searchItemList.Count = 1", output);
			Assert.Contains("label FriendManager/searchItemBase(Clone)/userName: " + a.Name, output);
			// The list shows its count over 50: 1/50 after AddFriend, 0/50 below after
			// DeleteFriend.
			Assert.Contains("FriendManager.myListNum.text = 1/50", output);
			Assert.Contains("FriendManager.recommendItemList.Count = 0", output);   // a friend is recommended no more
			Assert.Contains("FriendManager.myListNum.text = 0/50", output);
			// Once a is deleted, a is recommended again and the count returns to 1.
			Assert.Contains("FriendManager.recommendItemList.Count = 1", output);
		}

		[Fact]
		public void VisitShowsTheFriendsTownTakesAVoteAndReturnsHome()
		{
			string store = NewStore();
			Player a = NewPlayer(store, "Hamtown"), b = NewPlayer(store, "Chipland");
			// Runs in b's folder: b visits a, picks floor 1, votes, reads the reward label and
			// goes home, with each state shown on the way.
			string visit = Run.Player(ToTown + Visit(a)
				+ "show PostManager.VisitMode\nlabels\nshow CageManager.catNum\n"
				+ "show PostManager.StrokeMax\n"
				+ "tap VisitHeader.ChangeVoteMode\ntap VisitHeader.SelectVoteFloor 1\ntap VisitHeader.VoteFloor\nframes 5\n"
				+ "show VisitHeader.voteRewardLabel.text\ntap VisitHeader.ReturnMyHome\n" + Load + "show PostManager.VisitMode\n", b.Data, store);
			// True while in a's town; the last show, after ReturnMyHome and a Load, must read
			// False.
			Assert.Contains("PostManager.VisitMode = True", visit);
			// a's name is in the first of the visit header's name labels, the one ending in 0.
			Assert.Contains("label VisitHeader/visitUserNameLabels0: " + a.Name, visit);
			Assert.Contains("CageManager.catNum = 1", visit);   // their hamster, not the visitor's
			Assert.Contains("PostManager.StrokeMax = 1", visit);   // a stroke for their one hamster today
			Assert.Contains("VisitHeader.voteRewardLabel.text = x1", visit);
			Assert.Contains("PostManager.VisitMode = False", visit);

			// This run is in a's folder, so the visited mark and the vote come from what b's
			// session wrote to the store.
			string home = Run.Player(ToTown + "tap FriendManager.OpenFriendWindow\nframes 5\nshow FriendManager.visitedObject.activeSelf\n"
				+ "tap FriendManager.OpenPopularity\nframes 5\nshow FriendManager.unVoteObject.activeSelf\n", a.Data, store);
			Assert.Contains("FriendManager.visitedObject.activeSelf = True", home);
			// The vote reaches a as JSON in the output: floor 1 with one vote, matching b's single
			// VoteFloor.
			Assert.Contains("{\"voteFloor\":[{\"floorId\":1,\"voteCount\":1}]}", home);
			// With a vote recorded, the popularity tab hides unVoteObject.
			Assert.Contains("FriendManager.unVoteObject.activeSelf = False", home);
		}

		[Fact]
		public void VisitToAPlayerTheServerDoesNotKnowLeavesTheTownAsItIs()
		{
			// This run gets only the script, and no player with id 999 was created, so the visit
			// has no town to load.
			string output = Run.Player(ToTown + "tap PostManager.VisitFromUserId 999\n" + Load + "show PostManager.VisitMode\nshow PostManager.FriendCityData\n"
				+ "show PostManager.VisitOperation\n");
			Assert.Contains("PostManager.VisitMode = False", output);
			// Carriage returns are removed so the check for an empty value followed by a newline
			// holds for either line ending.
			Assert.Contains("PostManager.FriendCityData = \n", output.Replace("\r", ""));
			Assert.DoesNotContain("\"catExtra\"", output);
			Assert.Contains("PostManager.VisitOperation = False", output);   // the refusal frees the next visit
		}

		/// <summary>A touch on the visited hamster (the camera's message to it), then the finger lifted.</summary>
		const string Stroke = "tap CageManager.catList.0.TouchEventDown\nframes 30\ntap CageManager.catList.0.TouchEventUp\nframes 5\n";

		[Fact]
		public void StrokeOfAVisitedHamsterCountsOnceAndReachesTheServer()
		{
			string store = NewStore();
			Player a = NewPlayer(store, "Hamtown"), b = NewPlayer(store, "Chipland");
			// Two strokes in a row on the first hamster of a's town; the counts are read before
			// going home.
			string output = Run.Player(ToTown + Visit(a) + Stroke + Stroke + "show FriendManager.StrokeCount\nshow CatManager.StrokeNum\n"
				+ "tap VisitHeader.ReturnMyHome\n" + Load, b.Data, store);
			Assert.Contains("FriendManager.StrokeCount = 1", output);   // their one hamster's stroke; the second touch adds none
			Assert.Contains("CatManager.StrokeNum = 0", output);   // not the visitor's own strokes
			// The store file is read after the run. The trailing comma keeps a value such as 12
			// from matching 1.
			Assert.Contains("\"strokes\":1,", File.ReadAllText(store));   // sent on the way home
		}

		[Fact]
		public void StrokesUsedUpTodayLeaveTheNextVisitsHamsterUncounted()
		{
			string store = NewStore();
			Player a = NewPlayer(store, "Hamtown"), b = NewPlayer(store, "Chipland");
			// A first visit uses up the day's stroke on a's one hamster; its output is not needed.
			Run.Player(ToTown + Visit(a) + Stroke + "tap VisitHeader.ReturnMyHome\n" + Load, b.Data, store);
			string output = Run.Player(ToTown + Visit(a) + "show PostManager.StrokeMax\n" + Stroke + "show FriendManager.StrokeCount\n"
				+ "tap VisitHeader.ReturnMyHome\n" + Load, b.Data, store);
			// With the stroke used, StrokeMax is 0 on the second visit, so the stroke that follows
			// adds nothing.
			Assert.Contains("PostManager.StrokeMax = 0", output);
			Assert.Contains("FriendManager.StrokeCount = 0", output);
			// Exactly one such entry in the whole store, and it comes from the first visit.
			Assert.Single(Regex.Matches(File.ReadAllText(store), "\"strokes\":1,"));   // the second visit sends none
		}

		[Fact]
		public void FriendShopSellsForFriendPointsOnceADay()
		{
			string store = NewStore();
			Player a = NewPlayer(store, "Hamtown"), b = NewPlayer(store, "Chipland");
			// Return home followed by the scene-load wait, repeated after every visit below.
			string back = "tap VisitHeader.ReturnMyHome\n" + Load;
			// Five visits by b to a, each ended by going home, give a the five points checked
			// below.
			Run.Player(ToTown + Visit(a) + back + Visit(a) + back + Visit(a) + back + Visit(a) + back + Visit(a) + back, b.Data, store);
			// Runs in a's folder: opens the friend shop, buys the first item once, then tries the
			// same purchase again.
			string output = Run.Player(ToTown + "tap FriendManager.OpenFriendWindow\nframes 5\ntap FriendManager.OpenFriendShop\nframes 5\n"
				+ "tap FriendShopItem.OpenConfirmation\nshow FriendManager.itemName.text\ntap FriendManager.BuyFriendItem\nframes 5\n"
				+ "show FriendShopItem.dailyLimitObject.activeSelf\n"
				+ "tap FriendShopItem.OpenConfirmation\ntap FriendManager.BuyFriendItem\nframes 5\nshow FriendManager.buyFailureText.text\n", a.Data, store);
			Assert.Contains("\"friendPoint\":5,", output);   // a point for each visit received
			Assert.Contains("FriendManager.itemName.text = Benchを買いました！", output);
			Assert.Contains("\"int1\":0,\"int2\":1,", output);   // bought: no points left
			Assert.Contains("FriendShopItem.dailyLimitObject.activeSelf = True", output);
			Assert.Contains("\"int2\":3,", output);   // a second one the same day is refused
			Assert.Contains("FriendManager.buyFailureText.text = 購入できませんでした", output);
		}

		[Fact]
		public void PostRequestIsFilledByAFriendArrivesAndItsLetterOfThanksPaysOnce()
		{
			string store = NewStore();
			Player a = NewPlayer(store, "Hamtown"), b = NewPlayer(store, "Chipland");
			// b opens the post, the request window, a slot and an item in the box, then sends the
			// request; the item's mstId and the slot's time are shown.
			string ask = Run.Player(ToTown + "tap PostManager.Click\nframes 3\ntap PostManager.OpenRequestWindow\ntap RequestItem.Select\nframes 2\n"
				+ "tap RequestBoxItem.Click\nframes 2\nshow RequestItem.data.mstId\ntap PostManager.Request\nframes 5\nshow RequestItem.data.time\n", b.Data, store);
			Assert.Contains("RequestItem.data.mstId = 3", ask);
			// The pattern takes 21000 to 21999. Six hours is 21600 seconds, so a few seconds
			// between the request and the show still pass.
			Assert.Matches(@"RequestItem\.data\.time = 21\d\d\d", ask);   // the slot waits six hours

			// a, in its own folder, finds b's request by name, checks it and sends the dish;
			// supportNum counts the requests a has filled.
			string fill = Run.Player(ToTown + "tap PostManager.Click\nframes 3\ntap PostManager.OpenReceiveRequestWindow\nframes 3\n"
				+ "show ReceiveItem.receiveData.userName\ntap ReceiveItem.Check\ntap PostManager.ReceiveOK\nframes 5\nshow SaveData.instance.data.supportNum\n", a.Data, store);
			Assert.Contains("ReceiveItem.receiveData.userName = " + b.Name, fill);
			Assert.Contains("\"result\":1,", fill);
			Assert.Contains("SaveData.instance.data.supportNum = 1", fill);

			// Back in b's folder, the post lists the one delivery, with a's name on it.
			string arrive = Run.Player(ToTown + "tap PostManager.Click\nframes 5\nshow PostManager.requestGetItemList.Count\nshow RequestGetItem.nameLabel.text\n", b.Data, store);
			Assert.Contains("PostManager.requestGetItemList.Count = 1", arrive);
			Assert.Contains("RequestGetItem.nameLabel.text = " + a.Name, arrive);

			// a opens the letter of thanks twice and shows coinNum before, between and after.
			string thanks = Run.Player(ToTown + "show SaveData.instance.data.coinNum\ntap PostManager.OpenThankYouWindow\nframes 5\n"
				+ "show PostManager.coinNum.text\nshow SaveData.instance.data.coinNum\ntap PostManager.OpenThankYouWindow\nframes 5\n"
				+ "show SaveData.instance.data.coinNum\n", a.Data, store);
			// Match takes the first coinNum line, printed before either opening, so before is the
			// starting balance.
			int before = int.Parse(Regex.Match(thanks, @"data\.coinNum = (\d+)").Groups[1].Value);
			Assert.Contains("PostManager.coinNum.text = x10", thanks);
			// With before 500, both later lines must read 510. The \b keeps 5100 from counting,
			// and a count of 2 means the second opening paid nothing.
			Assert.Equal(2, Regex.Matches(thanks, "data\\.coinNum = " + (before + 10) + "\\b").Count);   // paid once
		}

		[Fact]
		public void PresentIsReceivedOnceAndMovesToTheHistory()
		{
			// Opens the gift list, taps its first entry twice, then shows the history and the
			// list.
			string output = Run.Player(ToTown + "show SaveData.instance.data.coinNum\ntap GiftWinodw.ClickOpenButton\nframes 3\n"
				+ "show GiftIndex.textLabel.text\ntap GiftIndex.OnClick\nframes 5\ntap GiftIndex.OnClick\nframes 5\nshow SaveData.instance.data.coinNum\n"
				+ "tap GiftWinodw.GetHistory\nframes 3\nshow GiftWinodw.indexHistoryList.Count\ntap GiftWinodw.GetList\nframes 3\nshow GiftWinodw.indexList.Count\n");
			// The first coinNum line comes before any tap.
			int before = int.Parse(Regex.Match(output, @"data\.coinNum = (\d+)").Groups[1].Value);
			Assert.Contains("GiftIndex.textLabel.text = Welcome!", output);
			// A single payment of 100; the newline after it keeps a longer number from matching.
			Assert.Contains("data.coinNum = " + (before + 100) + "\n", output.Replace("\r", ""));   // the second tap is refused
			// The received present has left the list and is the one entry in the history.
			Assert.Contains("GiftWinodw.indexHistoryList.Count = 1", output);
			Assert.Contains("GiftWinodw.indexList.Count = 0", output);
		}

		[Fact]
		public void NewsOpensItsDetailAndIsReadAfterwards()
		{
			// One folder for both runs, so the read mark set in the first run is loaded in the
			// second.
			string data = Run.NewFolder();
			string first = Run.Player(ToTown + "tap NewsManager.Open\nframes 3\nshow NewsItem._unreadObject.activeSelf\ntap NewsItem.Click\nframes 3\n"
				+ "show NewsManager._titleLabel.text\nshow NewsManager._textLabel.text\nshow NewsItem._readObject.activeSelf\n", data);
			Assert.Contains("NewsItem._unreadObject.activeSelf = True", first);
			Assert.Contains("NewsManager._titleLabel.text = ようこそ", first);
			Assert.Contains("NewsManager._textLabel.text = 遊んでくれてありがとう！", first);
			Assert.Contains("NewsItem._readObject.activeSelf = True", first);

			string later = Run.Player(ToTown + "tap NewsManager.Open\nframes 3\nshow NewsItem._readObject.activeSelf\n", data);
			// The read flag shows in the second run's output as soon as the news opens, before any
			// tap.
			Assert.Contains("\"isRead\":1", later);
			Assert.Contains("NewsItem._readObject.activeSelf = True", later);
		}

		[Fact]
		public void StampIsBoughtInTheShopAndSentToAFriendWhoSeesIt()
		{
			string store = NewStore();
			Player a = NewPlayer(store, "Hamtown"), b = NewPlayer(store, "Chipland");
			// b buys stamp 1 in the stamp shop, then visits a and sends a stamp from the visit
			// header.
			string send = Run.Player(ToTown + "show SaveData.instance.data.coinNum\ntap StampShopWindow.Open\nframes 5\ntap StampShopWindow.ClickStampItem 1\n"
				+ "tap StampShopWindow.ClickBuyButton\nframes 5\nshow SaveData.instance.data.coinNum\n"
				+ Visit(a) + "tap SendStampManager.ClickHeaderStampButton\nframes 5\nshow SendStampManager.receiveUserLabel.text\n"
				+ "show SendStampManager.stampItemList.Count\ntap SendStampManager.SendStamp\nframes 5\nshow SendStampManager.stampRewardLabel.text\n", b.Data, store);
			int before = int.Parse(Regex.Match(send, @"data\.coinNum = (\d+)").Groups[1].Value);
			// The later coinNum line must be exactly 100 below the first, which was shown before
			// the purchase.
			Assert.Contains("data.coinNum = " + (before - 100) + "\n", send.Replace("\r", ""));
			Assert.Contains("\"isBuy\":1}],\"friendCoin\"", send);   // the shop shows it bought
			Assert.Contains("SendStampManager.receiveUserLabel.text = To " + a.Name, send);
			Assert.Contains("SendStampManager.stampItemList.Count = 2", send);   // the default stamp and the one bought
			Assert.Contains("SendStampManager.stampRewardLabel.text = x1", send);

			// a's folder: the stamp list holds one stamp, sent by b's user id.
			string seen = Run.Player(ToTown + "tap FriendManager.OpenFriendWindow\nframes 5\ntap FriendManager.OpenStampList\nframes 5\n"
				+ "show FriendManager.stampListItemList.Count\nshow StampListItem.stampDataDto.sendUserId\n", a.Data, store);
			Assert.Contains("FriendManager.stampListItemList.Count = 1", seen);
			Assert.Contains("StampListItem.stampDataDto.sendUserId = " + b.Id, seen);
		}

		[Fact]
		public void ShowroomShowsOthersFloorsAndVisitsOneOfThem()
		{
			string store = NewStore();
			Player a = NewPlayer(store, "Hamtown"), b = NewPlayer(store, "Chipland");
			// Each Load is followed by scene, so the output records every scene change in order.
			string output = Run.Player(ToTown + "tap CageWindowManager.ClickShowroomButton\n" + Load + "scene\nshow ShowroomManager.ShowroomMode\n"
				+ "tap ShowroomFloor.TapFloor\nshow ShowroomManager.currentUserShowroomDto.userId\nshow ShowroomManager.userNameLavel.text\n"
				+ "tap ShowroomManager.Visit\n" + Load + "scene\nshow PostManager.UserId\ntap VisitHeader.ReturnMyHome\n" + Load + "scene\n"
				+ "tap ShowroomManager.BackCage\n" + Load + "scene\nshow ShowroomManager.ShowroomMode\n", b.Data, store);
			Assert.Contains("ShowroomManager.ShowroomMode = True", output);
			Assert.Contains("ShowroomManager.currentUserShowroomDto.userId = " + a.Id, output);   // the other player's floor
			Assert.Contains("ShowroomManager.userNameLavel.text = " + a.Name, output);
			Assert.Contains("PostManager.UserId = " + a.Id, output);
			// [\s\S]* also matches across lines, so the four scene lines must appear in this
			// order, with anything between them.
			Assert.Matches(@"scene Showroom[\s\S]*scene Cage[\s\S]*scene Showroom[\s\S]*scene Cage", output);   // a visit from the showroom returns there
			Assert.Contains("ShowroomManager.ShowroomMode = False", output);
		}

		/// <summary>Two other towns stand on two floors of the showroom (their furniture and hamsters built, the
		/// unused floors hidden), and the second floor's town is visited.</summary>
		[Fact]
		public void ShowroomBuildsTwoTownsOnTwoFloorsAndVisitsTheSecond()
		{
			// Three players on one store; the third, c, opens the showroom, so the other two fill
			// its floors.
			string store = NewStore();
			NewPlayer(store, "Hamtown");
			NewPlayer(store, "Chipland");
			Player c = NewPlayer(store, "Nutville");
			// Path prefix for addressing the floors by index 0, 1 and 2.
			string floors = "CreateShowroomFurniture.showroomFloors.";
			string output = Run.Player(ToTown + "tap CageWindowManager.ClickShowroomButton\n" + Load + "show " + floors + "0.transform\nshow " + floors + "1.transform\n"
				+ "show " + floors + "2.gameObject.activeSelf\nshow CreateShowroomFurniture.transform\nshow " + floors + "1.userShowroomDto.userId\n"
				+ "tap " + floors + "1.TapFloor\nshow ShowroomManager.infoWindow.openFlag\ntap ShowroomManager.Visit\n" + Load + "show PostManager.UserId\n", c.Data, store);
			// Any exception text in the output fails the test, whatever else it shows.
			Assert.DoesNotContain("Exception", output);
			// each floor: its ground and the town's kitchen and table; one hamster a town
			Assert.Equal(2, Regex.Matches(output, @"showroomFloors\.[01]\.transform = \[floorSpriteRenderer \(UnityEngine.Transform\), ShowroomFurnitureManager\(Clone\)\(Clone\) \(UnityEngine.Transform\), ShowroomFurnitureManager\(Clone\)\(Clone\)").Count);
			// There are only two other players, so the third floor is hidden.
			Assert.Contains(floors + "2.gameObject.activeSelf = False", output);
			// Two hamster clones in all, one for each town shown.
			Assert.Equal(2, Regex.Matches(output, @"CatManager\(Clone\)\(Clone\)").Count);
			Assert.Contains("ShowroomManager.infoWindow.openFlag = True", output);
			// The user id on floor 1 is read back; it must not be c's, and the visit must land on
			// that user.
			string second = Regex.Match(output, @"1\.userShowroomDto\.userId = (\d+)").Groups[1].Value;
			Assert.NotEqual(c.Id, second);
			Assert.Contains("PostManager.UserId = " + second, output);
		}

		/// <summary>The visitor waits for the friend window's first opening (its paper), then asks for part of the dishes held.</summary>
		const string Visitor = "tap FriendManager.OpenFriendWindow\nframes 10\nshow EmergencyOrderManager.emergencyButton.activeSelf\n";

		[Fact]
		public void EmergencyVisitorAsksForDishesTakesThemAndLeaves()
		{
			string store = NewStore();
			Player a = NewPlayer(store, "Hamtown"), b = NewPlayer(store, "Chipland");
			// Runs in b's folder; a is the only other player on the store, so a is the visitor.
			// Coins and chance points are shown before and after filling the order.
			string output = Run.Player(ToTown + "show SaveData.instance.data.coinNum\nshow SaveData.instance.data.chancePoint\n" + Visitor
				+ "show EmergencyOrderManager.emergencyUserNameLabel.text\nshow SaveData.instance.data.emergencyOrderMstItemId1\n"
				+ "tap EmergencyOrderManager.OpenEmergencyOrder\nframes 3\nshow EmergencyOrderManager.haveNumList.0.text\nshow EmergencyOrderManager.needNumList.0.text\n"
				+ "show EmergencyOrderManager.coinNumLabelList.0.text\ntap EmergencyOrderManager.Check\nframes 5\nshow EmergencyOrderManager.successWindow.openFlag\n"
				+ "show SaveData.instance.foodList.0\nshow SaveData.instance.data.coinNum\n"
				+ "show SaveData.instance.data.chancePoint\nshow SaveData.instance.data.emergencyOrderInTimer\nshow EmergencyOrderManager.emergencyButton.activeSelf\n", b.Data, store);
			Assert.Contains("EmergencyOrderManager.emergencyButton.activeSelf = True", output);
			Assert.Contains("EmergencyOrderManager.emergencyUserNameLabel.text = " + a.Name, output);   // the other player comes
			Assert.Contains("SaveData.instance.data.emergencyOrderMstItemId1 = 3", output);   // the dish held most: Salad
			Assert.Contains("EmergencyOrderManager.haveNumList.0.text = 3", output);
			Assert.Contains("EmergencyOrderManager.needNumList.0.text = x1", output);   // a quarter at most of the three held
			// The game pays round(id / 6) coins a dish: the data's Salad, id 3, is worth round(0.5) = 0.
			Assert.Contains("EmergencyOrderManager.coinNumLabelList.0.text = x0", output);
			Assert.Contains("EmergencyOrderManager.successWindow.openFlag = True", output);
			Assert.Contains("SaveData.instance.foodList.0 = 2", output);   // the Salad handed over
			Assert.Contains("\"visitorId\":\"" + a.Id + "\"", File.ReadAllText(store));
			// The first coinNum and chancePoint lines are the values before the order.
			int coins = int.Parse(Regex.Match(output, @"data\.coinNum = (\d+)").Groups[1].Value);
			int chance = int.Parse(Regex.Match(output, @"data\.chancePoint = (\d+)").Groups[1].Value);
			// The dish is worth 0 coins, so both coinNum lines equal the first and filling the
			// order leaves coins unchanged.
			Assert.Equal(2, Regex.Matches(output, "data\\.coinNum = " + coins + "\\b").Count);
			// Filling the order adds one chance point.
			Assert.Contains("SaveData.instance.data.chancePoint = " + (chance + 1), output);
			// Eighteen minutes is 1080 seconds; the pattern accepts 1070 to 1089.
			Assert.Matches(@"emergencyOrderInTimer = 10[78]\d", output);   // the next one comes in eighteen minutes
			// The last shown line is the button, hidden once the visitor has left.
			Assert.EndsWith("EmergencyOrderManager.emergencyButton.activeSelf = False", output.Replace("\r", "").Trim());
		}

		[Fact]
		public void NoEmergencyVisitorWhenNoOtherPlayerIsKnown()
		{
			string store = NewStore();
			// Only one player is on the store, so there is no one to send as the visitor.
			Player a = NewPlayer(store, "Hamtown");
			string output = Run.Player(ToTown + Visitor + "show SaveData.instance.data.emergencyOrderAnimalId\n", a.Data, store);
			Assert.Contains("EmergencyOrderManager.emergencyButton.activeSelf = False", output);
			// No visitor was picked, so the animal id stays 0.
			Assert.Contains("SaveData.instance.data.emergencyOrderAnimalId = 0", output);
		}

		[Fact]
		public void ProfileCommentReachesTheServerAndAVisitorReadsIt()
		{
			string store = NewStore();
			Player a = NewPlayer(store, "Hamtown"), b = NewPlayer(store, "Chipland");
			// a writes a profile comment; afterwards the store file holds it as JSON.
			Run.Player(ToTown + "tap CommentInputWindow.Open\ntype CommentInputWindow.inputName Hello!\ntap CommentInputWindow.Save\nframes 5\n", a.Data, store);
			Assert.Contains("\"comment\":\"Hello!\"", File.ReadAllText(store));
			// b visits a and reads the comment in the visited town.
			string output = Run.Player(ToTown + Visit(a) + "show CommentInputWindow.commentText.text\n", b.Data, store);
			Assert.Contains("CommentInputWindow.commentText.text = Hello!", output);
		}

		[Fact]
		public void MarketSetIsBoughtForCoinsPlacedAndKeptInTheTown()
		{
			// One folder for both runs, so the set placed in the first is loaded in the second.
			string data = Run.NewFolder();
			// The merchant comes at level 6; the set (server settings) is two decorations for 300 coins, turned so that its lamp
			// misses the grass where the camera looks (obstacle21_23, on floor 5, not yet open).
			string buy = Run.Player(FirstStart("Hamtown") + "tap CityLevelUpManager.AddExp 3000 0\nframes 5\nshow ExhibitionSaleManager._merchantObject.activeSelf\n"
				+ "show SaveData.instance.data.coinNum\ntap ExhibitionSaleManager.Click\n" + Load + "tap ExhibitionSaleManager._exhibisionSaleProducts.0.Click\nframes 5\n"
				+ "show ExhibitionSaleManager._nameLabel.text\ntap ExhibitionSaleManager.ClickBuy\n" + Load + "tap SelectBuilding.BuildingReverse\nframes 5\ntap SelectBuilding.BuildingMoveFinish\nframes 5\n"
				+ "show SaveData.instance.data.coinNum\nshow ExhibitionSaleManager.IsMove\n", data);
			// The first coinNum line is shown after the level-up and before the purchase.
			int before = int.Parse(Regex.Match(buy, @"data\.coinNum = (\d+)").Groups[1].Value);
			Assert.Contains("ExhibitionSaleManager._merchantObject.activeSelf = True", buy);
			Assert.Contains("ExhibitionSaleManager._nameLabel.text = かざりセット", buy);
			// 300 coins less, with a newline after the number so a longer value does not match.
			Assert.Contains("data.coinNum = " + (before - 300) + "\n", buy.Replace("\r", ""));
			Assert.Contains("ExhibitionSaleManager.IsMove = False", buy);   // placed

			// A fresh run in the same folder lists the set's two decorations, built from the saved
			// data.
			string later = Run.Player(ToTown + "show CreateFurniture.decorationList\n", data);
			Assert.Contains("CreateFurniture.decorationList = [decoration31_0 (FurnitureManager), decoration32_0 (FurnitureManager)]", later);
		}
	}
}
