// Stand-in for the Facebook SDK (Facebook.Unity): it initializes, and no user signs in: a login answers cancelled,
// an access-token refresh answers an error, both with no access token. Answers come on a later frame.
using System.Collections.Generic;
using PluginStandIns;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		string RawResult { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public interface IAccessTokenRefreshResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public class AccessToken
	{
		public string UserId { get; private set; }
	}

	public static class FB
	{
		public static bool IsInitialized { get; private set; }
		/// Nobody is signed in.
		public static bool IsLoggedIn { get { return false; } }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			Later.Call(() =>
			{
				IsInitialized = true;
				if (onInitComplete != null) onInitComplete();
			});
		}

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			Later.Call(() => { if (callback != null) callback(new Result(null, true, "{\"cancelled\":true}")); });
		}

		public static void LogOut() { }

		public static class Mobile
		{
			public static void RefreshCurrentAccessToken(FacebookDelegate<IAccessTokenRefreshResult> callback = null)
			{
				Later.Call(() => { if (callback != null) callback(new Result("No user is logged in", false, "{\"error\":\"No user is logged in\"}")); });
			}
		}

		/// An answer without an access token.
		class Result : ILoginResult, IAccessTokenRefreshResult
		{
			public Result(string error, bool cancelled, string rawResult)
			{
				Error = error;
				Cancelled = cancelled;
				RawResult = rawResult;
			}

			public string Error { get; private set; }
			public bool Cancelled { get; private set; }
			public string RawResult { get; private set; }
			public AccessToken AccessToken { get { return null; } }
		}
	}
}
