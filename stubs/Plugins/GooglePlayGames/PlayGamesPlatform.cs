// Stand-in for Google Play Games (GooglePlayGames): a Social platform with no signed-in user. Sign-in answers false
// and the local user has no id; reports answer false and loads answer empty, on a later frame.
using System;
using PluginStandIns;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.Impl;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		static PlayGamesPlatform instance;
		readonly PlayGamesLocalUser user;

		PlayGamesPlatform() { user = new PlayGamesLocalUser(this); }

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		/// Makes Google Play Games the platform that Social uses.
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		public ILocalUser localUser { get { return user; } }

		public bool IsAuthenticated() { return false; }

		/// <summary>
		/// Does nothing, unlike the real platform, which signs the player out; nobody is signed in
		/// here.
		/// </summary>
		public void SignOut() { }

		public void Authenticate(Action<bool> callback) { Answer(callback); }
		public void Authenticate(ILocalUser user, Action<bool> callback) { Answer(callback); }
		public void Authenticate(ILocalUser user, Action<bool, string> callback)
		{
			if (callback != null) Later.Call(() => callback(false, "No account is signed in."));
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback) { Answer(callback); }
		public void IncrementAchievement(string achievementID, int steps, Action<bool> callback) { Answer(callback); }
		public void ReportScore(long score, string board, Action<bool> callback) { Answer(callback); }
		public void LoadFriends(ILocalUser user, Action<bool> callback) { Answer(callback); }
		public void LoadScores(ILeaderboard board, Action<bool> callback) { Answer(callback); }

		public void LoadUsers(string[] userIDs, Action<IUserProfile[]> callback) { Empty(callback); }
		public void LoadAchievementDescriptions(Action<IAchievementDescription[]> callback) { Empty(callback); }
		public void LoadAchievements(Action<IAchievement[]> callback) { Empty(callback); }
		public void LoadScores(string leaderboardID, Action<IScore[]> callback) { Empty(callback); }

		/// <summary>
		/// Gives Unity's generic Achievement, not the Play Games achievement type that the real
		/// platform returns.
		/// </summary>
		public IAchievement CreateAchievement() { return new Achievement(); }
		public ILeaderboard CreateLeaderboard() { return new Leaderboard(); }
		/// <summary>
		/// Fixed false: no board ever loads here, while the real platform reports a load in
		/// progress.
		/// </summary>
		public bool GetLoading(ILeaderboard board) { return false; }

		/// Nobody is signed in, so no UI opens.
		public void ShowAchievementsUI() { }
		public void ShowLeaderboardUI() { }

		static void Answer(Action<bool> callback)
		{
			if (callback != null) Later.Call(() => callback(false));
		}

		static void Empty<T>(Action<T[]> callback)
		{
			if (callback != null) Later.Call(() => callback(new T[0]));
		}
	}

	/// The local user: not signed in, no id, no name.
	public class PlayGamesLocalUser : ILocalUser
	{
		readonly PlayGamesPlatform platform;

		internal PlayGamesLocalUser(PlayGamesPlatform platform) { this.platform = platform; }

		public void Authenticate(Action<bool> callback) { platform.Authenticate(callback); }
		public void Authenticate(Action<bool, string> callback) { platform.Authenticate(this, callback); }
		public void LoadFriends(Action<bool> callback) { platform.LoadFriends(this, callback); }
		public IUserProfile[] friends { get { return new IUserProfile[0]; } }
		public bool authenticated { get { return platform.IsAuthenticated(); } }
		public bool underage { get { return false; } }
		public string userName { get { return string.Empty; } }
		public string id { get { return string.Empty; } }
		public bool isFriend { get { return false; } }
		public UserState state { get { return UserState.Offline; } }
		public Texture2D image { get { return null; } }
	}
}

namespace GooglePlayGames.BasicApi
{
	/// The client settings (the game names the namespace only).
	public struct PlayGamesClientConfiguration
	{
		/// <summary>
		/// Holds no settings; the real configuration carries options set through its Builder.
		/// </summary>
		public static readonly PlayGamesClientConfiguration DefaultConfiguration = new PlayGamesClientConfiguration();
	}
}
