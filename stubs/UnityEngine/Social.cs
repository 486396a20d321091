// Stand-in for Unity's Social API (UnityEngine.SocialPlatforms, .GameCenter): the interfaces a platform (such as the
// Google Play Games stand-in) implements, and Social, whose default platform has no signed-in user: sign-in and every
// report or load answer "failed"/empty through their callbacks.
using System;

namespace UnityEngine.SocialPlatforms
{
	public enum UserState { Online, OnlineAndAway, OnlineAndBusy, Offline, Playing }
	public enum UserScope { Global, FriendsOnly }
	public enum TimeScope { Today, Week, AllTime }

	public struct Range
	{
		public int from;
		public int count;
		public Range(int fromValue, int valueCount) { from = fromValue; count = valueCount; }
	}

	public interface IUserProfile
	{
		string userName { get; }
		string id { get; }
		bool isFriend { get; }
		UserState state { get; }
		Texture2D image { get; }
	}

	public interface ILocalUser : IUserProfile
	{
		void Authenticate(Action<bool> callback);
		void Authenticate(Action<bool, string> callback);
		void LoadFriends(Action<bool> callback);
		IUserProfile[] friends { get; }
		bool authenticated { get; }
		bool underage { get; }
	}

	public interface IAchievement
	{
		void ReportProgress(Action<bool> callback);
		string id { get; set; }
		double percentCompleted { get; set; }
		bool completed { get; }
		bool hidden { get; }
		DateTime lastReportedDate { get; }
	}

	public interface IAchievementDescription
	{
		string id { get; set; }
		string title { get; }
		Texture2D image { get; }
		string achievedDescription { get; }
		string unachievedDescription { get; }
		bool hidden { get; }
		int points { get; }
	}

	public interface IScore
	{
		void ReportScore(Action<bool> callback);
		string leaderboardID { get; set; }
		long value { get; set; }
		DateTime date { get; }
		string formattedValue { get; }
		string userID { get; }
		int rank { get; }
	}

	public interface ILeaderboard
	{
		void SetUserFilter(string[] userIDs);
		void LoadScores(Action<bool> callback);
		bool loading { get; }
		string id { get; set; }
		UserScope userScope { get; set; }
		Range range { get; set; }
		TimeScope timeScope { get; set; }
		IScore localUserScore { get; }
		uint maxRange { get; }
		IScore[] scores { get; }
		string title { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback);
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		IAchievement CreateAchievement();
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadScores(string leaderboardID, Action<IScore[]> callback);
		ILeaderboard CreateLeaderboard();
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
		void Authenticate(ILocalUser user, Action<bool> callback);
		void Authenticate(ILocalUser user, Action<bool, string> callback);
		void LoadFriends(ILocalUser user, Action<bool> callback);
		void LoadScores(ILeaderboard board, Action<bool> callback);
		bool GetLoading(ILeaderboard board);
	}
}

namespace UnityEngine.SocialPlatforms.Impl
{
	/// A user with no account.
	public class UserProfile : IUserProfile
	{
		public string userName { get; protected set; } = "Uninitialized";
		public string id { get; protected set; } = "0";
		public bool isFriend { get; protected set; }
		public UserState state { get; protected set; } = UserState.Offline;
		public Texture2D image { get; protected set; }
		public override string ToString() { return id + " - " + userName + " - " + isFriend + " - " + state; }
	}

	public class LocalUser : UserProfile, ILocalUser
	{
		public void Authenticate(Action<bool> callback) { Social.Active.Authenticate(this, callback); }
		public void Authenticate(Action<bool, string> callback) { Social.Active.Authenticate(this, callback); }
		public void LoadFriends(Action<bool> callback) { Social.Active.LoadFriends(this, callback); }
		public IUserProfile[] friends { get; protected set; } = new IUserProfile[0];
		public bool authenticated { get; protected set; }
		public bool underage { get; protected set; }
	}

	public class Achievement : IAchievement
	{
		public Achievement() { }
		public Achievement(string id, double percentCompleted) { this.id = id; this.percentCompleted = percentCompleted; }
		public void ReportProgress(Action<bool> callback) { Social.ReportProgress(id, percentCompleted, callback); }
		public string id { get; set; } = "";
		public double percentCompleted { get; set; }
		public bool completed { get { return percentCompleted >= 100.0; } }
		public bool hidden { get { return false; } }
		public DateTime lastReportedDate { get; set; } = DateTime.MinValue;
	}

