/*
 * A clickable component that runs one configured Play Games action through GooglePlayGamesManager
 * and reports the outcome to Result and to the overridable OnResult. Execute builds a one-shot
 * callback that clears the busy flag. The @continue flag decides whether the app's return from
 * pause completes that callback with true, which is how UI actions that report nothing back are
 * finished.
 */
using System;
using UnityEngine;

namespace Cross
{
	public class GooglePlayGamesAction : MonoBehaviour
	{
		public enum Type
		{
			None,
			Login,
			LoginActiveOff,
			Logout,
			ShowAchievementsUI,
			ShowLeaderboardUI,
		}

		[SerializeField]
		protected Type type;

		[SerializeField]
		protected bool click;

		/// <summary>
		/// Set while an action is pending, so further clicks are ignored until the callback runs.
		/// </summary>
		private bool execute;

		private Action<bool> callback;

		/// <summary>
		/// True while a login is pending, so a resume does not end the action early. False once
		/// only an external screen is open, so the next resume completes the action.
		/// </summary>
		private bool @continue;

		public Action<bool> Result
		{
			get;
			set;
		}

		private void OnClick()
		{
			if (this.click)
			{
				this.Execute();
			}
		}

		/// <summary>
		/// On resume, completes the pending action with true unless a login is still expected to
		/// report back itself.
		/// </summary>
		private void OnApplicationPause(bool pause)
		{
			if (!pause && !this.@continue && this.callback != null)
			{
				this.callback(true);
			}
		}

		private void Execute()
		{
			this.Execute(this.type);
		}

		/// <summary>
		/// A second call is dropped while execute is set, so only one action runs at a time.
		/// </summary>
		private void Execute(Type type)
		{
			if (this.execute)
			{
				return;
			}
			this.execute = true;
			this.callback = null;
			// This delegate runs first. Later += additions, such as the deactivation in
			// LoginActiveOff, run after Result and OnResult.
			this.callback += delegate(bool result)
			{
				this.execute = false;
				if (this.Result != null)
				{
					this.Result(result);
				}
				this.OnResult(result);
				this.callback = null;
			};
			Type type2 = type;
			switch (type2)
			{
			case Type.Login:
				this.@continue = true;
				GooglePlayGamesManager.Login(this.callback);
				break;
			case Type.LoginActiveOff:
				this.@continue = true;
				// The gameObject is hidden only when login succeeds. If it is already inactive, it
				// is left alone.
				this.callback += delegate(bool r)
				{
					if (r && base.gameObject.activeSelf)
					{
						base.gameObject.SetActive(false);
					}
				};
				GooglePlayGamesManager.Login(this.callback);
				break;
			case Type.Logout:
				this.@continue = false;
				GooglePlayGamesManager.Logout(this.callback);
				break;
			case Type.ShowAchievementsUI:
				if (GooglePlayGamesManager.IsLoggedIn)
				{
					this.@continue = false;
					GooglePlayGamesManager.ShowAchievementsUI();
				}
				else
				{
					this.@continue = true;
					// When signed out, login runs first and the UI is shown only on success. Once
					// login has finished, @continue is false, so the resume after the UI closes
					// completes the action with true.
					GooglePlayGamesManager.Login(delegate(bool r)
					{
						this.@continue = false;
						if (!r)
						{
							this.callback(false);
							return;
						}
						GooglePlayGamesManager.ShowAchievementsUI();
					});
				}
				break;
			case Type.ShowLeaderboardUI:
				if (GooglePlayGamesManager.IsLoggedIn)
				{
					this.@continue = false;
					GooglePlayGamesManager.ShowLeaderboardUI();
				}
				else
				{
					this.@continue = true;
					GooglePlayGamesManager.Login(delegate(bool r)
					{
						this.@continue = false;
						if (!r)
						{
							this.callback(false);
							return;
						}
						GooglePlayGamesManager.ShowLeaderboardUI();
					});
				}
				break;
			}
		}

		protected virtual void OnResult(bool result)
		{
		}
	}
}
