/*
 * Signs in through Google Play Games. UserId and IsSignedIn are read live from
 * PlayGamesPlatform.Instance rather than stored, and IsInitialized always reports true. SignIn
 * activates the platform and authenticates the Social local user, then passes the current UserId
 * to the callback.
 */
using GooglePlayGames;
using System;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace JALNEDOR.Takeover
{
	public class GooglePlayGames : TakeoverPlatformBase
	{
		override public string UserId
		{
			get
			{
				if (null == PlayGamesPlatform.Instance || null == PlayGamesPlatform.Instance.localUser) {
					return string.Empty;
				}
				return PlayGamesPlatform.Instance.localUser.id;
			}
			protected set {}
		}

		override public bool IsInitialized
		{
			get { return true; }
			protected set {}
		}

		override public bool IsSignedIn
		{
			get
			{
				if (string.IsNullOrEmpty(UserId) || null == PlayGamesPlatform.Instance) {
					return false;
				}
				return PlayGamesPlatform.Instance.IsAuthenticated();
			}
			protected set {}
		}

		public override void SignIn(Action<string> result)
		{
			if (IsSignedIn) {
				if (null != result) {
					result(UserId);
				}
				return;
			}

			// The boolean outcome is ignored, so callers learn the result only from the UserId
			// they are given.
			Action<bool> action = delegate(bool r) {
				if (null != result) {
					result(UserId);
				}
				return;
			};

			PlayGamesPlatform.Activate();
			Social.localUser.Authenticate(action);
		}

		public override void SignOut()
		{
			if (!IsSignedIn) {
				return;
			}

			((PlayGamesPlatform)Social.Active).SignOut();

			UserId = null;
			IsInitialized = false;
		}
	}
}