	public class Score : IScore
	{
		public Score() { }
		public Score(string leaderboardID, long value) { this.leaderboardID = leaderboardID; this.value = value; }
		public void ReportScore(Action<bool> callback) { Social.ReportScore(value, leaderboardID, callback); }
		public string leaderboardID { get; set; } = "";
		public long value { get; set; }
		public DateTime date { get; set; } = DateTime.Now;
		public string formattedValue { get { return value.ToString(); } }
		public string userID { get; set; } = "";
		public int rank { get; set; }
	}

	public class Leaderboard : ILeaderboard
	{
		/// <summary>
		/// The filter is ignored here. Unity's Leaderboard keeps the IDs for LoadScores.
		/// </summary>
		public void SetUserFilter(string[] userIDs) { }
		public void LoadScores(Action<bool> callback) { Social.Active.LoadScores(this, callback); }
		public bool loading { get { return Social.Active.GetLoading(this); } }
		public string id { get; set; } = "";
		public UserScope userScope { get; set; }
		public Range range { get; set; } = new Range(1, 10);
		public TimeScope timeScope { get; set; } = TimeScope.AllTime;
		public IScore localUserScore { get; set; }
		public uint maxRange { get; set; }
		public IScore[] scores { get; set; } = new IScore[0];
		public string title { get; set; } = "";
	}

	/// The platform that Social uses until another is made active: no account, so nothing succeeds.
	public class NoAccountPlatform : ISocialPlatform
	{
		readonly LocalUser m_User = new LocalUser();
		public ILocalUser localUser { get { return m_User; } }
		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { if (callback != null) callback(new IUserProfile[0]); }
		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { if (callback != null) callback(false); }
		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { if (callback != null) callback(new IAchievementDescription[0]); }
		public void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
		public IAchievement CreateAchievement() { return new Achievement(); }
		public void ReportScore(long score, string board, Action<bool> callback) { if (callback != null) callback(false); }
		public void LoadScores(string leaderboardID, Action<IScore[]> callback) { if (callback != null) callback(new IScore[0]); }
		public ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }
		public void Authenticate(ILocalUser user, Action<bool> callback) { if (callback != null) callback(false); }
		public void Authenticate(ILocalUser user, Action<bool, string> callback) { if (callback != null) callback(false, "No account is signed in."); }
		public void LoadFriends(ILocalUser user, Action<bool> callback) { if (callback != null) callback(false); }
		public void LoadScores(ILeaderboard board, Action<bool> callback) { if (callback != null) callback(false); }
		public bool GetLoading(ILeaderboard board) { return false; }
	}
}

namespace UnityEngine.SocialPlatforms.GameCenter
{
	/// Game Center (iOS only): like the default platform, no account.
	public class GameCenterPlatform : Impl.NoAccountPlatform
	{
		/// <summary>
		/// Here the banner setting is ignored and ResetAllAchievements always reports failure. On
		/// iOS, Unity passes both to Game Center.
		/// </summary>
		public static void ShowDefaultAchievementCompletionBanner(bool value) { }
		public static void ResetAllAchievements(Action<bool> callback) { if (callback != null) callback(false); }
		public static void ShowLeaderboardUI(string leaderboardID, TimeScope timeScope) { }
	}
}

namespace UnityEngine
{
	using UnityEngine.SocialPlatforms;

	public static class Social
	{
		static ISocialPlatform s_Active;
		public static ISocialPlatform Active
		{
			// Unity picks its default platform by build target, Game Center on iOS among them.
			// This stub always falls back to NoAccountPlatform, so nothing succeeds until code
			// sets Active.
			get { return s_Active ?? (s_Active = new SocialPlatforms.Impl.NoAccountPlatform()); }
			set { s_Active = value; }
		}
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Active.LoadUsers(userIDs, callback); }
		public static void ReportProgress(string achievementID, double progress, Action<bool> callback) { Active.ReportProgress(achievementID, progress, callback); }
		public static void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Active.LoadAchievementDescriptions(callback); }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
		public static void ReportScore(long score, string board, Action<bool> callback) { Active.ReportScore(score, board, callback); }
		public static void LoadScores(string leaderboardID, Action<IScore[]> callback) { Active.LoadScores(leaderboardID, callback); }
		public static ILeaderboard CreateLeaderboard() { return Active.CreateLeaderboard(); }
		public static IAchievement CreateAchievement() { return Active.CreateAchievement(); }
		public static void ShowAchievementsUI() { Active.ShowAchievementsUI(); }
		public static void ShowLeaderboardUI() { Active.ShowLeaderboardUI(); }
	}
}
