/*
 * Signs the user in through the Facebook SDK and exposes the access token's user id as UserId.
 * SignIn answers at once if already signed in. Otherwise it stores the callback in _result and
 * either starts the SDK (login then begins in OnInitComplete) or starts a read-permission login.
 * LoginCallback, or the token refresh it falls back to on cancel, records the user id and then
 * invokes and clears _result. Only one pending callback is kept, so a second SignIn before
 * completion replaces the first.
 */
using Facebook.Unity;
using System;
using UnityEngine;

namespace JALNEDOR.Takeover
{
	public class Facebook : TakeoverPlatformBase
	{
		override public string UserId
		{
			get;
			protected set;
		}

		override public bool IsInitialized
		{
			get { return FB.IsInitialized; }
			protected set {}
		}

		override public bool IsSignedIn
		{
			// UserId is only set by this class's login callbacks, so an SDK session alone does not
			// count as signed in.
			get { return FB.IsLoggedIn && !string.IsNullOrEmpty(UserId); }
			protected set {}
		}

		private Action<string> _result = null;

		public Facebook() {}

		public override void SignIn(Action<string> result)
		{
			if (IsSignedIn) {
				if (null != result) {
					result(UserId);
				}
				return;
			}

			// The callback is kept for the asynchronous handlers and cleared after one call, so it
			// fires at most once.
			_result = result;

			Debug.Log("JALNEDOR.Takeover.Facebook.Signin() FB.IsInitialized : " + FB.IsInitialized);

			if (FB.IsInitialized) {
				if (!FB.IsLoggedIn || string.IsNullOrEmpty(UserId)) {
					FB.LogInWithReadPermissions(null, LoginCallback);
				} else if (null != _result) {
					_result(UserId);
					_result = null;
				}
			} else {
				FB.Init(OnInitComplete, OnHideUnity, null);
			}
		}

		public override void SignOut()
		{
			if (!IsSignedIn) {
				return;
			}

			// UserId is not cleared here; IsSignedIn drops to false through FB.IsLoggedIn.
			FB.LogOut();
		}

		private void OnInitComplete()
		{
			Debug.Log("JALNEDOR.Takeover.Facebook.OnInitComplete()");

			FB.LogInWithReadPermissions(null, LoginCallback);
		}

		private void OnHideUnity(bool isUnityShown)
		{
			Debug.Log("JALNEDOR.Takeover.Facebook.OnHideUnity(isUnityShown:" + isUnityShown + ")");
		}

		private void LoginCallback(ILoginResult loginResult)
		{
			Debug.Log("JALNEDOR.Takeover.Facebook.LoginCallback(ILoginResult loginResult) loginResult.RawResult : " + ((null != loginResult && !string.IsNullOrEmpty(loginResult.RawResult))? loginResult.RawResult : "null"));

			// A cancelled login falls back to refreshing the current token, whose callback
			// finishes the sign-in, so a cancel can still produce an id.
			if (loginResult.Cancelled) {
				FB.Mobile.RefreshCurrentAccessToken(RefreshCurrentAccessTokenCallback);
				return;
			}

			// Without an id in the result, UserId keeps its previous value, possibly null, and
			// that is what the callback receives.
			if (null != loginResult && null != loginResult.AccessToken && !string.IsNullOrEmpty(loginResult.AccessToken.UserId)) {
				UserId = loginResult.AccessToken.UserId;
			}

			if (null != _result) {
				_result(UserId);
				_result = null;
			}
		}

		private void RefreshCurrentAccessTokenCallback(IAccessTokenRefreshResult accessTokenRefreshResult)
		{
			Debug.Log("JALNEDOR.Takeover.Facebook.Signin()");

			if (null != accessTokenRefreshResult && null != accessTokenRefreshResult.AccessToken && !string.IsNullOrEmpty(accessTokenRefreshResult.AccessToken.UserId)) {
				UserId = accessTokenRefreshResult.AccessToken.UserId;
			}

			if (null != _result) {
				_result(UserId);
				_result = null;
			}
		}
	}
}
