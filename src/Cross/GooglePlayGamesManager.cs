/*
 * Static facade over Unity's Social API and the Google Play Games platform for login, logout,
 * achievements, leaderboard scores and the built-in UIs. Each achievement, score or UI call first
 * goes through Login. The platform call runs only from Login's callback and only if authentication
 * succeeded and Social.Active is a PlayGamesPlatform. Otherwise the caller's result is never
 * invoked. Logout needs the singleton instance to run its polling coroutine. The static NotUse
 * switch turns every entry point except IsLoggedIn into an immediate no-op.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace Cross
{
	public class GooglePlayGamesManager : Singleton<GooglePlayGamesManager>
	{
		/// <summary>
		/// Defaults to true. While it is true, every method here returns without calling its
		/// result, and the achievement-id property returns null.
		/// </summary>
		public static bool NotUse = true;

		public static Action<bool> LoginInit;

		public static Action<bool> LogoutEvent;

		[SerializeField]
		protected GooglePlayGamesAchievementId googlePlayGamesAchievementId;

		private static Action<bool> showAchievementsCallback;

		private static Action<bool> showLeaderboardCallback;

		public static bool IsLoggedIn
		{
			get
			{
				// Does not check NotUse, so it reads Social.localUser even when the manager is
				// switched off.
				return Social.localUser.authenticated;
			}
		}

		public static GooglePlayGamesAchievementId GooglePlayGamesAchievementId
		{
			get
			{
				if (GooglePlayGamesManager.NotUse || Singleton<GooglePlayGamesManager>.Instance == null)
				{
					return null;
				}
				return Singleton<GooglePlayGamesManager>.Instance.googlePlayGamesAchievementId;
			}
		}

		private void Start()
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			GooglePlayGames.PlayGamesPlatform.Activate();
		}

		/// <summary>
		/// If already authenticated, result(true) is called synchronously and LoginInit is not
		/// raised. LoginInit is raised only after a real Authenticate attempt.
		/// </summary>
		public static void Login(Action<bool> result)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			if (GooglePlayGamesManager.IsLoggedIn)
			{
				if (result != null)
				{
					result(true);
				}
				return;
			}
			// The wrapper calls the caller's result first, then LoginInit, with the same outcome.
			Action<bool> action = delegate(bool r)
			{
				if (result != null)
				{
					result(r);
				}
				if (GooglePlayGamesManager.LoginInit != null)
				{
					GooglePlayGamesManager.LoginInit(r);
				}
			};
			Social.localUser.Authenticate(action);
		}

		public static void Logout(Action<bool> result)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			if (Singleton<GooglePlayGamesManager>.Instance == null)
			{
				if (result != null)
				{
					result(false);
				}
				return;
			}
			// A coroutine must be hosted by a live MonoBehaviour, so without the instance the call
			// fails at once with false.
			Singleton<GooglePlayGamesManager>.Instance.StartCoroutine(GooglePlayGamesManager.LogoutThread(result));
		}

		private static IEnumerator LogoutThread(Action<bool> result)
		{
			// Sign-out is polled each frame for up to 5 seconds of deltaTime. At 60 fps that is
			// about 300 frames before result(false) is reported.
			float limit = 5f;
			GooglePlayGames.PlayGamesPlatform pgp = Social.Active as GooglePlayGames.PlayGamesPlatform;
			if (pgp == null)
			{
				if (result != null)
				{
					result(false);
				}
				if (GooglePlayGamesManager.LogoutEvent != null)
				{
					GooglePlayGamesManager.LogoutEvent(false);
				}
				yield break;
			}
			// SignOut is asked for first, then each frame checks authentication. Both result and
			// LogoutEvent receive the same outcome in every branch.
			pgp.SignOut();
			while (true)
			{
				if (!GooglePlayGamesManager.IsLoggedIn)
				{
					if (result != null)
					{
						result(true);
					}
					if (GooglePlayGamesManager.LogoutEvent != null)
					{
						GooglePlayGamesManager.LogoutEvent(true);
					}
					break;
				}
				limit -= Time.deltaTime;
				if (limit <= 0f)
				{
					if (result != null)
					{
						result(false);
					}
					if (GooglePlayGamesManager.LogoutEvent != null)
					{
						GooglePlayGamesManager.LogoutEvent(false);
					}
					break;
				}
				yield return null;
			}
			yield break;
		}

		public static void ReportProgress(GooglePlayGamesAchievementIdName name, double progress)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			if (Singleton<GooglePlayGamesManager>.Instance == null)
			{
				return;
			}
			// The enum name is mapped to the platform id through the serialized id table on the
			// instance.
			GooglePlayGamesManager.ReportProgress(Singleton<GooglePlayGamesManager>.Instance.googlePlayGamesAchievementId.GetId(name), progress, null);
		}

		public static void ReportProgress(GooglePlayGamesAchievementIdName name, double progress, Action<bool> result)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			if (Singleton<GooglePlayGamesManager>.Instance == null)
			{
				return;
			}
			GooglePlayGamesManager.ReportProgress(Singleton<GooglePlayGamesManager>.Instance.googlePlayGamesAchievementId.GetId(name), progress, result);
		}

		private static void ReportProgress(string id, double progress, Action<bool> result)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			// The report is sent only after a successful login. A failed login or a non-Play-Games
			// platform ends silently.
			GooglePlayGamesManager.Login(delegate(bool r)
			{
				if (!r)
				{
					return;
				}
				GooglePlayGames.PlayGamesPlatform playGamesPlatform = Social.Active as GooglePlayGames.PlayGamesPlatform;
				if (playGamesPlatform == null)
				{
					return;
				}
				playGamesPlatform.ReportProgress(id, progress, result);
			});
		}

		public static void IncrementAchievement(GooglePlayGamesAchievementIdName name, int add)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			GooglePlayGamesManager.IncrementAchievement(name, add, null);
		}

		public static void IncrementAchievement(GooglePlayGamesAchievementIdName name, int add, Action<bool> result)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			if (Singleton<GooglePlayGamesManager>.Instance == null)
			{
				return;
			}
			GooglePlayGamesManager.IncrementAchievement(Singleton<GooglePlayGamesManager>.Instance.googlePlayGamesAchievementId.GetId(name), add, result);
		}

		private static void IncrementAchievement(string id, int add, Action<bool> result)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			GooglePlayGamesManager.Login(delegate(bool r)
			{
				if (!r)
				{
					return;
				}
				GooglePlayGames.PlayGamesPlatform playGamesPlatform = Social.Active as GooglePlayGames.PlayGamesPlatform;
				if (playGamesPlatform == null)
				{
					return;
				}
				playGamesPlatform.IncrementAchievement(id, add, result);
			});
		}

		public static void UnlockAchievement(GooglePlayGamesAchievementIdName name)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			GooglePlayGamesManager.UnlockAchievement(name, null);
		}

		public static void UnlockAchievement(GooglePlayGamesAchievementIdName name, Action<bool> result)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			// Unlocking is a progress report of 100.0 routed through the public ReportProgress
			// overload, so it also needs the singleton instance.
			GooglePlayGamesManager.ReportProgress(name, 100.0, result);
		}

		/// <summary>
		/// Reports 100.0 progress for a raw id after login, with the same silent exits as
		/// ReportProgress.
		/// </summary>
		private static void UnlockAchievement(string id, Action<bool> result)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			GooglePlayGamesManager.Login(delegate(bool r)
			{
				if (!r)
				{
					return;
				}
				GooglePlayGames.PlayGamesPlatform playGamesPlatform = Social.Active as GooglePlayGames.PlayGamesPlatform;
				if (playGamesPlatform == null)
				{
					return;
				}
				playGamesPlatform.ReportProgress(id, 100.0, result);
			});
		}

		public static void PostScore(GooglePlayGamesLeaderboardId id, int score)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			GooglePlayGamesManager.PostScore(id, score, null);
		}

		public static void PostScore(GooglePlayGamesLeaderboardId id, int score, Action<bool> result)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			// The label from Ext.ToLabel is passed on as the leaderboard id string.
			GooglePlayGamesManager.PostScore(Ext.ToLabel(id), score, result);
		}

		private static void PostScore(string id, int score, Action<bool> result)
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			GooglePlayGamesManager.Login(delegate(bool r)
			{
				if (!r)
				{
					return;
				}
				// The int score is widened to long, as Social.ReportScore requires. Unlike the
				// achievement calls, this does not require PlayGamesPlatform to be active.
				Social.ReportScore((long)score, id, result);
			});
		}

		public static void ShowAchievementsUI()
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			// The login callback is built once and stored, so repeated calls pass the same
			// delegate instance to Login.
			if (GooglePlayGamesManager.showAchievementsCallback == null)
			{
				GooglePlayGamesManager.showAchievementsCallback = delegate(bool r)
				{
					if (!r)
					{
						return;
					}
					GooglePlayGames.PlayGamesPlatform playGamesPlatform = Social.Active as GooglePlayGames.PlayGamesPlatform;
					if (playGamesPlatform == null)
					{
						return;
					}
					playGamesPlatform.ShowAchievementsUI();
				};
			}
			GooglePlayGamesManager.Login(GooglePlayGamesManager.showAchievementsCallback);
		}

		public static void ShowLeaderboardUI()
		{
			if (GooglePlayGamesManager.NotUse)
			{
				return;
			}
			// Cached like the achievements callback. It shows the leaderboard UI only after a
			// successful login on PlayGamesPlatform.
			if (GooglePlayGamesManager.showLeaderboardCallback == null)
			{
				GooglePlayGamesManager.showLeaderboardCallback = delegate(bool r)
				{
					if (!r)
					{
						return;
					}
					GooglePlayGames.PlayGamesPlatform playGamesPlatform = Social.Active as GooglePlayGames.PlayGamesPlatform;
					if (playGamesPlatform == null)
					{
						return;
					}
					playGamesPlatform.ShowLeaderboardUI();
				};
			}
			GooglePlayGamesManager.Login(GooglePlayGamesManager.showLeaderboardCallback);
		}
	}
}
